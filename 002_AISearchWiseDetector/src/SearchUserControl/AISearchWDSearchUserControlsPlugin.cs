/*
 * Supplies the edit control for the area filter: AreaFilterConfiguration is the only filter
 * configuration type declared, and it maps to AreaSearchFilterControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform.Search;


namespace AISearchWiseDetector.SearchUserControl
{
    public class AISearchWDSearchUserControlsPlugin : SearchUserControlsPlugin
    {
        public override Guid Id { get; protected set; } = new Guid("f4c034f9-bd31-4f4b-9170-3980915dc893");

        public override string Name { get; protected set; } = "AISearchWDSearchUserControls";

        /// <summary>
        /// This list is empty, so no custom result controls are offered.
        /// </summary>
        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = Enumerable.Empty<Guid>();

        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } = new[]{
            typeof(AreaFilterConfiguration)
        };

        /// <summary>
        /// Defers to the base implementation, since no result control types are declared.
        /// </summary>
        public override SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType)
        {
            return base.CreateSearchResultUserControl(searchResultUserControlType);
        }

        public override SearchFilterEditControl CreateSearchFilterEditControl(VideoOS.Platform.Search.FilterConfigurations.FilterConfigurationBase filterConfiguration)
        {
            // Any other configuration, including AISearchWDFilterConfiguration, falls back to the
            // base implementation.
            if (filterConfiguration is AreaFilterConfiguration)
            {
                return new AreaSearchFilterControl();
            }
            
            return base.CreateSearchFilterEditControl(filterConfiguration);
        }
    }
}
