// Stand-in for the VMS SDK (VideoOS.Platform): base classes the host loads plug-ins through.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Admin
{
    public enum OperationalState { Ok, Warning, Error, Disabled }

    public abstract class ItemManager
    {
        public Item CurrentItem { get; set; }

        /// <summary>Raised for the host when the user changed something that wants saving.</summary>
        public event EventHandler ConfigurationChanged;

        protected void ConfigurationChangedByUserHandler(object sender, EventArgs e) => ConfigurationChanged?.Invoke(this, e);

        public abstract void Init();
        public abstract void Close();
        public abstract UserControl GenerateDetailUserControl();
        public abstract void ReleaseUserControl();
        public abstract void ClearUserControl();
        public abstract void FillUserControl(Item item);
        public abstract UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID);
        public abstract bool ValidateAddUserControl(UserControl addUserControl);
        public abstract string GetItemName();
        public abstract void SetItemName(string name);
        public abstract bool ValidateAndSaveUserControl();
        public abstract Item CreateItem(Item parentItem, FQID suggestedFQID);
        public abstract Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl);
        public abstract void DeleteItem(Item item);
        public abstract List<Item> GetItems();
        public abstract List<Item> GetItems(Item parentItem);
        public abstract Item GetItem(FQID fqid);
        public abstract Collection<EventGroup> GetKnownEventGroups(CultureInfo culture);
        public abstract Collection<EventType> GetKnownEventTypes(CultureInfo culture);
        public abstract OperationalState GetOperationalState(Item item);
        public abstract bool IsContextMenuValid(string command);
    }
}

namespace VideoOS.Platform.Data
{
    public class EventGroup { }

    public class EventType { }
}

namespace VideoOS.Platform.Background
{
    public abstract class BackgroundPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract List<EnvironmentType> TargetEnvironments { get; }
    }
}

namespace VideoOS.Platform.Client
{
    public abstract class SidePanelPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract SidePanelWpfUserControl GenerateWpfUserControl();
        public abstract List<SidePanelPlaceDefinition> SidePanelPlaceDefinitions { get; }
    }

    public class SidePanelWpfUserControl : System.Windows.Controls.UserControl
    {
        public virtual void Init() { }
        public virtual void Close() { }
    }

    public class SidePanelPlaceDefinition
    {
        public Guid WorkSpaceId { get; set; }
        public List<WorkSpaceState> WorkSpaceStates { get; set; }
    }
}

namespace VideoOS.Platform.UI
{
    /// <summary>The host's images: blank placeholders here.</summary>
    public static class Util
    {
        public const int SDK_VSIx = 0;
        public const int ServerIconIx = 1;
        public const int CameraIconIx = 2;

        private static ImageList s_imageList;

        public static ImageList ImageList
        {
            get
            {
                if (s_imageList == null)
                {
                    s_imageList = new ImageList { ImageSize = new Size(16, 16) };
                    for (int i = 0; i <= CameraIconIx; i++)
                        s_imageList.Images.Add(new Bitmap(16, 16));
                }
                return s_imageList;
            }
        }
    }
}
