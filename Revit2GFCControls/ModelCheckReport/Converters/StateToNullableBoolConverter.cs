/*
 * Converts a CheckBoxState into a nullable bool for a WPF binding, and a bool back into a
 * CheckBoxState. Convert maps eSelected to true and both eUnSelected and eMultiSelected to false;
 * any other value gives null. ConvertBack gives eSelected only for a true bool; false, null or a
 * non-bool value all give eUnSelected.
 */
using System;
using System.Globalization;
using Revit2GFCControls.ModelCheckReport.Models;

namespace Revit2GFCControls.ModelCheckReport.Converters
{
    internal class StateToNullableBoolConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;

            try
            {
                // If value cannot be unboxed as a CheckBoxState, the cast throws and the catch
                // returns the null that result started with.
                var state = (CheckBoxState)value;
                switch (state)
                {
                    case CheckBoxState.eSelected:
                        result = true;
                        break;
                    case CheckBoxState.eUnSelected:
                        result = false;
                        break;
                    // Multi-selected shows as unchecked, so converting it back yields eUnSelected
                    // rather than eMultiSelected.
                    case CheckBoxState.eMultiSelected:
                        result = false;
                        break;
                }
            }
            catch(Exception ex)
            {
                
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            const bool flag = true;
            var result = CheckBoxState.eUnSelected;

            try
            {
                // The as-cast turns a non-bool value into null, so the comparison is false and the
                // else branch runs.
                var boolean = value as bool?;
                if (boolean == flag)
                {
                    result = CheckBoxState.eSelected;
                }
                else
                {
                    result = CheckBoxState.eUnSelected;
                }
            }
            catch(Exception ex)
            {
                
            }
            return result;
        }

        #endregion IValueConverter 成员
    }
}
