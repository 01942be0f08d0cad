/*
 * Query and update status results each carry an error number and text. A query result nests Data
 * with user, optional id and status, while an update result keeps its payload untyped.
 */
using System;

namespace TORREBEX.WPF.Core
{
    public class QueryStatusInfo
    {
        public int err_no { get; set; }

        public string err_info { get; set; }

        public Data data { get; set; }
    }

    public class Data
    {
        public string user_id { get; set; }

        /// <summary>
        /// Nullable, so a result may leave the id unset.
        /// </summary>
        public Int32? id { get; set; }

        public int status { get; set; }
    }

    public class UpdateStatusInfo
    {
        public int err_no { get; set; }

        public string err_info { get; set; }

        public object data { get; set; }
    }

}
