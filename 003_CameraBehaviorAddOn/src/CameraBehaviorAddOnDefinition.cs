using System;
using System.Drawing;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using CameraBehaviorAddOn.Client;
using CommonLibrary;

namespace CameraBehaviorAddOn
{
    /// <summary>
    /// Definition Class of the CameraBehaviorAddOn Plugin
    /// ===================================
    /// HOW IT WORKS:
    /// Allows you to initialize your plugin (declare impplemented features types, item structure in the overview)
    /// and define other plugin properties (methods)
    /// </summary>
    [VideoOS.Platform.GenerateId]
    public class CameraBehaviorAddOnDefinition : PluginDefinition
    {
        /// <summary>
        /// Set in Init, so these stay null before it runs.
        /// </summary>
        private static Image _treeNodeImage;
        private static Image _topTreeNodeImage;


        // GenerateId attribute means that the next Guid storage location expression will be automatically generated if it currently is Guid.Empty
        // Each of the following GUIDs must have its own constant name (for referencing) and its own unchangable Guid (static readonly)
        [VideoOS.Platform.GenerateId]
        internal static Guid CameraBehaviorAddOnPluginId = new System.Guid("0b5e8b12-b252-4612-b77c-529e0378853D");

        /// <summary>
        /// Each GUID identifies its item to the platform and must stay the same across releases.
        /// </summary>
        [VideoOS.Platform.GenerateId]
        internal static Guid CameraBehaviorAddOnKind = new System.Guid("1AEA7957-8392-4db4-AAB3-1149F6E0E5E7");


        [VideoOS.Platform.GenerateId]
        internal static Guid CameraBehaviorAddOnSidePanel = new System.Guid("eb5a69b4-b8e7-4578-b917-24809e1f0c80");

        [VideoOS.Platform.GenerateId]
        internal static Guid CameraBehaviorAddOnBackgroundPlugin = new System.Guid("a1785b3a-2354-4aa0-8b90-92737ed69663");

        [VideoOS.Platform.GenerateId]
        internal static Guid SpecialBehaviorTabPlugin = new System.Guid("F4B0DFDD-C4B8-4E12-A06A-622F67EFDE4C");

        /// <summary>
        /// Shared keys kept as constants so other parts of the plugin use the same text.
        /// </summary>
        internal const string PluginUseDevicesPropKey = "PluginUseDevices";

        internal const string ElmebexProductID = "ELMEBEX";

        /// <summary>
        /// List of side-panel plug-ins to show
        /// </summary>
        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();

        /// <summary>
        /// The item node and background plug-in are built with the definition, so the host finds
        /// them whether or not Init has run.
        /// </summary>
        public override List<ItemNode> ItemNodes { get; } = new List<ItemNode> { new ItemNode(CameraBehaviorAddOnKind, "CameraBehaviorAddOn", new Admin.CameraBehaviorAddOnItemManager(CameraBehaviorAddOnKind)) };

        public override List<VideoOS.Platform.Background.BackgroundPlugin> BackgroundPlugins { get; } = new List<VideoOS.Platform.Background.BackgroundPlugin> { new Background.CameraBehaviorAddOnBackgroundPlugin() };

        /// <summary>
        /// static Constructor is being called at startup
        /// </summary>
        static CameraBehaviorAddOnDefinition()
        {

        }
        private CameraBehaviorRepository m_cameraBehaviorRepository;


        /// <summary>
        /// Return the icon that shows as "Plugin!" in the technical overview
        /// </summary>
        internal static System.Drawing.Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        /// <summary>
        /// This method is called once the environment is operational.
        /// In the Smart Client the camera behavior repository is started and the side panel is registered.
        /// </summary>
        public override void Init()
        {
            // Bitmaps are defined in VideoOS.Platform.UI.Util.cs and listed in the collection object VideoOS.Platform.UI.Util.ImageList
            _treeNodeImage = VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.SDK_VSIx];
            _topTreeNodeImage = VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.SDK_VSIx];

            // The repository and side panel exist only in the Smart Client; in other environments
            // the repository stays null and Close skips it.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                // 중앙 컨트롤러 플러그인
                m_cameraBehaviorRepository = CameraBehaviorRepoService.GetInstance();
                _sidePanelPlugins.Add(new CameraBehaviorAddOnSidePanelPlugin());
                // The side panel is added before Init starts the timer, whose first run fires at
                // once.
                m_cameraBehaviorRepository.Init();
            }
        }


        /// <summary>
        /// OPTIONAL: This method is called when the environment closes.
        /// This is the place to unregister internal events that was registered at Init. Events originating from the current plug-in does this automatically.
        /// To avoid out-of-memory referential mistakes, it is a good idea to clean up here from events that point into this plug-in.
        /// Additionally, optimize memory consumption for your plug-in by cleaning up after you self in areas that was set up from the Init method.
        /// </summary>
        public override void Close()
        {
            // Null outside the Smart Client, where Init never created it.
            if (m_cameraBehaviorRepository != null)
            {
                m_cameraBehaviorRepository.Close();
            }
            _sidePanelPlugins.Clear();
        }

        /// <summary>
        /// Return the unique Guid that defines this PLUGIN kind
        /// </summary>
        public override Guid Id
        {
            get { return CameraBehaviorAddOnPluginId; }
        }

        /// <summary>
        /// Reference to top tree node that this plugin uses (it can use other types)
        /// </summary>
        public override Guid SharedNodeId
        {
            // Shares the top tree node from CommonLibrary with the maker's other plugins.
            get { return CommonLibrary.ElmebexPlugin.TopNode; }
        }

        /// <summary>
        /// Name of plugin shown in trees
        /// </summary>
        public override string Name
        {
            get { return CommonLibrary.ElmebexPlugin.NodeName; }
        }

        /// <summary>
        /// Company name shown in About boxes
        /// </summary>
        public override string Manufacturer
        {
            get { return AssemblyInfo.CompanyName; }
        }

        /// <summary>
        /// Version shown in about boxes.
        /// This number will also be used in the log file from the runtime.
        /// </summary>
        public override string VersionString
        {
            // Kept apart from the AssemblyInfo version constants; change both when releasing.
            get { return "1.01.00_221216"; }
        }

        /// <summary>
        /// Icon for the plugin
        /// </summary>
        public override System.Drawing.Image Icon
        {
            get { return _topTreeNodeImage; }
        }
        /// <summary>
        /// Whether the user control fills the entire panel
        /// </summary>
        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }

        /// <summary>
        /// This list contains the side panel plug-ins of this plugin
        /// </summary>
        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get
            {
                return _sidePanelPlugins;
            }
        }

    }
}
