/*
 * Exposes the float-window and plugin context-menu settings of DockingManager as CLR wrapper
 * properties over dependency properties. Each wrapper reads or writes its value through GetValue
 * and SetValue, so the value lives in the WPF property system. Change callbacks are also defined
 * for the button-visibility and context-menu flags. Each callback checks whether the changed
 * object is a PluginPanel and, if so, invokes that panel's event field of the same name with empty
 * EventArgs. Paired Add and Remove methods attach or detach EventHandler delegates on the
 * same-named event fields of this instance.
 */
namespace TORREBEX.WPF.Core.Dock
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class DockingManager : Control, Contracts.IDockHost, IHandle<string>
    {
        /// <summary>
        /// Boolean flag kept in IsHsWindowStyleProperty. The getter unboxes the stored object, so
        /// the stored value must be a bool; unboxing null to bool would throw.
        /// </summary>
        public bool IsHsWindowStyle
        {
            get
            {
                return (bool)this.GetValue(IsHsWindowStyleProperty);
            }
            set
            {
                // XAML, styles and bindings call SetValue on the dependency property directly
                // without going through this setter, so any logic added to a wrapper setter here
                // would not run for them.
                this.SetValue(IsHsWindowStyleProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置标题栏关闭按钮鼠标悬浮状态背景颜色
        /// </summary>        
        public SolidColorBrush FloatWindowCloseBtnMouseOverBackground
        {
            get
            {
                // The cast to SolidColorBrush requires the stored brush to be a solid-color brush
                // or null. A null value comes back as null rather than throwing.
                return (SolidColorBrush)this.GetValue(FloatWindowCloseBtnMouseOverBackgroundProperty);
            }
            set
            {
                this.SetValue(FloatWindowCloseBtnMouseOverBackgroundProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置标题栏锁定、最小化、最大化按钮鼠标悬浮状态背景颜色
        /// </summary>        
        public SolidColorBrush FloatWindowOtherBtnMouseOverBackground
        {
            get
            {
                // Follows the same cast rule as the close-button brush. The one value is shared by
                // the lock, minimize and maximize buttons, so they cannot be coloured separately.
                return (SolidColorBrush)this.GetValue(FloatWindowOtherBtnMouseOverBackgroundProperty);
            }
            set
            {
                this.SetValue(FloatWindowOtherBtnMouseOverBackgroundProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置标题栏关闭按钮按下后背景颜色
        /// </summary>        
        public SolidColorBrush FloatWindowCloseBtnMouseDownBackground
        {
            get
            {
                // The pressed-state brush is kept apart from the hover brush, so the two states
                // can differ. The same SolidColorBrush cast rule applies.
                return (SolidColorBrush)this.GetValue(FloatWindowCloseBtnMouseDownBackgroundProperty);
            }
            set
            {
                this.SetValue(FloatWindowCloseBtnMouseDownBackgroundProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置标题栏锁定、最小化、最大化按钮按下后背景颜色
        /// </summary>        
        public SolidColorBrush FloatWindowOtherBtnMouseDownBackground
        {
            get
            {
                // The pressed-state counterpart of FloatWindowOtherBtnMouseOverBackground, also
                // shared by the lock, minimize and maximize buttons.
                return (SolidColorBrush)this.GetValue(FloatWindowOtherBtnMouseDownBackgroundProperty);
            }
            set
            {
                this.SetValue(FloatWindowOtherBtnMouseDownBackgroundProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题字体大小
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置浮动窗口标题字体大小")]
        public double FloatWindowTitleFontSize
        {
            // The Category and Description attributes only tell designers and property grids how
            // to group and label this property. They have no effect at run time.
            get
            {
                // base.GetValue and this.GetValue both reach the same non-virtual
                // DependencyObject.GetValue, so the two call styles used in this file behave the
                // same way.
                return (double)base.GetValue(FloatWindowTitleFontSizeProperty);
            }
            set
            {
                base.SetValue(FloatWindowTitleFontSizeProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题字体前景色
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置浮动窗口标题字体前景色")]
        public Brush FloatWindowTitleForeground
        {
            get
            {
                // Typed as Brush, unlike the button background properties, so any brush kind,
                // including gradients, can be stored without a cast failure.
                return (Brush)base.GetValue(FloatWindowTitleForegroundProperty);
            }
            set
            {
                base.SetValue(FloatWindowTitleForegroundProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口是否显示锁定按钮
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置浮动窗口是否显示锁定按钮")]
        public bool FloatWindowShowLockBox
        {
            get
            {
                // The getter unboxes to bool, so a null stored value would throw.
                // RaiseFloatWindowShowLockBoxChanged, further down, has the matching
                // change-callback shape.
                return (bool)base.GetValue(FloatWindowShowLockBoxProperty);
            }
            set
            {
                base.SetValue(FloatWindowShowLockBoxProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口是否显示最大化按钮
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置浮动窗口是否显示最大化按钮")]
        public bool FloatWindowShowMaximizeBox
        {
            get
            {
                // Maximize-box visibility flag. RaiseFloatWindowShowMaximizeBoxChanged is its
                // paired change-callback method.
                return (bool)base.GetValue(FloatWindowShowMaximizeBoxProperty);
            }
            set
            {
                base.SetValue(FloatWindowShowMaximizeBoxProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口是否显示最小化按钮
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置浮动窗口是否显示最小化按钮")]
        public bool FloatWindowShowMinimizeBox
        {
            get
            {
                // Minimize-box visibility flag. RaiseFloatWindowShowMinimizeBoxChanged is its
                // paired change-callback method.
                return (bool)base.GetValue(FloatWindowShowMinimizeBoxProperty);
            }
            set
            {
                base.SetValue(FloatWindowShowMinimizeBoxProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单关闭插件
        /// </summary>
        [Description("获取或设置是否显示插件右键菜单关闭插件"), Category("工作区")]
        public bool ShowPluginContextMenuClosePlugin
        {
            get
            {
                // This flag and the other ShowPluginContextMenu flags each hold one menu entry's
                // visibility as a separate bool. Setting one does not change the others.
                return (bool)base.GetValue(ShowPluginContextMenuClosePluginProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuClosePluginProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单除此之外全关闭
        /// </summary>
        [Description("获取或设置是否显示插件右键菜单除此之外全关闭"), Category("工作区")]
        public bool ShowPluginContextMenuCloseAllButThis
        {
            get
            {
                // Visibility flag for the close-all-but-this menu entry.
                // RaiseShowPluginContextMenuCloseAllButThisChanged is its paired callback.
                return (bool)base.GetValue(ShowPluginContextMenuCloseAllButThisProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuCloseAllButThisProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单关闭所有
        /// </summary>
        [Category("工作区"), Description("获取或设置是否显示插件右键菜单关闭所有")]
        public bool ShowPluginContextMenuCloseAll
        {
            get
            {
                // Visibility flag for the close-all menu entry.
                // RaiseShowPluginContextMenuCloseAllChanged is its paired callback.
                return (bool)base.GetValue(ShowPluginContextMenuCloseAllProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuCloseAllProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单浮动
        /// </summary>
        [Description("获取或设置是否显示插件右键菜单浮动"), Category("工作区")]
        public bool ShowPluginContextMenuFloat
        {
            get
            {
                // Visibility flag for the float menu entry. Its caption is held separately in
                // PluginContextMenuFloatName.
                return (bool)base.GetValue(ShowPluginContextMenuFloatProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuFloatProperty, value);
            }
        }

        /// <summary>
        /// 浮动文本
        /// </summary>
        public string PluginContextMenuFloatName
        {
            get
            {
                // The display text is stored as a string. A null stored value is returned as null,
                // while a value of another type would make the cast throw.
                return (string)base.GetValue(PluginContextMenuFloatNameProperty);
            }
            set
            {
                base.SetValue(PluginContextMenuFloatNameProperty, value);
            }
        }

        /// <summary>
        /// 停靠文本
        /// </summary>
        public string PluginContextMenuDockName
        {
            get
            {
                // The dock entry's caption. It pairs with the ShowPluginContextMenuDock visibility
                // flag in the same way the float name pairs with its flag.
                return (string)base.GetValue(PluginContextMenuDockNameProperty);
            }
            set
            {
                base.SetValue(PluginContextMenuDockNameProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单修改插件标题
        /// </summary>
        [Category("工作区"), Description("获取或设置是否显示插件右键菜单修改插件标题")]
        public bool ShowPluginContextMenuModifyPluginTitle
        {
            get
            {
                // Visibility flag for the modify-title menu entry.
                // RaiseShowPluginContextMenuModifyPluginTitleChanged is its paired callback.
                return (bool)base.GetValue(ShowPluginContextMenuModifyPluginTitleProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuModifyPluginTitleProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单停靠
        /// </summary>
        [Description("获取或设置是否显示插件右键菜单停靠"), Category("工作区")]
        public bool ShowPluginContextMenuDock
        {
            get
            {
                // Visibility flag for the dock menu entry. RaiseShowPluginContextMenuDockChanged
                // is its paired callback.
                return (bool)base.GetValue(ShowPluginContextMenuDockProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuDockProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否显示插件右键菜单
        /// </summary>
        [Description("获取或设置是否显示插件右键菜单"), Category("工作区")]
        public bool ShowPluginContextMenu
        {
            get
            {
                // A single bool for the context menu as a whole. The getter does not combine it
                // with the per-entry flags above.
                return (bool)base.GetValue(ShowPluginContextMenuProperty);
            }
            set
            {
                base.SetValue(ShowPluginContextMenuProperty, value);
            }
        }
        #region 自定义方法

        /// <summary>
        /// NoInlining stops the JIT from inlining this method. The method has the
        /// PropertyChangedCallback signature of a static method taking the changed object and the
        /// change args.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseFloatWindowShowLockBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a PluginPanel instance triggers anything. For any other type of d the callback
            // returns without effect.
            if ((d is PluginPanel) == true)
            {
                // The as cast cannot yield null here, because the is test above has already
                // passed.
                PluginPanel control = d as PluginPanel;
                // A null field means no handler is attached. Invoking the delegate without this
                // check would throw a NullReferenceException.
                if (control.floatWindowShowLockBoxChanged != null)
                {
                    // A new empty EventArgs is passed and e is ignored, so handlers learn that the
                    // flag changed but not its old or new value. They must read the property
                    // themselves.
                    control.floatWindowShowLockBoxChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// This combines delegates, so adding the same handler twice makes it run twice for each
        /// invocation of the field.
        /// </summary>
        internal void AddFloatWindowShowLockBoxChanged(EventHandler value)
        {
            this.floatWindowShowLockBoxChanged += value;
        }

        /// <summary>
        /// This removes the last matching occurrence of the handler. Removing a handler that was
        /// never added leaves the field unchanged and raises no error.
        /// </summary>
        internal void RemoveFloatWindowShowLockBoxChanged(EventHandler value)
        {
            this.floatWindowShowLockBoxChanged -= value;
        }

        /// <summary>
        /// Uses the same dispatch as the lock-box callback, but invokes the PluginPanel's
        /// floatWindowShowMaximizeBoxChanged field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseFloatWindowShowMaximizeBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.floatWindowShowMaximizeBoxChanged != null)
                {
                    control.floatWindowShowMaximizeBoxChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Attaches to this instance's maximize-box field. Duplicate additions follow the same
        /// delegate-combine rule as for the lock box.
        /// </summary>
        internal void AddFloatWindowShowMaximizeBoxChanged(EventHandler value)
        {
            this.floatWindowShowMaximizeBoxChanged += value;
        }

        /// <summary>
        /// A handler that is not attached is ignored.
        /// </summary>
        internal void RemoveFloatWindowShowMaximizeBoxChanged(EventHandler value)
        {
            this.floatWindowShowMaximizeBoxChanged -= value;
        }

        /// <summary>
        /// Uses the same dispatch pattern for the minimize-box flag. When d is not a PluginPanel,
        /// nothing happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseFloatWindowShowMinimizeBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.floatWindowShowMinimizeBoxChanged != null)
                {
                    control.floatWindowShowMinimizeBoxChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Handlers accumulate in order of addition and run in that order when the field is
        /// invoked.
        /// </summary>
        internal void AddFloatWindowShowMinimizeBoxChanged(EventHandler value)
        {
            this.floatWindowShowMinimizeBoxChanged += value;
        }

        /// <summary>
        /// Detaches one occurrence of the handler from the minimize-box field.
        /// </summary>
        internal void RemoveFloatWindowShowMinimizeBoxChanged(EventHandler value)
        {
            this.floatWindowShowMinimizeBoxChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the whole-menu flag to the PluginPanel's
        /// showPluginContextMenuChanged field. The args carry no values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuChanged != null)
                {
                    control.showPluginContextMenuChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Registers a handler on this instance's showPluginContextMenuChanged field.
        /// </summary>
        internal void AddShowPluginContextMenuChanged(EventHandler value)
        {
            this.showPluginContextMenuChanged += value;
        }

        /// <summary>
        /// Removes one occurrence of the handler. Calling this when nothing is attached leaves the
        /// field null.
        /// </summary>
        internal void RemoveShowPluginContextMenuChanged(EventHandler value)
        {
            this.showPluginContextMenuChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the close-plugin entry flag to the matching PluginPanel field,
        /// following the same null-checked invoke pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuClosePluginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuClosePluginChanged != null)
                {
                    control.showPluginContextMenuClosePluginChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice.
        /// </summary>
        internal void AddShowPluginContextMenuClosePluginChanged(EventHandler value)
        {
            this.showPluginContextMenuClosePluginChanged += value;
        }

        /// <summary>
        /// Removes the last matching occurrence of the handler.
        /// </summary>
        internal void RemoveShowPluginContextMenuClosePluginChanged(EventHandler value)
        {
            this.showPluginContextMenuClosePluginChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the close-all-but-this entry flag to the matching PluginPanel
        /// field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuCloseAllButThisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuCloseAllButThisChanged != null)
                {
                    control.showPluginContextMenuCloseAllButThisChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Registers on this instance's close-all-but-this field.
        /// </summary>
        internal void AddShowPluginContextMenuCloseAllButThisChanged(EventHandler value)
        {
            this.showPluginContextMenuCloseAllButThisChanged += value;
        }

        /// <summary>
        /// Unregistered handlers are ignored.
        /// </summary>
        internal void RemoveShowPluginContextMenuCloseAllButThisChanged(EventHandler value)
        {
            this.showPluginContextMenuCloseAllButThisChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the close-all entry flag. The panel's field is checked for null
        /// before it is invoked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuCloseAllChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuCloseAllChanged != null)
                {
                    control.showPluginContextMenuCloseAllChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Appends the handler to this instance's close-all field.
        /// </summary>
        internal void AddShowPluginContextMenuCloseAllChanged(EventHandler value)
        {
            this.showPluginContextMenuCloseAllChanged += value;
        }

        /// <summary>
        /// Removes one occurrence of the handler from the close-all field.
        /// </summary>
        internal void RemoveShowPluginContextMenuCloseAllChanged(EventHandler value)
        {
            this.showPluginContextMenuCloseAllChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the float entry flag. Note that the PluginContextMenuFloatName
        /// caption has no callback of its own in this file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuFloatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuFloatChanged != null)
                {
                    control.showPluginContextMenuFloatChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Registers on this instance's float-entry field.
        /// </summary>
        internal void AddShowPluginContextMenuFloatChanged(EventHandler value)
        {
            this.showPluginContextMenuFloatChanged += value;
        }

        /// <summary>
        /// Removes one occurrence of the handler.
        /// </summary>
        internal void RemoveShowPluginContextMenuFloatChanged(EventHandler value)
        {
            this.showPluginContextMenuFloatChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the modify-title entry flag to the matching PluginPanel field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuModifyPluginTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuModifyPluginTitleChanged != null)
                {
                    control.showPluginContextMenuModifyPluginTitleChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Appends the handler to this instance's modify-title field.
        /// </summary>
        internal void AddShowPluginContextMenuModifyPluginTitleChanged(EventHandler value)
        {
            this.showPluginContextMenuModifyPluginTitleChanged += value;
        }

        /// <summary>
        /// Removes one occurrence of the handler. A handler that is not attached is ignored.
        /// </summary>
        internal void RemoveShowPluginContextMenuModifyPluginTitleChanged(EventHandler value)
        {
            this.showPluginContextMenuModifyPluginTitleChanged -= value;
        }

        /// <summary>
        /// Dispatches a change of the dock entry flag. As with the float entry, its caption
        /// property has no callback here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RaiseShowPluginContextMenuDockChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is PluginPanel) == true)
            {
                PluginPanel control = d as PluginPanel;
                if (control.showPluginContextMenuDockChanged != null)
                {
                    control.showPluginContextMenuDockChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Registers on this instance's dock-entry field. Duplicates run once for each time they
        /// were added.
        /// </summary>
        internal void AddShowPluginContextMenuDockChanged(EventHandler value)
        {
            this.showPluginContextMenuDockChanged += value;
        }

        /// <summary>
        /// Detaches the last matching occurrence of the handler, leaving any other handlers in
        /// place.
        /// </summary>
        internal void RemoveShowPluginContextMenuDockChanged(EventHandler value)
        {
            this.showPluginContextMenuDockChanged -= value;
        }
        #endregion
    }
}
