using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using CommonLibrary;
using CommonLibrary.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Messaging;

namespace CameraBehaviorAddOn
{
    /// <summary>
    /// Keeps the per-camera behavior info for the maker's cameras and refreshes it on a 15 second
    /// one-shot timer, re-reading the full camera list only after an administration configuration
    /// change.
    /// </summary>
    public class CameraBehaviorRepository
    {
        public delegate void ManagedDeviceChangedHandler(Dictionary<Guid, DeviceBehaviorInfo> info);

        public event ManagedDeviceChangedHandler ManagedDeviceChanged;


        /// <summary>
        /// Delay in milliseconds between timer runs: 15 * 1000 = 15000.
        /// </summary>
        private const int timerPeriod = 15 * 1000;


        /// <summary>
        /// Counts idle timer runs; every eighth idle run (about every 2 minutes at 15 s each)
        /// retries cameras whose behavior list was not yet read.
        /// </summary>
        private int m_timerThreadEnterWithoutDeviceChangedCount;

        private Dictionary<Guid, DeviceBehaviorInfo> m_cameraDict = new Dictionary<Guid, DeviceBehaviorInfo>();
        private object m_lock = new object();



        /// <summary>
        /// timer that triggers refresh of the list
        /// </summary>
        private System.Threading.Timer m_timer;
        /// <summary>
        /// Communication with the system - to watch for configuration updates
        /// </summary>
        private VideoOS.Platform.Messaging.MessageCommunication m_messageCommunication;
        /// <summary>
        /// Stores the information needed to handle the system configure event
        /// </summary>
        private Object m_systemConfigChangedFilter;
        /// <summary>
        /// whether process entries im m_cameraDict
        /// </summary>
        private bool m_systemConfigureChanged = true;

        /// <summary>
        /// The lock only guards reading the reference; the timer thread never writes into a
        /// dictionary once it is handed out, but replaces it with a new one.
        /// </summary>
        public Dictionary<Guid, DeviceBehaviorInfo> CameraBehaviorInfo { get { lock (m_lock) { return m_cameraDict; } } }

        /// <summary>
        /// Constructor
        /// </summary>
        public CameraBehaviorRepository()
        {
        }

        /// <summary>
        /// Initialize service, and start timer
        /// </summary>
        public void Init()
        {
            // Create the timer (but since we specify timeSpan.Infinite, then timer won't start running until we call "set"
            m_timer = new System.Threading.Timer(OnTimer);

            // Set up messaging to initialize the SystemConfigurationChangedIndication
            // Tell the messagecommunication who we are, where we are, and how we communicate
            MessageCommunicationManager.Start(EnvironmentManager.Instance.MasterSite.ServerId);
            m_messageCommunication = MessageCommunicationManager.Get(EnvironmentManager.Instance.MasterSite.ServerId);

            // Only the configuration-changed indication is filtered in, so
            // PluginConfigurationChangedAfter sees no other message kinds.
            m_systemConfigChangedFilter = m_messageCommunication.RegisterCommunicationFilter(
                new MessageReceiver(PluginConfigurationChangedAfter),
                new CommunicationIdFilter(MessageId.System.SystemConfigurationChangedIndication)
                );

            // Runs OnTimer at once, one shot; each run re-arms the timer itself.
            m_timer.Change(0, Timeout.Infinite);
        }

        public void Close()
        {
            if (m_timer != null)
            {
                m_timer.Dispose();
                m_timer = null;
            }
            // Clean up by unregistering messages
            m_messageCommunication.UnRegisterCommunicationFilter(m_systemConfigChangedFilter);

            MessageCommunicationManager.Stop(EnvironmentManager.Instance.MasterSite.ServerId);
        }



        /// <summary>
        /// Periodic update of data
        /// </summary>
        /// <param name="state"></param>
        private void OnTimer(object state)
        {
            // Stops the timer while this run works, so slow camera requests never overlap a second
            // run.
            m_timer.Change(Timeout.Infinite, Timeout.Infinite);

            bool systemConfigureChanged = false;
            Dictionary<Guid, DeviceBehaviorInfo> locCameraDict = null;
            lock (m_lock)
            {
                // The flag is read and cleared under the lock, so a change signalled during this
                // run is kept for the next run.
                systemConfigureChanged = m_systemConfigureChanged;
                locCameraDict = m_cameraDict;
                m_systemConfigureChanged = false;
            }

            // There is a fresh connection, get all camera info
            if (systemConfigureChanged)
            {
                var currentSystemCameras = GetCameras();
                // On a failed camera read the flag is set again, so the next run re-reads the
                // full list.
                if (currentSystemCameras == null)
                {
                    lock (m_lock)
                    {
                        m_systemConfigureChanged = true;
                    }
                    m_timer.Change(timerPeriod, Timeout.Infinite);
                    return;
                }
                Dictionary<Guid, DeviceBehaviorInfo> completeDict;
                List<DeviceBehaviorInfo> behaviorNeedDeviceList;
                bool bHaveCameraData = CompareCameraDicts(locCameraDict, currentSystemCameras, out completeDict, out behaviorNeedDeviceList);

                // When every current camera already has its behavior list and none was dropped
                // from the system, the dictionary and event are left untouched.
                if (!bHaveCameraData || completeDict.Count != locCameraDict.Count)
                {
                    if (behaviorNeedDeviceList.Count > 0)
                    {
                        foreach (var data in RequestBehaviorList(behaviorNeedDeviceList))
                        {
                            completeDict[data.DeviceId] = data;
                        }
                    }                    

                    lock (m_lock)
                    {
                        m_cameraDict = completeDict;
                        m_timerThreadEnterWithoutDeviceChangedCount = 0;
                    }
                    // Handlers run on the timer thread.
                    ManagedDeviceChanged?.Invoke(m_cameraDict);

                }
            }
            else
            {
                int count = 0;
                lock (m_lock)
                {
                    count = m_timerThreadEnterWithoutDeviceChangedCount;
                    // Counter wraps from 7 to 0, so it stays in 0..7; the local copy taken before
                    // the wrap decides whether this run retries.
                    if (m_timerThreadEnterWithoutDeviceChangedCount % 8 == 7)
                    {
                        m_timerThreadEnterWithoutDeviceChangedCount = 0;
                    }
                    else
                    {
                        m_timerThreadEnterWithoutDeviceChangedCount++;
                    }
                }

                if (count % 8 == 7)
                {
                    var behaviorNeedDeviceList = locCameraDict.Values.Where(x => x.SuccessGetBehaviorList == false);
                    if (behaviorNeedDeviceList != null)
                    {
                        var requestedList = RequestBehaviorList(behaviorNeedDeviceList.ToList());
                        if (requestedList.Count > 0)
                        {
                            // Writes into a copy, as CameraBehaviorInfo has handed out the
                            // dictionary itself.
                            locCameraDict = new Dictionary<Guid, DeviceBehaviorInfo>(locCameraDict);
                            foreach (var data in requestedList)
                            {
                                locCameraDict[data.DeviceId] = data;
                            }

                            lock (m_lock)
                            {
                                m_cameraDict = locCameraDict;
                            }
                            ManagedDeviceChanged?.Invoke(m_cameraDict);

                        }
                    }
                }

            }

            // Re-arms for one more run; an exception earlier in this method skips this and stops
            // the refresh.
            m_timer.Change(timerPeriod, Timeout.Infinite);
        }



        /// <summary>
        /// Returns true only when every current camera is already cached with a behavior list;
        /// completeDict holds every current camera, and cameras not in the current list are
        /// dropped from it.
        /// </summary>
        private bool CompareCameraDicts(Dictionary<Guid, DeviceBehaviorInfo> locCameraDict, Dictionary<Guid, DeviceBehaviorInfo> currentSystemCameras, out Dictionary<Guid, DeviceBehaviorInfo> completeDict, out List<DeviceBehaviorInfo> behaviorNeedDeviceList)
        {
            completeDict = new Dictionary<Guid, DeviceBehaviorInfo>(capacity: currentSystemCameras.Count);
            behaviorNeedDeviceList = new List<DeviceBehaviorInfo>(currentSystemCameras.Count);

            bool bExistsNeedRequest = false;
            foreach(var info in currentSystemCameras)
            {
                if(locCameraDict.ContainsKey(info.Key) && locCameraDict[info.Key].SuccessGetBehaviorList)
                {
                    completeDict[info.Key] = locCameraDict[info.Key];
                }
                else
                {
                    // Kept without a behavior list, so a later retry run asks it again.
                    completeDict[info.Key] = info.Value;
                    behaviorNeedDeviceList.Add(info.Value);
                    bExistsNeedRequest = true;
                }
            }

            return !bExistsNeedRequest;
        }

        /// <summary>
        /// Blocks on each device request in turn; devices that return null are left out, so the
        /// caller keeps their earlier entry.
        /// </summary>
        private List<DeviceBehaviorInfo> RequestBehaviorList(List<DeviceBehaviorInfo> behaviorNeedDeviceList)
        {
            var result = new List<DeviceBehaviorInfo>(behaviorNeedDeviceList.Count);

            foreach (var needDevice in behaviorNeedDeviceList)
            {
                var data = needDevice.GetDeviceBehaviorInfoFrom().Result;
                if (data != null)
                {
                    result.Add(data);
                }
            }

            return result;
        }



        /// <summary>
        /// Returns the maker's cameras keyed by camera id, or null when reading the configuration
        /// throws.
        /// </summary>
        private Dictionary<Guid,DeviceBehaviorInfo> GetCameras()
        {
            try
            {
                Dictionary<Guid, DeviceBehaviorInfo> list = new Dictionary<Guid, DeviceBehaviorInfo>();


                var RecordingServerList = new ManagementServer(EnvironmentManager.Instance.MasterSite).RecordingServerFolder.RecordingServers;
                foreach (var hw in RecordingServerList.SelectMany(rs => rs.HardwareFolder.Hardwares)
                   )// I'm interested in the hardware of each device.
                {
                    if (hw.CameraFolder.Cameras == null || hw.CameraFolder.Cameras.Count == 0)
                        continue;

                    string model = hw.GetProperty("Model");
                    if (model != null)
                    {
                        // Matches the model text case-insensitively by upper-casing it first.
                        if (model.ToUpper().Contains("ELMEBEX VELNELOR"))
                        {
                            string address = hw.GetProperty("Address");
                            if (address != null)
                            {
                                string userName = hw.GetProperty("UserName");
                                if (userName != null)
                                {
                                    string password = "";
                                    ServerTask result = hw.ReadPasswordHardware();
                                    // On an error state the password stays empty and the cameras
                                    // are still added; a success state with no password skips the
                                    // whole hardware.
                                    if (result.State == StateEnum.Error)
                                    {
                                        EnvironmentManager.Instance.Log(true, "CameraBehaviorRepository", "ReadPasswordHardware failed");
                                    }
                                    else if (result.State == StateEnum.Success)
                                    {
                                        password = result.GetProperty("Password");
                                        if (password == null)
                                        {
                                            continue;
                                        }
                                    }

                                    foreach (var cam in hw.CameraFolder.Cameras)
                                    {
                                        var info = new DeviceBehaviorInfo
                                        {
                                            DeviceId = new Guid(cam.Id),
                                            Device = cam,
                                            Address = address,
                                            UserName = userName,
                                            Password = password
                                        };
                                        // All cameras on one hardware share its address and login.
                                        list[new Guid(cam.Id)] = info;
                                    }
                                }
                            }
                        }
                    }
                }

                return list;

            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "CameraBehaviorRepository", ex.ToString());
                return null;
            }
        }



        private object PluginConfigurationChangedAfter(Message message, FQID dest, FQID source)
        {
            // Only configuration changes coming from the administration side mark the list for a
            // full re-read.
            if (message.ExternalMessageSourceEndPoint.ServerId.ServerType.ToUpper() == "ADMINISTRATION")
            {
                lock (m_lock)
                {
                    m_systemConfigureChanged = true;
                }

                return null;
            }
            return null;


        }
    }
}
