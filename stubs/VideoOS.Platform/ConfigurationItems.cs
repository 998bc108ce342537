// Stand-in for the VMS SDK (VideoOS.Platform): the configuration tree, read from the site file.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public enum StateEnum { Idle, InProgress, Success, Error }

    public class ManagementServer
    {
        /// <summary>
        /// The site argument is ignored here, unlike the SDK, which reads the given site. The
        /// servers come from the file that EnvironmentManager.LoadSite read.
        /// </summary>
        public ManagementServer(Item site)
        {
            RecordingServerFolder = new RecordingServerFolder { RecordingServers = EnvironmentManager.Instance.Site.Elements("recordingServer").Select(s => new RecordingServer(s)).ToList() };
        }

        public RecordingServerFolder RecordingServerFolder { get; }
    }

    public class RecordingServerFolder
    {
        public List<RecordingServer> RecordingServers { get; set; }
    }

    public class RecordingServer
    {
        internal RecordingServer(XElement server)
        {
            HardwareFolder = new HardwareFolder { Hardwares = server.Elements("hardware").Select(h => new Hardware(h)).ToList() };
        }

        public HardwareFolder HardwareFolder { get; }
    }

    public class HardwareFolder
    {
        public List<Hardware> Hardwares { get; set; }
    }

    public class Hardware
    {
        private readonly XElement m_hardware;

        internal Hardware(XElement hardware)
        {
            m_hardware = hardware;
            CameraFolder = new CameraFolder { Cameras = hardware.Elements("camera").Select(c => new Camera { Id = (string)c.Attribute("id"), Name = (string)c.Attribute("name"), Channel = (int?)c.Attribute("channel") ?? 0 }).ToList() };
        }

        public CameraFolder CameraFolder { get; }

        /// <summary>"Model", "Address", "UserName": the site file's attribute of that name.</summary>
        public string GetProperty(string key) => (string)m_hardware.Attribute(char.ToLowerInvariant(key[0]) + key.Substring(1));

        /// <summary>Fails when the site file gives the hardware no password.</summary>
        public ServerTask ReadPasswordHardware()
        {
            var password = GetProperty("Password");
            // The task is already complete when it is returned here, unlike the SDK, where its
            // State can still be InProgress.
            return new ServerTask { State = password == null ? StateEnum.Error : StateEnum.Success, Password = password };
        }
    }

    public class CameraFolder
    {
        public List<Camera> Cameras { get; set; }
    }

    public class Camera
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Channel { get; set; }
    }

    public class ServerTask
    {
        internal string Password;
        public StateEnum State { get; set; }
        public string GetProperty(string key) => key == "Password" ? Password : null;
    }
}
