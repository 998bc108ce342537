using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform;

namespace CameraBehaviorAddOn.Admin
{
    /// <summary>
    /// User control where admins can view/modify item data.
    ///
    /// You declare a user control as in this example, and add controls a usual
    /// Best practise is to keep the user interface logic and any data calculations separate, the content shown the
    /// the user control should be provided by the ItemManager class (see function FillContent(Item item)).
    /// This form has one callback function, you must always call ConfigurationChanged in order to let the Management
    /// Client system know that an attribute value has changed and need to be saved
    /// </summary>
    public partial class CameraBehaviorAddOnUserControl : UserControl
    {
        /// <summary>
        /// Container's list of image objects used for TreeViewCamera's items. 
        /// </summary>
        private ImageList m_imageList;

        //Enumerator used to help find right node icon
        private const int m_serverIconIx = 0;
        /// <summary>
        /// These indexes must match the order in which images are added in the constructor, server
        /// first and camera second.
        /// </summary>
        private const int m_cameraIconIx = 1;

        /// <summary>
        /// Map table of Kind to list of image objects index.
        /// </summary>
        private System.Collections.Hashtable m_itemTypeToIx = new System.Collections.Hashtable();

        /// <summary>
        /// Cameras chosen for special behaviour, keyed by device FQID, so one entry exists per
        /// camera and a repeated add replaces the earlier one.
        /// </summary>
        private Dictionary<FQID, SpecialBehaviorDevice> m_pluginUseDevices = new Dictionary<FQID, SpecialBehaviorDevice>();
        /// <summary>
        /// Null means no single camera is selected and the behaviour panel is cleared.
        /// </summary>
        private TreeNode m_selectedNode = null;

        /// <summary>
        /// Default name until the Management Client sets one through DisplayName.
        /// </summary>
        private string m_displayName = "CameraBehaviorAddOn";

        /// <summary>
        /// ItemManager needs to subscribe this event handler and call it whenever a change is done
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Used by the ItemManager to get and set display name.
        /// </summary>
        internal string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public CameraBehaviorAddOnUserControl()
        {
            // Designer controls must exist before the image list is attached to the tree.
            InitializeComponent();

            Load += CameraBehaviorAddOnUserControl_Load;
            treeViewCamera.BeforeExpand += TreeViewCamera_BeforeExpand;

            // Connect this control with the Image list container.
            m_imageList = new System.Windows.Forms.ImageList();
            treeViewCamera.ImageList = m_imageList;

            // Prepare the image list.
            m_imageList.ImageSize = new System.Drawing.Size(16, 16);

            // Add the image objects to the list.
            m_imageList.Images.Add(VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.ServerIconIx]);
            // Added after the server icon, matching m_cameraIconIx = 1.
            m_imageList.Images.Add(VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.CameraIconIx]);

            // Associate the image index with a specific item kind.
            m_itemTypeToIx[Kind.Server] = m_serverIconIx;
            // Only servers and cameras get an icon; other kinds keep the tree's default image.
            m_itemTypeToIx[Kind.Camera] = m_cameraIconIx;
        }

        /// <summary>
        /// Call this function in order to signal that changes have been made and should be possible to save
        /// </summary>
        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                // Configuration has changed by user, notify ItemManager to save the changes
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Loads the stored camera list from the item and rebuilds the camera tree.
        /// </summary>
        internal void FillContent(Item item)
        {
            this.specialBehaviorUserControl.ClearContent();

            // Occur when a treenode is clicked
            this.treeViewCamera.NodeMouseClick += TreeViewCamera_NodeMouseClick;

            // Occur when a treenode need to been add to pluginUseDevices
            this.specialBehaviorUserControl.AddPluginUseDeviceRequest += SpecialBehaviorUserControl_AddPluginUseDeviceRequest;

            // Occur when a treenode need to been removed from pluginUseDevices
            this.specialBehaviorUserControl.RemovePluginUseDeviceRequest += SpecialBehaviorUserControl_RemovePluginUseDeviceRequest;

            // Entries whose related device can no longer be resolved are dropped and returned in
            // invalidRelatedDevices.
            var pluginUseDevices = SpecialBehaviorDeviceEx.BuildSpecialBehaviorDeviceList(item, out var invalidRelatedDevices);

            // When entries were dropped the item is marked changed so the cleaned list is saved.
            if (invalidRelatedDevices.Count > 0)
            {
                // Save the cleaned configuration
                OnUserChange(null, null);
            }

            // Fill the dictionary before the tree, so clicking a camera finds its stored entry.
            SetPluginUseDeviceDict(pluginUseDevices);

            // Fill the tree view with the Server and Camera
            this.treeViewCamera.Nodes.Clear();

            // Nodes start with a placeholder child so the + shows; the real children replace it
            // when the asynchronous load returns.
            foreach (Item dev in VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Camera))
            {
                if (dev.FQID.Kind == Kind.Camera || dev.FQID.Kind == Kind.Server)
                {
                    TreeNode node = new TreeNode(dev.Name);
                    node.Tag = dev;

                    if (m_itemTypeToIx[dev.FQID.Kind] != null)
                        // Associate the image with the item kind
                        node.ImageIndex = (node.SelectedImageIndex = (int)m_itemTypeToIx[dev.FQID.Kind]);

                    // Use a dummy child to be able to show the +
                    node.Nodes.Add("...building");

                    // Add this node to the top level in the tree
                    treeViewCamera.Nodes.Add(node);

                    // Get the items
                    dev.GetChildrenAsync(OnBeforeExpandHandler, this, node);
                }
            }
        }

        /// <summary>
        /// Notice it is the _item that is updated - the Management Client checks for ValidateBeforeSave()
        /// and then decides to call save
        /// </summary>
        /// <param name="item">Item to be updated</param>
        internal void UpdateItem(Item item)
        {
            // Update name from userControl
            item.Name = DisplayName;

            // The property is only overwritten when the list serialises; on failure the previously
            // stored value stays.
            if (SpecialBehaviorDeviceEx.TryGetPluginUseDevicePropXmlString(m_pluginUseDevices.Values.ToList(), out string xmlPropStr))
            {
                item.Properties[CameraBehaviorAddOnDefinition.PluginUseDevicesPropKey] = xmlPropStr;
            }
        }

        /// <summary>
        /// Mirrors FillContent: detaches the same handlers and empties the tree and the chosen
        /// camera list.
        /// </summary>
        internal void ClearContent()
        {
            this.specialBehaviorUserControl.ClearContent();

            // Clear the event that occur when a treenode is clicked
            this.treeViewCamera.NodeMouseClick -= TreeViewCamera_NodeMouseClick;

            // Clear the event that occur when a treenode need to been add to pluginUseDevices
            this.specialBehaviorUserControl.AddPluginUseDeviceRequest -= SpecialBehaviorUserControl_AddPluginUseDeviceRequest;

            // Clear the event that occur when a treenode need to been removed from pluginUseDevices
            this.specialBehaviorUserControl.RemovePluginUseDeviceRequest -= SpecialBehaviorUserControl_RemovePluginUseDeviceRequest;

            // Clear the tree view
            this.treeViewCamera.Nodes.Clear();

            // Clear the plugin use device dictionary
            this.m_pluginUseDevices.Clear();
        }

        /// <summary>
        /// Event triggered when the CameraBehaviorAddOnUserControl is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraBehaviorAddOnUserControl_Load(object sender, EventArgs e)
        {
            // Docked at load time, when the control has a parent to fill.
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// This event occures when clicking a + in the tree
        /// </summary>
        /// <param name="sender">Node clicked - not used</param>
        /// <param name="e">Arguments - only expanded node for consideration</param>
        private void TreeViewCamera_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // The placeholder text marks a node whose children have not been loaded yet; an empty
            // node is also loaded.
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag is Item)
                {
                    Item item = e.Node.Tag as Item;

                    if (e.Node.Nodes.Count == 0 || e.Node.Nodes[0].Text == "...building")
                    {
                        item.GetChildrenAsync(OnBeforeExpandHandler, this, e.Node);
                    }
                }
            }
        }

        /// <summary>
        /// Only single cameras can be selected; folders, servers and group nodes clear the
        /// selection.
        /// </summary>
        private void TreeViewCamera_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag is Item)
                {
                    Item item = e.Node.Tag as Item;

                    /**
                     * Disallow clicking the non-Camera item and multi-selected cameras
                     */
                    if (item.FQID.Kind == Kind.Camera && item.FQID.FolderType == FolderType.No)
                    {
                        SetSelectedNode(e.Node);
                    }
                    else
                    {
                        SetSelectedNode(null);
                    }
                }
            }
        }

        /// <summary>
        /// Re-clicking the selected node does nothing, so unsaved panel state is not reset.
        /// </summary>
        private void SetSelectedNode(TreeNode node)
        {
            // Only handle difference selection
            if (this.m_selectedNode != node)
            {
                this.m_selectedNode = node;
                OnSelectedNodeChanged();
            }
        }

        /// <summary>
        /// Event triggered when the selected node changed;
        /// </summary>
        private void OnSelectedNodeChanged()
        {
            // Clear first so the enable checkbox handler is detached before the panel is refilled.
            this.specialBehaviorUserControl.ClearContent();

            if (m_selectedNode == null)
            {
                return;
            }

            // A stored entry shows the checkbox ticked with its behaviours; otherwise the camera
            // is shown unticked.
            var fqid = (m_selectedNode.Tag as Item).FQID;

            if (m_pluginUseDevices.ContainsKey(fqid))
            {
                this.specialBehaviorUserControl.FillContent(m_pluginUseDevices[fqid]);
            }
            else
            {
                this.specialBehaviorUserControl.FillContent(m_selectedNode.Tag as Item);
            }
        }

        /// <summary>
        /// Callback of GetChildrenAsync; callerReference is the tree node the children belong to.
        /// </summary>
        private void OnBeforeExpandHandler(List<Item> children, object callerReference)
        {
            TreeNode parentNode = (TreeNode)callerReference;

            // Make sure the parent node have shown
            parentNode.Expand();

            // Clear the children node
            parentNode.Nodes.Clear();

            // A null or empty result leaves the node with no children, which also removes the
            // placeholder.
            if (children != null && children.Count > 0)
            {
                foreach (Item child in children)
                {
                    if (child.FQID.Kind == Kind.Camera || child.FQID.Kind == Kind.Server)
                    {
                        TreeNode childNode = new TreeNode(child.Name);
                        childNode.Tag = child;

                        if (m_itemTypeToIx[child.FQID.Kind] != null)
                            // Associate the image with the item kind
                            childNode.ImageIndex = (childNode.SelectedImageIndex = (int)m_itemTypeToIx[child.FQID.Kind]);

                        // Folders keep a placeholder so they can still be expanded; single cameras
                        // other than the matching product are left out of the tree.
                        if (child.FQID.FolderType != FolderType.No)
                        {
                            // Use a dummy child to be able to show the +
                            childNode.Nodes.Add("...building");
                        }
                        else if (child.FQID.Kind == Kind.Camera)
                        {
                            // Only add the ELMEBEX camera
                            if (child.Properties.ContainsKey("ProductID") && child.Properties["ProductID"].ToUpper() == CameraBehaviorAddOnDefinition.ElmebexProductID)
                            {
                                // Keep the ELMEBEX camera
                            }
                            else
                            {
                                // Skipped cameras get no node and no child load.
                                continue;
                            }
                        }

                        // Add this node to the parent node
                        parentNode.Nodes.Add(childNode);

                        // Get the childNode items
                        child.GetChildrenAsync(OnBeforeExpandHandler, this, childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole dictionary; when the list holds one device twice, the later entry
        /// wins.
        /// </summary>
        private void SetPluginUseDeviceDict(List<SpecialBehaviorDevice> pluginUseDeviceList)
        {
            // No need to check the null, due to BuildSpecialBehaviorDeviceList() has been called.
            m_pluginUseDevices.Clear();

            foreach(var device in  pluginUseDeviceList)
            {
                // Keyed the same way as the add and remove requests, so toggling a camera finds
                // its entry.
                m_pluginUseDevices[device.RelatedDevice.FQID] = device;
            }
        }

        /// <summary>
        /// Raised when enabling a camera returned a device; the list is marked changed so it can be
        /// saved.
        /// </summary>
        private void SpecialBehaviorUserControl_AddPluginUseDeviceRequest(SpecialBehaviorDevice device)
        {
            // Add plugin use device to dictionary
            m_pluginUseDevices[device.RelatedDevice.FQID] = device;
            OnUserChange(null, null);
        }

        /// <summary>
        /// Only raises a change when the camera was actually in the list.
        /// </summary>
        private void SpecialBehaviorUserControl_RemovePluginUseDeviceRequest(Item item)
        {
            // Remove plugin use device from dictionary
            if (m_pluginUseDevices.ContainsKey(item.FQID))
            {
                m_pluginUseDevices.Remove(item.FQID);
                OnUserChange(null, null);
            }
        }
    }
}
