/*
 * Registers the plug-in with the VideoOS platform, using a fixed id, a name and manufacturer from
 * the AssemblyInfo constants, and an icon from the shared Util image list. The platform reaches
 * the search work through two lists: one search agent plugin that runs searches and one
 * user-controls plugin that supplies the area filter editor.
 */
using System;
using System.Collections.Generic;
using AISearchWiseDetector.SearchAgent;
using AISearchWiseDetector.SearchUserControl;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI;

namespace AISearchWiseDetector
{
    public class AISearchWDPluginDefinition : PluginDefinition
    {
        public override Guid Id => new Guid("c11d49e2-a8d2-412d-af6e-325959832266");
        public override string Name => AssemblyInfo.ProductNameShort;
        public override string Manufacturer => AssemblyInfo.CompanyName;
        public override string VersionString => "1.01.00_221216";
        public override Image Icon
        {
           get
           {
               return Util.ImageList.Images[Util.SDK_VSIx];
           }
        }

        public override IEnumerable<SearchAgentPlugin> SearchAgentPlugins { get; } = new []
        {
            new WDSearchAgentPlugin()
        };

        public override IEnumerable<SearchUserControlsPlugin> SearchUserControlsPlugins { get; } = new[]
        {
            new AISearchWDSearchUserControlsPlugin()
        };
    }
}
