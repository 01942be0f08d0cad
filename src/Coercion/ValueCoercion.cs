/*
 * Coerce callbacks for WPF dependency properties: each one unboxes the incoming value as one exact
 * type, clamps or replaces the parts that are out of range, and returns the boxed result. When the
 * unboxing fails, for example on a null or on a boxed int where a double is expected, the catch
 * returns a fixed fallback. None of them reads the DependencyObject argument.
 */
using System;
using System.Windows;

namespace Coercion
{
    internal static class ValueCoercion
    {
        internal static object CoerceNonNegativeDouble(DependencyObject d, object value)
        {
            try
            {
                // Unboxing needs an exact double, so a boxed int 5 throws here and the method
                // returns NaN. A NaN input passes through unchanged, since NaN < 0 is false.
                double result = (double)value;
                if (result < 0d) result = double.NaN;
                return result;
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        internal static object CoerceMaxWidth(DependencyObject d, object value)
        {
            try
            {
                double result = (double)value;
                // Widths below 100 are raised to 100: 40 becomes 100, while 250 stays 250.
                if (result < 100d) result = 100d;
                return result;
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        internal static object CoerceUnitInterval(DependencyObject d, object value)
        {
            try
            {
                double result = (double)value;
                // Clamps to the range [0, 1]: -0.2 becomes 0 and 1.7 becomes 1. NaN fails both
                // comparisons and is returned as is.
                if (result < 0d) result = 0d;
                if (result > 1d) result = 1d;
                return result;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        internal static object CoerceNonNegativeInt(DependencyObject d, object value)
        {
            try
            {
                int result = (int)value;
                if (!(result > 0)) result = 0;
                return result;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        internal static object CoerceCornerRadius(DependencyObject d, object value)
        {
            try
            {
                // CornerRadius is a struct, so unboxing gives a copy, and the per-corner writes
                // change only the returned value.
                CornerRadius result = (CornerRadius)value;
                if (result.TopLeft < 0d) result.TopLeft = 0d;
                if (result.TopRight < 0d) result.TopRight = 0d;
                if (result.BottomRight < 0d) result.BottomRight = 0d;
                if (result.BottomLeft < 0d) result.BottomLeft = 0d;
                return result;
            }
            catch (Exception)
            {
                return new CornerRadius(0d);
            }
        }

        internal static object CoerceThickness(DependencyObject d, object value)
        {
            try
            {
                // Each negative side is zeroed on its own: (-2, 4, 0, -1) becomes (0, 4, 0, 0).
                Thickness result = (Thickness)value;
                if (result.Left < 0d) result.Left = 0d;
                if (result.Top < 0d) result.Top = 0d;
                if (result.Right < 0d) result.Right = 0d;
                if (result.Bottom < 0d) result.Bottom = 0d;
                return result;
            }
            catch (Exception)
            {
                return new Thickness(0d);
            }
        }

        internal static object CoerceFontSize(DependencyObject d, object value)
        {
            try
            {
                double result = (double)value;
                // Sizes below this lower bound or above 160000 are replaced by the system message
                // font size rather than clamped. The same size is the fallback when unboxing
                // fails.
                if (result < 0.0033333333333333335) result = SystemFonts.MessageFontSize;
                if (result > 160000d) result = SystemFonts.MessageFontSize;
                return result;
            }
            catch (Exception)
            {
                return SystemFonts.MessageFontSize;
            }
        }
    }
}
