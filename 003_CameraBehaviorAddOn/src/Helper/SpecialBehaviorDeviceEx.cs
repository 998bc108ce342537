using CameraBehaviorAddOn.Models;
using CommonLibrary.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace CameraBehaviorAddOn.Helper
{
    public static class SpecialBehaviorDeviceEx
    {
        /// <summary>
        /// Asks the camera through its hardware's address and login. Null when the camera is not
        /// found, did not answer, or has no special behaviour.
        /// </summary>
        public static async Task<SpecialBehaviorDevice> GetSpecialBehaviorDeviceFrom(Item camera)
        {
            var info = FindDeviceBehaviorInfo(camera.FQID.ObjectId);
            if (info == null) return null;

            var answered = await info.GetDeviceBehaviorInfoFrom();
            if (answered == null || !answered.SuccessGetBehaviorList || answered.SpecialBehaviorList.Count == 0) return null;

            return new SpecialBehaviorDevice
            {
                RelatedDevice = camera,
                SpecialBehaviorList = answered.SpecialBehaviorList.Select(x => x.BehaviorKind.ToString()).ToList()
            };
        }

        /// <summary>
        /// The camera with its hardware's address and login; the password stays empty when it
        /// cannot be read.
        /// </summary>
        private static DeviceBehaviorInfo FindDeviceBehaviorInfo(Guid cameraId)
        {
            var hardwares = new ManagementServer(EnvironmentManager.Instance.MasterSite).RecordingServerFolder.RecordingServers.SelectMany(rs => rs.HardwareFolder.Hardwares);
            foreach (var hw in hardwares)
            {
                var cam = hw.CameraFolder.Cameras.FirstOrDefault(x => new Guid(x.Id) == cameraId);
                if (cam == null) continue;

                ServerTask passwordTask = hw.ReadPasswordHardware();
                return new DeviceBehaviorInfo
                {
                    DeviceId = cameraId,
                    Device = cam,
                    Address = hw.GetProperty("Address"),
                    UserName = hw.GetProperty("UserName"),
                    Password = passwordTask.State == StateEnum.Success ? passwordTask.GetProperty("Password") : ""
                };
            }
            return null;
        }

        /// <summary>
        /// Writes the chosen cameras as XML for the item's property; false when they cannot be
        /// written.
        /// </summary>
        public static bool TryGetPluginUseDevicePropXmlString(List<SpecialBehaviorDevice> devices, out string xmlPropStr)
        {
            try
            {
                foreach (var device in devices)
                {
                    device.DeviceId = device.RelatedDevice.FQID.ObjectId;
                }
                xmlPropStr = XmlSerializerHelper.Serialize(devices);
                return true;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "SpecialBehaviorDeviceEx", ex.ToString());
                xmlPropStr = null;
                return false;
            }
        }

        /// <summary>
        /// Reads the chosen cameras from the item's property; a missing property gives an empty
        /// list, and a camera the configuration no longer has goes to invalidRelatedDevices.
        /// </summary>
        public static List<SpecialBehaviorDevice> BuildSpecialBehaviorDeviceList(Item item, out List<SpecialBehaviorDevice> invalidRelatedDevices)
        {
            var result = new List<SpecialBehaviorDevice>();
            invalidRelatedDevices = new List<SpecialBehaviorDevice>();

            if (!item.Properties.TryGetValue(CameraBehaviorAddOnDefinition.PluginUseDevicesPropKey, out string xmlPropStr))
                return result;

            foreach (var device in XmlSerializerHelper.Deserialize<List<SpecialBehaviorDevice>>(xmlPropStr))
            {
                device.RelatedDevice = Configuration.Instance.GetItem(new FQID { ServerId = item.FQID.ServerId, ObjectId = device.DeviceId, Kind = Kind.Camera });
                (device.RelatedDevice == null ? invalidRelatedDevices : result).Add(device);
            }
            return result;
        }
    }
}
