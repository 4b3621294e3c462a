/*
 * Turns a TreeViewItem into a bool that is true when the item is the last container of the
 * ItemsControl that owns it. ConvertBack always returns false.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;

namespace Revit2GFCControls
{
    public class TreeViewLineConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, object parameter,System.Globalization.CultureInfo culture)
        {
            // A value that is not a TreeViewItem makes this cast throw. Example: a parent with 3
            // items and this item at index 2 gives 2 == 3 - 1, so true.
            var item = (TreeViewItem)value;
            ItemsControl ic = ItemsControl.ItemsControlFromItemContainer(item);
            return ic.ItemContainerGenerator.IndexFromContainer(item) == ic.Items.Count - 1;
        }

        public object ConvertBack(Object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return false;
        }
	
    }
}
