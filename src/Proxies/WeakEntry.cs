using System;

namespace Proxies
{
    /// <summary>
    /// 弱引用条目
    /// </summary>
    internal class WeakEntry
    {
        private string mName;
        private string mTitle;
        /// <summary>
        /// The target can be collected at any time; readers must check the reference before use.
        /// </summary>
        private WeakReference mTarget;

        /// <summary>
        /// 获取名称
        /// </summary>
        public string GetEntryName()
        {
            return mName;
        }
        /// <summary>
        /// 设置名称
        /// </summary>
        public void SetEntryName(string name)
        {
            mName = name;
        }
        /// <summary>
        /// 获取标题
        /// </summary>
        public string GetEntryTitle()
        {
            return mTitle;
        }
        /// <summary>
        /// 设置标题
        /// </summary>
        public void SetEntryTitle(string title)
        {
            mTitle = title;
        }
        /// <summary>
        /// 获取目标弱引用
        /// </summary>
        public WeakReference GetEntryTarget()
        {
            return mTarget;
        }
        /// <summary>
        /// 设置目标弱引用
        /// </summary>
        public void SetEntryTarget(WeakReference target)
        {
            mTarget = target;
        }
    }
}
