using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class Support
    {
        public const string GateCamera = "6c1a2f3e-0000-4000-8000-000000000011";
        public const string YardCamera = "6c1a2f3e-0000-4000-8000-000000000012";
        public const string LobbyCamera = "6c1a2f3e-0000-4000-8000-000000000013";

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Loads a site with the given content inside its root.</summary>
        public static void LoadSite(string content)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, $"<site id=\"6c1a2f3e-0000-4000-8000-000000000001\" name=\"Test site\">{content}</site>");
            EnvironmentManager.Instance.LoadSite(path);
        }

        /// <summary>One recorder: the maker's hardware with the gate and yard cameras at the port, and another maker's lobby camera.</summary>
        public static void LoadCameraSite(int port, string password = "password=\"4321\"", string extra = "")
        {
            LoadSite($@"<recordingServer id=""6c1a2f3e-0000-4000-8000-000000000002"" name=""Recorder 1"">
  <hardware id=""6c1a2f3e-0000-4000-8000-000000000003"" model=""Elmebex Velnelor XNO-6010"" address=""http://127.0.0.1:{port}"" userName=""admin"" {password}>
    <camera id=""{GateCamera}"" name=""Gate camera"" channel=""0"" productId=""ELMEBEX""/>
    <camera id=""{YardCamera}"" name=""Yard camera"" channel=""1"" productId=""ELMEBEX""/>
  </hardware>
  <hardware id=""6c1a2f3e-0000-4000-8000-000000000004"" model=""Other maker box"" address=""http://127.0.0.1:{port}"" userName=""admin"" password=""4321"">
    <camera id=""{LobbyCamera}"" name=""Lobby camera"" channel=""0"" productId=""OTHER""/>
  </hardware>
</recordingServer>" + extra);
        }

        /// <summary>Pumps the WinForms messages until the condition holds.</summary>
        public static bool WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
