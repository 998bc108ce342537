/*
 * Declares a settable behavior kind and the enum of camera behavior switches.
 */
namespace CameraBehaviorAddOn.Models
{
    public interface IBehaviorCategory
    {
        BehaviorKind BehaviorKind { get; set; }
    }

    public enum BehaviorKind
    {
        /// <summary>
        /// Unset kinds default to zero, UnDefined; other values count up in order, so WiperOff is
        /// 12.
        /// </summary>
        UnDefined = 0,
        HeaterOn,
        HeaterOff,
        WiperOn,
        SpinningDryOn,
        AutoTrackingOn,
        AutoTrackingOff,
        SimpleFocus,
        MetadataShareOn,
        MetadataShareOff,
        TemperatureOverlayOn,
        TemperatureOverlayOff,
        WiperOff,
    }
}
