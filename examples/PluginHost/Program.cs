// Example host: plays the VMS host's part for each plug-in job, one mode a job.
using System;
using System.Collections.Generic;
using System.Linq;
using AISearchWiseDetector.SearchAgent;
using CommonLibrary;
using VideoOS.Platform;
using VideoOS.Platform.Search;

namespace PluginHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PluginHost.exe search SITEFILE FROM TO CAMERA... [--area CAMERA=BASE64]");
                return 2;
            }
            EnvironmentManager.Instance.LoadSite(args[1]);
            switch (args[0])
            {
                case "search": return Search(args.Skip(2).ToList());
                default: Console.WriteLine("unknown mode " + args[0]); return 2;
            }
        }

        /// <summary>What the Smart Client does when the user searches with the WiseDetector plug-in.</summary>
        private static int Search(List<string> args)
        {
            var agent = new WDSearchAgentPlugin();
            agent.Init();
            var definition = agent.CreateSearchDefinition(new SearchScope());
            var filter = agent.SearchFilterCategory.SearchFilters.First();
            var cameras = Configuration.Instance.GetItemsByKind(Kind.Camera).SelectMany(s => s.GetChildren()).ToList();

            var areaIndex = args.IndexOf("--area");
            if (areaIndex >= 0)
            {
                var value = (AreaHitmapFilterValue)filter.CreateValue();
                foreach (var area in args.Skip(areaIndex + 1).Select(a => a.Split(new[] { '=' }, 2)))
                    value.dicHitmap[cameras.First(c => c.Name == area[0]).FQID.ObjectId] = area[1];
                definition.SearchCriteria.AddFilterValue(filter, value);
                args = args.Take(areaIndex).ToList();
            }

            var items = cameras.Where(c => args.Skip(2).Contains(c.Name)).ToList();
            foreach (var result in definition.RunSearch(DateTime.Parse(args[0]), DateTime.Parse(args[1]), items))
            {
                var properties = result.GetPropertiesAsync().Result.Select(p => $"{p.Name}={p.Value}");
                Console.WriteLine($"{result.Item.Name}  {result.BeginTime:s} - {result.EndTime:s}  trigger {result.TriggerTime:s}  {string.Join("  ", properties)}");
            }
            agent.Close();
            return 0;
        }
    }
}
