using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 插件打开参数类
    /// </summary>
    public class PluginOpenParam 
    {
        /// <summary>
        /// Construction
        /// </summary>
        public PluginOpenParam()
        { 
            //Do nothing
        }
        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="dllName">程序集名称</param>
        /// <param name="classFullName">类全名</param>
        /// <param name="pluginID">插件ID</param>
        /// <param name="innerParams">内部参数</param>
        public PluginOpenParam(string dllName, string classFullName, string pluginID, params object[] innerParams)
        {
            DllName= dllName;
            ClassFullName = classFullName;
            PluginID = pluginID;
            InnerParams = innerParams;
        }
        /// <summary>
        ///  Construction
        /// </summary>
        /// <param name="dllName">程序集名称</param>
        /// <param name="classFullName">类全名</param>
        /// <param name="plugintitle">插件名称</param>
        /// <param name="pluginID">插件ID</param>
        /// <param name="innerParams">内部参数</param>
        public PluginOpenParam(string dllName, string classFullName, string plugintitle, string pluginID, params object[] innerParams)
        {
            DllName = dllName;
            ClassFullName = classFullName;
            PluginID = pluginID;
            InnerParams = innerParams;
            PluginTitle = plugintitle;
        }
        /// <summary>
        /// 打开插件程序集名称，如“XXXX.dll”
        /// </summary>
        public string  DllName { get; set; }
        /// <summary>
        /// 打开插件实现类全名，如“ BPFlow.BPVisual.VisualEditor.ContainerPlugin"
        /// </summary>
		public string ClassFullName { get; set; }
		/// <summary>
		/// 打开插件ID
		/// </summary>
        public string PluginID { get; set; }
        /// <summary>
        /// 打开插件名称
        /// </summary>
        public string PluginTitle { get; set; }
        /// <summary>
        /// 打开插件传递的内部参数
        /// </summary>
        public object[] InnerParams { get; set; }
        /// <summary>
        /// 插件打开方式
        /// </summary>
        public bool IsOpenNoActive { get; set; }
        /// <summary>
        /// 前一个插件ID
        /// </summary>
        public string PrecPluginID { get; set; }
        /// <summary>
        /// 打开方向
        /// </summary>
        public DockDirection Direction { get; set; }
        //是否浮动
        public bool IsFloat { get; set; }
		/// <summary>
		/// 内部使用类型
		/// </summary>
        private Type type = null;
        /// <summary>
        /// 获取内部使用类型
        /// </summary>
        internal Type GetTargetType()
        {
            return type;
        }
        /// <summary>
        /// 设置内部使用类型
        /// </summary>
        internal void SetTargetType(Type value)
        {
            type = value;
        }
        /// <summary>
        /// 插件初始化信息参数
        /// </summary>
		public PluginInitParams PluginInitParams { get; set; }
        public bool IsFlicker { get; set; }
    }

    /// <summary>
    /// 插件初始化信息参数
    /// </summary>
    public class PluginInitParams
    {
        //主页按钮
         public object HomePageButton { get; set; }
        //是否屏蔽移到右边
        public bool IsShieldRightMenu { get; set; }
        //是否屏蔽关闭当前插件
        public bool IsShieldContextMenuClosePlugin { get; set; }
        //是否屏蔽全部关闭
        public bool IsShieldContextMenuCloseAll { get; set; }
        //是否屏蔽除当前外全关闭
        public bool IsShieldContextMenuCloseAllButThis { get; set; }
        //是否屏蔽停靠
        public bool IsShieldContextMenuDock { get; set; }
        //是否屏蔽浮动
        public bool IsShieldContextMenuFloat { get; set; }
        //是否屏蔽修改插件页标题
        public bool IsShieldContextMenuModifyPluginTitle { get; set; }
    }

    /// <summary>
    /// 插件打开执行结果类
    /// </summary>
    public class PluginResult
    {
        /// <summary>
        /// 执行结构是否成功
        /// </summary>
        public bool IsSuccess { get; internal set; }
        /// <summary>
        /// 插件执行结构成功或失败消息
        /// </summary>
        public string Message { get; internal set; }
        /// <summary>
        /// 打开插件程序集名称，如“XXXX.dll”
        /// </summary>
        public string DllName { get; internal set; }
        /// <summary>
        /// 打开插件实现类全名，如“ BPFlow.BPVisual.VisualEditor.ContainerPlugin"
        /// </summary>
        public string ClassFullName { get; internal set; }
        /// <summary>
        /// 插件窗体指针参数
        /// </summary>
        public int intPtr { get; internal set; }
        /// <summary>
        /// 内部使用类型
        /// </summary>
        private Type type = null;
        /// <summary>
        /// 获取内部使用类型
        /// </summary>
        internal Type GetResultType()
        {
            return type;
        }
        /// <summary>
        /// 设置内部使用类型
        /// </summary>
        internal void SetResultType(Type value)
        {
            type = value;
        }
    }

	/// <summary>
	/// 扩展异常类
	/// </summary>
	public class PluginException : Exception
	{
        public PluginException(string msg) : base(msg) { }

        /// <summary>
        /// Read on each access, so it gives the thread reading the property, not the thread that
        /// raised the exception.
        /// </summary>
        public int ThreadID
        {
            get
            {
                return Thread.CurrentThread.ManagedThreadId;
            }
        }
        public PluginException(string msg, Exception inner) : base(msg, inner) { }

        string GetMsg(Exception e, string msg)
		{
			string str = msg;
            // A null exception yields an empty string, even when a message was passed in.
            if (e == null) return string.Empty;
            // A line break goes between the prefix and the exception text only when the prefix is
            // not empty.
            str += (!string.IsNullOrEmpty(str) ? "\r\n" : "") + e.Message + string.Format("\r\n线程ID：{0}\r\n", Resources.StringResources.ResourceText33()) + e.StackTrace;
            Exception inner = e.InnerException;
            if (inner != null)
                str = GetMsg(inner, str);
			return str;
		}
	}
    /// <summary>
    /// 插件操作事件参数
    /// </summary>
    public class PluginOperEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// 是否取消操作
        /// </summary>
        public bool Cancel { get; set; }
        
        //Construction
        public PluginOperEventArgs(RoutedEvent routedEvent, object source, bool cancel=false)
            : base(routedEvent, source) {  Cancel = cancel; }

        //Construction
        public PluginOperEventArgs() { }
    }
}
