using System.Windows.Forms;

namespace CameraBehaviorAddOn.Admin
{
    /// <summary>
    /// The camera tree of the detail control.
    /// </summary>
    public class ExTreeView : TreeView
    {
    }
}
