using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Gives the tab header the image that a plugin's ImageKey names among the application's
    /// resources; null (no image) when the key is empty or names no image.
    /// </summary>
    public sealed class ImageKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = value as string;
            return string.IsNullOrEmpty(key) || Application.Current == null ? null : Application.Current.TryFindResource(key) as ImageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
