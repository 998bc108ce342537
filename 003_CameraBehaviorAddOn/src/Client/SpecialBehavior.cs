/*
 * Data classes the side panel binds to. A SpecialBehavior wraps one behavior category of a device,
 * and a CategorizedSpecialBehavior is a titled group of buttons. Each ActionKindViewModel is one
 * button carrying its label, its action kind and the behavior it triggers.
 */
using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using System.Collections.ObjectModel;

namespace CameraBehaviorAddOn.Client
{
    public class SpecialBehavior
    {
        public string Name { get; set; }

        // PTZSupportGroup | EventSourceGroup | ImageGroup | MediaGroup
        public IBehaviorCategory BehaviorCategory { get; set; }
        /// <summary>
        /// Supplies the device, address, user name and password that the SpecialBehaviorEx request
        /// methods read.
        /// </summary>
        public DeviceBehaviorInfo SourceInfo { get; set; }
    }

    public class CategorizedSpecialBehavior
    {
        public string Title { get; set; }

        public ObservableCollection<ActionKindViewModel> ActionList { get; set; } = new ObservableCollection<ActionKindViewModel>();
    }

    public class ActionKindViewModel
    {
        public string Name { get; set; }
        public SpecialBehavior SpecialBehavior { get; set; }
        public ActionKind ActionKind { get; set; }
    }
}
