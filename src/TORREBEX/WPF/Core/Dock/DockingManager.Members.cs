using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORREBEX.WPF.Core.Dock.Controls;
using TORREBEX.WPF.Core.Dock.Layout;
using TORREBEX.WPF.Core.Dock.Themes;

namespace TORREBEX.WPF.Core.Dock
{
    /// <summary>
    /// 工作区管理器：静态字段、回调、构造函数与实例成员
    /// </summary>
    public partial class DockingManager : Control, Contracts.IDockHost, IHandle<string>, INotifyPropertyChanged
    {
        #region 静态字段

        /// <summary>标识 TopRectangle 依赖属性</summary>
        public static readonly DependencyProperty TopRectangleProperty;
        /// <summary>标识 LeftRectangle 依赖属性</summary>
        public static readonly DependencyProperty LeftRectangleProperty;
        /// <summary>标识 RightRectangle 依赖属性</summary>
        public static readonly DependencyProperty RightRectangleProperty;
        /// <summary>标识 BottomRectangle 依赖属性</summary>
        public static readonly DependencyProperty BottomRectangleProperty;
        /// <summary>标识 TopTemplate 依赖属性</summary>
        public static readonly DependencyProperty TopTemplateProperty;
        /// <summary>标识 LeftTemplate 依赖属性</summary>
        public static readonly DependencyProperty LeftTemplateProperty;
        /// <summary>标识 RightTemplate 依赖属性</summary>
        public static readonly DependencyProperty RightTemplateProperty;
        /// <summary>标识 BottomTemplate 依赖属性</summary>
        public static readonly DependencyProperty BottomTemplateProperty;
        /// <summary>标识 ToolBarRectangle 依赖属性</summary>
        public static readonly DependencyProperty ToolBarRectangleProperty;
        /// <summary>标识 Layout 依赖属性</summary>
        public static readonly DependencyProperty LayoutProperty;
        /// <summary>标识 LockLayout 依赖属性</summary>
        public static readonly DependencyProperty LockLayoutProperty;
        /// <summary>标识 FloatLock 依赖属性</summary>
        public static readonly DependencyProperty FloatLockProperty;
        /// <summary>标识 LayoutUpdateStrategy 依赖属性</summary>
        public static readonly DependencyProperty LayoutUpdateStrategyProperty;
        /// <summary>标识 DocumentPaneTemplate 依赖属性</summary>
        public static readonly DependencyProperty DocumentPaneTemplateProperty;
        /// <summary>标识 AnchorablePaneTemplate 依赖属性</summary>
        public static readonly DependencyProperty AnchorablePaneTemplateProperty;
        /// <summary>标识 AnchorSideTemplate 依赖属性</summary>
        public static readonly DependencyProperty AnchorSideTemplateProperty;
        /// <summary>标识 AnchorGroupTemplate 依赖属性</summary>
        public static readonly DependencyProperty AnchorGroupTemplateProperty;
        /// <summary>标识 AnchorTemplate 依赖属性</summary>
        public static readonly DependencyProperty AnchorTemplateProperty;
        /// <summary>标识 DocumentPaneControlStyle 依赖属性</summary>
        public static readonly DependencyProperty DocumentPaneControlStyleProperty;
        /// <summary>标识 AnchorablePaneControlStyle 依赖属性</summary>
        public static readonly DependencyProperty AnchorablePaneControlStyleProperty;
        /// <summary>标识 DocumentHeaderTemplate 依赖属性</summary>
        public static readonly DependencyProperty DocumentHeaderTemplateProperty;
        /// <summary>标识 DocumentHeaderTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty DocumentHeaderTemplateSelectorProperty;
        /// <summary>标识 DocumentTitleTemplate 依赖属性</summary>
        public static readonly DependencyProperty DocumentTitleTemplateProperty;
        /// <summary>标识 DocumentTitleTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty DocumentTitleTemplateSelectorProperty;
        /// <summary>标识 AnchorableTitleTemplate 依赖属性</summary>
        public static readonly DependencyProperty AnchorableTitleTemplateProperty;
        /// <summary>标识 AnchorableTitleTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty AnchorableTitleTemplateSelectorProperty;
        /// <summary>标识 AnchorableHeaderTemplate 依赖属性</summary>
        public static readonly DependencyProperty AnchorableHeaderTemplateProperty;
        /// <summary>标识 AnchorableHeaderTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty AnchorableHeaderTemplateSelectorProperty;
        /// <summary>标识 LayoutRootPanel 依赖属性</summary>
        public static readonly DependencyProperty LayoutRootPanelProperty;
        /// <summary>标识 RightSidePanel 依赖属性</summary>
        public static readonly DependencyProperty RightSidePanelProperty;
        /// <summary>标识 LeftSidePanel 依赖属性</summary>
        public static readonly DependencyProperty LeftSidePanelProperty;
        /// <summary>标识 TopSidePanel 依赖属性</summary>
        public static readonly DependencyProperty TopSidePanelProperty;
        /// <summary>标识 BottomSidePanel 依赖属性</summary>
        public static readonly DependencyProperty BottomSidePanelProperty;
        /// <summary>标识 AutoHideWindow 依赖属性</summary>
        public static readonly DependencyProperty AutoHideWindowProperty;
        /// <summary>标识 LayoutItemTemplate 依赖属性</summary>
        public static readonly DependencyProperty LayoutItemTemplateProperty;
        /// <summary>标识 LayoutItemTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty LayoutItemTemplateSelectorProperty;
        /// <summary>标识 DocumentsSource 依赖属性</summary>
        public static readonly DependencyProperty DocumentsSourceProperty;
        /// <summary>标识 DocumentContextMenu 依赖属性</summary>
        public static readonly DependencyProperty DocumentContextMenuProperty;
        /// <summary>标识 AnchorablesSource 依赖属性</summary>
        public static readonly DependencyProperty AnchorablesSourceProperty;
        /// <summary>标识 ActiveContent 依赖属性</summary>
        public static readonly DependencyProperty ActiveContentProperty;
        /// <summary>标识 AnchorableContextMenu 依赖属性</summary>
        public static readonly DependencyProperty AnchorableContextMenuProperty;
        /// <summary>标识 Theme 依赖属性</summary>
        public static readonly DependencyProperty ThemeProperty;
        /// <summary>标识 PluginSplitterWidth 依赖属性</summary>
        public static readonly DependencyProperty PluginSplitterWidthProperty;
        /// <summary>标识 PluginSplitterHeight 依赖属性</summary>
        public static readonly DependencyProperty PluginSplitterHeightProperty;
        /// <summary>标识 IsEnablePluginSplitter 依赖属性</summary>
        public static readonly DependencyProperty IsEnablePluginSplitterProperty;
        /// <summary>标识 ShowActivePluginBoder 依赖属性</summary>
        public static readonly DependencyProperty ShowActivePluginBoderProperty;
        /// <summary>标识 ActivePluginBorderThickness 依赖属性</summary>
        public static readonly DependencyProperty ActivePluginBorderThicknessProperty;
        /// <summary>标识 ActivePluginBorderBrush 依赖属性</summary>
        public static readonly DependencyProperty ActivePluginBorderBrushProperty;
        /// <summary>标识 DocumentPaneMenuItemHeaderTemplate 依赖属性</summary>
        public static readonly DependencyProperty DocumentPaneMenuItemHeaderTemplateProperty;
        /// <summary>标识 DocumentPaneMenuItemHeaderTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty DocumentPaneMenuItemHeaderTemplateSelectorProperty;
        /// <summary>标识 IconContentTemplate 依赖属性</summary>
        public static readonly DependencyProperty IconContentTemplateProperty;
        /// <summary>标识 IconContentTemplateSelector 依赖属性</summary>
        public static readonly DependencyProperty IconContentTemplateSelectorProperty;
        /// <summary>标识 LayoutItemContainerStyle 依赖属性</summary>
        public static readonly DependencyProperty LayoutItemContainerStyleProperty;
        /// <summary>标识 LayoutItemContainerStyleSelector 依赖属性</summary>
        public static readonly DependencyProperty LayoutItemContainerStyleSelectorProperty;
        /// <summary>标识 ShowSystemMenu 依赖属性</summary>
        public static readonly DependencyProperty ShowSystemMenuProperty;
        /// <summary>标识 AllowMixedOrientation 依赖属性</summary>
        public static readonly DependencyProperty AllowMixedOrientationProperty;
        /// <summary>标识 CollectMemTypeWhenPluginClosed 依赖属性</summary>
        public static readonly DependencyProperty CollectMemTypeWhenPluginClosedProperty;
        /// <summary>标识 MainPluginBorderThickness 依赖属性</summary>
        public static readonly DependencyProperty MainPluginBorderThicknessProperty;
        /// <summary>标识 PluginPadding 依赖属性</summary>
        public static readonly DependencyProperty PluginPaddingProperty;
        /// <summary>标识 FloatWindowPadding 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowPaddingProperty;
        /// <summary>标识 DockOutWindowShowCloseBox 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowShowCloseBoxProperty;
        /// <summary>标识 DockOutWindowCloseIconBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowCloseIconBackgroundProperty;
        /// <summary>标识 DockOutWindowCloseIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowCloseIconMouseOverBackgroundProperty;
        /// <summary>标识 DockOutWindowCloseIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowCloseIconMouseClickedBackgroundProperty;
        /// <summary>标识 DockOutWindowShowAutoHideBox 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowShowAutoHideBoxProperty;
        /// <summary>标识 DockOutWindowAutoHideIconBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowAutoHideIconBackgroundProperty;
        /// <summary>标识 DockOutWindowAutoHideIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowAutoHideIconMouseOverBackgroundProperty;
        /// <summary>标识 DockOutWindowAutoHideIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowAutoHideIconMouseClickedBackgroundProperty;
        /// <summary>标识 DockOutWindowShowMenuBox 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowShowMenuBoxProperty;
        /// <summary>标识 DockOutWindowMenuIconBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowMenuIconBackgroundProperty;
        /// <summary>标识 DockOutWindowMenuIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowMenuIconMouseOverBackgroundProperty;
        /// <summary>标识 DockOutWindowMenuIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutWindowMenuIconMouseClickedBackgroundProperty;
        /// <summary>标识 DockOutAutoHideTabBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideTabBackgroundProperty;
        /// <summary>标识 DockOutAutoHideTabMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideTabMouseOverBackgroundProperty;
        /// <summary>标识 DockOutAutoHideTitleFontFamily 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideTitleFontFamilyProperty;
        /// <summary>标识 DockOutAutoHideTitleForeground 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideTitleForegroundProperty;
        /// <summary>标识 DockOutAutoHideTitleMouseOverForeground 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideTitleMouseOverForegroundProperty;
        /// <summary>标识 DockOutAutoHideTitleFontSize 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideTitleFontSizeProperty;
        /// <summary>标识 TabPanelOverFlowIconBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelOverFlowIconBackgroundProperty;
        /// <summary>标识 TabPanelOverFlowIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelOverFlowIconMouseOverBackgroundProperty;
        /// <summary>标识 TabPanelOverFlowIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelOverFlowIconMouseClickedBackgroundProperty;
        /// <summary>标识 TabPanelOverFlowMargin 依赖属性</summary>
        public static readonly DependencyProperty TabPanelOverFlowMarginProperty;
        /// <summary>标识 ShowOverFlowButton 依赖属性</summary>
        public static readonly DependencyProperty ShowOverFlowButtonProperty;
        /// <summary>标识 ShowFullScreenButton 依赖属性</summary>
        public static readonly DependencyProperty ShowFullScreenButtonProperty;
        /// <summary>标识 ShowDockButton 依赖属性</summary>
        public static readonly DependencyProperty ShowDockButtonProperty;
        /// <summary>标识 ExpandTemplate 依赖属性</summary>
        public static readonly DependencyProperty ExpandTemplateProperty;
        /// <summary>标识 TabPanelFullScreenIconBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelFullScreenIconBackgroundProperty;
        /// <summary>标识 TabPanelFullScreenIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelFullScreenIconMouseOverBackgroundProperty;
        /// <summary>标识 TabPanelFullScreenIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelFullScreenIconMouseClickedBackgroundProperty;
        /// <summary>标识 TabStyle 依赖属性</summary>
        public static readonly DependencyProperty TabStyleProperty;
        /// <summary>标识 TabInactivedBorderBrush 依赖属性</summary>
        public static readonly DependencyProperty TabInactivedBorderBrushProperty;
        /// <summary>标识 TabBorderBackground 依赖属性</summary>
        public static readonly DependencyProperty TabBorderBackgroundProperty;
        /// <summary>标识 TabBorderThickness 依赖属性</summary>
        public static readonly DependencyProperty TabBorderThicknessProperty;
        /// <summary>标识 TabCornerRadius 依赖属性</summary>
        public static readonly DependencyProperty TabCornerRadiusProperty;
        /// <summary>标识 TabItemBorderMargin 依赖属性</summary>
        public static readonly DependencyProperty TabItemBorderMarginProperty;
        /// <summary>标识 TabItemContentMargin 依赖属性</summary>
        public static readonly DependencyProperty TabItemContentMarginProperty;
        /// <summary>标识 TabSpliterLineBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSpliterLineBackgroundProperty;
        /// <summary>标识 ShowTabCloseIcon 依赖属性</summary>
        public static readonly DependencyProperty ShowTabCloseIconProperty;
        /// <summary>标识 TabSelectedCloseIconBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSelectedCloseIconBackgroundProperty;
        /// <summary>标识 TabSelectedCloseIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSelectedCloseIconMouseOverBackgroundProperty;
        /// <summary>标识 TabSelectedCloseIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSelectedCloseIconMouseClickedBackgroundProperty;
        /// <summary>标识 TabUnSelectedCloseIconBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedCloseIconBackgroundProperty;
        /// <summary>标识 TabUnSelectedCloseIconMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedCloseIconMouseOverBackgroundProperty;
        /// <summary>标识 TabUnSelectedCloseIconMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedCloseIconMouseClickedBackgroundProperty;
        /// <summary>标识 TabSelectedCloseEllipseBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSelectedCloseEllipseBackgroundProperty;
        /// <summary>标识 TabSelectedCloseEllipseMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSelectedCloseEllipseMouseOverBackgroundProperty;
        /// <summary>标识 TabSelectedCloseEllipseMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabSelectedCloseEllipseMouseClickedBackgroundProperty;
        /// <summary>标识 TabUnSelectedCloseEllipseBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedCloseEllipseBackgroundProperty;
        /// <summary>标识 TabUnSelectedCloseEllipseMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedCloseEllipseMouseOverBackgroundProperty;
        /// <summary>标识 TabUnSelectedCloseEllipseMouseClickedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedCloseEllipseMouseClickedBackgroundProperty;
        /// <summary>标识 TabUnSelectedRectangleMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabUnSelectedRectangleMouseOverBackgroundProperty;
        /// <summary>标识 TabRectangleBackground 依赖属性</summary>
        public static readonly DependencyProperty TabRectangleBackgroundProperty;
        /// <summary>标识 TabPanelBackground 依赖属性</summary>
        public static readonly DependencyProperty TabPanelBackgroundProperty;
        /// <summary>标识 TabPanelHeight 依赖属性</summary>
        public static readonly DependencyProperty TabPanelHeightProperty;
        /// <summary>标识 TabPanelVisibility 依赖属性</summary>
        public static readonly DependencyProperty TabPanelVisibilityProperty;
        /// <summary>标识 TabTextMaxWidth 依赖属性</summary>
        public static readonly DependencyProperty TabTextMaxWidthProperty;
        /// <summary>标识 TabTextHorizontalAlignment 依赖属性</summary>
        public static readonly DependencyProperty TabTextHorizontalAlignmentProperty;
        /// <summary>标识 HeaderPanelMagin 依赖属性</summary>
        public static readonly DependencyProperty HeaderPanelMaginProperty;
        /// <summary>标识 IsAMFDock 依赖属性</summary>
        public static readonly DependencyProperty IsAMFDockProperty;
        /// <summary>标识 RectangleTabItemMagin 依赖属性</summary>
        public static readonly DependencyProperty RectangleTabItemMaginProperty;
        /// <summary>标识 TabActivedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabActivedBackgroundProperty;
        /// <summary>标识 TabMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty TabMouseOverBackgroundProperty;
        /// <summary>标识 TabInactivedBackground 依赖属性</summary>
        public static readonly DependencyProperty TabInactivedBackgroundProperty;
        /// <summary>标识 TabFontFamily 依赖属性</summary>
        public static readonly DependencyProperty TabFontFamilyProperty;
        /// <summary>标识 TabActivedForeground 依赖属性</summary>
        public static readonly DependencyProperty TabActivedForegroundProperty;
        /// <summary>标识 TabMouseOverForeground 依赖属性</summary>
        public static readonly DependencyProperty TabMouseOverForegroundProperty;
        /// <summary>标识 TabInactivedForeground 依赖属性</summary>
        public static readonly DependencyProperty TabInactivedForegroundProperty;
        /// <summary>标识 PluginSpliterBackground 依赖属性</summary>
        public static readonly DependencyProperty PluginSpliterBackgroundProperty;
        /// <summary>标识 DockOutAutoHideWindowControlBackground 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideWindowControlBackgroundProperty;
        /// <summary>标识 PluginSpliterOpacity 依赖属性</summary>
        public static readonly DependencyProperty PluginSpliterOpacityProperty;
        /// <summary>标识 PluginSpliterDraggingBackground 依赖属性</summary>
        public static readonly DependencyProperty PluginSpliterDraggingBackgroundProperty;
        /// <summary>标识 PluginSpliterDraggingOpacity 依赖属性</summary>
        public static readonly DependencyProperty PluginSpliterDraggingOpacityProperty;
        /// <summary>标识 FloatWindowBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowBackgroundProperty;
        /// <summary>标识 FloatWindowCaptionHeight 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowCaptionHeightProperty;
        /// <summary>标识 FloatWindowCaptionBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowCaptionBackgroundProperty;
        /// <summary>标识 FloatWindowCaptionHotFieldHeight 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowCaptionHotFieldHeightProperty;
        /// <summary>标识 IsFloatWindowCaptionHidden 依赖属性</summary>
        public static readonly DependencyProperty IsFloatWindowCaptionHiddenProperty;
        /// <summary>标识 FloatWindowBorderThickness 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowBorderThicknessProperty;
        /// <summary>标识 FloatWindowBorderBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowBorderBackgroundProperty;
        /// <summary>标识 FloatWindowTitleFontFamily 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowTitleFontFamilyProperty;
        /// <summary>标识 FloatWindowTitleForeground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowTitleForegroundProperty;
        /// <summary>标识 FloatWindowTitleFontSize 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowTitleFontSizeProperty;
        /// <summary>标识 FloatWindowShowLockBox 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowShowLockBoxProperty;
        /// <summary>标识 FloatWindowShowMaximizeBox 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowShowMaximizeBoxProperty;
        /// <summary>标识 FloatWindowShowMinimizeBox 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowShowMinimizeBoxProperty;
        /// <summary>标识 IsHsWindowStyle 依赖属性</summary>
        public static readonly DependencyProperty IsHsWindowStyleProperty;
        /// <summary>标识 FloatWindowCloseBtnMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowCloseBtnMouseOverBackgroundProperty;
        /// <summary>标识 FloatWindowOtherBtnMouseOverBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowOtherBtnMouseOverBackgroundProperty;
        /// <summary>标识 FloatWindowCloseBtnMouseDownBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowCloseBtnMouseDownBackgroundProperty;
        /// <summary>标识 FloatWindowOtherBtnMouseDownBackground 依赖属性</summary>
        public static readonly DependencyProperty FloatWindowOtherBtnMouseDownBackgroundProperty;
        /// <summary>标识 ShowPluginContextMenuClosePlugin 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuClosePluginProperty;
        /// <summary>标识 ShowPluginContextMenuCloseAllButThis 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuCloseAllButThisProperty;
        /// <summary>标识 ShowPluginContextMenuCloseAll 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuCloseAllProperty;
        /// <summary>标识 ShowPluginContextMenuFloat 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuFloatProperty;
        /// <summary>标识 PluginContextMenuFloatName 依赖属性</summary>
        public static readonly DependencyProperty PluginContextMenuFloatNameProperty;
        /// <summary>标识 PluginContextMenuDockName 依赖属性</summary>
        public static readonly DependencyProperty PluginContextMenuDockNameProperty;
        /// <summary>标识 ShowPluginContextMenuModifyPluginTitle 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuModifyPluginTitleProperty;
        /// <summary>标识 ShowPluginContextMenuDock 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuDockProperty;
        /// <summary>标识 ShowPluginContextMenu 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginContextMenuProperty;
        /// <summary>标识 CustomPluginContextMenuItemList 依赖属性</summary>
        public static readonly DependencyProperty CustomPluginContextMenuItemListProperty;
        /// <summary>标识 PluginScaleX 依赖属性</summary>
        public static readonly DependencyProperty PluginScaleXProperty;
        /// <summary>标识 PluginScaleY 依赖属性</summary>
        public static readonly DependencyProperty PluginScaleYProperty;
        /// <summary>标识 DockPreviewBoxBackground 依赖属性</summary>
        public static readonly DependencyProperty DockPreviewBoxBackgroundProperty;
        /// <summary>标识 DockPreviewBoxBorderBackground 依赖属性</summary>
        public static readonly DependencyProperty DockPreviewBoxBorderBackgroundProperty;
        /// <summary>标识 DockOverlayWindowBackgroundImagePath 依赖属性</summary>
        public static readonly DependencyProperty DockOverlayWindowBackgroundImagePathProperty;
        /// <summary>标识 ShowPluginDraggingTargetPreviewWindow 依赖属性</summary>
        public static readonly DependencyProperty ShowPluginDraggingTargetPreviewWindowProperty;
        /// <summary>标识 PluginDraggingTargetPreviewWindowBackground 依赖属性</summary>
        public static readonly DependencyProperty PluginDraggingTargetPreviewWindowBackgroundProperty;
        /// <summary>标识 ShowFloatWindowInTaskbar 依赖属性</summary>
        public static readonly DependencyProperty ShowFloatWindowInTaskbarProperty;
        /// <summary>标识 SetFloatWindowOwnerToMainWindow 依赖属性</summary>
        public static readonly DependencyProperty SetFloatWindowOwnerToMainWindowProperty;
        /// <summary>标识 EnableTabPanelMoveWindow 依赖属性</summary>
        public static readonly DependencyProperty EnableTabPanelMoveWindowProperty;
        /// <summary>标识 TabPanelBorderThickness 依赖属性</summary>
        public static readonly DependencyProperty TabPanelBorderThicknessProperty;
        /// <summary>标识 TabPanelBorderBrush 依赖属性</summary>
        public static readonly DependencyProperty TabPanelBorderBrushProperty;
        /// <summary>标识 MaxOpenPlugin 依赖属性</summary>
        public static readonly DependencyProperty MaxOpenPluginProperty;
        /// <summary>标识 CanOpenAttachMax 依赖属性</summary>
        public static readonly DependencyProperty CanOpenAttachMaxProperty;
        /// <summary>标识 ShowTrapezoidTabPanel 依赖属性</summary>
        public static readonly DependencyProperty ShowTrapezoidTabPanelProperty;
        /// <summary>标识 PluginTitleLineBrush 依赖属性</summary>
        public static readonly DependencyProperty PluginTitleLineBrushProperty;
        /// <summary>标识 PluginTitleLineHeight 依赖属性</summary>
        public static readonly DependencyProperty PluginTitleLineHeightProperty;
        /// <summary>标识 IsUseMainPluginMode 依赖属性</summary>
        public static readonly DependencyProperty IsUseMainPluginModeProperty;
        /// <summary>标识 TabBorderActivedBrush 依赖属性</summary>
        public static readonly DependencyProperty TabBorderActivedBrushProperty;
        /// <summary>标识 TabBackground 依赖属性</summary>
        public static readonly DependencyProperty TabBackgroundProperty;
        /// <summary>标识 DropDownType 依赖属性</summary>
        public static readonly DependencyProperty DropDownTypeProperty;
        /// <summary>标识 IsPolygonVisible 依赖属性</summary>
        public static readonly DependencyProperty IsPolygonVisibleProperty;
        /// <summary>标识 IsShowInLastIndex 依赖属性</summary>
        public static readonly DependencyProperty IsShowInLastIndexProperty;
        /// <summary>标识 IsRestoreDockableWindow 依赖属性</summary>
        public static readonly DependencyProperty IsRestoreDockableWindowProperty;
        /// <summary>标识 FullScreenCommand 依赖属性</summary>
        public static readonly DependencyProperty FullScreenCommandProperty;
        /// <summary>标识 DropBtnTemplate 依赖属性</summary>
        public static readonly DependencyProperty DropBtnTemplateProperty;
        /// <summary>标识 IsShowOpenCount 依赖属性</summary>
        public static readonly DependencyProperty IsShowOpenCountProperty;
        /// <summary>标识 MenuCloseCommand 依赖属性</summary>
        public static readonly DependencyProperty MenuCloseCommandProperty;
        /// <summary>标识 IsShowDockingManagerDrop 依赖属性</summary>
        public static readonly DependencyProperty IsShowDockingManagerDropProperty;
        /// <summary>标识 IsShowDocumentPaneDrop 依赖属性</summary>
        public static readonly DependencyProperty IsShowDocumentPaneDropProperty;
        /// <summary>标识 IsShowAnchorablePaneDrop 依赖属性</summary>
        public static readonly DependencyProperty IsShowAnchorablePaneDropProperty;
        /// <summary>标识 DocumentTrapezoidTabStyle 依赖属性</summary>
        public static readonly DependencyProperty DocumentTrapezoidTabStyleProperty;
        /// <summary>标识 DocumentRectangleTabStyle 依赖属性</summary>
        public static readonly DependencyProperty DocumentRectangleTabStyleProperty;
        /// <summary>标识 TabHeaderThickness 依赖属性</summary>
        public static readonly DependencyProperty TabHeaderThicknessProperty;
        /// <summary>标识 TabHeaderBorderBrush 依赖属性</summary>
        public static readonly DependencyProperty TabHeaderBorderBrushProperty;
        /// <summary>标识 TabHeaderTrimming 依赖属性</summary>
        public static readonly DependencyProperty TabHeaderTrimmingProperty;
        /// <summary>标识 FullScreenState 依赖属性</summary>
        public static readonly DependencyProperty FullScreenStateProperty;
        /// <summary>标识 PluginDockOutWidthOrHeight 依赖属性</summary>
        public static readonly DependencyProperty DockOutAutoHideWidthOrHeightProperty;
        /// <summary>AutoHideWindow 只读依赖属性的键</summary>
        internal static readonly DependencyPropertyKey AutoHideWindowPropertyKey;
        /// <summary>工作区全屏后路由事件</summary>
        public static readonly RoutedEvent PluginPanelScreenFulledEvent;
        /// <summary>工作区取消全屏后路由事件</summary>
        public static readonly RoutedEvent PluginPanelFullScreenCanceledEvent;
        /// <summary>打开插件个数到达最大数量限制路由事件</summary>
        public static readonly RoutedEvent PluginsAttachMaxLimitEvent;

        #endregion

        #region 实例字段与事件

        /// <summary>
        /// Scale factors kept by SetScaleXFactor/SetScaleYFactor before a new plugin scale is set.
        /// </summary>
        private double _scaleXFactor, _scaleYFactor;

        /// <summary>
        /// Backing delegates of the Add…/Remove…Changed pairs; the Raise… callbacks invoke them.
        /// </summary>
        private EventHandler floatWindowShowLockBoxChanged, floatWindowShowMaximizeBoxChanged, floatWindowShowMinimizeBoxChanged;
        private EventHandler showPluginContextMenuChanged, showPluginContextMenuClosePluginChanged, showPluginContextMenuCloseAllButThisChanged;
        private EventHandler showPluginContextMenuCloseAllChanged, showPluginContextMenuFloatChanged, showPluginContextMenuModifyPluginTitleChanged;
        private EventHandler showPluginContextMenuDockChanged;

        /// <summary>
        /// True between SetLayoutRestoring(true) and SetLayoutRestoring(false); a layout assigned
        /// meanwhile gets its UI only when the restore ends.
        /// </summary>
        private bool _layoutRestoring;

        /// <summary>
        /// 激活插件改变事件
        /// </summary>
        public event EventHandler ActivedPluginChanged;

        /// <summary>
        /// Raised after any dependency property of the manager changes, under the property's CLR
        /// name, so the templates' bindings to the CLR properties follow the change; the document
        /// pane controls also reapply their tab style and template on it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The CLR name of each of the manager's dependency properties: the name of its static
        /// …Property field without that suffix (the registered names are tokens). Built on first
        /// use, after the static constructor has filled the fields.
        /// </summary>
        private static readonly Lazy<Dictionary<DependencyProperty, string>> clrNames = new Lazy<Dictionary<DependencyProperty, string>>(() =>
        {
            Dictionary<DependencyProperty, string> names = new Dictionary<DependencyProperty, string>();
            foreach (System.Reflection.FieldInfo field in typeof(DockingManager).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
            {
                if (field.Name.EndsWith("Property") && field.GetValue(null) is DependencyProperty property)
                {
                    names[property] = field.Name.Substring(0, field.Name.Length - "Property".Length);
                }
            }
            return names;
        });

        /// <summary>
        /// The plugin whose title the ModifyPluginTitle dialog edits; set by the context menu.
        /// </summary>
        internal PluginBase ModifyTitlePlugin { get; set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// Starts with an empty layout root, creates the commands and subscribes to the event
        /// aggregator, which delivers the title the ModifyPluginTitle dialog publishes.
        /// </summary>
        public DockingManager()
        {
            Layout = new LayoutRoot();
            // Each manager gets its own custom menu list; the registered default is one list shared by all.
            SetCurrentValue(CustomPluginContextMenuItemListProperty, new List<PluginContextMenuItem>());
            InitializeCommands();
            UcfContext.EventAggregator.Subscribe(this);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 获取或设置布局根节点；设为null时换成新的空根节点
        /// </summary>
        public LayoutRoot Layout
        {
            get { return (LayoutRoot)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        /// <summary>
        /// 获取或设置当前激活的内容
        /// </summary>
        public object ActiveContent
        {
            get { return GetValue(ActiveContentProperty); }
            set { SetValue(ActiveContentProperty, value); }
        }

        /// <summary>
        /// 获取或设置主文档窗格上方的内容
        /// </summary>
        public object TopRectangle
        {
            get { return GetValue(TopRectangleProperty); }
            set { SetValue(TopRectangleProperty, value); }
        }

        /// <summary>
        /// 获取或设置主文档窗格左侧的内容
        /// </summary>
        public object LeftRectangle
        {
            get { return GetValue(LeftRectangleProperty); }
            set { SetValue(LeftRectangleProperty, value); }
        }

        /// <summary>
        /// 获取或设置主文档窗格右侧的内容
        /// </summary>
        public object RightRectangle
        {
            get { return GetValue(RightRectangleProperty); }
            set { SetValue(RightRectangleProperty, value); }
        }

        /// <summary>
        /// 获取或设置主文档窗格下方的内容
        /// </summary>
        public object BottomRectangle
        {
            get { return GetValue(BottomRectangleProperty); }
            set { SetValue(BottomRectangleProperty, value); }
        }

        /// <summary>
        /// 获取或设置主文档窗格工具栏区域的内容
        /// </summary>
        public object ToolBarRectangle
        {
            get { return GetValue(ToolBarRectangleProperty); }
            set { SetValue(ToolBarRectangleProperty, value); }
        }

        /// <summary>
        /// Closes the LayoutContent or PluginBase passed as parameter; filled by InitializeCommands.
        /// </summary>
        internal ICommand MenuCloseCommand
        {
            get { return (ICommand)GetValue(MenuCloseCommandProperty); }
            set { SetValue(MenuCloseCommandProperty, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Raises PropertyChanged after the property system has stored the new value, under the
        /// CLR name (a property not declared by the manager, such as Control's or PluginPanel's,
        /// under its registered name, which is its CLR name).
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (PropertyChanged != null)
            {
                string name;
                PropertyChanged(this, new PropertyChangedEventArgs(clrNames.Value.TryGetValue(e.Property, out name) ? name : e.Property.Name));
            }
        }

        /// <summary>
        /// Tears down the UI and builds it again for the current Layout.
        /// </summary>
        private void RebuildUI()
        {
            DetachUI();
            BuildUI();
        }

        /// <summary>
        /// A new root panel of the current layout gets a new UI.
        /// </summary>
        private void OnLayoutRootPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LayoutRoot.RootPanel)) RebuildUI();
        }

        /// <summary>
        /// The root panel, side panels and auto-hide window are logical children of the manager.
        /// </summary>
        private void ChangeLogicalChild(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null) RemoveLogicalChild(e.OldValue);
            if (e.NewValue != null) AddLogicalChild(e.NewValue);
        }

        /// <summary>
        /// Closes the contents made for the items of the old source and adds one content per item
        /// of the new source through place.
        /// </summary>
        private void ChangeSource(IEnumerable oldSource, IEnumerable newSource, Action<LayoutAnchorable> place)
        {
            if (oldSource != null)
            {
                List<object> oldItems = oldSource.Cast<object>().ToList();
                Layout.Descendents().OfType<LayoutContent>().Where(c => oldItems.Contains(c.Content)).ToList().ForEach(c => c.Close());
            }
            if (newSource != null)
            {
                foreach (object item in newSource)
                {
                    place(new LayoutAnchorable { Content = item });
                }
            }
        }

        /// <summary>
        /// 布局还原期间（true）新布局不创建界面，还原结束（false）时为当前布局创建界面
        /// </summary>
        internal void SetLayoutRestoring(bool restoring)
        {
            _layoutRestoring = restoring;
            if (!restoring) RebuildUI();
        }

        /// <summary>
        /// 将内容浮动到浮动窗口
        /// </summary>
        internal void FloatContent(LayoutContent content)
        {
            content.Float();
        }

        /// <summary>
        /// 将浮动的内容停靠回原来的窗格（不存在时停靠到主文档窗格）
        /// </summary>
        internal void DockAnchorable(LayoutAnchorable anchorable)
        {
            anchorable.Dock();
        }

        /// <summary>
        /// Gives PluginOper.MaxPluginCount the new cap; 0 or less means no cap.
        /// </summary>
        internal void OnMaxOpenPlugin_Changed(int maxOpenPlugin)
        {
            PluginOper.MaxPluginCount = maxOpenPlugin > 0 ? maxOpenPlugin : 0;
        }

        /// <summary>
        /// 接收消息：来自ModifyPluginTitle的消息为ModifyTitlePlugin的新标题
        /// </summary>
        public void MsgHandle(string msg, string srcHandleID)
        {
            if (srcHandleID == "ModifyPluginTitle" && ModifyTitlePlugin != null)
            {
                ModifyTitlePlugin.PluginTitle = msg;
            }
        }

        private bool OnFullScreenCommandCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Closes the given plugin, or the given content when it holds no plugin.
        /// </summary>
        private void OnMenuCloseCommandExecute(object parameter)
        {
            LayoutContent content = parameter as LayoutContent;
            PluginBase plugin = (content != null ? content.Content : parameter) as PluginBase;
            if (plugin != null) plugin.Close();
            else content.Close();
        }

        private bool OnMenuCloseCommandCanExecute(object parameter)
        {
            return parameter is LayoutContent || parameter is PluginBase;
        }

        #endregion

        #region 依赖属性回调

        /// <summary>
        /// Detaches the old root (UI first, then its manager), ties the new root to this manager,
        /// builds its UI and follows its root panel.
        /// </summary>
        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            LayoutRoot oldLayout = e.OldValue as LayoutRoot;
            if (oldLayout != null)
            {
                oldLayout.PropertyChanged -= manager.OnLayoutRootPropertyChanged;
                manager.DetachUI();
                oldLayout.Manager = null;
            }
            LayoutRoot newLayout = (LayoutRoot)e.NewValue;
            newLayout.Manager = manager;
            if (!manager._layoutRestoring) manager.BuildUI();
            newLayout.PropertyChanged += manager.OnLayoutRootPropertyChanged;
        }

        /// <summary>
        /// Null is replaced by a new empty root, so Layout is never null.
        /// </summary>
        private static object CoerceLayoutValue(DependencyObject d, object value)
        {
            return value ?? new LayoutRoot();
        }

        /// <summary>
        /// Makes the content that holds the new active object the active content, then raises
        /// ActivedPluginChanged.
        /// </summary>
        private static void OnActiveContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            LayoutContent content = manager.Layout.Descendents().OfType<LayoutContent>().FirstOrDefault(c => c.Content != null && c.Content == e.NewValue);
            if (content != null && !content.IsActive) content.IsActive = true;
            manager.RaiseActivedPluginChanged();
        }

        /// <summary>
        /// Raises ActivedPluginChanged; also for a plugin that arrives in the active loading placeholder.
        /// </summary>
        internal void RaiseActivedPluginChanged()
        {
            ActivedPluginChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the old theme's resources by the new theme's in the manager's resources.
        /// </summary>
        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            if (e.OldValue != null) manager.Resources.MergedDictionaries.Remove((Theme)e.OldValue);
            if (e.NewValue != null) manager.Resources.MergedDictionaries.Add((Theme)e.NewValue);
        }

        /// <summary>
        /// Each item of a new documents source becomes a document of the main document pane.
        /// </summary>
        private static void OnDocumentsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            manager.ChangeSource((IEnumerable)e.OldValue, (IEnumerable)e.NewValue, a => manager.Layout.GetMainDocumentPane().Children.Add(a));
        }

        /// <summary>
        /// Each item of a new anchorables source becomes an anchorable docked on the right.
        /// </summary>
        private static void OnAnchorablesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            manager.ChangeSource((IEnumerable)e.OldValue, (IEnumerable)e.NewValue, a => a.AddToLayout(manager, AnchorableShowStrategy.Right));
        }

        private static void OnLayoutRootPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ChangeLogicalChild(e);
        }

        private static void OnLeftSidePanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ChangeLogicalChild(e);
        }

        private static void OnRightSidePanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ChangeLogicalChild(e);
        }

        private static void OnTopSidePanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ChangeLogicalChild(e);
        }

        private static void OnBottomSidePanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ChangeLogicalChild(e);
        }

        private static void OnAutoHideWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ChangeLogicalChild(e);
        }

        /// <summary>
        /// Pane templates and styles are applied when the UI is built, so a change rebuilds it; a
        /// change of the layout item templates, styles and selectors (read by no control) rebuilds it too.
        /// </summary>
        private static void OnDocumentPaneTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnAnchorablePaneTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnDocumentPaneControlStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnAnchorablePaneControlStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnLayoutItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnLayoutItemTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnLayoutItemContainerStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        private static void OnLayoutItemContainerStyleSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).RebuildUI();
        }

        /// <summary>
        /// Of a template and its selector the selector wins: the template coerces to null while
        /// the selector is set. A change of either re-coerces the other (no control reads them, so
        /// the UI is not rebuilt).
        /// </summary>
        private static void OnTemplatePairChanged(DependencyObject d, DependencyProperty partner)
        {
            ((DockingManager)d).CoerceValue(partner);
        }

        private static void OnDocumentHeaderTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, DocumentHeaderTemplateSelectorProperty);
        }

        private static object CoerceDocumentHeaderTemplateValue(DependencyObject d, object value)
        {
            return d.GetValue(DocumentHeaderTemplateSelectorProperty) != null ? null : value;
        }

        private static void OnDocumentHeaderTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, DocumentHeaderTemplateProperty);
        }

        private static object CoerceDocumentHeaderTemplateSelectorValue(DependencyObject d, object value)
        {
            return value;
        }

        private static void OnDocumentTitleTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, DocumentTitleTemplateSelectorProperty);
        }

        private static object CoerceDocumentTitleTemplateValue(DependencyObject d, object value)
        {
            return d.GetValue(DocumentTitleTemplateSelectorProperty) != null ? null : value;
        }

        private static void OnDocumentTitleTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, DocumentTitleTemplateProperty);
        }

        private static object CoerceDocumentTitleTemplateSelectorValue(DependencyObject d, object value)
        {
            return value;
        }

        private static void OnAnchorableTitleTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, AnchorableTitleTemplateSelectorProperty);
        }

        private static object CoerceAnchorableTitleTemplateValue(DependencyObject d, object value)
        {
            return d.GetValue(AnchorableTitleTemplateSelectorProperty) != null ? null : value;
        }

        private static void OnAnchorableTitleTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, AnchorableTitleTemplateProperty);
        }

        private static void OnAnchorableHeaderTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, AnchorableHeaderTemplateSelectorProperty);
        }

        private static object CoerceAnchorableHeaderTemplateValue(DependencyObject d, object value)
        {
            return d.GetValue(AnchorableHeaderTemplateSelectorProperty) != null ? null : value;
        }

        private static void OnAnchorableHeaderTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, AnchorableHeaderTemplateProperty);
        }

        private static void OnDocumentPaneMenuItemHeaderTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, DocumentPaneMenuItemHeaderTemplateSelectorProperty);
        }

        private static object CoerceDocumentPaneMenuItemHeaderTemplateValue(DependencyObject d, object value)
        {
            return d.GetValue(DocumentPaneMenuItemHeaderTemplateSelectorProperty) != null ? null : value;
        }

        private static void OnDocumentPaneMenuItemHeaderTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTemplatePairChanged(d, DocumentPaneMenuItemHeaderTemplateProperty);
        }

        private static object CoerceDocumentPaneMenuItemHeaderTemplateSelectorValue(DependencyObject d, object value)
        {
            return value;
        }

        /// <summary>
        /// Bound sources query the new command's CanExecute.
        /// </summary>
        private static void OnFullScreenCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private static object CoerceFullScreenCommand(DependencyObject d, object value)
        {
            return value;
        }

        #endregion
    }
}
