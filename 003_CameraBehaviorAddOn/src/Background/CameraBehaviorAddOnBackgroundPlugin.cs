using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Background;

namespace CameraBehaviorAddOn.Background
{
    public class CameraBehaviorAddOnBackgroundPlugin : BackgroundPlugin
    {
        private bool _stop;
        private Thread _thread;

        /// <summary>
        /// Gets the unique ID from AddIn definition
        /// </summary>
        public override Guid Id
        {
            get { return CameraBehaviorAddOnDefinition.CameraBehaviorAddOnBackgroundPlugin; }
        }

        /// <summary>
        /// Gets the AddIn name from AddIn definition
        /// </summary>
        public override string Name
        {
            get { return "CameraBehaviorAddOn BackgroundPlugin"; }
        }

        /// <summary>
        /// Called by framework when AddIn is loaded
        /// </summary>
        public override void Init()
        {
            _stop = false;
            // The thread only idles until Close; it does no other work.
            _thread = new Thread(Run);
            _thread.Name = "CameraBehaviorAddOn Background Thread";
            _thread.Start();
        }

        /// <summary>
        /// Called by framework when AddIn is closed (unloaded)
        /// </summary>
        public override void Close()
        {
            // The loop sees the flag within about 2 seconds; Close does not wait for the thread to
            // end.
            _stop = true;
        }

        /// <summary>
        /// Whether this AddIn will initialized in the specified environment
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            // Loaded only in the Administration environment, not in the Smart Client.
            get { return new List<EnvironmentType> { EnvironmentType.Administration }; }
        }

        private void Run()
        {
            EnvironmentManager.Instance.Log(false, "CameraBehaviorAddOn background thread", "Now starting...");

            while (!_stop)
            {
                // The 2000 ms sleep sets how long shutdown can take to be noticed.
                Thread.Sleep(2000);
            }
            EnvironmentManager.Instance.Log(false, "CameraBehaviorAddOn background thread", "Now stopping...");
            _thread = null;
        }
    }
}
