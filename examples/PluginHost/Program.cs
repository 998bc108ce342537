// Example host: plays the VMS host's part for each plug-in job, one mode a job.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AISearchWiseDetector.SearchAgent;
using CameraBehaviorAddOn;
using CameraBehaviorAddOn.Client;
using CommonLibrary;
using VideoOS.Platform;
using VideoOS.Platform.Search;

namespace PluginHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PluginHost.exe search SITEFILE FROM TO CAMERA... [--area CAMERA=BASE64]\n" +
                                  "       PluginHost.exe panel SITEFILE CAMERA [TITLE:BUTTON...]\n" +
                                  "       PluginHost.exe admin SITEFILE");
                return 2;
            }
            EnvironmentManager.Instance.LoadSite(args[1]);
            switch (args[0])
            {
                case "search": return Search(args.Skip(2).ToList());
                case "panel": return Panel(args[2], args.Skip(3).ToList());
                case "admin": return Admin();
                default: Console.WriteLine("unknown mode " + args[0]); return 2;
            }
        }

        /// <summary>The site's cameras, as the host lists them under their recording servers.</summary>
        private static List<Item> Cameras() => Configuration.Instance.GetItemsByKind(Kind.Camera).SelectMany(s => s.GetChildren()).ToList();

        /// <summary>What the Smart Client does when the user searches with the WiseDetector plug-in.</summary>
        private static int Search(List<string> args)
        {
            var agent = new WDSearchAgentPlugin();
            agent.Init();
            var definition = agent.CreateSearchDefinition(new SearchScope());
            var filter = agent.SearchFilterCategory.SearchFilters.First();
            var cameras = Cameras();

            var areaIndex = args.IndexOf("--area");
            if (areaIndex >= 0)
            {
                var value = (AreaHitmapFilterValue)filter.CreateValue();
                foreach (var area in args.Skip(areaIndex + 1).Select(a => a.Split(new[] { '=' }, 2)))
                    value.dicHitmap[cameras.First(c => c.Name == area[0]).FQID.ObjectId] = area[1];
                definition.SearchCriteria.AddFilterValue(filter, value);
                args = args.Take(areaIndex).ToList();
            }

            var items = cameras.Where(c => args.Skip(2).Contains(c.Name)).ToList();
            foreach (var result in definition.RunSearch(DateTime.Parse(args[0]), DateTime.Parse(args[1]), items))
            {
                var properties = result.GetPropertiesAsync().Result.Select(p => $"{p.Name}={p.Value}");
                Console.WriteLine($"{result.Item.Name}  {result.BeginTime:s} - {result.EndTime:s}  trigger {result.TriggerTime:s}  {string.Join("  ", properties)}");
            }
            agent.Close();
            return 0;
        }

        /// <summary>
        /// What the Smart Client does once the add-on is loaded: the repository finds the cameras,
        /// the side panel lists the named camera's behaviours, and each named button is pressed.
        /// </summary>
        private static int Panel(string cameraName, List<string> buttons)
        {
            // The side panel plug-in's Init, which cannot load without WPF, sets the language so.
            Language.GetInstance().InitLanguage();
            Language.GetInstance().SetLanguage(Thread.CurrentThread.CurrentUICulture);

            var repository = CameraBehaviorRepoService.GetInstance();
            var changed = new ManualResetEventSlim();
            repository.ManagedDeviceChanged += info => changed.Set();
            repository.Init();
            if (!changed.Wait(TimeSpan.FromSeconds(30)))
                Console.WriteLine("no camera of the maker answered");

            var camera = Cameras().First(c => c.Name == cameraName);
            var viewModel = new CameraBehaviorAddOnSidePanelWpfUserControlViewModel();
            viewModel.SetSpecialBehaviorList(camera);
            foreach (var group in viewModel.CategorizedSpecialBehaviors)
                Console.WriteLine($"{group.Title}: {string.Join(" | ", group.ActionList.Select(a => a.Name))}");

            var pending = new PendingOperations();
            SynchronizationContext.SetSynchronizationContext(pending);
            foreach (var button in buttons.Select(b => b.Split(':')))
            {
                var action = viewModel.CategorizedSpecialBehaviors.Where(g => g.Title == button[0]).SelectMany(g => g.ActionList).First(a => a.Name == button[1]);
                Console.WriteLine($"press {button[0]}: {button[1]}");
                viewModel.RequestBehaviorCommand.Execute(action);
                pending.Wait();
            }
            repository.Close();
            return 0;
        }

        /// <summary>
        /// What the Management Client does: add an item with the typed name, then show its detail
        /// control with Save, Reload and Delete.
        /// </summary>
        private static int Admin()
        {
            EnvironmentManager.Instance.EnvironmentType = EnvironmentType.Administration;
            var definition = new CameraBehaviorAddOnDefinition();
            var manager = definition.ItemNodes[0].ItemManager;
            var background = definition.BackgroundPlugins[0];
            manager.Init();
            background.Init();

            var fqid = new FQID { ServerId = EnvironmentManager.Instance.MasterSite.ServerId, ObjectId = Guid.NewGuid(), Kind = definition.ItemNodes[0].Kind };
            var addControl = manager.GenerateAddUserControl(null, fqid);
            var addForm = new Form { Text = "Add " + definition.ItemNodes[0].Name, Width = 360, Height = 120 };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            addControl.Dock = DockStyle.Fill;
            addForm.Controls.Add(addControl);
            addForm.Controls.Add(ok);
            addForm.AcceptButton = ok;
            if (addForm.ShowDialog() != DialogResult.OK || !manager.ValidateAddUserControl(addControl))
                return 1;
            var item = manager.CreateItem(null, fqid, addControl);

            var form = new Form { Text = item.Name, Width = 1060, Height = 840 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var save = new Button { Text = "Save", Enabled = false };
            var reload = new Button { Text = "Reload" };
            var delete = new Button { Text = "Delete" };
            buttons.Controls.AddRange(new Control[] { save, reload, delete });
            var detail = manager.GenerateDetailUserControl();
            form.Controls.Add(detail);
            form.Controls.Add(buttons);
            manager.ConfigurationChanged += (sender, e) => save.Enabled = true;
            save.Click += (sender, e) => save.Enabled = !manager.ValidateAndSaveUserControl();
            reload.Click += (sender, e) => { manager.ClearUserControl(); manager.FillUserControl(item); save.Enabled = false; };
            delete.Click += (sender, e) => { manager.DeleteItem(item); form.Close(); };
            manager.FillUserControl(item);
            Application.Run(form);

            manager.ReleaseUserControl();
            manager.Close();
            background.Close();
            return 0;
        }
    }

    /// <summary>Counts the async void operations started under it, so the host can wait for them.</summary>
    internal class PendingOperations : SynchronizationContext
    {
        private int m_pending;

        public override void OperationStarted() => Interlocked.Increment(ref m_pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref m_pending);

        public void Wait()
        {
            while (Volatile.Read(ref m_pending) > 0)
                Thread.Sleep(20);
        }
    }
}
