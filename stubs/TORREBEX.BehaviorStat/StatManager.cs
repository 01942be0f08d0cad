// Stand-in for the maker's statistics service (TORREBEX.BehaviorStat): keeps the location and the records it is given.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TORREBEX.BehaviorStat
{
    /// <summary>
    /// Holds the user's current location and the gathered behaviour records.
    /// </summary>
    public class StatManager
    {
        public IDictionary<string, string> CurrentLocation { get; private set; }

        public ConcurrentQueue<IDictionary<string, string>> Records { get; } = new ConcurrentQueue<IDictionary<string, string>>();

        public void SetCurrentLocation(IDictionary<string, string> location)
        {
            CurrentLocation = location;
        }

        /// <summary>
        /// Stores the record off the caller's thread.
        /// </summary>
        public Task GatherAsync(IDictionary<string, string> data)
        {
            return Task.Run(() => Records.Enqueue(data));
        }
    }
}
