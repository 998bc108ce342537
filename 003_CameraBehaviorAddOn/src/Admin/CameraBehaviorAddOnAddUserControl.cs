using System.Windows.Forms;

namespace CameraBehaviorAddOn.Admin
{
    /// <summary>
    /// Collects the name of a new item.
    /// </summary>
    public partial class CameraBehaviorAddOnAddUserControl : UserControl
    {
        public CameraBehaviorAddOnAddUserControl()
        {
            InitializeComponent();
        }

        internal string ItemName
        {
            get { return textBoxName.Text; }
        }
    }
}
