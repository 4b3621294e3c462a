/*
 * Passes a boolean cell flag through unchanged as a WPF binding value, one way only.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Revit2GFCControls.ElementTransRule.Converters
{
    class CellEditableConverter : IValueConverter
    {
       
        public object Convert(object Value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs Value to be a bool; null or another type throws, and ConvertBack
            // always throws.
            bool cellvalue = (bool)Value;
            if (cellvalue)
            {
                return (true);
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object Value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
