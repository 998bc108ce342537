/*
 * Names three action kinds, Run, On and Off, numbered 0 to 2.
 */
using CameraBehaviorAddOn.Models;

namespace CameraBehaviorAddOn.Client
{
    public enum ActionKind
    {
        Run,
        On,
        Off
    }
}
