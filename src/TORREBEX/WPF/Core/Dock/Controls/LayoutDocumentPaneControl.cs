namespace TORREBEX.WPF.Core.Dock.Controls
{
	/// <inheritdoc cref="T:System.Windows.Controls.TabControl" />
	/// <summary>For internal use only.</summary>
	[global::System.Windows.TemplatePart(Name = "PART_TabPanelGrid", Type = typeof(global::System.Windows.Controls.Grid))]
	public class LayoutDocumentPaneControl : global::System.Windows.Controls.TabControl, global::TORREBEX.WPF.Core.Dock.Layout.ILayoutControl
	{
		/// <summary>The item container rectangle style property</summary>
		public static readonly global::System.Windows.DependencyProperty ItemContainerRectangleStyleProperty;

		/// <summary>The item rectangle template property</summary>
		public static readonly global::System.Windows.DependencyProperty ItemRectangleTemplateProperty;

		/// <summary>The item container trapezoid style property</summary>
		public static readonly global::System.Windows.DependencyProperty ItemContainerTrapezoidStyleProperty;

		/// <summary>The item trapezoid template property</summary>
		public static readonly global::System.Windows.DependencyProperty ItemTrapezoidTemplateProperty;

		/// <summary>The title expansion property</summary>
		public static readonly global::System.Windows.DependencyProperty TitleExpansionProperty;

		/// <summary>The pages</summary>
		private global::System.Collections.Generic.List<object> pages;

		/// <summary>The my model</summary>
		private global::TORREBEX.WPF.Core.Dock.Layout.LayoutDocumentPane myModel;

		/// <summary>The mouse down</summary>
		private bool mouseDown;

		/// <summary>True for one second after a double-click maximised the window.</summary>
		private bool recentlyMaximized;

		/// <summary>True from a double-click that floated a tab's plugin until the next release or press.</summary>
		private bool floatedOnDoubleClick;

		/// <summary>The m timer</summary>
		private global::System.Windows.Threading.DispatcherTimer mTimer;

		/// <summary>The layout content</summary>
		private global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent layoutContent;

		/// <summary>The content drag index</summary>
		private int contentDragIndex;

		/// <summary>The tool bar rectangle content</summary>
		private global::System.Windows.Controls.ContentControl ToolBarRectangleContent;

		/// <summary>The top rectangle content</summary>
		private global::System.Windows.Controls.ContentControl TopRectangleContent;

		/// <summary>The left rectangle content</summary>
		private global::System.Windows.Controls.ContentControl LeftRectangleContent;

		/// <summary>The right rectangle content</summary>
		private global::System.Windows.Controls.ContentControl RightRectangleContent;

		/// <summary>The bottom rectangle content</summary>
		private global::System.Windows.Controls.ContentControl BottomRectangleContent;

		/// <summary>The tool bar expand content</summary>
		private global::System.Windows.Controls.ContentControl ToolBarExpandContent;

		/// <summary>Gets or sets the item container rectangle style.</summary>
		/// <value>The item container rectangle style.</value>
		public global::System.Windows.Style ItemContainerRectangleStyle
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (global::System.Windows.Style)GetValue(ItemContainerRectangleStyleProperty);
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ItemContainerRectangleStyleProperty, value);
			}
		}

		/// <summary>Gets or sets the item rectangle template.</summary>
		/// <value>The item rectangle template.</value>
		public global::System.Windows.DataTemplate ItemRectangleTemplate
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (global::System.Windows.DataTemplate)GetValue(ItemRectangleTemplateProperty);
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ItemRectangleTemplateProperty, value);
			}
		}

		/// <summary>Gets or sets the item container trapezoid style.</summary>
		/// <value>The item container trapezoid style.</value>
		public global::System.Windows.Style ItemContainerTrapezoidStyle
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (global::System.Windows.Style)GetValue(ItemContainerTrapezoidStyleProperty);
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ItemContainerTrapezoidStyleProperty, value);
			}
		}

		/// <summary>Gets or sets the item trapezoid template.</summary>
		/// <value>The item trapezoid template.</value>
		public global::System.Windows.DataTemplate ItemTrapezoidTemplate
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (global::System.Windows.DataTemplate)GetValue(ItemTrapezoidTemplateProperty);
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ItemTrapezoidTemplateProperty, value);
			}
		}

		/// <summary>Gets or sets the title expansion.</summary>
		/// <value>The title expansion.</value>
		public object TitleExpansion
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return GetValue(TitleExpansionProperty);
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				SetValue(TitleExpansionProperty, value);
			}
		}

		/// <summary>Initializes the <see cref="T:LayoutDocumentPaneControl" /> class.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static LayoutDocumentPaneControl()
		{
			ItemContainerRectangleStyleProperty = global::System.Windows.DependencyProperty.Register("ItemContainerRectangleStyle", typeof(global::System.Windows.Style), typeof(LayoutDocumentPaneControl), new global::System.Windows.FrameworkPropertyMetadata(null));
			ItemRectangleTemplateProperty = global::System.Windows.DependencyProperty.Register("ItemRectangleTemplate", typeof(global::System.Windows.DataTemplate), typeof(LayoutDocumentPaneControl), new global::System.Windows.FrameworkPropertyMetadata(null));
			ItemContainerTrapezoidStyleProperty = global::System.Windows.DependencyProperty.Register("ItemContainerTrapezoidStyle", typeof(global::System.Windows.Style), typeof(LayoutDocumentPaneControl), new global::System.Windows.FrameworkPropertyMetadata(null));
			ItemTrapezoidTemplateProperty = global::System.Windows.DependencyProperty.Register("ItemTrapezoidTemplate", typeof(global::System.Windows.DataTemplate), typeof(LayoutDocumentPaneControl), new global::System.Windows.FrameworkPropertyMetadata(null));
			TitleExpansionProperty = global::System.Windows.DependencyProperty.Register("TitleExpansion", typeof(object), typeof(LayoutDocumentPaneControl), new global::System.Windows.FrameworkPropertyMetadata(null));
			// The pane itself is not focusable by default.
			global::System.Windows.UIElement.FocusableProperty.OverrideMetadata(typeof(LayoutDocumentPaneControl), new global::System.Windows.FrameworkPropertyMetadata(false));
		}

		/// <summary>Initializes a new instance of the <see cref="T:LayoutDocumentPaneControl" /> class.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal LayoutDocumentPaneControl(global::TORREBEX.WPF.Core.Dock.Layout.LayoutDocumentPane model)
		{
			pages = new global::System.Collections.Generic.List<object>();
			recentlyMaximized = false;
			mTimer = new global::System.Windows.Threading.DispatcherTimer();
			// The model must already belong to a root with a manager, since Model.Root.Manager is
			// read below. The fields above are set before this check.
			if (model == null)
			{
				throw new global::System.ArgumentNullException("model");
			}
			myModel = model;
			model.Attach(this);
			SetBinding(global::System.Windows.Controls.ItemsControl.ItemsSourceProperty, new global::System.Windows.Data.Binding("Children")
			{
				Source = model
			});
			SetBinding(global::System.Windows.FrameworkElement.FlowDirectionProperty, new global::System.Windows.Data.Binding("FlowDirection")
			{
				Source = Model.Root.Manager
			});
			base.LayoutUpdated += LayoutDocumentPaneControl_LayoutUpdated;
			base.Loaded += LayoutDocumentPaneControl_Loaded;
			// Any manager property change reapplies the tab style and template.
			Model.Root.Manager.PropertyChanged += Manager_PropertyChanged;
			base.FocusVisualStyle = null;
		}

		/// <summary>
		///     <see cref="M:System.Windows.Controls.Primitives.MultiSelector.OnCreateAutomationPeer" />
		///     .
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override global::System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			// No automation peer is exposed for this control.
			return null;
		}

		/// <summary>Raises the <see cref="E:System.Windows.Controls.ItemsControl.ItemsChanged" /> event.</summary>
		/// <param name="e">The event data.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnItemsChanged(global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			UpdateItemSeparators(this);
			ApplyItemMargins();
			// The host slots follow whether the pane holds the main plugin.
			UpdateTabPanelRectangleContent();
			// On Reset the title expansion is taken from the first item's plugin, and only if none
			// is set yet.
			if (e.Action == global::System.Collections.Specialized.NotifyCollectionChangedAction.Reset && base.HasItems)
			{
				if (base.Items == null || base.Items.Count < 1)
				{
					return;
				}
				if (!(base.Items[0] is global::TORREBEX.WPF.Core.Dock.Layout.LayoutAnchorable layoutAnchorable))
				{
					return;
				}
				object content = layoutAnchorable.Content;
				if (content != null && content is PluginBase pluginBase)
				{
					if (TitleExpansion == null)
					{
						TitleExpansion = pluginBase.TitleExpansion;
					}
				}
			}
			if (e.Action != global::System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				return;
			}
			if (e.NewItems == null || e.NewItems.Count < 1)
			{
				return;
			}
			// On Add only the last new item counts. It replaces the title expansion only when its
			// plugin is activated.
			if (!(e.NewItems[e.NewItems.Count - 1] is global::TORREBEX.WPF.Core.Dock.Layout.LayoutAnchorable lastNewAnchorable))
			{
				return;
			}
			object newContent = lastNewAnchorable.Content;
			if (newContent != null && newContent is PluginBase newPlugin && newPlugin.IsActivated)
			{
				TitleExpansion = newPlugin.TitleExpansion;
			}
		}

		/// <summary>
		///     <see cref="M:System.Windows.Controls.Primitives.Selector.OnItemContainerStyleChanged(System.Windows.Style,System.Windows.Style)" />
		///     .
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnItemContainerStyleChanged(global::System.Windows.Style oldItemContainerStyle, global::System.Windows.Style newItemContainerStyle)
		{
			base.OnItemContainerStyleChanged(oldItemContainerStyle, newItemContainerStyle);
			UpdateItemSeparators(this);
			ApplyItemMargins();
		}

		/// <summary>Handles the PropertyChanged event of the manager.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The arguments.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Manager_PropertyChanged(object sender, global::System.EventArgs args)
		{
			ApplyChange();
		}

		/// <summary>Applies the change.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyChange()
		{
			if (Model.Root != null)
			{
				if (Model.Root.Manager.TabStyle == TORREBEX.WPF.Core.TabStyle.Trapezoid)
				{
					// A null style or template for the current tab style leaves the existing one
					// in place.
					if (ItemContainerTrapezoidStyle != null)
					{
						base.ItemContainerStyle = ItemContainerTrapezoidStyle;
					}
					if (ItemTrapezoidTemplate != null)
					{
						base.ItemTemplate = ItemTrapezoidTemplate;
					}
				}
				else
				{
					if (ItemContainerRectangleStyle != null)
					{
						base.ItemContainerStyle = ItemContainerRectangleStyle;
					}
					if (ItemRectangleTemplate != null)
					{
						base.ItemTemplate = ItemRectangleTemplate;
					}
				}
			}
		}

		/// <summary>
		///     Gets the tab style.
		/// </summary>
		/// <value>
		///     The tab style.
		/// </value>
		public TabStyle TabStyle => Model.Root.Manager.TabStyle;

		/// <summary>Handles the Loaded event of the LayoutDocumentPaneControl control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LayoutDocumentPaneControl_Loaded(object sender, global::System.Windows.RoutedEventArgs e)
		{
			ApplyChange();
		}

		/// <summary>Updates the separator lines of the tab containers.</summary>
		/// <param name="tabControl">The tab control.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void UpdateItemSeparators(LayoutDocumentPaneControl tabControl)
		{
			if (tabControl != null)
			{
				for (int i = 0; i < tabControl.Items.Count; i++)
				{
					// Containers not yet generated, or of another type, are skipped. Only
					// split-line tabs, which the trapezoid style uses, carry separators.
					if (tabControl.ItemContainerGenerator.ContainerFromIndex(i) is global::DockSplitLineTabs.SplitLineDocumentTabItem splitLineTabItem)
					{
						// The first tab, the selected tab and the tab after it hide their
						// separator line. Example: five tabs with SelectedIndex 2 show lines only
						// on tabs 1 and 4. With no selection (-1), only the first tab hides its
						// line.
						if (i == 0)
						{
							splitLineTabItem.SetSplitLineVisible(splitLineTabItem, false);
						}
						else if (i == tabControl.SelectedIndex || i == tabControl.SelectedIndex + 1)
						{
							splitLineTabItem.SetSplitLineVisible(splitLineTabItem, false);
						}
						else
						{
							splitLineTabItem.SetSplitLineVisible(splitLineTabItem, true);
						}
					}
				}
			}
		}

		/// <summary>Applies the tab container margins.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void ApplyItemMargins()
		{
			for (int i = 0; i < base.Items.Count; i++)
			{
				if (base.ItemContainerGenerator.ContainerFromIndex(i) is global::DockSplitLineTabs.SplitLineDocumentTabItem splitLineTabItem)
				{
					// The first tab has no margin, and each later tab takes its own OverlapMargin.
					if (i == 0)
					{
						splitLineTabItem.Margin = new global::System.Windows.Thickness(0.0);
					}
					else
					{
						splitLineTabItem.Margin = splitLineTabItem.OverlapMargin;
					}
				}
			}
		}

		/// <summary>Handles the LayoutUpdated event of the LayoutDocumentPaneControl control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LayoutDocumentPaneControl_LayoutUpdated(object sender, global::System.EventArgs e)
		{
			// Mirrors the rendered size into the model on every layout pass.
			myModel.ActualWidth = ActualWidth;
			myModel.ActualHeight = ActualHeight;
		}

		/// <summary>Called before the <see cref="E:System.Windows.Controls.ItemsControl.SelectionChanged" /> event occurs.</summary>
		/// <param name="e">Event data for the event.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnSelectionChanged(global::System.Windows.Controls.SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			// Only a new selection activates: emptying the control (DockingManager.DetachUIElement)
			// only clears it and leaves the active content as it is.
			if (e.AddedItems.Count > 0 && myModel.SelectedContent != null)
			{
				myModel.SelectedContent.IsActive = true;
			}
		}

		protected override global::System.Collections.IEnumerator LogicalChildren
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return pages.GetEnumerator();
			}
		}

		/// <summary>
		///     Gets the <see cref="P:TORREBEX.WPF.Core.Dock.Controls.LayoutDocumentPaneControl.Model" /> property.
		/// </summary>
		public global::TORREBEX.WPF.Core.Dock.Layout.ILayoutElement Model
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return myModel;
			}
		}

		/// <summary>
		///     Gets the full screen command.
		///     <para>The command that changes the tab control to full screen mode</para>
		/// </summary>
		public global::System.Windows.Input.ICommand FullScreenCommand
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if (Model != null)
				{
					return Model.Root.Manager.FullScreenCommand;
				}
				return null;
			}
		}

		/// <summary>Called before an instance of the <see cref="P:System.Windows.UIElement.MouseLeftButtonDown" /> event occurs.</summary>
		/// <param name="e">Event data for the event.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnPreviewMouseLeftButtonDown(global::System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);
			floatedOnDoubleClick = false;
			// Skipped if a handler already marked the press handled. Otherwise any click in the
			// pane activates the selected content.
			if (!e.Handled)
			{
				if (myModel.SelectedContent != null)
				{
					myModel.SelectedContent.IsActive = true;
				}
			}
		}

		/// <summary>
		/// The release of a double-click that floated a plugin activates no tab that has moved
		/// under the mouse.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonUp(global::System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);
			if (floatedOnDoubleClick)
			{
				floatedOnDoubleClick = false;
				e.Handled = true;
			}
		}

		/// <summary>Called before an instance of the <see cref="P:System.Windows.UIElement.MouseRightButtonDown" /> event occurs.</summary>
		/// <param name="e">Event data for the event.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnMouseRightButtonDown(global::System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonDown(e);
			if (!e.Handled && myModel.SelectedContent != null)
			{
				myModel.SelectedContent.IsActive = true;
			}
		}

		/// <summary>
		///     Determines whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns> true if the item is (or is eligible to be) its own container; otherwise, false.</returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// The container type follows the manager's tab style at the moment containers are
			// generated: split-line tabs for trapezoid, unfocusable tabs otherwise. Keep this in
			// step with GetContainerForItemOverride.
			if (Model.Root.Manager.TabStyle == TabStyle.Trapezoid)
			{
				return item is global::DockSplitLineTabs.SplitLineDocumentTabItem;
			}
			return item is global::DockUnfocusableTabs.UnfocusableTabItem;
		}

		/// <summary>
		///     Creates or identifies the element that is used to display the given item.
		/// </summary>
		/// <returns> The element that is used to display the given item.</returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override global::System.Windows.DependencyObject GetContainerForItemOverride()
		{
			if (Model.Root.Manager.TabStyle == TabStyle.Trapezoid)
			{
				return new global::DockSplitLineTabs.SplitLineDocumentTabItem();
			}
			return new global::DockUnfocusableTabs.UnfocusableTabItem();
		}

		/// <summary>Gives each tab the plugin context menu of its content.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void PrepareContainerForItemOverride(global::System.Windows.DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			PluginContextMenu.Attach((global::System.Windows.FrameworkElement)element, item as global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent, false);
		}

		/// <summary>Gets the tab panel rect.</summary>
		/// <returns />
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal global::System.Windows.Rect GetTabPanelRect()
		{
			// Walks back from the last item to the last container whose Visibility is Visible,
			// skipping Hidden and Collapsed tabs. With no items, lastVisibleIndex is -1 and tabItem stays null,
			// so X and Y stay at 0.
			global::System.Windows.Rect result = default(global::System.Windows.Rect);
			global::System.Windows.Controls.TabItem tabItem = null;
			int lastVisibleIndex = base.Items.Count - 1;
			while (true)
			{
				if (lastVisibleIndex >= base.Items.Count || lastVisibleIndex < 0)
				{
					break;
				}
				tabItem = (global::System.Windows.Controls.TabItem)base.ItemContainerGenerator.ContainerFromIndex(lastVisibleIndex);
				if (tabItem.Visibility == global::System.Windows.Visibility.Hidden)
				{
					lastVisibleIndex--;
					continue;
				}
				if (tabItem.Visibility == global::System.Windows.Visibility.Visible)
				{
					break;
				}
				lastVisibleIndex--;
			}
			// contentDragIndex starts at 0. When no tab is visible (lastVisibleIndex is -1), this returns the
			// zero-sized default rect unless the index was first set to -1, as the mouse handlers
			// do. A drag index past the last visible tab also returns it, so no drag or
			// double-click starts.
			if (GetContentDragIndex() > lastVisibleIndex)
			{
				return result;
			}
			if (tabItem != null)
			{
				// X is the right edge of the last visible tab in window coordinates, and Y is the
				// top of this control.
				result.X = tabItem.TranslatePoint(new global::System.Windows.Point(0.0, 0.0), global::System.Windows.Window.GetWindow(this)).X + tabItem.ActualWidth;
				result.Y = TranslatePoint(new global::System.Windows.Point(0.0, 0.0), global::System.Windows.Window.GetWindow(this)).Y;
			}
			if (GetTemplateChild("PART_TabPanelGrid") is global::System.Windows.FrameworkElement frameworkElement)
			{
				global::System.Windows.Point end = frameworkElement.TranslatePoint(new global::System.Windows.Point(0.0, 0.0), global::System.Windows.Window.GetWindow(this));
				// Width runs from the last tab to PART_TabPanelGrid. Example: a tab edge at 300
				// and the grid at 800 give 500. If the grid lies at or left of the tab edge, say
				// at 250, the width runs to this control's right edge instead: a control at 0 that
				// is 1000 wide gives 700.
				if (end.X - result.X > 0.0)
				{
					result.Width = end.X - result.X;
				}
				else
				{
					end = TranslatePoint(new global::System.Windows.Point(0.0, 0.0), global::System.Windows.Window.GetWindow(this));
					end.X += ActualWidth;
					result.Width = end.X - result.X;
				}
			}
			else
			{
				global::System.Windows.Point end = TranslatePoint(new global::System.Windows.Point(0.0, 0.0), global::System.Windows.Window.GetWindow(this));
				end.X += ActualWidth;
				result.Width = end.X - result.X;
			}
			// The height comes from the manager, not from the measured tabs.
			result.Height = Model.Root.Manager.TabPanelHeight;
			return result;
		}

		/// <summary>
		///     Called before the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnMouseLeftButtonDown(global::System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			global::System.Windows.Rect tabPanelRect = GetTabPanelRect();
			global::System.Windows.Window window = global::System.Windows.Window.GetWindow(this);
			global::System.Windows.Point position = e.GetPosition(window);
			// A drag starts only if the press falls inside the tab strip area. The rect and the
			// position are both in window coordinates.
			if (tabPanelRect.Contains(position))
			{
				mouseDown = true;
			}
		}

		/// <summary>
		///     Called before the <see cref="E:System.Windows.UIElement.MouseMove" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnMouseMove(global::System.Windows.Input.MouseEventArgs e)
		{
			try
			{
				base.OnMouseMove(e);
				if (!mouseDown)
				{
					return;
				}
				if (e.LeftButton == global::System.Windows.Input.MouseButtonState.Pressed)
				{
					global::System.Windows.Rect tabPanelRect = GetTabPanelRect();
					global::System.Windows.Window window = global::System.Windows.Window.GetWindow(this);
					global::System.Windows.Point position = e.GetPosition(window);
					if (tabPanelRect.Contains(position) && Model.Root.Manager.EnableTabPanelMoveWindow)
					{
						// Resets the drag index so that later calls to GetTabPanelRect do not
						// return the empty rect.
						SetContentDragIndex(-1);
						// recentlyMaximized is true for one second after a double-click maximised the window.
						// During that second a drag does not restore the window, so the press and
						// move that end the double-click do not undo the maximise at once.
						if (window.WindowState == global::System.Windows.WindowState.Maximized && !recentlyMaximized)
						{
							window.WindowState = global::System.Windows.WindowState.Normal;
							// Puts the restored window at the top of the screen before DragMove
							// takes over.
							window.Top = 0.0;
						}
						// DragMove runs until the button is released and throws if the left button
						// is not pressed. The empty catch swallows that and any other error in
						// this handler.
						window.DragMove();
					}
				}
				// mouseDown is cleared on the first move after the press, so each press inside the
				// tab strip gives at most one drag attempt.
				if (mouseDown)
				{
					mouseDown = false;
				}
			}
			catch (global::System.Exception)
			{
			}
		}

		/// <summary>Gets the layout content.</summary>
		/// <returns />
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent GetLayoutContent()
		{
			return layoutContent;
		}

		/// <summary>Sets the layout content.</summary>
		/// <param name="value">The layout content.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void SetLayoutContent(global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent value)
		{
			layoutContent = value;
		}

		/// <summary>Gets the content drag index.</summary>
		/// <returns />
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal int GetContentDragIndex()
		{
			return contentDragIndex;
		}

		/// <summary>Sets the content drag index.</summary>
		/// <param name="value">The index.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void SetContentDragIndex(int value)
		{
			contentDragIndex = value;
		}

		/// <summary>Handles the Tick event of the mTimer control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MTimer_Tick(object sender, global::System.EventArgs e)
		{
			// Ends the interval opened by a double-click maximise, stops the timer so it fires
			// only once per start and removes the handler that the double-click added.
			recentlyMaximized = false;
			mTimer.Stop();
			mTimer.Tick -= new global::System.EventHandler(MTimer_Tick);
		}

		/// <summary>
		///     Called before the <see cref="E:System.Windows.UIElement.MouseDoubleClick" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnMouseDoubleClick(global::System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (e.ChangedButton == global::System.Windows.Input.MouseButton.Left)
			{
				// A double-click on a tab floats its plugin while the panel's DoubleClickedPluginToFloat
				// is on; the rest handles the empty part of the tab strip.
				if (ContainerFromElement(this, (global::System.Windows.DependencyObject)e.OriginalSource) is global::System.Windows.Controls.TabItem tab)
				{
					if (Model.Root.Manager is PluginPanel panel && panel.DoubleClickedPluginToFloat && ItemContainerGenerator.ItemFromContainer(tab) is global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent content)
					{
						panel.FloatContent(content);
						floatedOnDoubleClick = true;
					}
					return;
				}
				global::System.Windows.Rect tabPanelRect = GetTabPanelRect();
				// Same reset as in OnMouseMove. The rect above was computed first, so this
				// double-click still uses the old index.
				SetContentDragIndex(-1);
				global::System.Windows.Window window = global::System.Windows.Window.GetWindow(this);
				global::System.Windows.Point position = e.GetPosition(window);
				if (tabPanelRect.Contains(position) && Model.Root.Manager.EnableTabPanelMoveWindow)
				{
					// A double-click toggles between maximised and normal. A minimised window is
					// left alone.
					if (window.WindowState == global::System.Windows.WindowState.Maximized)
					{
						window.WindowState = global::System.Windows.WindowState.Normal;
					}
					else if (window.WindowState == global::System.Windows.WindowState.Normal)
					{
						// Opens the one-second interval in which OnMouseMove will not restore the
						// window; MTimer_Tick closes it.
						recentlyMaximized = true;
						mTimer.Interval = new global::System.TimeSpan(0, 0, 1);
						mTimer.Tick += new global::System.EventHandler(MTimer_Tick);
						mTimer.Start();
						window.WindowState = global::System.Windows.WindowState.Maximized;
					}
				}
			}
		}

		/// <summary>Gets the part tab panel grid.</summary>
		/// <returns />
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal global::System.Windows.Controls.Grid GetTabPanelGrid()
		{
			// The template is applied first, so a pane control made just now has its part.
			ApplyTemplate();
			return GetTemplateChild("PART_TabPanelGrid") as global::System.Windows.Controls.Grid;
		}

		/// <summary>Called when <see cref="P:System.Windows.Controls.Control.Template" /> is updated, classes that derive from <see cref="T:System.Windows.Controls.Control" />.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			GetTabPanelRectangleContent();
		}

		/// <summary>Gets the tab panel rectangle content.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GetTabPanelRectangleContent()
		{
			ToolBarRectangleContent = GetTemplateChild<global::System.Windows.Controls.ContentControl>("ToolBarRectangleContent");
			TopRectangleContent = GetTemplateChild<global::System.Windows.Controls.ContentControl>("TopRectangleContent");
			LeftRectangleContent = GetTemplateChild<global::System.Windows.Controls.ContentControl>("LeftRectangleContent");
			RightRectangleContent = GetTemplateChild<global::System.Windows.Controls.ContentControl>("RightRectangleContent");
			BottomRectangleContent = GetTemplateChild<global::System.Windows.Controls.ContentControl>("BottomRectangleContent");
			ToolBarExpandContent = GetTemplateChild<global::System.Windows.Controls.ContentControl>("ToolBarExpandContent");
			UpdateTabPanelRectangleContent();
		}

		/// <summary>
		///     Fills the slots with the manager's contents while GetHaveMainPlugin is true or null
		///     (the pane holds the main plugin, or its last tab a plugin still loading) and empties
		///     them when it is false; called when the template is applied and when the tabs change.
		/// </summary>
		internal void UpdateTabPanelRectangleContent()
		{
			// Before the template is applied there are no slots; a pane out of the layout has no manager.
			if (ToolBarRectangleContent == null || Model.Root == null)
			{
				return;
			}
			bool fill = GetHaveMainPlugin() != false;
			DockingManager manager = Model.Root.Manager;
			SetSlotContent(ToolBarRectangleContent, fill ? manager.ToolBarRectangle : null);
			SetSlotContent(TopRectangleContent, fill ? manager.TopRectangle : null);
			SetSlotContent(LeftRectangleContent, fill ? manager.LeftRectangle : null);
			SetSlotContent(RightRectangleContent, fill ? manager.RightRectangle : null);
			SetSlotContent(BottomRectangleContent, fill ? manager.BottomRectangle : null);
			ToolBarExpandContent.Template = fill ? manager.ExpandTemplate : null;
		}

		/// <summary>
		///     Puts the content into the slot. An element still in the slot of another pane's
		///     control (as after "move right" of the main plugin) is taken from there first, since an
		///     element has one logical parent.
		/// </summary>
		private static void SetSlotContent(global::System.Windows.Controls.ContentControl slot, object content)
		{
			if (content is global::System.Windows.DependencyObject element && global::System.Windows.LogicalTreeHelper.GetParent(element) is global::System.Windows.Controls.ContentControl oldSlot && oldSlot != slot)
			{
				oldSlot.Content = null;
			}
			slot.Content = content;
		}

		/// <summary>
		///     Lets go of the manager's slot contents and the title expansion when the control is
		///     dropped, so the control made next for the pane can show them (an element has one parent).
		/// </summary>
		internal void ReleaseTabPanelContent()
		{
			foreach (global::System.Windows.Controls.ContentControl slot in new[] { ToolBarRectangleContent, TopRectangleContent, LeftRectangleContent, RightRectangleContent, BottomRectangleContent })
			{
				if (slot != null)
				{
					slot.Content = null;
				}
			}
			TitleExpansion = null;
		}

		/// <summary>Gets the have main plugin.</summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool? GetHaveMainPlugin()
		{
			// Starts false, then takes the state of each child in turn and stops at the first main
			// plugin. The result is true if any child holds a main plugin and false for an empty
			// pane. Otherwise it is the state of the last child: null when that child holds no
			// plugin, false when its plugin is not main.
			bool? result = false;
			if (Model is TORREBEX.WPF.Core.Dock.Layout.LayoutDocumentPane)
			{
				TORREBEX.WPF.Core.Dock.Layout.LayoutDocumentPane layoutDocumentPane = Model as TORREBEX.WPF.Core.Dock.Layout.LayoutDocumentPane;
				foreach (global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent item in layoutDocumentPane.Children)
				{
					result = GetPluginState(item);
					if (result == true)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>Gets the state of the plugin.</summary>
		/// <param name="layoutContent">Content of the layout.</param>
		/// <returns />
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool? GetPluginState(global::TORREBEX.WPF.Core.Dock.Layout.LayoutContent layoutContent)
		{
			PluginBase pluginBase = null;
			// Only the first child of a Grid is checked for a plugin. Any other content yields
			// null.
			if (layoutContent.Content is global::System.Windows.Controls.Grid)
			{
				global::System.Windows.Controls.Grid grid = layoutContent.Content as global::System.Windows.Controls.Grid;
				global::System.Windows.Controls.UIElementCollection children = grid.Children;
				if (children != null && children.Count > 0 && children[0] is PluginBase)
				{
					pluginBase = children[0] as PluginBase;
				}
			}
			else if (layoutContent.Content is PluginBase)
			{
				pluginBase = layoutContent.Content as PluginBase;
			}
			if (pluginBase == null)
			{
				return null;
			}
			return pluginBase.IsMainPlugin;
		}

		/// <summary>Gets the template child.</summary>
		/// <typeparam name="T" />
		/// <param name="name">The name.</param>
		/// <returns />
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private T GetTemplateChild<T>(string name) where T : global::System.Windows.FrameworkElement, new()
		{
			// A missing template part yields a new detached element instead of null, so callers
			// can assign to it without checks. Whatever is assigned to such an element is never
			// shown.
			T element = GetTemplateChild(name) as T;
			if (element == null)
			{
				element = new T();
			}
			return element;
		}
	}
}
