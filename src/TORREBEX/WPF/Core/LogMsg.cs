/*
 * Plain record of a log-collection entry: category, client type, user, id, and start, end and
 * creation times held as long numbers.
 */
namespace TORREBEX.WPF.Core
{
    public class LogMsg
    {
        public string category { get; set; }

        public int client_type { get; set; }

        public long create_time { get; set; }

        public long end_time { get; set; }

        public long start_time { get; set; }

        public int id { get; set; }

        public string user_id { get; set; }
    }
}
