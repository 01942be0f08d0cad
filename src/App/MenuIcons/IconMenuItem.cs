/*
 * Builds a menu item's Icon from a DataTemplate or a DataTemplateSelector rather than from a fixed
 * element. A change to either template property, or any non-null Icon assignment, calls
 * UpdateIcon, which loads fresh content from the chosen template into Icon. The selector takes
 * precedence over the plain template. An instance flag stops the Icon assignment inside UpdateIcon
 * from looping back through the Icon change callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MenuIcons
{
    [System.ComponentModel.Browsable(false)]
    internal class IconMenuItem : MenuItem
    {
        public static readonly DependencyProperty IconTemplateProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(33282), typeof(DataTemplate), typeof(IconMenuItem), new FrameworkPropertyMetadata(null, OnIconTemplatePropertyChanged));
        /// <summary>
        /// Gets or sets the icon template.
        /// </summary>
        /// <value>
        /// The icon template.
        /// </value>
        public DataTemplate IconTemplate
        {
            get { return (DataTemplate)this.GetValue(IconTemplateProperty); }
            set { this.SetValue(IconTemplateProperty, value); }
        }

        private static void OnIconTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { ((IconMenuItem)(d)).OnIconTemplateChanged(e); }

        protected virtual void OnIconTemplateChanged(DependencyPropertyChangedEventArgs e) { UpdateIcon(); }
        public static readonly DependencyProperty IconTemplateSelectorProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(33310), typeof(DataTemplateSelector), typeof(IconMenuItem), new FrameworkPropertyMetadata(null, OnIconTemplateSelectorPropertyChanged));
        /// <summary>
        /// Gets or sets the icon template selector.
        /// </summary>
        /// <value>
        /// The icon template selector.
        /// </value>
        public DataTemplateSelector IconTemplateSelector
        {
            get { return (DataTemplateSelector)this.GetValue(IconTemplateSelectorProperty); }
            set { this.SetValue(IconTemplateSelectorProperty, value); }
        }

        private static void OnIconTemplateSelectorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { ((IconMenuItem)(d)).OnIconTemplateSelectorChanged(e); }

        protected virtual void OnIconTemplateSelectorChanged(DependencyPropertyChangedEventArgs e) { UpdateIcon(); }

        static IconMenuItem()
        {
            // Hooks Icon changes on this type, so a non-null value set by a binding or style also
            // regenerates the icon.
            IconProperty.OverrideMetadata(typeof(IconMenuItem), new FrameworkPropertyMetadata(OnIconPropertyChanged));
        }
        /// <summary>
        /// Set while UpdateIcon assigns Icon; without it, every loaded element would fire
        /// OnIconPropertyChanged and reload again without end.
        /// </summary>
        private bool isUpdatingIcon = false;

        private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clearing Icon to null does not reload a template, so the icon stays empty.
            if (e.NewValue != null)
                ((IconMenuItem)d).UpdateIcon();
        }

        private void UpdateIcon()
        {
            if (isUpdatingIcon)
                return;

            isUpdatingIcon = true;

            if (IconTemplateSelector != null)
            {
                // The current Icon is passed as the item, so the selector can choose based on it;
                // a null result leaves Icon as it is and skips IconTemplate.
                var template = IconTemplateSelector.SelectTemplate(Icon, this);
                if (template != null)
                    Icon = template.LoadContent();
            }
            else if (IconTemplate != null)
                Icon = IconTemplate.LoadContent();

            isUpdatingIcon = false;
        }
    }
}
