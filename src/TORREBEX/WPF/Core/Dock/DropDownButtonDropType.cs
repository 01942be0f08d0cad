namespace TORREBEX.WPF.Core.Dock
{
    /// <summary>
    /// DropDownButton下拉内容的类型
    /// </summary>
    public enum DropDownButtonDropType
    {
        /// <summary>
        /// 右键菜单
        /// </summary>
        ContextMenu
    }
}
