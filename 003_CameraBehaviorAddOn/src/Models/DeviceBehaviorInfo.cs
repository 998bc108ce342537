using System;
using System.Collections.Generic;
using VideoOS.Platform.ConfigurationItems;

namespace CameraBehaviorAddOn.Models
{
    /// <summary>
    /// One camera of the maker, with its hardware's address and login and the special behaviours
    /// it reported.
    /// </summary>
    public class DeviceBehaviorInfo
    {
        public Guid DeviceId { get; set; }
        public Camera Device { get; set; }
        public string Address { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public List<IBehaviorCategory> SpecialBehaviorList { get; set; } = new List<IBehaviorCategory>();
        /// <summary>
        /// False until the camera has answered the behaviour query.
        /// </summary>
        public bool SuccessGetBehaviorList { get; set; }
    }
}
