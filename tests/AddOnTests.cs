using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using CameraBehaviorAddOn;
using CameraBehaviorAddOn.Client;
using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using CommonLibrary;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Messaging;
using Xunit;

namespace Tests
{
    public class AddOnTests : IDisposable
    {
        private readonly int m_port = Support.FreePort();
        private readonly CameraStandIn.Camera m_camera;

        /// <summary>A second hardware of the maker, with no password and nothing listening.</summary>
        private static readonly string DockHardware = $@"<recordingServer id=""6c1a2f3e-0000-4000-8000-000000000005"" name=""Recorder 2"">
  <hardware id=""6c1a2f3e-0000-4000-8000-000000000006"" model=""ELMEBEX VELNELOR XNP-6400"" address=""http://127.0.0.1:{Support.FreePort()}"" userName=""admin"">
    <camera id=""6c1a2f3e-0000-4000-8000-000000000014"" name=""Dock camera"" channel=""0"" productId=""ELMEBEX""/>
  </hardware>
</recordingServer>";

        public AddOnTests()
        {
            // "Bogus" in a known group and the whole "Unknown" group are there to be dropped: the
            // first test expects only the other names, in the order given here. "4321" is the
            // password that GateInfo must send for the login to succeed.
            m_camera = new CameraStandIn.Camera(m_port, "admin", "4321", "Media=MetadataShareOn,Bogus;PTZSupport=HeaterOn,WiperOn,HeaterOff;Unknown=HeaterOn;Image=SimpleFocus");
            m_camera.Start();
            // The tests expect the dock camera to be listed after the gate and yard cameras of the
            // default site.
            Support.LoadCameraSite(m_port, extra: DockHardware);
        }

        public void Dispose() => m_camera.Stop();

        private DeviceBehaviorInfo GateInfo(string password) => new DeviceBehaviorInfo
        {
            DeviceId = new Guid(Support.GateCamera),
            Device = new Camera { Id = Support.GateCamera, Channel = 0 },
            Address = $"http://127.0.0.1:{m_port}",
            UserName = "admin",
            Password = password
        };

        [Fact]
        public void GetDeviceBehaviorInfoFrom_lists_the_answered_groups_in_order_skipping_unknown_names()
        {
            var info = GateInfo("4321").GetDeviceBehaviorInfoFrom().Result;

            Assert.True(info.SuccessGetBehaviorList);
            // Each name is paired with its group class. "Bogus" is gone from the media group, the
            // Unknown group's HeaterOn is absent, and the PTZ names keep the camera's order.
            Assert.Equal(new[] { "MediaGroup:MetadataShareOn", "PTZSupportGroup:HeaterOn", "PTZSupportGroup:WiperOn", "PTZSupportGroup:HeaterOff", "ImageGroup:SimpleFocus" },
                info.SpecialBehaviorList.Select(b => b.GetType().Name + ":" + b.BehaviorKind));
            Assert.Equal(new Guid(Support.GateCamera), info.DeviceId);

            // A refused login still yields an info object, flagged as failed and with an empty
            // list rather than null.
            var refused = GateInfo("wrong").GetDeviceBehaviorInfoFrom().Result;
            Assert.False(refused.SuccessGetBehaviorList);
            Assert.Empty(refused.SpecialBehaviorList);

            // An info with no address or login gives null instead of a failed result.
            Assert.Null(new DeviceBehaviorInfo().GetDeviceBehaviorInfoFrom().Result);
        }

        [Fact]
        public void Chosen_cameras_round_trip_as_xml_and_a_vanished_camera_is_invalid()
        {
            // Taken from the configuration so that the name shown after the round trip is the
            // site's "Gate camera".
            var gate = Configuration.Instance.GetItem(new FQID { ObjectId = new Guid(Support.GateCamera), Kind = Kind.Camera });
            var gone = new Item(new FQID { ObjectId = Guid.NewGuid(), Kind = Kind.Camera }, "Gone camera");
            var devices = new List<SpecialBehaviorDevice>
            {
                new SpecialBehaviorDevice { RelatedDevice = gate, SpecialBehaviorList = new List<string> { "HeaterOn", "WiperOn" } },
                new SpecialBehaviorDevice { RelatedDevice = gone, SpecialBehaviorList = new List<string> { "SimpleFocus" } }
            };
            var item = new Item(new FQID { ObjectId = Guid.NewGuid() }, "Item");
            // An item without a PluginUseDevices property gives empty lists for both the valid and
            // the invalid devices.
            Assert.Empty(SpecialBehaviorDeviceEx.BuildSpecialBehaviorDeviceList(item, out var noneInvalid));
            Assert.Empty(noneInvalid);

            Assert.True(SpecialBehaviorDeviceEx.TryGetPluginUseDevicePropXmlString(devices, out string xml));
            item.Properties["PluginUseDevices"] = xml;
            var read = SpecialBehaviorDeviceEx.BuildSpecialBehaviorDeviceList(item, out var invalid);

            Assert.Equal("Gate camera", read.Single().RelatedDevice.Name);
            Assert.Equal(new[] { "HeaterOn", "WiperOn" }, read.Single().SpecialBehaviorList);
            // The gone camera's Guid is not in the site, so it is reported as invalid rather than
            // returned with the gate camera.
            Assert.Equal(gone.FQID.ObjectId, invalid.Single().DeviceId);
        }

        /// <summary>
        /// Returns the dictionary from the first ManagedDeviceChanged raised after start, or null
        /// if none comes within 25 seconds. The handler is attached before start runs, so an event
        /// raised during start is not missed.
        /// </summary>
        private static Dictionary<Guid, DeviceBehaviorInfo> NextChange(CameraBehaviorRepository repository, Action start)
        {
            Dictionary<Guid, DeviceBehaviorInfo> changed = null;
            using (var done = new ManualResetEventSlim())
            {
                CameraBehaviorRepository.ManagedDeviceChangedHandler handler = info => { changed = info; done.Set(); };
                repository.ManagedDeviceChanged += handler;
                start();
                // The wait's result is ignored: on a timeout, changed stays null and the calling
                // test fails when it reads the dictionary.
                done.Wait(25000);
                repository.ManagedDeviceChanged -= handler;
            }
            return changed;
        }

        [Fact]
        public void Repository_lists_each_camera_of_the_makers_hardware_with_its_login()
        {
            var repository = new CameraBehaviorRepository();
            var cameras = NextChange(repository, repository.Init);
            repository.Close();

            // The test relies on the dictionary listing cameras in the order the repository added
            // them.
            Assert.Equal(new[] { "Gate camera", "Yard camera", "Dock camera" }, cameras.Values.Select(c => c.Device.Name));
            var gate = cameras[new Guid(Support.GateCamera)];
            Assert.Equal(new[] { $"http://127.0.0.1:{m_port}", "admin", "4321" }, new[] { gate.Address, gate.UserName, gate.Password });
            Assert.True(gate.SuccessGetBehaviorList);
            // The yard camera's channel 1 comes from the site's channel attribute; cameras without
            // one get 0.
            Assert.Equal(1, cameras[new Guid(Support.YardCamera)].Device.Channel);

            // The dock hardware's password cannot be read, and its camera does not answer.
            var dock = cameras.Values.Last();
            // A failed password read leaves an empty string, not null.
            Assert.Equal("", dock.Password);
            Assert.False(dock.SuccessGetBehaviorList);
        }

        [Fact]
        public void Repository_reads_the_site_again_after_a_configuration_change_from_administration()
        {
            // The first read sees only the gate and yard cameras. The dock hardware is then added,
            // so only the change message can make the repository see the third camera.
            Support.LoadCameraSite(m_port);
            var repository = new CameraBehaviorRepository();
            NextChange(repository, repository.Init);
            Support.LoadCameraSite(m_port, extra: DockHardware);

            var cameras = NextChange(repository, ChangeFromAdministration);
            repository.Close();

            Assert.Equal(new[] { "Gate camera", "Yard camera", "Dock camera" }, cameras.Values.Select(c => c.Device.Name));
        }

        /// <summary>One timer run, at once on this thread.</summary>
        private static void Run(CameraBehaviorRepository repository) =>
            typeof(CameraBehaviorRepository).GetMethod("OnTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(repository, new object[] { null });

        /// <summary>
        /// The message is sent through the MessageCommunication started for the master site's
        /// server id. The stub's Get throws when nothing was started for that id, so the repository
        /// must have been initialised first. The "Administration" server type marks the change as
        /// coming from that side.
        /// </summary>
        private static void ChangeFromAdministration() => MessageCommunicationManager.Get(EnvironmentManager.Instance.MasterSite.ServerId).TransmitMessage(
            new Message(MessageId.System.SystemConfigurationChangedIndication) { ExternalMessageSourceEndPoint = new FQID { ServerId = new ServerId { ServerType = "Administration" } } }, null, null);

        [Fact]
        public void Repository_rereads_after_a_failed_read_drops_removed_cameras_and_never_changes_a_handed_out_list()
        {
            Support.LoadCameraSite(m_port);
            var repository = new CameraBehaviorRepository();
            NextChange(repository, repository.Init);

            // A camera the configuration cannot read makes the whole read fail; the next run reads again.
            Support.LoadSite(@"<recordingServer><hardware model=""ELMEBEX VELNELOR"" address=""http://127.0.0.1"" userName=""admin""><camera id=""pending""/></hardware></recordingServer>");
            ChangeFromAdministration();
            Run(repository);
            Support.LoadCameraSite(m_port, extra: DockHardware);
            // No new change message is sent before this run, so the read succeeds here only
            // because the failed run left a reread pending.
            Run(repository);
            Assert.Equal(new[] { "Gate camera", "Yard camera", "Dock camera" }, repository.CameraBehaviorInfo.Values.Select(c => c.Device.Name));

            // Every eighth idle run asks the dock camera again, into a new list.
            var handedOut = repository.CameraBehaviorInfo;
            var dock = handedOut.Values.Last();
            for (int i = 0; i < 8; i++)
                Run(repository);
            // The dock camera has no behaviours, so it is asked again; the old list still holds
            // the old entry while the repository holds a new object.
            Assert.Same(dock, handedOut.Values.Last());
            Assert.NotSame(dock, repository.CameraBehaviorInfo.Values.Last());

            // Dropping the only camera without behaviours still replaces the list.
            Support.LoadCameraSite(m_port);
            ChangeFromAdministration();
            Run(repository);
            repository.Close();
            // Read after Close, so it checks the last list the repository kept.
            Assert.Equal(new[] { "Gate camera", "Yard camera" }, repository.CameraBehaviorInfo.Values.Select(c => c.Device.Name));
        }

        [Fact]
        public void Side_panel_pairs_on_and_off_and_its_buttons_drive_the_camera()
        {
            // English culture makes the group titles and action names match the expected strings
            // below.
            Language.GetInstance().InitLanguage();
            Language.GetInstance().SetLanguage(new CultureInfo("en-US"));
            // The view model reads from this shared service instance, which is initialised here
            // and closed once the list has been set.
            var repository = CameraBehaviorRepoService.GetInstance();
            NextChange(repository, repository.Init);
            var viewModel = new CameraBehaviorAddOnSidePanelWpfUserControlViewModel();
            viewModel.SetSpecialBehaviorList(Configuration.Instance.GetItem(new FQID { ObjectId = new Guid(Support.GateCamera), Kind = Kind.Camera }));
            repository.Close();

            // HeaterOn and HeaterOff merge into one Heater group with On and Off actions; every
            // other behaviour becomes a group with a single Run action.
            Assert.Equal(new[] { "Metadata share: Run", "Heater: On Off", "Wiper: Run", "Auto focus: Run" },
                viewModel.CategorizedSpecialBehaviors.Select(g => g.Title + ": " + string.Join(" ", g.ActionList.Select(a => a.Name))));

            // Index 1 is the Heater group and action 0 is On. The request reaches the camera
            // later, so the test polls with WaitUntil rather than checking at once.
            viewModel.RequestBehaviorCommand.Execute(viewModel.CategorizedSpecialBehaviors[1].ActionList[0]);
            Assert.True(Support.WaitUntil(() => m_camera.Heater));
            viewModel.RequestBehaviorCommand.Execute(viewModel.CategorizedSpecialBehaviors[2].ActionList[0]);
            Assert.True(Support.WaitUntil(() => m_camera.WiperRuns == 1));
            // Checks the exact CGI request, including the channel, that the camera received for
            // HeaterOn.
            Assert.Contains("/stw-cgi/ptzcontrol.cgi?msubmenu=aux&action=control&Channel=0&Command=HeaterOn", m_camera.Requests);
        }
    }
}
