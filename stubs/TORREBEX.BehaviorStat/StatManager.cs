// Stand-in for the maker's statistics service (TORREBEX.BehaviorStat): keeps the location and the records it is given.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TORREBEX.BehaviorStat
{
    /// <summary>
    /// Holds the user's current location and the gathered behaviour records. The service is one per process, so
    /// every StatManager (UcfContext.StatManager, UserBehaviorHelper's) sees the same state.
    /// </summary>
    public class StatManager
    {
        private static IDictionary<string, string> currentLocation;
        private static readonly ConcurrentQueue<IDictionary<string, string>> records = new ConcurrentQueue<IDictionary<string, string>>();

        public void SetCurrentLocation(IDictionary<string, string> location)
        {
            currentLocation = location;
        }

        /// <summary>
        /// Stores the record off the caller's thread.
        /// </summary>
        public Task GatherAsync(IDictionary<string, string> data)
        {
            return Task.Run(() => records.Enqueue(data));
        }
    }
}
