// Stand-in for the VMS SDK (VideoOS.Platform): not the real SDK. Only the members the plug-ins
// call, answering from a site file that the host loads with EnvironmentManager.LoadSite.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Search;

namespace VideoOS.Platform
{
    [AttributeUsage(AttributeTargets.All)]
    public class GenerateIdAttribute : Attribute { }

    public static class Kind
    {
        public static readonly Guid Camera = new Guid("5135BA21-F1DC-4321-806A-6CE2017343C0");
        public static readonly Guid Server = new Guid("2A46EBB8-6DC6-4DB9-8CD2-1B3C3F2A4A7B");
    }

    public enum FolderType { No, SystemDefined, UserDefined }

    public enum EnvironmentType { SmartClient, Administration, Service }

    public enum WorkSpaceState { Normal, Maximized }

    public static class ClientControl
    {
        public static readonly Guid LiveBuildInWorkSpaceId = new Guid("8C1F0F0F-2E4B-4C38-9A3E-0D6C3A1E7D11");
    }

    public class ServerId
    {
        public string ServerType { get; set; }
        public Guid Id { get; set; }
    }

    public class FQID
    {
        public ServerId ServerId { get; set; }
        public Guid ObjectId { get; set; }
        public Guid Kind { get; set; }
        public FolderType FolderType { get; set; }

        public override bool Equals(object obj) => obj is FQID other && other.ObjectId == ObjectId && other.Kind == Kind;
        public override int GetHashCode() => ObjectId.GetHashCode();
    }

    public class Item
    {
        public Item() { }
        public Item(FQID fqid, string name) { FQID = fqid; Name = name; }

        public FQID FQID { get; set; }
        public string Name { get; set; }
        public ServerId ServerId => FQID.ServerId;
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        /// <summary>A server's children are its cameras; a camera has none.</summary>
        public List<Item> GetChildren()
        {
            var server = EnvironmentManager.Instance.Site?.Elements("recordingServer").FirstOrDefault(s => (Guid)s.Attribute("id") == FQID.ObjectId);
            return server == null ? new List<Item>() : server.Descendants("camera").Select(Configuration.CameraItem).ToList();
        }

        /// <summary>Calls back later, through the calling (the control's) thread's context.</summary>
        public void GetChildrenAsync(Action<List<Item>, object> callback, System.Windows.Forms.Control control, object callerReference)
        {
            var children = GetChildren();
            (SynchronizationContext.Current ?? new SynchronizationContext()).Post(state => callback(children, callerReference), null);
        }
    }

    public class EnvironmentManager
    {
        public static EnvironmentManager Instance { get; } = new EnvironmentManager();
        private readonly MessageCommunication m_messages = new MessageCommunication();

        public EnvironmentType EnvironmentType { get; set; } = EnvironmentType.SmartClient;
        public Item MasterSite { get; private set; }
        internal XElement Site { get; private set; }

        /// <summary>Stand-in call: the host names the site file that plays the VMS.</summary>
        public void LoadSite(string path)
        {
            Site = XElement.Load(path);
            var id = (Guid?)Site.Attribute("id") ?? Guid.Empty;
            MasterSite = new Item(new FQID { ServerId = new ServerId { ServerType = "XPCO", Id = id }, ObjectId = id, Kind = Kind.Server }, (string)Site.Attribute("name"));
        }

        public void Log(bool error, string source, string message)
        {
            // Writes to the console here, not to the SDK's log.
            Console.WriteLine($"{(error ? "ERROR" : "INFO")} [{source}] {message}");
        }

        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter) => m_messages.RegisterCommunicationFilter(receiver, filter);

        public void UnRegisterReceiver(object token) => m_messages.UnRegisterCommunicationFilter(token);
    }

    public class Configuration
    {
        public static Configuration Instance { get; } = new Configuration();

        private static XElement Site => EnvironmentManager.Instance.Site;

        internal static Item CameraItem(XElement camera)
        {
            var item = new Item(new FQID { ServerId = EnvironmentManager.Instance.MasterSite.ServerId, ObjectId = (Guid)camera.Attribute("id"), Kind = Kind.Camera }, (string)camera.Attribute("name"));
            item.Properties["ProductID"] = (string)camera.Attribute("productId") ?? "";
            return item;
        }

        /// <summary>For cameras, the recording servers that hold them, as folders to expand.</summary>
        public List<Item> GetItemsByKind(Guid kind)
        {
            // The kind argument is ignored here, so every call returns the recording servers,
            // whereas in the SDK the kind chooses what is returned.
            return Site.Elements("recordingServer").Select(s => new Item(new FQID { ServerId = EnvironmentManager.Instance.MasterSite.ServerId, ObjectId = (Guid)s.Attribute("id"), Kind = Kind.Server, FolderType = FolderType.SystemDefined }, (string)s.Attribute("name"))).ToList();
        }

        public Item GetItem(FQID fqid)
        {
            var camera = Site.Descendants("camera").FirstOrDefault(c => (Guid)c.Attribute("id") == fqid.ObjectId);
            return camera == null ? null : CameraItem(camera);
        }

        public void SaveItemConfiguration(Guid pluginId, Item item)
        {
            DeleteItemConfiguration(pluginId, item);
            Site.Add(new XElement("item", new XAttribute("plugin", pluginId), new XAttribute("kind", item.FQID.Kind), new XAttribute("id", item.FQID.ObjectId), new XAttribute("name", item.Name ?? ""),
                item.Properties.Select(p => new XElement("property", new XAttribute("key", p.Key), new XAttribute("value", p.Value)))));
        }

        public List<Item> GetItemConfigurations(Guid pluginId, Item parentItem, Guid kind)
        {
            // parentItem is ignored here, so every item of the kind is returned; the SDK returns
            // only the children of parentItem, or the top level when it is null.
            return ItemElements(pluginId).Where(e => (Guid)e.Attribute("kind") == kind).Select(e =>
            {
                var item = new Item(new FQID { ServerId = EnvironmentManager.Instance.MasterSite.ServerId, ObjectId = (Guid)e.Attribute("id"), Kind = kind }, (string)e.Attribute("name"));
                foreach (var p in e.Elements("property"))
                    item.Properties[(string)p.Attribute("key")] = (string)p.Attribute("value");
                return item;
            }).ToList();
        }

        public Item GetItemConfiguration(Guid pluginId, Guid kind, Guid id)
        {
            return GetItemConfigurations(pluginId, null, kind).FirstOrDefault(i => i.FQID.ObjectId == id);
        }

        public void DeleteItemConfiguration(Guid pluginId, Item item)
        {
            ItemElements(pluginId).Where(e => (Guid)e.Attribute("id") == item.FQID.ObjectId).Remove();
        }

        private static IEnumerable<XElement> ItemElements(Guid pluginId) => Site.Elements("item").Where(e => (Guid)e.Attribute("plugin") == pluginId);
    }

    public abstract class PluginDefinition
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public virtual string Manufacturer => "";
        public virtual string VersionString => "";
        public virtual Image Icon => null;
        public virtual Guid SharedNodeId => Guid.Empty;
        public virtual bool UserControlFillEntirePanel => false;
        public virtual void Init() { }
        public virtual void Close() { }
        public virtual List<ItemNode> ItemNodes => new List<ItemNode>();
        public virtual List<BackgroundPlugin> BackgroundPlugins => new List<BackgroundPlugin>();
        public virtual List<SidePanelPlugin> SidePanelPlugins => new List<SidePanelPlugin>();
        public virtual IEnumerable<SearchAgentPlugin> SearchAgentPlugins => Enumerable.Empty<SearchAgentPlugin>();
        public virtual IEnumerable<SearchUserControlsPlugin> SearchUserControlsPlugins => Enumerable.Empty<SearchUserControlsPlugin>();
    }

    /// <summary>A kind of item the Management Client lists, with the manager that keeps its items.</summary>
    public class ItemNode
    {
        public ItemNode(Guid kind, string name, ItemManager itemManager)
        {
            Kind = kind;
            Name = name;
            ItemManager = itemManager;
        }

        public Guid Kind { get; }
        public string Name { get; }
        public ItemManager ItemManager { get; }
    }
}
