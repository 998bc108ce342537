/*
 * Four category classes each implement IBehaviorCategory with only a settable BehaviorKind. They
 * carry no other state and differ only in their type names.
 */
using CommonLibrary;

namespace CameraBehaviorAddOn.Models
{
    public class PTZSupportGroup : IBehaviorCategory
    {
        public BehaviorKind BehaviorKind { get; set; }
    }
    public class EventSourceGroup : IBehaviorCategory
    {
        public BehaviorKind BehaviorKind { get; set; }
    }
    public class ImageGroup : IBehaviorCategory
    {
        public BehaviorKind BehaviorKind { get; set; }
    }
    public class MediaGroup : IBehaviorCategory
    {
        public BehaviorKind BehaviorKind { get; set; }
    }
  }
