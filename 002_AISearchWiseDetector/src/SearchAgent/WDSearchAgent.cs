/*
 * Runs the user defined search. For each selected item it reads alarm events from the master
 * site's alarm client, drops events whose hitmap misses the area set for their camera, and streams
 * each remaining event as a result. WDSearchFilter builds and resets the filter value and picks
 * its editor configuration, WDSearchDefinition runs the query, and AISearchWDResultData carries
 * the fields shown in the result details. The static WDAreaFilter is the shared state, and
 * identity checks against it select the area behaviour.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CommonLibrary;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Proxy.AlarmClient;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace AISearchWiseDetector.SearchAgent
{
    public class WDSearchFilter : SearchFilter
    {
        static Guid _id = new Guid("77d8a42f-7d5f-476a-99d3-a8eacca17f9c");

        public WDSearchFilter()
        {
            Name = "User Defined";
            Description = string.Empty;
        }

        /// <summary>
        /// CreateValue will be overriden when necessary
        /// </summary>
        public override FilterValueBase CreateValue()
        {
            // A new value starts with no areas, so Search applies no area check until hitmaps are
            // added.
            AreaHitmapFilterValue value = new AreaHitmapFilterValue()
            {
                dicHitmap = new Dictionary<Guid, string>()
            };
            value.Text = "";
            return value;
        }

        /// <summary>
        /// ResetValue will be override when necessary
        /// </summary>
        public override void ResetValue(FilterValueBase value)
        {
            // Only the shared area filter is reset; for any other instance the value is left
            // untouched.
            if(this == WDSearchDefinition.WDAreaFilter)
            { 
                AreaHitmapFilterValue area = value as AreaHitmapFilterValue;
                if (area != null)
                {
                    area.dicHitmap = new Dictionary<Guid, string>();
                    area.Text = "";
                }
            }
        }

        /// <summary>
        /// GetFilterConfiguration will be override when necessary
        /// </summary>
        public override VideoOS.Platform.Search.FilterConfigurations.FilterConfigurationBase GetFilterConfiguration()
        {
            // The area filter gets AreaFilterConfiguration, which the user-controls plugin maps to
            // AreaSearchFilterControl; other instances get the empty
            // AISearchWDFilterConfiguration.
            if (this == WDSearchDefinition.WDAreaFilter)
            {
                return new AISearchWiseDetector.SearchUserControl.AreaFilterConfiguration();
            }
            else
            {
                return new AISearchWiseDetector.SearchUserControl.AISearchWDFilterConfiguration();
            }
        }
    }

    public class WDSearchDefinition : SearchDefinition
    {
        /// <summary>
        /// A single instance is shared by the filter category in WDSearchAgentPlugin and by Search,
        /// so reference comparisons with it identify the area filter.
        /// </summary>
        internal static readonly WDSearchFilter WDAreaFilter = new WDSearchFilter();

        public WDSearchDefinition(SearchScope searchScope) : base(searchScope)
        {
            WDAreaFilter.Name = CommonLibrary.Language.GetInstance().GetText("IDS_CMS_AREA_SETTING");
        }

        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
        {
            Dictionary<Guid, string> dicHitmap = new Dictionary<Guid, string>();

            // If there are several values, the dictionary of the last one is used.
            foreach (FilterValueBase aFilterValueBase in SearchCriteria.GetFilterValues(WDAreaFilter))
            {
                dicHitmap = (aFilterValueBase as AreaHitmapFilterValue).dicHitmap;
            }

            IAlarmClient alarmClient = new AlarmClientManager().GetAlarmClient(EnvironmentManager.Instance.MasterSite.ServerId);

            foreach (Item aItem in items)
            {
                EventFilter aEventFilter = new EventFilter();
                // Events must have the item's name as their alarm name, fall strictly between from
                // and to, and have a source id containing "WD".
                aEventFilter.Conditions = new[]
                {
                    new Condition {Operator = Operator.Equals, Target = Target.AlarmName, Value = aItem.Name},
                    new Condition {Operator = Operator.LessThan, Target = Target.LocalTimestamp, Value = to},
                    new Condition {Operator = Operator.GreaterThan, Target = Target.LocalTimestamp, Value = from},
                    new Condition {Operator = Operator.Contains, Target = Target.SourceId, Value = "WD"}
                };

                // Fetches at most 10000 event lines per item, starting at index 0.
                EventLine[] events = alarmClient.GetEventLines(0, 10000, aEventFilter);
                CommonLibrary.WiseDetector_v1 aWd = new CommonLibrary.WiseDetector_v1();

                foreach (EventLine anEventLine in events)
                {
                    string[] delimStr = new string[] { "**" };
                    // The tag is split on "**" with empty parts dropped. "A**B" gives two parts,
                    // and B is a base64 hitmap checked against the area. "A" or "**B" gives one
                    // part, which is emitted without an area check. "**" gives none and is
                    // skipped.
                    string[] splitTag = anEventLine.CustomTag.Split(delimStr, StringSplitOptions.RemoveEmptyEntries);
                    if (splitTag.Length > 0)
                    {
                        if (splitTag.Length == 2)
                        {
                            bool skip = false;
                            CommonLibrary.ObjHitmap32x32 objHitmap32X32 = new CommonLibrary.ObjHitmap32x32();
                            objHitmap32X32.SetBase64(splitTag[1]);
                            // Only the area for the event's own camera is tested; if that camera
                            // has no entry, skip stays false and the event is kept.
                            foreach (KeyValuePair<Guid, string> aHitmap in dicHitmap)
                            {
                                if(anEventLine.CameraId.Equals(aHitmap.Key))
                                {
                                    CommonLibrary.ObjHitmap32x32 areaHitmap32X32 = new CommonLibrary.ObjHitmap32x32();
                                    areaHitmap32X32.SetBase64(aHitmap.Value);
                                    if (!objHitmap32X32.IsHit(areaHitmap32X32))
                                        skip = true;
                                }
                            }
                            if (skip)
                                continue;
                        }
                        // The first part sets the fields read into ObjectType and Likelihood
                        // below; aWd is reused across events, so it must be set before each read.
                        aWd.SetCustomTag(splitTag[0]);
                        // The result clip spans 3 seconds on either side of the trigger, so an
                        // event at time t gives BeginTime t-3 s and EndTime t+3 s.
                        var resultData = new AISearchWDResultData(Guid.NewGuid())
                        {
                            Item = aItem,
                            BeginTime = anEventLine.Timestamp.AddSeconds(-3),
                            EndTime = anEventLine.Timestamp.AddSeconds(3),
                            TriggerTime = anEventLine.Timestamp,
                            ObjectType = aWd.ObjectType,
                            Likelihood = aWd.Likelihood,
                        };
                        // Each hit is reported on its own, so results appear while the search is
                        // still running.
                        FireSearchResultsReadyEvent(sessionId, new[] { resultData });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the object type and likelihood strings, which stay empty until Search fills them.
    /// </summary>
    public class AISearchWDResultData : SearchResultData
    {
        public string ObjectType = "";
        public string Likelihood = "";

        public AISearchWDResultData(Guid id) : base(id)
        {
        }

        protected override System.Threading.Tasks.Task<System.Collections.Generic.ICollection<VideoOS.Platform.Search.Results.ResultProperty>> GetPropertiesAsync(System.Threading.CancellationToken token)
        {
            // Builds the two detail rows synchronously and wraps them in a completed task; the
            // type label is localized and the likelihood label is fixed.
            var result = new System.Collections.ObjectModel.Collection<VideoOS.Platform.Search.Results.ResultProperty>();
            
            var objectTypeProperty = new VideoOS.Platform.Search.Results.ResultProperty(CommonLibrary.Language.GetInstance().GetText("IDS_CMS_TYPE2"), ObjectType);
            result.Add(objectTypeProperty);
            
            var likelihoodProperty = new VideoOS.Platform.Search.Results.ResultProperty("Likelihood", Likelihood);
            result.Add(likelihoodProperty);

            return System.Threading.Tasks.Task.FromResult<System.Collections.Generic.ICollection<VideoOS.Platform.Search.Results.ResultProperty>>(result);
        }
    }
}
