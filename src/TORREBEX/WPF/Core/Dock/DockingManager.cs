/*
 * Registers, in one static constructor, every dependency property, the one read-only property and
 * the routed events of the DockingManager control. These cover the layout data (Layout,
 * DocumentsSource, AnchorablesSource, ActiveContent), the templates, selectors and styles for
 * panes, headers and titles, and many brushes, thicknesses, sizes and flags for tabs, splitters,
 * float windows, context menus and auto-hide panels. Two property names are string literals and
 * every other name is read from StringTable by index. When a value is set, its coercion callback
 * runs first and its change callback runs only if the effective value differs. The constructor
 * ends by setting the default style key, making the manager itself unfocusable and changing a
 * process-wide HwndSource setting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Contracts;
using TORREBEX.WPF.Core.Common;
using TORREBEX.WPF.Core.Dock.Controls;
using TORREBEX.WPF.Core.Dock.Layout;
using TORREBEX.WPF.Core.Dock.Themes;

namespace TORREBEX.WPF.Core.Dock
{
    public partial class DockingManager : Control, IDockHost, IHandle<string>
    {
        #region Constructors

        /// <summary>
        /// The type initializer runs once, before the first DockingManager is built and before any
        /// of its static members is read, so every property, key and event field here is assigned
        /// in this one place. If a Register call throws, for example because the same name is
        /// registered twice for one owner or because a default does not match the declared type,
        /// the error surfaces as a TypeInitializationException and the type stays unusable for the
        /// rest of the process.
        /// </summary>
        static DockingManager()
        {
            #region TopRectangle

            // The registered name is read from StringTable at run time, so XAML, bindings and
            // setters must use the string that entry returns, and renaming the CLR wrapper does
            // not change it. The #region and #endregion lines inside the call only mark folding
            // for the editor and do not split the statement. PropertyMetadata with a null callback
            // gives a null default and no change notification.
            TopRectangleProperty = DependencyProperty.Register(StringTable.StringTable.Get(17414), typeof(object), typeof(DockingManager),
            #endregion
                new PropertyMetadata((PropertyChangedCallback)null));

            #region LeftRectangle

            // Uses the same pattern as TopRectangle. The property is typed object with a null
            // default and no callback, so it accepts any value, whether a visual element or plain
            // data, and nothing in this class reacts when it changes.
            LeftRectangleProperty = DependencyProperty.Register(StringTable.StringTable.Get(17442), typeof(object), typeof(DockingManager),
            #endregion
                new PropertyMetadata((PropertyChangedCallback)null));

            #region RightRectangle

            // Right and bottom repeat the layout of the left and top rectangles: object type, null
            // default, no coerce and no change callback.
            RightRectangleProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17472), typeof(object), typeof(DockingManager), 
                new PropertyMetadata((PropertyChangedCallback)null));

            #region BottomRectangle

            BottomRectangleProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17504), typeof(object), typeof(DockingManager), 
                new PropertyMetadata((PropertyChangedCallback)null));

            #region TopTemplate

            // The four side templates are typed DataTemplate, so SetValue accepts only a
            // DataTemplate, a subclass of one, or null. Assigning a ControlTemplate here throws an
            // ArgumentException and stores nothing.
            TopTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17538), typeof(DataTemplate), typeof(DockingManager), 
                new PropertyMetadata((PropertyChangedCallback)null));

            #region LeftTemplate

            LeftTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17564), typeof(DataTemplate), typeof(DockingManager), 
                new PropertyMetadata((PropertyChangedCallback)null));

            #region RightTemplate

            // The right and bottom templates match the top and left ones, with a null default and
            // no callback.
            RightTemplateProperty = DependencyProperty.Register(StringTable.StringTable.Get(17592),
            #endregion
                typeof(DataTemplate), typeof(DockingManager), new PropertyMetadata((PropertyChangedCallback)null));

            #region BottomTemplate

            BottomTemplateProperty = DependencyProperty.Register(StringTable.StringTable.Get(17622),
            #endregion
                typeof(DataTemplate), typeof(DockingManager), new PropertyMetadata((PropertyChangedCallback)null));

            #region ToolBarRectangle

            // ToolBarRectangle follows the four side rectangles: object-typed, null by default,
            // with no callbacks.
            ToolBarRectangleProperty = DependencyProperty.Register(StringTable.StringTable.Get(17654),
            #endregion
                typeof(object), typeof(DockingManager), new PropertyMetadata((PropertyChangedCallback)null));

            #region Layout

            // Layout has both a coerce and a change callback. WPF calls CoerceLayoutValue whenever
            // a value is set or CoerceValue is requested, and it calls OnLayoutChanged only if the
            // coerced result differs from the previous effective value. A coercion that returns
            // the current root therefore produces no change call. The (PropertyMetadata)null cast
            // only fixes which constructor receives the null, and the default stays null.
            LayoutProperty = DependencyProperty.Register(StringTable.StringTable.Get(17690), typeof(LayoutRoot),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(
                    (PropertyMetadata)
                    null, new PropertyChangedCallback(DockingManager.OnLayoutChanged), new CoerceValueCallback(DockingManager.CoerceLayoutValue)));

            #region LockLayout

            // LockLayout and FloatLock are plain flags that default to false and have no callback.
            // Changing them raises nothing in this class, so any code that depends on them has to
            // read the current value.
            LockLayoutProperty = DependencyProperty.Register(StringTable.StringTable.Get(17706), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false));

            #region FloatLock

            FloatLockProperty = DependencyProperty.Register(StringTable.StringTable.Get(17730), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false));

            #region LayoutUpdateStrategy

            // The strategy slot defaults to null and has no callback, so any code that reads it
            // must handle the case where no strategy has been set.
            LayoutUpdateStrategyProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17752), typeof(ILayoutUpdateStrategy),
                typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)
                                                                      null));

            #region DocumentPaneTemplate

            // Replacing the document pane template calls OnDocumentPaneTemplateChanged, whose
            // event args carry both the old and the new template. The anchorable pane template
            // below follows the same pattern. The anchor side, anchor group and anchor templates
            // further down register no callback.
            DocumentPaneTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17796),

                typeof(ControlTemplate), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnDocumentPaneTemplateChanged)));

            #region AnchorablePaneTemplate

            // Like the document pane template, this template is typed ControlTemplate, so a
            // DataTemplate fails the type check in SetValue.
            AnchorablePaneTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17840),
                 
                typeof(ControlTemplate), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnAnchorablePaneTemplateChanged)));

            #region AnchorSideTemplate

            // This template has no change callback, so setting a new one causes no action here.
            // Only elements whose templates or bindings read the property see the new value.
            AnchorSideTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17888),
                 
                typeof(ControlTemplate), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region AnchorGroupTemplate

            // The anchor group and anchor templates match the anchor side template:
            // ControlTemplate, null default, no callback.
            AnchorGroupTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17928),
                 
                typeof(ControlTemplate), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region AnchorTemplate

            AnchorTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(17970),
                 
                typeof(ControlTemplate), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region DocumentPaneControlStyle

            // Each of the two pane control styles has its own change callback. As with every
            // callback in this constructor, setting the same Style object again is not a change
            // and does not call it.
            DocumentPaneControlStyleProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18002),
                 
                typeof(Style), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnDocumentPaneControlStyleChanged)));

            #region AnchorablePaneControlStyle

            // Typed Style, so SetValue rejects any other object type.
            // OnAnchorablePaneControlStyleChanged receives both the old and the new style.
            AnchorablePaneControlStyleProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18054),
                 
                typeof(Style), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnAnchorablePaneControlStyleChanged)));

            #region DocumentHeaderTemplate

            // The template and selector pairs for document headers, document titles, anchorable
            // headers and pane menu item headers each register a coerce callback as well as a
            // change callback. Coercion runs whenever a value is set or CoerceValue is called. The
            // change callback follows only if the coerced result differs from the old effective
            // value.
            DocumentHeaderTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18110),
                 
                typeof(DataTemplate), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null
            , new PropertyChangedCallback(DockingManager.OnDocumentHeaderTemplateChanged), 
                new CoerceValueCallback(DockingManager.CoerceDocumentHeaderTemplateValue)));

            #region DocumentHeaderTemplateSelector

            // The selector is typed DataTemplateSelector and its coerce callback runs before
            // OnDocumentHeaderTemplateSelectorChanged. A coerced result equal to the current value
            // produces no change call.
            DocumentHeaderTemplateSelectorProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18158),
                 
                typeof(DataTemplateSelector), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnDocumentHeaderTemplateSelectorChanged), 
                new CoerceValueCallback(DockingManager.CoerceDocumentHeaderTemplateSelectorValue)));

            #region DocumentTitleTemplate

            // The document title template and selector repeat the header pair: each has its own
            // coerce and change callbacks and a null default.
            DocumentTitleTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18222),
                 
                typeof(DataTemplate), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnDocumentTitleTemplateChanged), 
                new CoerceValueCallback(DockingManager.CoerceDocumentTitleTemplateValue)));

            #region DocumentTitleTemplateSelector

            DocumentTitleTemplateSelectorProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18268),
                 
                typeof(DataTemplateSelector), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnDocumentTitleTemplateSelectorChanged), 
                new CoerceValueCallback(DockingManager.CoerceDocumentTitleTemplateSelectorValue)));

            #region AnchorableTitleTemplate

            // The anchorable title template has a coerce callback, but its selector on the next
            // registration does not.
            AnchorableTitleTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18330),
                 
                typeof(DataTemplate), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnAnchorableTitleTemplateChanged), 
                new CoerceValueCallback(DockingManager.CoerceAnchorableTitleTemplateValue)));

            #region AnchorableTitleTemplateSelector

            // Unlike the document title selector, this selector registers only a change callback
            // and no coercion. The anchorable header selector further down has the same
            // single-callback setup.
            AnchorableTitleTemplateSelectorProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18380),
                 
                typeof(DataTemplateSelector), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnAnchorableTitleTemplateSelectorChanged)));

            #region AnchorableHeaderTemplate

            // The anchorable header template pairs a change callback with
            // CoerceAnchorableHeaderTemplateValue. The coercion runs first whenever a value is set
            // or CoerceValue is called.
            AnchorableHeaderTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18446),
                 
                typeof(DataTemplate), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnAnchorableHeaderTemplateChanged), 
                new CoerceValueCallback(DockingManager.CoerceAnchorableHeaderTemplateValue)));

            #region AnchorableHeaderTemplateSelector

            AnchorableHeaderTemplateSelectorProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18498),
                 
                typeof(DataTemplateSelector), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnAnchorableHeaderTemplateSelectorChanged)));

            #region LayoutRootPanel

            // LayoutRootPanel and the four side panel properties that follow are typed to concrete
            // controls, LayoutPanelControl and LayoutAnchorSideControl. Each one reports a
            // replacement through its own change callback, which receives both the previous and
            // the new control.
            LayoutRootPanelProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18566),
                 
                typeof(LayoutPanelControl), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnLayoutRootPanelChanged)));

            #region RightSidePanel

            // The right, left, top and bottom side panels each use a separate callback, so
            // replacing one panel notifies only the handler for that side.
            RightSidePanelProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18600),
                 
                typeof(LayoutAnchorSideControl), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnRightSidePanelChanged)));

            #region LeftSidePanel

            LeftSidePanelProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18632),
                 
                typeof(LayoutAnchorSideControl), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnLeftSidePanelChanged)));

            #region TopSidePanel

            TopSidePanelProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18662),
                 
                typeof(LayoutAnchorSideControl), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnTopSidePanelChanged)));

            #region BottomSidePanel

            BottomSidePanelProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18690),
                 
                typeof(LayoutAnchorSideControl), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnBottomSidePanelChanged)));

            #region AutoHideWindow

            // RegisterReadOnly returns a key instead of a settable property. Only code that holds
            // AutoHideWindowPropertyKey can call SetValue. Other code can read, bind to and
            // trigger on the value through the public AutoHideWindowProperty created on the next
            // statement.
            AutoHideWindowPropertyKey = DependencyProperty.RegisterReadOnly(StringTable.StringTable.Get(18724),
            #endregion
                typeof(LayoutAutoHideWindowControl), typeof(DockingManager), new FrameworkPropertyMetadata(
                    (PropertyMetadata)
                    null, new PropertyChangedCallback(DockingManager.OnAutoHideWindowChanged)
                    )
                );
            // This assignment must come after the key is created. Reading DependencyProperty from
            // a key field that is still null would throw during type initialization.
            AutoHideWindowProperty = AutoHideWindowPropertyKey.DependencyProperty;

            #region LayoutItemTemplate

            // The item template and its selector each report changes through their own callback,
            // so one can be changed without calling the other's handler.
            LayoutItemTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18756),
                 
                typeof(DataTemplate), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)
                null, new PropertyChangedCallback(DockingManager.OnLayoutItemTemplateChanged)));

            #region LayoutItemTemplateSelector

            LayoutItemTemplateSelectorProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18796),
                 
                typeof(DataTemplateSelector), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnLayoutItemTemplateSelectorChanged)));

            #region DocumentsSource

            // Typed IEnumerable, so any sequence passes the type check, from an array to an
            // observable collection. OnDocumentsSourceChanged receives both the old and the new
            // sequence in its event args.
            DocumentsSourceProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18852),
                 
                typeof(IEnumerable), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnDocumentsSourceChanged)));

            #region DocumentContextMenu

            // The document context menu and the anchorable context menu default to null and have
            // no callback.
            DocumentContextMenuProperty = DependencyProperty.Register(StringTable.StringTable.Get(18886),
            #endregion
                typeof(ContextMenu), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region AnchorablesSource

            // AnchorablesSource mirrors DocumentsSource: it is typed IEnumerable, defaults to null
            // and reports both the old and the new sequence to OnAnchorablesSourceChanged.
            AnchorablesSourceProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18928),
                 
                typeof(IEnumerable), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnAnchorablesSourceChanged)));

            #region ActiveContent

            // ActiveContent is typed object with a null default. OnActiveContentChanged runs only
            // when the effective value changes, so assigning the content that is already active
            // again calls nothing.
            ActiveContentProperty = DependencyProperty.Register(StringTable.StringTable.Get(18966),
            #endregion
                typeof(object), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null,
                                                                                       new PropertyChangedCallback(DockingManager.OnActiveContentChanged)));

            #region AnchorableContextMenu

            AnchorableContextMenuProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(18996),
                 
                typeof(ContextMenu), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region Theme

            // Theme defaults to null, and each real change goes to OnThemeChanged with the old and
            // the new theme.
            ThemeProperty = DependencyProperty.Register(StringTable.StringTable.Get(19042), typeof(Theme),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnThemeChanged)));

            
            #region PluginSplitterWidth

            // The literal 6.0 keeps the boxed default a double. Register checks the default
            // against typeof(double), and an int literal 6 would fail that check and throw during
            // type initialization. The height property below uses the same value.
            PluginSplitterWidthProperty = DependencyProperty.Register(StringTable.StringTable.Get(19056), typeof(double),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(6.0));

            #region PluginSplitterHeight

            PluginSplitterHeightProperty = DependencyProperty.Register(StringTable.StringTable.Get(19098), typeof(double),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(6.0));

            #region IsEnablePluginSplitterProperty

            // Defaults to true, so the splitter feature stays on unless a caller sets it to false.
            IsEnablePluginSplitterProperty = DependencyProperty.Register(StringTable.StringTable.Get(19142), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true));

            #region ShowActivePluginBoder

            // ShowActivePluginBoder defaults to false, ActivePluginBorderThickness to 0 on all
            // four sides and ActivePluginBorderBrush to Brushes.Transparent. These are three
            // independent properties without callbacks.
            ShowActivePluginBoderProperty = DependencyProperty.Register(StringTable.StringTable.Get(19190), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false));

            #region ActivePluginBorderThickness

            ActivePluginBorderThicknessProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(19236), typeof(Thickness),
                 
                typeof(DockingManager),
                                                                                        new PropertyMetadata(
                                                                                            new Thickness(
                                                                                                                   0)));

            #region ActivePluginBorderBrush

            // Brushes.Transparent returns a frozen, shared system brush, so this default can be
            // used across threads and cannot be changed in place.
            ActivePluginBorderBrushProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(19294), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(Brushes.Transparent));

            #region DocumentPaneMenuItemHeaderTemplate

            // The pane menu item header template and its selector each carry a coerce callback and
            // a change callback, in the same arrangement as the document header pair.
            DocumentPaneMenuItemHeaderTemplateProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(19344),
                 
                typeof(DataTemplate), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnDocumentPaneMenuItemHeaderTemplateChanged), 
                new CoerceValueCallback(DockingManager.CoerceDocumentPaneMenuItemHeaderTemplateValue)));

            #region DocumentPaneMenuItemHeaderTemplateSelector

            DocumentPaneMenuItemHeaderTemplateSelectorProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(19416),
                 
                typeof(DataTemplateSelector), typeof(DockingManager), 
                new FrameworkPropertyMetadata((PropertyMetadata)null
                , new PropertyChangedCallback(DockingManager.OnDocumentPaneMenuItemHeaderTemplateSelectorChanged), 
                new CoerceValueCallback(DockingManager.CoerceDocumentPaneMenuItemHeaderTemplateSelectorValue)));

            #region IconContentTemplateProperty

            // The icon content template and its selector have no coerce or change callback. Only
            // bindings and templates that read them react to a new value.
            IconContentTemplateProperty = DependencyProperty.Register(StringTable.StringTable.Get(19504),
            #endregion
                                                                      typeof(DataTemplate), typeof(DockingManager), 
                                                                      new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region IconContentTemplateSelectorProperty

            IconContentTemplateSelectorProperty = DependencyProperty.Register(StringTable.StringTable.Get(19546),
            #endregion
                                                                              typeof(DataTemplateSelector), typeof(DockingManager), 
                                                                              new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region LayoutItemContainerStyle

            // LayoutItemContainerStyle and its StyleSelector each report changes through their own
            // callback, with a null default.
            LayoutItemContainerStyleProperty = DependencyProperty.Register(StringTable.StringTable.Get(19604),
            #endregion
                                                                           typeof(Style), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnLayoutItemContainerStyleChanged)));
            #region LayoutItemContainerStyleSelectorProperty

            LayoutItemContainerStyleSelectorProperty = DependencyProperty.Register(StringTable.StringTable.Get(19656),
            #endregion
                                                                                   typeof(StyleSelector), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null, new PropertyChangedCallback(DockingManager.OnLayoutItemContainerStyleSelectorChanged)));

            #region ShowSystemMenu

            // A bool that defaults to true. It is stored in FrameworkPropertyMetadata without
            // options, so it is not inherited by child elements and does not trigger measure or
            // arrange.
            ShowSystemMenuProperty = DependencyProperty.Register(StringTable.StringTable.Get(154), typeof(bool),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(true));


            #region AllowMixedOrientation

            // The default is a bool, so it matches the declared type.
            AllowMixedOrientationProperty = DependencyProperty.Register(StringTable.StringTable.Get(19724),
            #endregion
                                                                        typeof(bool), typeof(DockingManager), new FrameworkPropertyMetadata(true));

            
            #region CollectMemTypeWhenPluginClosed

            // The default MemoryCollectType.Default matches the declared enum type exactly. An int
            // or a value of another enum would fail the default-value check in Register.
            CollectMemTypeWhenPluginClosedProperty = DependencyProperty.Register(StringTable.StringTable.Get(19770),
            #endregion
                                                                                  typeof(MemoryCollectType), typeof(DockingManager), new FrameworkPropertyMetadata(MemoryCollectType.Default));

            
            #region MainPluginBorderThickness

            // MainPluginBorderThickness, PluginPadding and FloatWindowPadding all default to new
            // Thickness(0), which sets the left, top, right and bottom edges to 0.
            MainPluginBorderThicknessProperty = DependencyProperty.Register(StringTable.StringTable.Get(19834), typeof(Thickness),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new Thickness(0)));


            #region PluginPadding

            PluginPaddingProperty = DependencyProperty.Register(StringTable.StringTable.Get(19852), typeof(Thickness),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new Thickness(0)));

            #region FloatWindowPadding

            FloatWindowPaddingProperty = DependencyProperty.Register(StringTable.StringTable.Get(19882), typeof(Thickness),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new Thickness(0)));

            #region DockOutWindowShowCloseBox

            // The close, auto-hide and menu boxes of the dock-out window are each shown by default
            // (true), and each box has its own three brushes below.
            DockOutWindowShowCloseBoxProperty = DependencyProperty.Register(StringTable.StringTable.Get(19922), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true));


            #region DockOutWindowCloseIconBackground

            // Color.FromRgb sets alpha to 255, so these defaults are fully opaque. The same three
            // colours, (21, 30, 37) at rest, (139, 139, 139) on mouse over and (79, 81, 81) when
            // clicked, are used for the close, auto-hide and menu icons and for the tab panel
            // overflow and full-screen icons. Each registration creates its own SolidColorBrush,
            // so overriding one property leaves the others unchanged.
            DockOutWindowCloseIconBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(19976),
                 
                typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(21, 30, 37))));

            #region DockOutWindowCloseIconMouseOverBackground

            DockOutWindowCloseIconMouseOverBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20044), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(139, 139, 139))));

            #region DockOutWindowCloseIconMouseClickedBackground

            DockOutWindowCloseIconMouseClickedBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20130), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));

            #region DockOutWindowShowAutoHideBox

            // The auto-hide box is shown by default, and its three brushes use the same rest,
            // mouse-over and clicked colours as the close box.
            DockOutWindowShowAutoHideBoxProperty = DependencyProperty.Register(StringTable.StringTable.Get(20222),
            #endregion
                                                                                typeof(bool), typeof(DockingManager), new PropertyMetadata(true));

            #region DockOutWindowAutoHideIconBackground

            DockOutWindowAutoHideIconBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20282),
                 
                typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(21, 30, 37))));

            #region DockOutWindowAutoHideIconMouseOverBackground

            DockOutWindowAutoHideIconMouseOverBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20356), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(139, 139, 139))));

            #region DockOutWindowAutoHideIconMouseClickedBackground

            DockOutWindowAutoHideIconMouseClickedBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20448), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));

            #region DockOutWindowShowMenuBox

            // The menu box is also shown by default, and its brushes repeat the (21, 30, 37),
            // (139, 139, 139) and (79, 81, 81) set.
            DockOutWindowShowMenuBoxProperty = DependencyProperty.Register(StringTable.StringTable.Get(20546), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true));

            #region DockOutWindowMenuIconBackground

            DockOutWindowMenuIconBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20598),
                 
                typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(21, 30, 37))));

            #region DockOutWindowMenuIconMouseOverBackground

            DockOutWindowMenuIconMouseOverBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20664),
                 
                typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(139, 139, 139))));

            #region DockOutWindowMenuIconMouseClickedBackground

            DockOutWindowMenuIconMouseClickedBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20748), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));

            #region DockOutAutoHideTabBackground

            // The auto-hide tab background is white at rest and (48, 165, 238) under the mouse,
            // both as opaque brushes.
            DockOutAutoHideTabBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20838), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.White)));

            #region DockOutAutoHideTabMouseOverBackground

            DockOutAutoHideTabMouseOverBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20898), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(48, 165, 238))));

            #region DockOutAutoHideTitleFontFamily

            // The font family name is read from StringTable entry 21040, the same entry used for
            // the tab font and the float window title font, so all three defaults follow that one
            // entry. Each registration still creates a separate FontFamily object.
            DockOutAutoHideTitleFontFamilyProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(20976), typeof(FontFamily),
                 
                typeof(DockingManager), new PropertyMetadata(new FontFamily(StringTable.StringTable.Get(21040))));

            #region DockOutAutoHideTitleForeground

            // Both auto-hide title foregrounds default to white, so hovering shows no colour
            // change unless one of the two is overridden.
            DockOutAutoHideTitleForegroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(21074), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.White)));

            #region DockOutAutoHideTitleMouseOverForeground

            DockOutAutoHideTitleMouseOverForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(21138),
            #endregion
                                                                                          typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.White)));

            #region DockOutAutoHideTitleFontSize

            // 12.0 is written as a double literal; an int 12 would fail the type check for
            // typeof(double) in Register.
            DockOutAutoHideTitleFontSizeProperty = DependencyProperty.Register(StringTable.StringTable.Get(21220), typeof(double),
            #endregion
                typeof(DockingManager), new PropertyMetadata(12.0));


            #region TabPanelOverFlowIconBackground

            // The overflow icon brushes repeat the dock-out icon colours: (21, 30, 37), (139, 139,
            // 139) and (79, 81, 81).
            TabPanelOverFlowIconBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(21280),
                 
                typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(21, 30, 37))));

            #region TabPanelOverFlowIconMouseOverBackground

            TabPanelOverFlowIconMouseOverBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(21344), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(139, 139, 139))));

            #region TabPanelOverFlowIconMouseClickedBackground

            TabPanelOverFlowIconMouseClickedBackgroundProperty = DependencyProperty
            #endregion
                .Register(StringTable.StringTable.Get(21426), typeof(Brush),
                 
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));

            #region TabPanelOverFlowMargin

            // The four Thickness arguments are left, top, right and bottom, so the overflow margin
            // defaults to 10 units on the right side only.
            TabPanelOverFlowMarginProperty = DependencyProperty.Register(StringTable.StringTable.Get(21514), typeof(Thickness),
            #endregion
                                                                                 typeof(DockingManager),
                                                                                 new PropertyMetadata(new Thickness(0, 0, 10, 0)));


            #region ShowOverFlowButton

            ShowOverFlowButtonProperty = DependencyProperty.Register(StringTable.StringTable.Get(21562), typeof(bool),
            #endregion
                typeof(PluginPanel), new PropertyMetadata(true));

            #region ShowFullScreenButton

            ShowFullScreenButtonProperty = DependencyProperty.Register(StringTable.StringTable.Get(21602), typeof(bool),
            #endregion
                typeof(PluginPanel), new PropertyMetadata(true));

            #region ShowDockButton

            ShowDockButtonProperty = DependencyProperty.Register(StringTable.StringTable.Get(21646), typeof(bool),
                                                                 #endregion
                                                                 typeof(PluginPanel), new PropertyMetadata(false));

            #region ExpandTemplate

            ExpandTemplateProperty = DependencyProperty.Register(StringTable.StringTable.Get(21678),
            #endregion
                                                                 typeof(ControlTemplate), typeof(PluginPanel));

            #region TabPanelFullScreenIconBackground

            // The full-screen icon brushes use the same three colours as the overflow icon, each
            // as a separate brush instance.
            TabPanelFullScreenIconBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(21710),
            #endregion
                                                                                    typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(21, 30, 37))));

            #region TabPanelFullScreenIconMouseOverBackground

            TabPanelFullScreenIconMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(21778),
            #endregion
                                                                                            typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(139, 139, 139))));

            #region TabPanelFullScreenIconMouseClickedBackground

            TabPanelFullScreenIconMouseClickedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(21864),
            #endregion
                                                                                               typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));


            #region TabStyle

            // TabStyle starts as Trapezoid. The method group OnPanelPropertyChanged converts to a
            // PropertyChangedCallback, which runs only when the style actually changes, so setting
            // Trapezoid on a new manager does not call it.
            TabStyleProperty = DependencyProperty.Register(StringTable.StringTable.Get(21956), typeof(TabStyle),
            #endregion
                typeof(DockingManager), new PropertyMetadata(TabStyle.Trapezoid, DockingManager.OnPanelPropertyChanged));

            #region TabInactivedBorderBrushProperty

            // The colour (115, 121, 135) is the default for TabInactivedBorderBrush,
            // TabBorderBackground and TabBorderActivedBrush, and each of the three gets its own
            // brush.
            TabInactivedBorderBrushProperty = DependencyProperty.Register(StringTable.StringTable.Get(21976),
            #endregion
                                                                          typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(115, 121, 135))));

            #region TabBorderBackgroundProperty

            TabBorderBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22026),
            #endregion
                                                                      typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(115, 121, 135))));

            #region TabBorderThicknessProperty

            // Thickness(1, 1, 1, 0) gives the tab border left, top and right edges of 1 and no
            // bottom edge.
            TabBorderThicknessProperty = DependencyProperty.Register(StringTable.StringTable.Get(22068), typeof(Thickness),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new Thickness(1, 1, 1, 0)));

            #region TabCornerRadiusProperty

            // The CornerRadius arguments are top-left, top-right, bottom-right and bottom-left, so
            // only the two top corners get a radius of 3.
            TabCornerRadiusProperty = DependencyProperty.Register(StringTable.StringTable.Get(22108), typeof(CornerRadius),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new CornerRadius(3, 3, 0, 0)));

            #region TabItemBorderMarginProperty

            // TabItemBorderMargin and TabItemContentMargin both default to 0 on every side and
            // have no callbacks.
            TabItemBorderMarginProperty = DependencyProperty.Register(StringTable.StringTable.Get(22142), typeof(Thickness),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new Thickness(0)));

            #region TabItemContentMarginProperty

            TabItemContentMarginProperty = DependencyProperty.Register(StringTable.StringTable.Get(22184), typeof(Thickness),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new Thickness(0)));

            #region TabSpliterLineBackgroundProperty

            // This default is a new SolidColorBrush built from Colors.Transparent. It is a
            // separate, unfrozen instance, not the shared Brushes.Transparent used by other
            // properties here.
            TabSpliterLineBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22228),
            #endregion
                                                                            typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

            #region ShowTabCloseIconProperty
            
            // The tab close icon is shown by default. The twelve brushes that follow cover the
            // icon and the ellipse behind it, for selected and unselected tabs, at rest, on mouse
            // over and when clicked.
            ShowTabCloseIconProperty = DependencyProperty.Register(StringTable.StringTable.Get(22280), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true));

            #region TabSelectedCloseIconBackgroundProperty

            // Close icon colours for selected tabs are white at rest, (79, 79, 79) on mouse over
            // and (79, 81, 81) when clicked.
            TabSelectedCloseIconBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22316),
            #endregion
                                                                                 typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.White)));

            #region TabSelectedCloseIconMouseOverBackgroundProperty

            TabSelectedCloseIconMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22380),
            #endregion
                                                                                          typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 79, 79))));

            #region TabSelectedCloseIconMouseClickedBackgroundProperty

            TabSelectedCloseIconMouseClickedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22462),
            #endregion
                                                                                             typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));

            #region TabUnSelectedCloseIconBackgroundProperty

            // Unselected tabs also start with a white close icon, here written as FromRgb(255,
            // 255, 255). Mouse over uses (79, 81, 81) and a click uses (21, 30, 37), which is the
            // reverse of the order in the selected set.
            TabUnSelectedCloseIconBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22550),
            #endregion
                                                                                   typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255))));

            #region TabUnSelectedCloseIconMouseOverBackgroundProperty

            TabUnSelectedCloseIconMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22618),
            #endregion
                                                                                            typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(79, 81, 81))));

            #region TabUnSelectedCloseIconMouseClickedBackgroundProperty

            TabUnSelectedCloseIconMouseClickedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22704),
            #endregion
                                                                                               typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(21, 30, 37))));

            #region TabSelectedCloseEllipseBackgroundProperty

            // The ellipse behind the close icon has the same defaults for selected and unselected
            // tabs: transparent at rest, (239, 154, 149) on mouse over and (212, 64, 39) when
            // clicked.
            TabSelectedCloseEllipseBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22796),
            #endregion
                                                                                    typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

            #region TabSelectedCloseEllipseMouseOverBackgroundProperty

            TabSelectedCloseEllipseMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22866),
            #endregion
                                                                                             typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(239, 154, 149))));

            #region TabSelectedCloseEllipseMouseClickedBackgroundProperty

            TabSelectedCloseEllipseMouseClickedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(22954),
            #endregion
                                                                                                typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(212, 64, 39))));

            #region TabUnSelectedCloseEllipseBackgroundProperty

            TabUnSelectedCloseEllipseBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23048),
            #endregion
                                                                                      typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

            #region TabUnSelectedCloseEllipseMouseOverBackgroundProperty

            TabUnSelectedCloseEllipseMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23122),
            #endregion
                                                                                               typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(239, 154, 149))));

            #region TabUnSelectedCloseEllipseMouseClickedBackgroundProperty

            TabUnSelectedCloseEllipseMouseClickedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23214),
            #endregion
                                                                                                  typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(212, 64, 39))));

            #region TabUnSelectedRectangleMouseOverBackgroundProperty

            // The unselected rectangle hover brush and the rectangle background both default to a
            // transparent brush.
            TabUnSelectedRectangleMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23312),
            #endregion
                                                                                            typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));
            #region TabRectangleBackgroundProperty

            TabRectangleBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23398),
            #endregion
                                                                         typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

            #region TabPanelBackgroundProperty

            // The colour (181, 212, 228) is shared by TabPanelBackground, TabInactivedBackground
            // and TabPanelBorderBrush, each with a separate brush instance.
            TabPanelBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23446), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(181, 212, 228))));


            #region TabPanelHeight

            // (double)35 makes the boxed default a double rather than an int. The middle null
            // means there is no change callback. CoerceNonNegativeDouble runs when a value is set
            // or re-coerced, not on the default by itself.
            TabPanelHeightProperty = DependencyProperty.Register(StringTable.StringTable.Get(23486), typeof(double),
            #endregion
                                                                 typeof(DockingManager), new PropertyMetadata((double)35, null, new CoerceValueCallback(Coercion.ValueCoercion.CoerceNonNegativeDouble)));


            #region TabPanelVisibilityProperty

            // The fourth argument is a ValidateValueCallback. WPF calls IsNotCollapsed on the
            // default during registration and on every value passed to SetValue. A false result
            // makes registration or SetValue throw an ArgumentException instead of storing the
            // value, so the default Visibility.Visible must pass for the type to initialize.
            TabPanelVisibilityProperty = DependencyProperty.Register(StringTable.StringTable.Get(23518), typeof(Visibility),
            #endregion
                typeof(DockingManager), new PropertyMetadata(Visibility.Visible), IsNotCollapsed);
            #region TabTextMaxWidthProperty

            // The default 120 is cast to double for the same type check, and values set later pass
            // through CoerceMaxWidth.
            TabTextMaxWidthProperty = DependencyProperty.Register(StringTable.StringTable.Get(23558),
            #endregion
                                                                  typeof(double), typeof(DockingManager), new PropertyMetadata((double)120, null, new CoerceValueCallback(Coercion.ValueCoercion.CoerceMaxWidth)));

            #region TabTextHorizontalAlignmentProperty

            // Tab text defaults to HorizontalAlignment.Stretch.
            TabTextHorizontalAlignmentProperty = DependencyProperty.Register(StringTable.StringTable.Get(23592),
            #endregion
                                                                             typeof(HorizontalAlignment), typeof(DockingManager), new PropertyMetadata(HorizontalAlignment.Stretch));

            
            #region HeaderPanelMaginProperty

            // Thickness(2, 0, 0, 0) puts 2 units on the left edge only.
            HeaderPanelMaginProperty = DependencyProperty.Register(StringTable.StringTable.Get(23648),
            #endregion
                                                                    typeof(Thickness), typeof(DockingManager), new PropertyMetadata(new Thickness(2, 0, 0, 0)));

            #region IsAMFDockProperty

            // IsAMFDock defaults to false, with plain FrameworkPropertyMetadata and no callback.
            IsAMFDockProperty = DependencyProperty.Register(StringTable.StringTable.Get(23684), typeof(bool),
                                                            #endregion
                                                            typeof(DockingManager), new FrameworkPropertyMetadata(false));


            #region RectangleTabItemMaginProperty

            // RectangleTabItemMagin defaults to 0 on every side.
            RectangleTabItemMaginProperty = DependencyProperty.Register(StringTable.StringTable.Get(23706),
            #endregion
                                                                        typeof(Thickness), typeof(DockingManager), new PropertyMetadata(new Thickness(0)));

            #region TabActivedBackground

            // The active tab background is white, mouse over uses (222, 236, 242) and inactive
            // tabs use (181, 212, 228).
            TabActivedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23752), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255))));


            #region TabMouseOverBackground

            TabMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23796), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(222, 236, 242))));



            #region TabInactivedBackground

            TabInactivedBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23844), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(181, 212, 228))));

            #region TabFontFamily

            // The tab font comes from the same StringTable entry as the auto-hide and float window
            // title fonts.
            TabFontFamilyProperty = DependencyProperty.Register(StringTable.StringTable.Get(23892), typeof(FontFamily),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new FontFamily(StringTable.StringTable.Get(21040))));

            #region TabActivedForeground

            // Active and inactive tab foregrounds share (88, 118, 133) as separate brushes. Mouse
            // over uses (78, 78, 78).
            TabActivedForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23922), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(88, 118, 133))));

            #region TabMouseOverForeground

            TabMouseOverForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(23966), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(78, 78, 78))));

            #region TabInactivedForeground

            TabInactivedForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24014), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(88, 118, 133))));

            #region PluginSpliterBackgroundProperty

            // The splitter background defaults to transparent. The opacity default of 0.3 and the
            // dragging opacity of 0.5 are separate properties with no link between them here.
            PluginSpliterBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24062), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

            #region DockOutAutoHideWindowControlBackgroundProperty

            DockOutAutoHideWindowControlBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24112),
            #endregion
                                                                                          typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

            #region DockOutAutoHideWidthOrHeightProperty

            // Wrapped by PluginDockOutWidthOrHeight: up to 1 a ratio of the manager's size, above 1
            // a size in device-independent units.
            DockOutAutoHideWidthOrHeightProperty = DependencyProperty.Register("PluginDockOutWidthOrHeight", typeof(double),
            #endregion
                typeof(DockingManager), new PropertyMetadata(0.25));

            #region PluginSpliterOpacityProperty

            // 0.3 is a double literal and so matches typeof(double). There is no coerce callback,
            // unlike the dragging opacity below.
            PluginSpliterOpacityProperty = DependencyProperty.Register(StringTable.StringTable.Get(24192), typeof(double),
            #endregion
                typeof(DockingManager), new PropertyMetadata(0.3));

            #region PluginSpliterDraggingBackgroundProperty

            PluginSpliterDraggingBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24248),
            #endregion
                                                                                  typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

            #region PluginSpliterDraggingOpacityProperty

            // The default 0.5 is stored as is. CoerceUnitInterval applies only when a value is set
            // or CoerceValue is called.
            PluginSpliterDraggingOpacityProperty = DependencyProperty.Register(StringTable.StringTable.Get(24314), typeof(double),
            #endregion
                                                                               typeof(DockingManager), new FrameworkPropertyMetadata(0.5, null, new CoerceValueCallback(Coercion.ValueCoercion.CoerceUnitInterval)));



            #region FloatWindowBackground

            // The float window background defaults to an opaque white brush.
            FloatWindowBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24374), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.White)));

            #region FloatWindowCaptionHeight

            // The default caption height of 40 is coerced non-negative. RaisePluginLayoutChanging
            // runs only when the effective value actually changes after coercion.
            FloatWindowCaptionHeightProperty = DependencyProperty.Register(StringTable.StringTable.Get(24420), typeof(double),
                                                                           #endregion
                                                                           typeof(DockingManager), new PropertyMetadata((double)40, RaisePluginLayoutChanging, new CoerceValueCallback(Coercion.ValueCoercion.CoerceNonNegativeDouble)));

            #region FloatWindowCaptionBackground

            // The caption background defaults to the opaque colour (58, 147, 227).
            FloatWindowCaptionBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24472), typeof(Brush),
            #endregion
                                                                               typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(58, 147, 227))));

            #region FloatWindowCaptionHotFieldHeight

            // The hot field default of 20 is half of FloatWindowCaptionHeight's default of 40.
            // Nothing here ties the two together, so changing one leaves the other as it was.
            FloatWindowCaptionHotFieldHeightProperty = DependencyProperty.Register(StringTable.StringTable.Get(24532), typeof(double),
            #endregion
                typeof(DockingManager), new PropertyMetadata((double)20));


            #region IsFloatWindowCaptionHidden

            // The caption is visible by default because the hidden flag starts false.
            IsFloatWindowCaptionHiddenProperty = DependencyProperty.Register(StringTable.StringTable.Get(24600), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false));


            #region FloatWindowBorderThicknessProperty

            // Thickness(2, 0, 2, 2) gives 2 units on the left, right and bottom edges and none on
            // top. Values set later go through CoerceThickness.
            FloatWindowBorderThicknessProperty = DependencyProperty.Register(StringTable.StringTable.Get(24656), typeof(Thickness),
                                                                             #endregion
                                                                             typeof(DockingManager), new PropertyMetadata(new Thickness(2, 0, 2, 2), null, new CoerceValueCallback(Coercion.ValueCoercion.CoerceThickness)));

            #region FloatWindowBorderBackgroundProperty

            // The float window border colour defaults to (200, 200, 200).
            FloatWindowBorderBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24712),
                                                                              #endregion
                                                                              typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(200, 200, 200))));

            #region FloatWindowTitleFontFamily

            // This is the third font default built from StringTable entry 21040.
            FloatWindowTitleFontFamilyProperty = DependencyProperty.Register(StringTable.StringTable.Get(24770), typeof(FontFamily),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new FontFamily(StringTable.StringTable.Get(21040))));

            #region FloatWindowTitleForeground

            // The title foreground defaults to white, which sits on the (58, 147, 227) caption
            // background by default.
            FloatWindowTitleForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(24826), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.White)));

            #region FloatWindowTitleFontSize
            
            // The typeof keyword broken across the #endregion still reads typeof(DockingManager).
            // 18 is cast to double, and CoerceFontSize applies to later values.
            FloatWindowTitleFontSizeProperty = DependencyProperty.Register(StringTable.StringTable.Get(24882), typeof(double), typeof
            #endregion
                (DockingManager), new PropertyMetadata((double)18, null, new CoerceValueCallback(Coercion.ValueCoercion.CoerceFontSize)));

            #region FloatWindowShowLockBox

            // The lock box is hidden by default, while the maximize and minimize boxes are shown.
            // Each flag has its own Raise callback that runs only on a real change, so a new
            // manager gets no call for its defaults.
            FloatWindowShowLockBoxProperty = DependencyProperty.Register(StringTable.StringTable.Get(24934), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false, RaiseFloatWindowShowLockBoxChanged));

            #region FloatWindowShowMaximizeBox

            // The maximize and minimize flags default to true. Setting true again does not call
            // RaiseFloatWindowShowMaximizeBoxChanged or RaiseFloatWindowShowMinimizeBoxChanged.
            FloatWindowShowMaximizeBoxProperty = DependencyProperty.Register(StringTable.StringTable.Get(9836), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true, RaiseFloatWindowShowMaximizeBoxChanged));

            #region FloatWindowShowMinimizeBox

            FloatWindowShowMinimizeBoxProperty = DependencyProperty.Register(StringTable.StringTable.Get(9892), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true, RaiseFloatWindowShowMinimizeBoxChanged));

            #region IsHsWindowStyle

            IsHsWindowStyleProperty = DependencyProperty.Register(StringTable.StringTable.Get(24982), typeof(bool),
                                                                  #endregion
                                                                  typeof(DockingManager), new PropertyMetadata(false));

            #region FloatWindowCloseBtnMouseOverBackground

            // These four button brushes are typed SolidColorBrush, not Brush, so a gradient or
            // image brush fails SetValue's type check with an ArgumentException. The close button
            // hover colour is (242, 65, 62), the other buttons use (222, 236, 242), and both
            // mouse-down colours are white.
            FloatWindowCloseBtnMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(25016),
            #endregion
                                                                                         typeof(SolidColorBrush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(242, 65, 62))));

            #region FloatWindowOtherBtnMouseOverBackground

            FloatWindowOtherBtnMouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(25096),
            #endregion
                                                                                         typeof(SolidColorBrush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(222, 236, 242))));

            #region FloatWindowCloseBtnMouseDownBackground

            FloatWindowCloseBtnMouseDownBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(25176),
            #endregion
                                                                                         typeof(SolidColorBrush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255))));

            #region FloatWindowOtherBtnMouseDownBackground

            FloatWindowOtherBtnMouseDownBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(25256),
            #endregion
                                                                                         typeof(SolidColorBrush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255))));

            #region ShowPluginContextMenuClosePlugin

            // Every context menu flag in this group defaults to true except ModifyPluginTitle,
            // which defaults to false. Each flag has its own Raise callback, and that callback
            // runs only when its flag changes.
            ShowPluginContextMenuClosePluginProperty = DependencyProperty.Register(StringTable.StringTable.Get(25336), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(true, RaiseShowPluginContextMenuClosePluginChanged));

            #region ShowPluginContextMenuCloseAllButThis

            ShowPluginContextMenuCloseAllButThisProperty = DependencyProperty.Register(StringTable.StringTable.Get(25404),
            #endregion
                                                                                        typeof(bool), typeof(DockingManager), new PropertyMetadata(true, RaiseShowPluginContextMenuCloseAllButThisChanged));

            #region ShowPluginContextMenuCloseAll

            ShowPluginContextMenuCloseAllProperty = DependencyProperty.Register(StringTable.StringTable.Get(25480),
            #endregion
                                                                                typeof(bool), typeof(DockingManager), new PropertyMetadata(true, RaiseShowPluginContextMenuCloseAllChanged));

            #region ShowPluginContextMenuFloat

            ShowPluginContextMenuFloatProperty = DependencyProperty.Register(StringTable.StringTable.Get(25542),
            #endregion
                                                                             typeof(bool), typeof(DockingManager), new PropertyMetadata(true, RaiseShowPluginContextMenuFloatChanged));

            #region PluginContextMenuFloatName

            // The default menu text is read from Properties.Resources once, when the type
            // initializes. A later change of the resource culture does not change the registered
            // default, although a value set on an instance replaces it.
            PluginContextMenuFloatNameProperty = DependencyProperty.Register(StringTable.StringTable.Get(25598), typeof(string),
            #endregion
                                                                             typeof(DockingManager), new PropertyMetadata(TORREBEX.WPF.Core.Properties.Resources.Document_Float));

            #region PluginContextMenuDockName

            // The dock menu name follows the same rule: its default string is taken from
            // Properties.Resources once, during type initialization.
            PluginContextMenuDockNameProperty = DependencyProperty.Register(StringTable.StringTable.Get(25654), typeof(string),
            #endregion
                                                                            typeof(DockingManager), new PropertyMetadata(TORREBEX.WPF.Core.Properties.Resources.Anchorable_Dock));

            #region ShowPluginContextMenuModifyPluginTitle

            ShowPluginContextMenuModifyPluginTitleProperty = DependencyProperty.Register(StringTable.StringTable.Get(25708), typeof(bool)
            #endregion
                , typeof(DockingManager),
                                                                                         new PropertyMetadata(false, RaiseShowPluginContextMenuModifyPluginTitleChanged));

            #region ShowPluginContextMenuDock

            ShowPluginContextMenuDockProperty = DependencyProperty.Register(StringTable.StringTable.Get(25788), typeof(bool)
            #endregion
                , typeof(DockingManager), new PropertyMetadata(true, RaiseShowPluginContextMenuDockChanged));

            #region ShowPluginContextMenu

            ShowPluginContextMenuProperty = DependencyProperty.Register(StringTable.StringTable.Get(25842), typeof(bool)
            #endregion
                , typeof(DockingManager), new PropertyMetadata(true, RaiseShowPluginContextMenuChanged));


            #region CustomPluginContextMenuItemListProperty
            //user define item list
            CustomPluginContextMenuItemListProperty = DependencyProperty.Register(StringTable.StringTable.Get(25888), typeof(List<PluginContextMenuItem>)
            #endregion
                , typeof(DockingManager), new PropertyMetadata(new List<PluginContextMenuItem>()));



            #region PluginScaleXProperty

            // PluginScaleX and PluginScaleY default to 1.0 as doubles, and each has its own change
            // callback that runs only when its value changes.
            PluginScaleXProperty = DependencyProperty.Register(StringTable.StringTable.Get(9780), typeof(double),
            #endregion
                typeof(DockingManager), new PropertyMetadata(1.0, OnPluginScaleXChanged));


            #region PluginScaleYProperty

            PluginScaleYProperty = DependencyProperty.Register(StringTable.StringTable.Get(9808), typeof(double),
            #endregion
                typeof(DockingManager), new PropertyMetadata(1.0, OnPluginScaleYChanged));


            #region DockPreviewBoxBackground

            // The dock preview box defaults to an AliceBlue fill with a (67, 160, 255) border.
            DockPreviewBoxBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(25954),
            #endregion
                                                                            typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Colors.AliceBlue)));

            #region DockPreviewBoxBorderBackground

            DockPreviewBoxBorderBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(26006),
            #endregion
                                                                                 typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(67, 160, 255))));

            #region DockOverlayWindowBackgroundImagePath

            // The default image path is a string read from StringTable, and the property has no
            // callback or coercion.
            DockOverlayWindowBackgroundImagePathProperty = DependencyProperty.Register(StringTable.StringTable.Get(26070),
            #endregion
                                                                                       typeof(string), typeof(DockingManager), new PropertyMetadata(StringTable.StringTable.Get(26146)));

            #region ShowPluginDraggingTargetPreviewWindow

            // The dragging target preview window is shown by default.
            ShowPluginDraggingTargetPreviewWindowProperty = DependencyProperty.Register(StringTable.StringTable.Get(26290),
            #endregion
                                                                                         typeof(bool), typeof(DockingManager), new PropertyMetadata(true));

            #region PluginDraggingTargetPreviewWindowBackground

            // Color.FromArgb takes alpha first: 60 out of 255, about 24 percent opacity, over the
            // same RGB (67, 160, 255) as the preview box border.
            PluginDraggingTargetPreviewWindowBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(26368),
            #endregion
                                                                                              typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(60, 67, 160, 255))));

            #region ShowFloatWindowInTaskbar

            // Float windows appear in the taskbar by default, and the next flag sets their owner
            // to the main window by default. Both are plain bools without callbacks.
            ShowFloatWindowInTaskbarProperty = DependencyProperty.Register(StringTable.StringTable.Get(26458),
            #endregion
                                                                           typeof(bool), typeof(DockingManager), new PropertyMetadata(true));

            #region SetFloatWindowOwnerToMainWindow

            SetFloatWindowOwnerToMainWindowProperty = DependencyProperty.Register(StringTable.StringTable.Get(26510),
            #endregion
                                                                                  typeof(bool), typeof(DockingManager), new PropertyMetadata(true));

            #region EnableTabPanelMoveWindow

            // Moving the window through the tab panel is off by default.
            EnableTabPanelMoveWindowProperty = DependencyProperty.Register(StringTable.StringTable.Get(26576), typeof(bool)
            #endregion
                , typeof(DockingManager), new PropertyMetadata(false));

            #region TabPanelBorderThickness

            // Thickness(1) gives a border of 1 on all four sides of the tab panel.
            TabPanelBorderThicknessProperty = DependencyProperty.Register(StringTable.StringTable.Get(26628), typeof(Thickness),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(
                    new Thickness(1)));

            #region TabPanelBorderBrush

            TabPanelBorderBrushProperty = DependencyProperty.Register(StringTable.StringTable.Get(26678), typeof(Brush),
            #endregion
                                                                      typeof(DockingManager), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(181, 212, 228))));

            #region MaxOpenPlugin

            // The default must be an int literal to match typeof(int). OnMaxOpenPluginChanged runs
            // only when the number changes, so setting 0 on a new manager calls nothing.
            MaxOpenPluginProperty = DependencyProperty.Register(StringTable.StringTable.Get(26720), typeof(int),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(0, OnMaxOpenPluginChanged));

            #region CanOpenAttachMax

            // CanOpenAttachMax defaults to true and has no callback.
            CanOpenAttachMaxProperty = DependencyProperty.Register(StringTable.StringTable.Get(26750), typeof(bool)
            #endregion
                , typeof(DockingManager), new PropertyMetadata(true));

            #region ShowTrapezoidTabPanel

            // ShowTrapezoidTabPanel is a Visibility value that defaults to Collapsed and has no
            // callback.
            ShowTrapezoidTabPanelProperty = DependencyProperty.Register(StringTable.StringTable.Get(26786), typeof(Visibility),
            #endregion
                typeof(DockingManager), new PropertyMetadata(Visibility.Collapsed));


            #region PluginTitleLineBrushProperty

            // The plugin title line defaults to a transparent brush with a height of 0.
            PluginTitleLineBrushProperty = DependencyProperty.Register(StringTable.StringTable.Get(26832),
            #endregion
                                                                       typeof(Brush), typeof(DockingManager), new PropertyMetadata(Brushes.Transparent));


            #region PluginTitleLineHeightProperty

            PluginTitleLineHeightProperty = DependencyProperty.Register(StringTable.StringTable.Get(26876),
            #endregion
                                                                        typeof(double), typeof(DockingManager), new PropertyMetadata((double)0));


            #region IsUseMainPluginModeProperty

            // IsUseMainPluginMode defaults to false.
            IsUseMainPluginModeProperty = DependencyProperty.Register(StringTable.StringTable.Get(26922), typeof(bool),
                                                                       #endregion
                                                                       typeof(DockingManager), new PropertyMetadata(false));
            #region TabBorderActivedBrushProperty

            TabBorderActivedBrushProperty = DependencyProperty.Register(StringTable.StringTable.Get(26964),
            #endregion
                                                                        typeof(Brush), typeof(DockingManager), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(115, 121, 135))));

            #region TabBackgroundProperty

            // TabBackground defaults to the frozen shared Brushes.Transparent.
            TabBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Get(27010), typeof(Brush),
            #endregion
                typeof(DockingManager), new PropertyMetadata(Brushes.Transparent));

            #region DropDownTypeProperty

            // DropDownType defaults to DropDownButtonDropType.ContextMenu.
            DropDownTypeProperty = DependencyProperty.Register(StringTable.StringTable.Get(27040), typeof(DropDownButtonDropType),
            #endregion
                                                               typeof(DockingManager), new FrameworkPropertyMetadata(DropDownButtonDropType.ContextMenu));


            #region IsPolygonVisibleProperty

            // IsPolygonVisible defaults to Visibility.Visible, with no validation callback, unlike
            // TabPanelVisibility.
            IsPolygonVisibleProperty = DependencyProperty.Register(StringTable.StringTable.Get(27068), typeof(Visibility),
            #endregion
                typeof(DockingManager), new PropertyMetadata(Visibility.Visible));


            #region IsShowInLastIndexProperty

            IsShowInLastIndexProperty = DependencyProperty.Register(StringTable.StringTable.Get(27104), typeof(bool), typeof(PluginPanel
            #endregion
                ), new PropertyMetadata(false));

            
            #region IsRestoreDockableWindowProperty

            // IsRestoreDockableWindow defaults to false.
            IsRestoreDockableWindowProperty = DependencyProperty.Register(StringTable.StringTable.Get(27142), typeof(bool), typeof(DockingManager
            #endregion
                ), new PropertyMetadata(false));


            #region PluginPanelScreenFulledEvent

            // With RoutingStrategy.Direct the event is raised only on the DockingManager itself
            // and neither bubbles nor tunnels, so handlers must be attached to the manager. The
            // two events below are registered the same way.
            PluginPanelScreenFulledEvent = EventManager.RegisterRoutedEvent(StringTable.StringTable.Get(27176),
            #endregion
                                                                            RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DockingManager));

            #region PluginPanelFullScreenCanceledEvent

            PluginPanelFullScreenCanceledEvent = EventManager.RegisterRoutedEvent(StringTable.StringTable.Get(27226),
            #endregion
                                                                                  RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DockingManager));

            #region PluginsAttachMaxLimitEvent

            // Direct routing applies here too. Handlers use the plain RoutedEventHandler signature
            // and receive no extra data beyond RoutedEventArgs.
            PluginsAttachMaxLimitEvent = EventManager.RegisterRoutedEvent(StringTable.StringTable.Get(27288),
            #endregion
                                                                          RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DockingManager));


            #region FullScreenCommand

            // FullScreenCommand defaults to null. CoerceFullScreenCommand runs whenever a value is
            // set or re-coerced, and OnFullScreenCommandChanged runs only if the coerced command
            // differs from the previous one.
            FullScreenCommandProperty = DependencyProperty.Register(StringTable.StringTable.Get(27334), typeof(ICommand),
            #endregion
                typeof(DockingManager), new FrameworkPropertyMetadata(null, OnFullScreenCommandChanged, CoerceFullScreenCommand));

            #region FullScreenState

            // ToggleFullScreen flips this flag. It starts false.
            FullScreenStateProperty = DependencyProperty.Register("FullScreenState", typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false));


            #region DropBtnTemplate

            // PropertyMetadata(null) binds to the PropertyChangedCallback overload, because the
            // null literal prefers the more specific delegate parameter over object. No default is
            // given, so the default is null for this ControlTemplate property.
            DropBtnTemplateProperty = DependencyProperty.Register(StringTable.StringTable.Get(27372), typeof(ControlTemplate),
                                                                  #endregion
                                                                  typeof(DockingManager), new PropertyMetadata(null));

            #region IsShowOpenCountProperty

            // IsShowOpenCount defaults to false.
            IsShowOpenCountProperty = DependencyProperty.Register(StringTable.StringTable.Get(27406), typeof(bool),
            #endregion
                typeof(DockingManager), new PropertyMetadata(false));

            #region MenuCloseCommand

            // FrameworkPropertyMetadata(null) also resolves to the callback overload, so the
            // command has a null default and no callback.
            MenuCloseCommandProperty = DependencyProperty.Register(StringTable.StringTable.Get(27440), typeof(ICommand),
                                                                   #endregion
                                                                   typeof(DockingManager), new FrameworkPropertyMetadata(null));

            
            #region IsShowDockingManagerDropProperty

            // The manager, document pane and anchorable pane drop flags all default to true and
            // have no callbacks.
            IsShowDockingManagerDropProperty = DependencyProperty.Register(StringTable.StringTable.Get(27476), typeof(bool),
            #endregion
                                                                            typeof(DockingManager), new PropertyMetadata(true));


            #region IsShowDocumentPaneDropProperty

            IsShowDocumentPaneDropProperty = DependencyProperty.Register(StringTable.StringTable.Get(27528), typeof(bool),
            #endregion
                                                                          typeof(DockingManager), new PropertyMetadata(true));

            #region IsShowAnchorablePaneDropProperty

            IsShowAnchorablePaneDropProperty = DependencyProperty.Register(StringTable.StringTable.Get(27576), typeof(bool),
            #endregion
                                                                            typeof(DockingManager), new PropertyMetadata(true));
            
            
            #region DocumentTrapezoidTabStyle

            // The trapezoid and rectangle document tab styles both default to null and have no
            // callbacks.
            DocumentTrapezoidTabStyleProperty = DependencyProperty.Register(StringTable.StringTable.Get(27628),
            #endregion
                                                                               typeof(Style), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region DocumentRectangleTabStyle

            DocumentRectangleTabStyleProperty = DependencyProperty.Register(StringTable.StringTable.Get(27682),
            #endregion
                                                                                typeof(Style), typeof(DockingManager), new FrameworkPropertyMetadata((PropertyMetadata)null));

            #region TabHeaderThickness

            // RegisterAttached lets this thickness be stored on any DependencyObject, not only on
            // a DockingManager, unlike the other TabHeader properties, which are registered
            // normally.
            TabHeaderThicknessProperty = DependencyProperty.RegisterAttached(StringTable.StringTable.Get(27736), typeof(Thickness),
            #endregion
                                                                              typeof(DockingManager), new UIPropertyMetadata(new Thickness(0)));

            #region TabHeaderBorderBrush

            // Typed SolidColorBrush with a null default. Null passes the type check for a
            // reference type, and any other brush type does not.
            TabHeaderBorderBrushProperty = DependencyProperty.Register(StringTable.StringTable.Get(27776), typeof(SolidColorBrush),
                                                                        #endregion
                                                                        typeof(DockingManager), new UIPropertyMetadata(null));

            #region TabHeaderTrimming

            // Tab header text trimming defaults to TextTrimming.None.
            TabHeaderTrimmingProperty = DependencyProperty.Register(StringTable.StringTable.Get(27820), typeof(TextTrimming),
            #endregion
                                                                    typeof(DockingManager), new UIPropertyMetadata(TextTrimming.None));

            // Overriding DefaultStyleKey makes WPF look up the default style keyed by
            // typeof(DockingManager) in the theme resources. Without it, the control would use the
            // style keyed for its base type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DockingManager), new FrameworkPropertyMetadata(typeof(DockingManager)));
            // This metadata override applies to DockingManager and its subclasses only. Keyboard
            // focus goes to the elements inside the manager, and calling Focus on the manager
            // itself returns false.
            FocusableProperty.OverrideMetadata(typeof(DockingManager), new FrameworkPropertyMetadata(false));

            // 无边框窗体在系统菜单等处于菜单模式时，非客户区消息不经 HwndSource 分发，
            // 因此在菜单模式下不让 HwndSource 获取焦点，以免无边框窗体失去响应
            HwndSource.DefaultAcquireHwndFocusInMenuMode = false;
        }
        #endregion
    }
}
