/*
 * Code-behind for a tree view user control that forwards check box clicks to two handlers. The
 * click handler reads the tree node bound as the check box's DataContext. By the time of the click
 * the node's IsChecked has the new value, so CheckEvent runs for true, UnCheckEvent runs for
 * false, and neither runs for null.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
namespace Revit2GFCControls
{
    /// <summary>
    /// WPF_TreeViewEx.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_TreeViewEx : UserControl
    {
        public RoutedEventHandler CheckEvent;

        public RoutedEventHandler UnCheckEvent;
        public WPF_TreeViewEx()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Returns without raising either handler when the sender is not a check box or its
        /// DataContext is not a tree node.
        /// </summary>
        public void checkBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox == null)
            {
                return;
            }
            if(checkBox.Parent!=null)
            {
                var checkBoxParent = checkBox.Parent as TreeViewItem;
                if(checkBoxParent != null && checkBoxParent.DataContext is WPF_TreeNode)
                {
                    MessageBox.Show("123");
                }
            }
            var node2 = checkBox.DataContext as WPF_TreeNode;
            if (node2 == null)
            {
                return;
            }
            // The original sender and event arguments are passed on, so handlers can reach the
            // node through the check box's DataContext.
            if (node2.IsChecked == true)
            {
                if (CheckEvent != null)
                {
                    CheckEvent(sender, e);
                }
            }
            else if (node2.IsChecked == false) 
            {
                if (UnCheckEvent != null)
                {
                    UnCheckEvent(sender, e);
                }
            }
        }
    }
}
