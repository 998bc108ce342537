using AICameraCommon.Network;
using CameraBehaviorAddOn.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.ConfigurationItems;

namespace CameraBehaviorAddOn.Helper
{
    public static class DeviceBehaviorInfoEx
    {
        static CameraCgiService m_cameraCgiService = new CameraCgiService();

        /// <summary>
        /// Asks the camera for its special behaviours. The answer's keys name the category class
        /// (PTZSupport gives PTZSupportGroup) and its values the behaviour kinds, kept in the
        /// camera's order; unknown keys and names are skipped. Null when the device is not a camera.
        /// </summary>
        public static async Task<DeviceBehaviorInfo> GetDeviceBehaviorInfoFrom(this DeviceBehaviorInfo info)
        {
            var camera = info.Device as Camera;
            if (camera == null) return null;

            var cgiResponse = await Task.Run(() => m_cameraCgiService.GetCgiString(new CgiRequest()
            {
                Guid = Guid.NewGuid(),
                Ip = info.Address,
                Url = $"{info.Address}/stw-cgi/system.cgi?msubmenu=specialbehavior&action=view&Channel={camera.Channel}",
                ContentsFormat = ContentsFormat.Json,
                AccountInfoList = new List<AccountInfo> { new AccountInfo { Id = info.UserName, Password = info.Password } }
            }, CancellationToken.None, 2000));

            var result = new DeviceBehaviorInfo
            {
                DeviceId = info.DeviceId,
                Device = info.Device,
                Address = info.Address,
                UserName = info.UserName,
                Password = info.Password,
                SuccessGetBehaviorList = cgiResponse != null && cgiResponse.Success
            };
            if (!result.SuccessGetBehaviorList) return result;

            foreach (var group in JObject.Parse(cgiResponse.Contents).Properties())
            {
                var categoryType = typeof(IBehaviorCategory).Assembly.GetType($"{typeof(IBehaviorCategory).Namespace}.{group.Name}Group");
                if (categoryType == null || !typeof(IBehaviorCategory).IsAssignableFrom(categoryType)) continue;

                foreach (var name in group.Value.Values<string>())
                {
                    if (!Enum.IsDefined(typeof(BehaviorKind), name)) continue;
                    var category = (IBehaviorCategory)Activator.CreateInstance(categoryType);
                    category.BehaviorKind = (BehaviorKind)Enum.Parse(typeof(BehaviorKind), name);
                    result.SpecialBehaviorList.Add(category);
                }
            }
            return result;
        }
    }
}
