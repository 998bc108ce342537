/*
 * Turns a device's behavior info into SpecialBehavior objects, decides which on/off kinds pair up,
 * and sends the matching HTTP CGI request to the camera. CreateList wraps every category from
 * DeviceBehaviorInfo. FindNeighbor and the IsBehaviorKindNeighbor overloads decide pairing for the
 * view model. Each request method builds a URL from the device address and the behavior kind, plus
 * the channel where the URL takes one. It then calls the shared CameraCgiService on a thread-pool
 * task, using the stored user name and password. A request method returns without sending anything
 * when the source device is not a Camera.
 */
using AICameraCommon.Network;
using CameraBehaviorAddOn.Client;
using CameraBehaviorAddOn.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform.ConfigurationItems;

namespace CameraBehaviorAddOn.Helper
{
    public class SpecialBehaviorEx
    {
        /// <summary>
        /// One service instance is shared by every request from every behavior.
        /// </summary>
        static CameraCgiService m_cameraCgiService = new CameraCgiService();
        public static List<SpecialBehavior> CreateList(DeviceBehaviorInfo info)
        {
            // The output keeps the input order and has one entry per category, and later pairing
            // depends on that order.
            List<SpecialBehavior> newSpecialBehaviorList = new List<SpecialBehavior>(info.SpecialBehaviorList.Count);
            foreach (var behavior in info.SpecialBehaviorList)
            {
                newSpecialBehaviorList.Add(Create(behavior, info));
            }

            return newSpecialBehaviorList;
        }

        private static SpecialBehavior Create(IBehaviorCategory behavior, DeviceBehaviorInfo sourceInfo)
        {
            var newSb = new SpecialBehavior();
            // Name is the localized text of the behavior kind. SourceInfo links back to the device
            // info that the request methods read.
            newSb.Name = behavior.BehaviorKind.GetMultiLangText();
            newSb.BehaviorCategory = behavior;
            newSb.SourceInfo = sourceInfo;

            return newSb;
        }

        public static async Task RequestPtzControlCgi(SpecialBehavior behavior)
        {
            var info = behavior.SourceInfo;
            var camera = info.Device as Camera;
            // A non-Camera device ends the call without a request, since no channel is available
            // for it.
            if (camera == null) return;

            var addr = info.Address;
            var userName = info.UserName;
            var password = info.Password;
            var channel = camera.Channel.ToString();
            // The blocking GetCgiString call runs on a thread-pool thread so the awaiting caller
            // is not held up. The token is a default one, which can never be cancelled, and 2000
            // is passed as the last argument.
            await Task.Run(() =>
            {
                // Example: kind HeaterOn on channel 0 gives
                // <address>/stw-cgi/ptzcontrol.cgi?msubmenu=aux&action=control&Channel=0&Command=HeaterOn.
                // The Command value is the enum name exactly as written.
                var cgiRequest = new CgiRequest()
                {
                    Guid = Guid.NewGuid(),
                    Ip = addr,
                    Url = $"{addr}/stw-cgi/ptzcontrol.cgi?msubmenu=aux&action=control&Channel={channel}&Command={behavior.BehaviorCategory.BehaviorKind.ToString()}",
                    AccountInfoList =
                        new List<AccountInfo> {new AccountInfo {Id = userName, Password = password}}
                };
                m_cameraCgiService.GetCgiString(cgiRequest, new System.Threading.CancellationToken(), 2000);
            });
        }

        public static async Task RequestImageCgi(SpecialBehavior behavior)
        {
            var info = behavior.SourceInfo;
            var camera = info.Device as Camera;
            if (camera == null) return;

            var addr = info.Address;
            var userName = info.UserName;
            var password = info.Password;
            var channel = camera.Channel.ToString();

            await Task.Run(() =>
            {
                // This request has the same shape as the PTZ one, but the kind name is sent as the
                // focus Mode.
                var cgiRequest = new CgiRequest()
                {
                    Guid = Guid.NewGuid(),
                    Ip = addr,
                    Url = $"{addr}/stw-cgi/image.cgi?msubmenu=focus&action=control&Channel={channel}&Mode={behavior.BehaviorCategory.BehaviorKind.ToString()}",
                    AccountInfoList =
                        new List<AccountInfo> { new AccountInfo { Id = userName, Password = password } }
                };
                m_cameraCgiService.GetCgiString(cgiRequest, new System.Threading.CancellationToken(), 2000);
            });

        }

        /// <summary>
        /// The request is routed by kind because this category covers two different CGI submenus.
        /// </summary>
        public static async Task RequestEventSourceCgi(SpecialBehavior behavior)
        {
            // Only the AutoTracking and TemperatureOverlay kinds send a request; any other kind in
            // this category is ignored.
            switch (behavior.BehaviorCategory.BehaviorKind)
            {
                case BehaviorKind.AutoTrackingOn:
                case BehaviorKind.AutoTrackingOff:
                    await RequestTrackingCgi(behavior);
                    break;
                case BehaviorKind.TemperatureOverlayOn:
                case BehaviorKind.TemperatureOverlayOff:
                    await RequestTemperatureOverlayCgi(behavior);
                    break;
                default:
                    break;
            }
        }

        private static async Task RequestTrackingCgi(SpecialBehavior behavior)
        {
            var info = behavior.SourceInfo;
            var camera = info.Device as Camera;
            if (camera == null) return;

            var addr = info.Address;
            var userName = info.UserName;
            var password = info.Password;
            var channel = camera.Channel.ToString();

            string trackingEnable = "";
            // The kind maps to Enable=True or Enable=False. Any other kind returns without a
            // request.
            if (behavior.BehaviorCategory.BehaviorKind == BehaviorKind.AutoTrackingOn)
            {
                trackingEnable = "True";
            }
            else if (behavior.BehaviorCategory.BehaviorKind == BehaviorKind.AutoTrackingOff)
            {
                trackingEnable = "False";
            }
            else
            {
                return;
            }

            await Task.Run(() =>
            {
                // Example: AutoTrackingOff on channel 1 gives
                // <address>/stw-cgi/eventsources.cgi?msubmenu=autotracking&action=set&Channel=1&Enable=False.
                var cgiRequest = new CgiRequest()
                {
                    Guid = Guid.NewGuid(),
                    Ip = addr,
                    Url = $"{addr}/stw-cgi/eventsources.cgi?msubmenu=autotracking&action=set&Channel={channel}&Enable={trackingEnable}",
                    AccountInfoList =
                        new List<AccountInfo> { new AccountInfo { Id = userName, Password = password } }
                };
                m_cameraCgiService.GetCgiString(cgiRequest, new System.Threading.CancellationToken(), 2000);
            });
        }

        private static async Task RequestTemperatureOverlayCgi(SpecialBehavior behavior)
        {
            var info = behavior.SourceInfo;
            var camera = info.Device as Camera;
            if (camera == null) return;

            var addr = info.Address;
            var userName = info.UserName;
            var password = info.Password;
            var channel = camera.Channel.ToString();

            string temperatureOverlayEnable = "";
            // The overlay kind maps to True or False in the same way as tracking does.
            if (behavior.BehaviorCategory.BehaviorKind == BehaviorKind.TemperatureOverlayOn)
            {
                temperatureOverlayEnable = "True";
            }
            else if (behavior.BehaviorCategory.BehaviorKind == BehaviorKind.TemperatureOverlayOff)
            {
                temperatureOverlayEnable = "False";
            }
            else
            {
                return;
            }
            await Task.Run(() =>
            {
                // This URL has no Channel parameter; only EnableOverlay is set.
                var cgiRequest = new CgiRequest()
                {
                    Guid = Guid.NewGuid(),
                    Ip = addr,
                    Url = $"{addr}/stw-cgi/eventsources.cgi?msubmenu=bodytemperaturedetection&action=set&EnableOverlay={temperatureOverlayEnable}",
                    AccountInfoList =
                        new List<AccountInfo> { new AccountInfo { Id = userName, Password = password } }
                };
                m_cameraCgiService.GetCgiString(cgiRequest, new System.Threading.CancellationToken(), 2000);
            });
        }

        public static async Task RequestMediaCgi(SpecialBehavior behavior)
        {
            var info = behavior.SourceInfo;
            var camera = info.Device as Camera;
            if (camera == null) return;

            var addr = info.Address;
            var userName = info.UserName;
            var password = info.Password;
            var channel = camera.Channel.ToString();

            string metadataShareEnable = "";
            // Metadata sharing maps On to Mode=All and Off to Mode=Off, instead of True or False.
            if (behavior.BehaviorCategory.BehaviorKind == BehaviorKind.MetadataShareOn)
            {
                metadataShareEnable = "All";
            }
            else if (behavior.BehaviorCategory.BehaviorKind == BehaviorKind.MetadataShareOff)
            {
                metadataShareEnable = "Off";
            }
            else
            {
                return;
            }

            await Task.Run(() =>
            {
                // As with the overlay request, no Channel is sent.
                var cgiRequest = new CgiRequest()
                {
                    Guid = Guid.NewGuid(),
                    Ip = addr,
                    Url = $"{addr}/stw-cgi/media.cgi?msubmenu=metadatashare&action=set&Mode={metadataShareEnable}",
                    AccountInfoList =
                        new List<AccountInfo> { new AccountInfo { Id = userName, Password = password } }
                };
                m_cameraCgiService.GetCgiString(cgiRequest, new System.Threading.CancellationToken(), 2000);
            });
        }
        /// <summary>
        /// Heater kinds pair only with their opposite. Every other kind, including the wiper kinds,
        /// has no neighbor.
        /// </summary>
        public static bool IsBehaviorKindNeighbor(PTZSupportGroup left, PTZSupportGroup right)
        {
            if (left.BehaviorKind == BehaviorKind.HeaterOn)
            {
                if (right.BehaviorKind == BehaviorKind.HeaterOff)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (left.BehaviorKind == BehaviorKind.HeaterOff)
            {
                if (right.BehaviorKind == BehaviorKind.HeaterOn)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (left.BehaviorKind == BehaviorKind.WiperOn)
            {
                return false;
            }
            else if (left.BehaviorKind == BehaviorKind.WiperOff)
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Only AutoTrackingOn and AutoTrackingOff pair with each other; other kinds in this
        /// category stay unpaired.
        /// </summary>
        public static bool IsBehaviorKindNeighbor(EventSourceGroup left, EventSourceGroup right)
        {
            if (left.BehaviorKind == BehaviorKind.AutoTrackingOn)
            {
                if (right.BehaviorKind == BehaviorKind.AutoTrackingOff)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (left.BehaviorKind == BehaviorKind.AutoTrackingOff)
            {
                if (right.BehaviorKind == BehaviorKind.AutoTrackingOn)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Image behaviors never pair, so each one becomes its own Run-only group.
        /// </summary>
        public static bool IsBehaviorKindNeighbor(ImageGroup left, ImageGroup right)
        {
            return false;
        }

        /// <summary>
        /// MetadataShareOn and MetadataShareOff pair with each other; any other kind in this
        /// category does not.
        /// </summary>
        public static bool IsBehaviorKindNeighbor(MediaGroup left, MediaGroup right)
        {
            if (left.BehaviorKind == BehaviorKind.MetadataShareOn)
            {
                if (right.BehaviorKind == BehaviorKind.MetadataShareOff)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (left.BehaviorKind == BehaviorKind.MetadataShareOff)
            {
                if (right.BehaviorKind == BehaviorKind.MetadataShareOn)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Cuts the name at the first "ON", ignoring case, or else at the first "OFF". Text from
        /// the cut onward is dropped and any space before it is kept. Example: "Heater On" and
        /// "Heater Off" both give "Heater ". A name with neither is returned whole, and a null Name
        /// throws.
        /// </summary>
        public static string RemoveOnOffStr(SpecialBehavior specialBehavior)
        {
            string newStr = string.Empty;
            int onFindIdx = specialBehavior.Name.ToUpper().IndexOf("ON");
            if (onFindIdx == -1)
            {
                int offFindIdx = specialBehavior.Name.ToUpper().IndexOf("OFF");
                if (offFindIdx == -1)
                {
                    newStr = specialBehavior.Name;
                }
                else
                {
                    newStr = specialBehavior.Name.Substring(0, offFindIdx);
                }
            }
            else
            {
                newStr = specialBehavior.Name.Substring(0, onFindIdx);
            }
            return newStr;
        }

        /// <summary>
        /// Returns the first pool item whose category has the same runtime type as
        /// specialBehavior's and that the matching IsBehaviorKindNeighbor overload accepts, or null
        /// if there is none.
        /// </summary>
        public static SpecialBehavior FindNeighbor(List<SpecialBehavior> pool, SpecialBehavior specialBehavior)
        {
            return pool.FirstOrDefault(x =>
            {
                // The type check runs first, so the casts below cannot fail.
                if (x.BehaviorCategory.GetType() != specialBehavior.BehaviorCategory.GetType())
                {
                    return false;
                }

                if (specialBehavior.BehaviorCategory is PTZSupportGroup left1)
                {
                    return IsBehaviorKindNeighbor(left1, (PTZSupportGroup)x.BehaviorCategory);
                }
                else if (specialBehavior.BehaviorCategory is EventSourceGroup left2)
                {
                    return IsBehaviorKindNeighbor(left2, (EventSourceGroup)x.BehaviorCategory);
                }
                else if (specialBehavior.BehaviorCategory is ImageGroup left3)
                {
                    return IsBehaviorKindNeighbor(left3, (ImageGroup)x.BehaviorCategory);
                }
                else if (specialBehavior.BehaviorCategory is MediaGroup left4)
                {
                    return IsBehaviorKindNeighbor(left4, (MediaGroup)x.BehaviorCategory);
                }

                // Categories of any other type never pair.
                return false;
            });
        }
    }
}
