/*
 * Search agent plug-in that hands out WDSearchDefinition instances and, in Init, sets up the
 * localized language and a single filter category that holds the shared area filter.
 */
using CommonLibrary;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using Language = CommonLibrary.Language;

namespace AISearchWiseDetector.SearchAgent
{
    public class WDSearchAgentPlugin : SearchAgentPlugin
    {
        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        private bool _initialized;

        public override Guid Id { get; protected set; } = new Guid("590cee16-cf36-4244-bc6a-bf850a47b11f");

        public override string Name { get; protected set; } = "AISearchWDSearchAgentPlugin";

        /// <summary>
        /// Override to create a search definition for handling search request from the XProtect Smart Client
        /// </summary>
        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            return new WDSearchDefinition(searchScope);
        }

        public override void Init()
        {
            // The language is re-initialized and set from the current UI culture on every Init
            // call, so localized names follow the culture at that time.
            CommonLibrary.Language.GetInstance().InitLanguage();
            CommonLibrary.Language.GetInstance().SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
            // The category is built only once; later Init calls keep the first instance and its
            // label.
            if (!_initialized)
            {
                System.Drawing.Icon filterCategoryIcon = Properties.Resource1.icon_userdefined;
                SearchFilterCategory = new VideoOS.Platform.Search.FilterCategories.OtherSearchFilterCategory(CommonLibrary.Language.GetInstance().GetText("IDS_CMS_USER_DEFINED"), filterCategoryIcon, new SearchFilter[] { WDSearchDefinition.WDAreaFilter });
                _initialized = true;
            }
        }

        /// <summary>
        /// No resources are held here, so nothing is released.
        /// </summary>
        public override void Close()
        {
        }
    }
}
