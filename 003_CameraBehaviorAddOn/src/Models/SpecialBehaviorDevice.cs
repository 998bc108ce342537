using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Platform;

namespace CameraBehaviorAddOn.Models
{
    /// <summary>
    /// A camera chosen in the Management Client, with the names of its behaviour kinds. Only the
    /// camera id and the names are stored.
    /// </summary>
    public class SpecialBehaviorDevice
    {
        [XmlIgnore]
        public Item RelatedDevice { get; set; }
        public Guid DeviceId { get; set; }
        public List<string> SpecialBehaviorList { get; set; } = new List<string>();
    }
}
