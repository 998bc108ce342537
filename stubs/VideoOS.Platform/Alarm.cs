// Stand-in for the VMS SDK (VideoOS.Platform): the alarm client, answering from the site file's
// alarm lines.
using System;
using System.Collections;
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Platform.Proxy.Alarm
{
    public enum Operator { Equals, LessThan, GreaterThan, Contains }

    public enum Target { AlarmName, LocalTimestamp, SourceId }

    public class Condition
    {
        public Operator Operator { get; set; }
        public Target Target { get; set; }
        public object Value { get; set; }
    }

    public class EventFilter
    {
        public Condition[] Conditions { get; set; }
    }

    public class EventLine
    {
        public string Name { get; set; }
        public DateTime Timestamp { get; set; }
        public string SourceId { get; set; }
        public Guid CameraId { get; set; }
        public string CustomTag { get; set; }
    }
}

namespace VideoOS.Platform.Proxy.AlarmClient
{
    public interface IAlarmClient
    {
        EventLine[] GetEventLines(int start, int count, EventFilter filter);
    }

    public class AlarmClientManager
    {
        public IAlarmClient GetAlarmClient(ServerId serverId) => new SiteAlarmClient();

        private class SiteAlarmClient : IAlarmClient
        {
            public EventLine[] GetEventLines(int start, int count, EventFilter filter)
            {
                return EnvironmentManager.Instance.Site.Elements("alarm")
                    .Select(a => new EventLine { Name = (string)a.Attribute("name"), Timestamp = (DateTime)a.Attribute("time"), SourceId = (string)a.Attribute("sourceId"), CameraId = (Guid)a.Attribute("cameraId"), CustomTag = (string)a.Attribute("customTag") ?? "" })
                    .Where(line => filter.Conditions.All(c => Matches(line, c)))
                    .OrderBy(line => line.Timestamp).Skip(start).Take(count).ToArray();
            }

            private static bool Matches(EventLine line, Condition condition)
            {
                object value = condition.Target == Target.AlarmName ? line.Name : condition.Target == Target.SourceId ? line.SourceId : (object)line.Timestamp;
                switch (condition.Operator)
                {
                    case Operator.Equals: return Comparer.Default.Compare(value, condition.Value) == 0;
                    case Operator.LessThan: return Comparer.Default.Compare(value, condition.Value) < 0;
                    case Operator.GreaterThan: return Comparer.Default.Compare(value, condition.Value) > 0;
                    default: return value != null && value.ToString().Contains(condition.Value.ToString());
                }
            }
        }
    }
}
