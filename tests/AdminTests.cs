using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CameraBehaviorAddOn;
using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Xunit;

namespace Tests
{
    /// <summary>Windows Forms: run under Xvfb.</summary>
    public class AdminTests : IDisposable
    {
        private readonly int m_port = Support.FreePort();
        private readonly CameraStandIn.Camera m_camera;
        private readonly CameraBehaviorAddOnDefinition m_definition;
        private readonly ItemManager m_manager;
        private readonly Form m_form = new Form();
        private int m_changes;

        public AdminTests()
        {
            // Gives the test thread a Windows Forms context before any control exists, so work the
            // controls send back to their own thread has a context to go through.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // The camera answers only the two heater behaviours, so those are the only rows
            // expected after ticking.
            m_camera = new CameraStandIn.Camera(m_port, "admin", "4321", "PTZSupport=HeaterOn,HeaterOff");
            m_camera.Start();
            Support.LoadCameraSite(m_port);
            // Set before the definition is built. Dispose restores SmartClient for the other test
            // classes.
            EnvironmentManager.Instance.EnvironmentType = EnvironmentType.Administration;
            m_definition = new CameraBehaviorAddOnDefinition();
            m_manager = m_definition.ItemNodes.Single().ItemManager;
            // Counts every change the manager reports to the host; several tests assert exact
            // counts.
            m_manager.ConfigurationChanged += (sender, e) => m_changes++;
        }

        public void Dispose()
        {
            m_manager.ReleaseUserControl();
            m_form.Dispose();
            m_camera.Stop();
            EnvironmentManager.Instance.EnvironmentType = EnvironmentType.SmartClient;
        }

        private Item CreateItem(string name)
        {
            // The Kind comes from the definition's item node so the manager treats the item as its
            // own.
            var fqid = new FQID { ServerId = EnvironmentManager.Instance.MasterSite.ServerId, ObjectId = Guid.NewGuid(), Kind = m_definition.ItemNodes[0].Kind };
            var addControl = m_manager.GenerateAddUserControl(null, fqid);
            // Reaches the private textBoxName field by name; renaming that field breaks these
            // tests.
            Support.Field<TextBox>(addControl, "textBoxName").Text = name;
            return m_manager.CreateItem(null, fqid, addControl);
        }

        /// <summary>Shows the detail control and fills it with the item, as the Management Client does.</summary>
        private UserControl ShowDetail(Item item)
        {
            var detail = m_manager.GenerateDetailUserControl();
            m_form.Controls.Add(detail);
            m_form.Show();
            Fill(detail, item);
            return detail;
        }

        /// <summary>The tree's children arrive on the control's thread.</summary>
        private void Fill(UserControl detail, Item item)
        {
            m_manager.FillUserControl(item);
            // Done only when the server node has a child that is no longer the "...building"
            // placeholder.
            Assert.True(Support.WaitUntil(() => Tree(detail).Nodes.Count > 0 && Tree(detail).Nodes[0].Nodes.Count > 0 && Tree(detail).Nodes[0].Nodes[0].Text != "...building"));
        }

        private static TreeView Tree(UserControl detail) => Support.Field<TreeView>(detail, "treeViewCamera");

        private static UserControl Panel(UserControl detail) => Support.Field<UserControl>(detail, "specialBehaviorUserControl");

        private static CheckBox Enable(UserControl detail) => Support.Field<CheckBox>(Panel(detail), "checkBoxEnable");

        private static string[] Behaviors(UserControl detail) => Support.Field<DataGridView>(Panel(detail), "dataGridViewAvailableBehavior").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();

        private static void Click(UserControl detail, string cameraName)
        {
            var node = Tree(detail).Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == cameraName);
            // Calls the private click handler directly rather than simulating a mouse click.
            detail.GetType().GetMethod("TreeViewCamera_NodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(detail, new object[] { Tree(detail), new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        private string StoredDevices(Item item) => m_manager.GetItem(item.FQID).Properties["PluginUseDevices"];

        [Fact]
        public void Ticked_camera_is_asked_saved_and_shown_ticked_after_reload()
        {
            var other = CreateItem("Other");
            var item = CreateItem("Behaviours");
            var detail = ShowDetail(item);
            Assert.Equal("Recorder 1", Tree(detail).Nodes.Cast<TreeNode>().Single().Text);
            Assert.Equal(new[] { "Gate camera", "Yard camera" }, Tree(detail).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Expanding a server whose cameras are not loaded yet loads them.
            var server = Tree(detail).Nodes[0];
            // Puts the server back into its unloaded state: collapsed, with only the placeholder
            // child.
            server.Collapse();
            server.Nodes.Clear();
            server.Nodes.Add("...building");
            server.Expand();
            Assert.True(Support.WaitUntil(() => server.Nodes[0].Text == "Gate camera"));

            Click(detail, "Gate camera");
            Enable(detail).Checked = true;
            // The change is counted only after the camera answered, so the test waits for it.
            Assert.True(Support.WaitUntil(() => m_changes == 1));
            Assert.Equal(new[] { "HeaterOn", "HeaterOff" }, Behaviors(detail));
            Assert.True(m_manager.ValidateAndSaveUserControl());
            Assert.Contains(Support.GateCamera, StoredDevices(item));
            // Saving one item must not write the device list into another item.
            Assert.False(m_manager.GetItem(other.FQID).Properties.ContainsKey("PluginUseDevices"));

            m_manager.ClearUserControl();
            Fill(detail, item);
            Click(detail, "Gate camera");
            Assert.True(Enable(detail).Checked);
            Assert.Equal(new[] { "HeaterOn", "HeaterOff" }, Behaviors(detail));

            Enable(detail).Checked = false;
            // Unticking raises the change at once, without asking the camera, so no wait is
            // needed.
            Assert.Equal(2, m_changes);
            m_manager.ValidateAndSaveUserControl();
            Assert.DoesNotContain(Support.GateCamera, StoredDevices(item));
        }

        [Fact]
        public void Choosing_another_camera_while_one_is_asked_keeps_the_new_cameras_panel()
        {
            var detail = ShowDetail(CreateItem("Behaviours"));
            Click(detail, "Gate camera");
            Enable(detail).Checked = true;
            // Yard is chosen while the Gate camera is still being asked; the late answer must not
            // tick or fill Yard's panel.
            Click(detail, "Yard camera");

            Assert.True(Support.WaitUntil(() => m_changes == 1));
            Assert.False(Enable(detail).Checked);
            Assert.Empty(Behaviors(detail));
        }

        [Fact]
        public void A_stored_camera_the_site_no_longer_has_is_dropped_on_reload()
        {
            var item = CreateItem("Behaviours");
            var gone = new SpecialBehaviorDevice { RelatedDevice = new Item(new FQID { ObjectId = Guid.NewGuid(), Kind = Kind.Camera }, "Gone"), SpecialBehaviorList = { "WiperOn" } };
            SpecialBehaviorDeviceEx.TryGetPluginUseDevicePropXmlString(new[] { gone }.ToList(), out string xml);
            item.Properties["PluginUseDevices"] = xml;
            // Saved so that the manager reads the stored XML back when it fills the detail
            // control.
            Configuration.Instance.SaveItemConfiguration(m_definition.Id, item);

            ShowDetail(item);
            // Dropping the vanished camera counts as a change, so the host is told there is
            // something to save.
            Assert.Equal(1, m_changes);
            m_manager.ValidateAndSaveUserControl();
            Assert.DoesNotContain(gone.DeviceId.ToString(), StoredDevices(item));
        }

        [Fact]
        public void Item_manager_creates_finds_and_deletes_its_item()
        {
            var item = CreateItem("Gate behaviours");

            Assert.Equal("Gate behaviours", m_manager.GetItems().Single().Name);
            Assert.Equal("Gate behaviours", m_manager.GetItem(item.FQID).Name);
            m_manager.DeleteItem(item);
            Assert.Empty(m_manager.GetItems());
        }

        [Fact]
        public void Background_plugin_logs_its_start_and_its_stop_after_close()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // The background plug-in writes from another thread, hence the synchronized writer.
            // The real Console.Out is restored in finally.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                var background = m_definition.BackgroundPlugins.Single();
                background.Init();
                Assert.True(Support.WaitUntil(() => output.ToString().Contains("Now starting...")));
                background.Close();
                Assert.True(Support.WaitUntil(() => output.ToString().Contains("Now stopping..."), 5000));
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
