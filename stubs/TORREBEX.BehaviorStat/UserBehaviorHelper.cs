// Stand-in for the maker's UserBehaviorHelper (in namespace TORREBEX.WPF.Core, where PluginBase sees it without a using).
using System.Collections.Generic;
using System.Threading.Tasks;
using TORREBEX.BehaviorStat;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Hands the plugins' statistics to one StatManager.
    /// </summary>
    public static class UserBehaviorHelper
    {
        public static StatManager Manager { get; } = new StatManager();

        public static void SetCurrentLocation(Dictionary<string, string> location) => Manager.SetCurrentLocation(location);

        public static Task GatherAsync(Dictionary<string, string> data) => Manager.GatherAsync(data);
    }
}
