using System.Collections.Generic;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 日志收集初始化信息
    /// </summary>
    public class LogStartInfo
    {
        /// <summary>
        /// 配置文件地址
        /// </summary>
        public string ConfigFile { get; set; } = "config/client.ini";

        /// <summary>
        /// ICC服务器地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 将需要上报的所有日志目录文件路径拼装到LogDirList里。eg: 用户配置路径：D:/log/123456/201908,只需传入D:/log即可
        /// </summary>
        public List<string> LogDirList { get; set; }

        /// <summary>
        /// 安全认证Token
        /// </summary>
        public string Token { get; set; }
    }
}
