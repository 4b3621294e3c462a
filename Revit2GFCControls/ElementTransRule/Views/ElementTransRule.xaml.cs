/*
 * Lets the user edit, for six trade categories, the pairs that map a quantity subcategory to a
 * keyword, and applies those rules to the parent form's element tree. The constructor makes a
 * TransRuleViewModel the window's DataContext. Choosing a type in one of the six list boxes shows
 * its pairs in the matching grid. The context-menu handlers add or remove pairs through AddItem
 * and RemoveItem. The save button writes the rules to Keywords.xml in the user folder, then
 * recomputes the category, system type, subtype and trade columns of each checked, expanded node
 * in the parent form's current tree list view.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Revit2GFCControls.ElementTransRule.Helper;
using Revit2GFCControls.ElementTransRule.Models;
using Revit2GFCControls.ElementTransRule.ViewModels;
using Revit2GFCControls.NavigationPage;
using Revit2GFCCore;
using Revit2GFCModel;
using MenuItem = System.Windows.Controls.MenuItem;
using TextBox = System.Windows.Controls.TextBox;
using TreeListViewItem = System.Windows.Forms.TreeListViewItem;
using TreeListViewItemCollection = System.Windows.Forms.TreeListViewItemCollection;

namespace Revit2GFCControls.ElementTransRule.Views
{
    /// <summary>
    /// ElementTransRule.xaml 的交互逻辑
    /// </summary>
    public partial class ElementTransRule : Window
    {
        /// <summary>
        /// Parent step form: supplies the current page index, the tree list views, and the row-data
        /// and trade-enabled lookups used when rules are re-applied.
        /// </summary>
        private Step2_GQI mainFrm;

        private TransRuleHelper Helper { get; set; }

        public ExternalEvent Event { get; set; }

        public TransRuleViewModel TransViewModel { get; set; }

        /// <summary>
        /// InitializeComponent must run first so the named lists and grids exist; the view model is
        /// then set as DataContext so the XAML bindings can reach ProfessionItems.
        /// </summary>
        public ElementTransRule(Step2_GQI parentFrm)
        {
            InitializeComponent();
            TransViewModel= new TransRuleViewModel();
            this.DataContext = TransViewModel;
            mainFrm = parentFrm;
        }

        /// <summary>
        /// Shared by all six list boxes: finds the selected type by its GLDTypeName across every
        /// trade's GldItems and binds the given grid to that type's Pairs collection. A selection
        /// that is not a GLDTypeItem, such as a cleared selection, leaves the grid unchanged.
        /// </summary>
        private void SelectionChanged(System.Windows.Controls.ListBox listBox, System.Windows.Controls.DataGrid dataGrid)
        {
            object selectedItem = listBox.SelectedItem;
            GLDTypeItem curItem = selectedItem as GLDTypeItem;
            if (curItem == null)
            {
                return;
            }

            foreach (ProfessionItem item in this.TransViewModel.ProfessionItems)
            {
                foreach (GLDTypeItem gldTypeItem in item.GldItems)
                {
                    // Names are compared with CompareTo, so a match needs the exact same string.
                    // The break leaves only the inner loop, so the other trades are still
                    // searched.
                    if (curItem.GLDTypeName.CompareTo(gldTypeItem.GLDTypeName) == 0)
                    {
                        dataGrid.ItemsSource = gldTypeItem.Pairs;
                        break;
                    }
                }
                
            }
        }

        /// <summary>
        /// Handler for the list box whose menu items use the "给排水" trade; it drives m_dataGrid.
        /// </summary>
        private void m_listBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_listBox, m_dataGrid);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Save-and-apply handler. It ensures the user folder exists, refreshes the view model, and
        /// writes the rules to Keywords.xml. It then re-derives the displayed columns for tree
        /// nodes, but only when the parent form is on page 0; on any other page it shows a message
        /// instead.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                string filePath = "";
                // CreateDirectory is only reached when the folder is missing, so writing
                // Keywords.xml never targets a nonexistent directory.
                if (!Directory.Exists(Global.Current().UserPath))
                {
                    Directory.CreateDirectory(Global.Current().UserPath);
                }
                filePath = Global.Current().UserPath + "\\Keywords.xml";

                TransViewModel.Updata();
                TransViewModel.WriteXML(filePath);

                if (mainFrm.pageIndex == 0)
                {
                    TransViewModel.Updata();

                    //遍历所有已选择的且被展开的项
                    foreach (TreeListViewItem node in mainFrm.curTreeListView.CheckedItems)
                    {
                        FamilyTag familyTag = null;
                        RevitData revitData = null;
                        if (!Utility.GetTreeItemData(node, ref familyTag, ref revitData))
                            continue;

                        if (familyTag == null || revitData == null)
                            continue;

                        if (!node.IsExpanded)
                            continue;

                        //获取系统类型
                        string strSystemName = "";
                        string strCloassification = "";
                        string strOriSystemName = "";
                        string strOriCloassification = "";

                        // Passing true asks GetRowData to recompute with the rules just saved; it
                        // fills familyTag and the four strings by reference.
                        mainFrm.GetRowData(revitData, ref familyTag, ref strSystemName, ref strOriSystemName,
                            ref strCloassification, ref strOriCloassification, true);

                        node.SubItems[0].Text = EdoCommonOperation.GetSymbolName(familyTag);  //构件类别
                        // The tag on the node's grandparent decides whether the trade is enabled.
                        // This assumes every visited node is at least two levels deep, because
                        // Parent.Parent is dereferenced before the null check on the tag.
                        var parent = node.Parent.Parent.Tag as FamilyTag;

                        if (parent != null)//父节点
                        {
                            bool isEnable = mainFrm.IsProfessionEnable(parent);
                            if (!isEnable)
                            {
                                // When the grandparent's trade is disabled, the system-type column
                                // is shown empty while the other columns still get their values.
                                strOriSystemName = "";
                            }
                        }

                        // Column order on the node: 0 category, 1 original system type, 2 subtype,
                        // 3 trade. The non-original system name goes in the trade column.
                        node.SubItems[1].Text = strOriSystemName;  //系统类型
                        node.SubItems[2].Text = strCloassification;  //子类型

                        node.SubItems[3].Text = strSystemName;   //专业
                        // The node's Tag is replaced with the possibly updated FamilyTag so later
                        // reads of the node see the new values.
                        node.Tag = familyTag;

                        //更新节点
                        if (mainFrm.pageIndex == 0)
                        {
                            // Copies the refreshed node state into the full tree or the unmapped
                            // tree, so both views show the same values.
                            Utility.SyncData(mainFrm.treeListViewAll, revitData, node, null);
                        }
                        else
                        {
                            Utility.SyncData(mainFrm.treeListViewUnMapped, revitData, node, null); 
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("只能在未映射页签进行构件转化!");
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// OK-style button: runs the same save-and-apply as Button_Click_2, then closes. The window
        /// closes even if that step hit an exception, because Button_Click_2 catches it.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Button_Click_2(sender, e);
            this.Close();
        }

        private void ListBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_heatList, m_heatGrid);
        }

        private void ListBox_SelectionChanged_2(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_electricList, m_electricGrid);
        }

        private void ListBox_SelectionChanged_3(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_fireFightList, m_fireFightGrid);
        }

        private void ListBox_SelectionChanged_4(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_ventList, m_ventGrid);
        }

        private void ListBox_SelectionChanged_5(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_weakList, m_weakGrid);
        }

        /// <summary>
        /// Inserts a new editable pair, with default texts "算量子类别" and "关键字", into the Pairs of the
        /// type named like gldItem under the given trade. Only the first match is changed, then it
        /// returns. Callers pass the grid's current row count, so with 3 rows the pair goes in at
        /// index 3 and becomes the last row. Because Pairs is the grid's ItemsSource, the new row
        /// shows without rebinding.
        /// </summary>
        private void AddItem(string profession, GLDTypeItem gldItem, int gridRowCount)
        {
            foreach (ProfessionItem item in this.TransViewModel.ProfessionItems)
            {
                if (item.ProfessionName.CompareTo(profession) != 0)
                    continue;
                foreach (GLDTypeItem secondGLDItem in item.GldItems)
                {
                    if (secondGLDItem.GLDTypeName.CompareTo(gldItem.GLDTypeName)==0)
                    {
                        TransPair pair = new TransPair("算量子类别", "关键字");
                        // Marks the pair as user-added; RemoveItem uses this flag to tell
                        // deletable rows from built-in ones.
                        pair.IsNameReadOnly = false;
                        secondGLDItem.Pairs.Insert(gridRowCount, pair);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the row at curRowIndex from the matching type's Pairs, but only if the selected
        /// pair's name is editable. For built-in pairs it shows a "不能删除此行!" dialog. If nothing is
        /// selected, curPair is null and reading IsNameReadOnly throws, which the calling menu
        /// handler's try block catches.
        /// </summary>
        private void RemoveItem(string profession, GLDTypeItem gldItem, TransPair curPair, int curRowIndex)
        {
            foreach (ProfessionItem item in this.TransViewModel.ProfessionItems)
            {
                if (item.ProfessionName.CompareTo(profession) != 0)
                    continue;
                foreach (GLDTypeItem secondGLDItem in item.GldItems)
                {
                    if (secondGLDItem.GLDTypeName.CompareTo(gldItem.GLDTypeName) == 0)
                    {
                        if (!curPair.IsNameReadOnly)
                        {
                            // The grid's SelectedIndex is used as the index into Pairs, so the
                            // grid must be showing this type's Pairs in its own order.
                            secondGLDItem.Pairs.RemoveAt(curRowIndex);
                            return;
                        }
                        TaskDialog.Show("提示", "不能删除此行!");
                    }
                }
            }
        }

        /// <summary>
        /// Add-row menu for the heating and gas trade; it works from the heat list's selection and
        /// the heat grid's row count. A null selection makes AddItem throw on GLDTypeName, and the
        /// catch here absorbs it.
        /// </summary>
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_heatList.SelectedItem as GLDTypeItem;

                string curProfession = "采暖燃气";
                int curRowCount = m_heatGrid.Items.Count; 
                AddItem(curProfession, gldItem, curRowCount);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Delete-row menu for the heating and gas trade, using the heat grid's selected row and
        /// index.
        /// </summary>
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_heatList.SelectedItem as GLDTypeItem;

                string curProfession = "采暖燃气";
                int curRowIndex = m_heatGrid.SelectedIndex;
                TransPair curPair = m_heatGrid.SelectedItem as TransPair;

                RemoveItem(curProfession, gldItem, curPair, curRowIndex);
            }
            catch (Exception ex)
            {
               
            }
        }

       /// <summary>
       /// Add-row menu for the electrical trade.
       /// </summary>
       private void MenuItem_Click_3(object sender, RoutedEventArgs e)
       {
            try
            {
                GLDTypeItem gldItem = m_electricList.SelectedItem as GLDTypeItem;

                string curProfession = "电气";
                int curRowCount = m_electricGrid.Items.Count;
                AddItem(curProfession, gldItem, curRowCount);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Delete-row menu for the electrical trade.
        /// </summary>
        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_electricList.SelectedItem as GLDTypeItem;

                string curProfession = "电气";
                int curRowIndex = m_electricGrid.SelectedIndex;
                TransPair curPair = m_electricGrid.SelectedItem as TransPair;

                RemoveItem(curProfession, gldItem, curPair, curRowIndex);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Add-row menu for the fire-fighting trade.
        /// </summary>
        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_fireFightList.SelectedItem as GLDTypeItem;

                string curProfession = "消防";
                int curRowCount = m_fireFightGrid.Items.Count;
                AddItem(curProfession, gldItem, curRowCount);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Delete-row menu for the fire-fighting trade.
        /// </summary>
        private void MenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_fireFightList.SelectedItem as GLDTypeItem;

                string curProfession = "消防";
                int curRowIndex = m_fireFightGrid.SelectedIndex;
                TransPair curPair = m_fireFightGrid.SelectedItem as TransPair;

                RemoveItem(curProfession, gldItem, curPair, curRowIndex);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Add-row menu for the ventilation and air-conditioning trade.
        /// </summary>
        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_ventList.SelectedItem as GLDTypeItem;

                string curProfession = "通风空调";
                int curRowCount = m_ventGrid.Items.Count;
                AddItem(curProfession, gldItem, curRowCount);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Delete-row menu for the ventilation and air-conditioning trade.
        /// </summary>
        private void MenuItem_Click_8(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_ventList.SelectedItem as GLDTypeItem;

                string curProfession = "通风空调";
                int curRowIndex = m_ventGrid.SelectedIndex;
                TransPair curPair = m_ventGrid.SelectedItem as TransPair;

                RemoveItem(curProfession, gldItem, curPair, curRowIndex);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Add-row menu for the low-voltage control trade.
        /// </summary>
        private void MenuItem_Click_9(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_weakList.SelectedItem as GLDTypeItem;

                string curProfession = "智控弱电";
                int curRowCount = m_weakGrid.Items.Count;
                AddItem(curProfession, gldItem, curRowCount);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Delete-row menu for the low-voltage control trade.
        /// </summary>
        private void MenuItem_Click_10(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_weakList.SelectedItem as GLDTypeItem;

                string curProfession = "智控弱电";
                int curRowIndex = m_weakGrid.SelectedIndex;
                TransPair curPair = m_weakGrid.SelectedItem as TransPair;

                RemoveItem(curProfession, gldItem, curPair, curRowIndex);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Add-row menu for the water supply and drainage trade, tied to m_listBox and m_dataGrid
        /// rather than a trade-named control.
        /// </summary>
        private void MenuItem_Click_11(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_listBox.SelectedItem as GLDTypeItem;
                string curProfession = "给排水";

                int curRowCount = m_dataGrid.Items.Count;
                AddItem(curProfession, gldItem, curRowCount);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Delete-row menu for the water supply and drainage trade.
        /// </summary>
        private void MenuItem_Click_12(object sender, RoutedEventArgs e)
        {
            try
            {
                GLDTypeItem gldItem = m_listBox.SelectedItem as GLDTypeItem;

                string curProfession = "给排水";
                int curRowIndex = m_dataGrid.SelectedIndex;
                TransPair curPair = m_dataGrid.SelectedItem as TransPair;

                RemoveItem(curProfession, gldItem, curPair, curRowIndex);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Double-click on an editable cell's text box selects all its text so it can be typed
        /// over. The cast expects the sender to be a TextBox.
        /// </summary>
        private void TextBox_PreviewMouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour, wired to another grid's text boxes.
        /// </summary>
        private void TextBox_PreviewMouseDoubleClick_4(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour for another grid's text boxes.
        /// </summary>
        private void TextBox_PreviewMouseDoubleClick_5(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour for another grid's text boxes.
        /// </summary>
        private void TextBox_PreviewMouseDoubleClick_6(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour for another grid's text boxes.
        /// </summary>
        private void TextBox_PreviewMouseDoubleClick_7(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour for the remaining grid's text boxes.
        /// </summary>
        private void TextBox_PreviewMouseDoubleClick_3(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.SelectAll();
        }
    }



}
