/*
 * A dialog for editing element translation keyword mappings and two numeric range values, one for
 * walls and one for floors. The constructor binds a TransRuleViewModelGTJ and fills the text boxes
 * from the shared RevitModel. Save and Apply both run ValidateNum and then BtnOk. BtnOk writes the
 * values back to RevitModel, saves the view model to Keywords.xml under the user path, and
 * refreshes the checked rows in the parent Step2 tree list. Save closes the window only if BtnOk
 * did not set bOkFailed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Revit2GFCControls.ElementTransRule.Models;
using Revit2GFCControls.ElementTransRule.ViewModels;
using Revit2GFCControls.NavigationPage;
using Revit2GFCLogin;
using Revit2GFCModel;

namespace Revit2GFCControls.ElementTransRule.Views
{
    /// <summary>
    /// ElementTransRuleGTJ.xaml 的交互逻辑
    /// </summary>
    public partial class ElementTransRuleGTJ : Window
    {
        /// <summary>
        /// The parent window. BtnOk reads its pageIndex and rewrites rows in its tree list views.
        /// </summary>
        private Step2 mainFrm;
        /// <summary>
        /// Reset at the start of each BtnOk and set only in its catch block, so Save can tell
        /// whether to close.
        /// </summary>
        private bool bOkFailed;

        public ElementTransRuleGTJ(Step2 parentFrm)
        {
            InitializeComponent();
            // The view model is created before it is assigned to DataContext, so the bindings see
            // a non-null source.
            TransViewModelGTJ = new TransRuleViewModelGTJ();
            DataContext = TransViewModelGTJ;
            mainFrm = parentFrm;

            // Seeded from RevitModel; ValidateNum and BtnOk parse these texts back into the same
            // two properties.
            txtGroundRef.Text = RevitModel.Current().GroundRefValue.ToString();
            txtWallRef.Text = RevitModel.Current().WallRefValue.ToString();

        }

   

        public TransRuleViewModelGTJ TransViewModelGTJ { get; set; }

        /// <summary>
        /// Finds the first GldItems group whose GLDTypeName equals the selected item's name and
        /// shows its Pairs in the grid. If nothing is selected or no name matches, the grid keeps
        /// its previous rows.
        /// </summary>
        private void SelectionChanged(ListBox listBox, DataGrid dataGrid)
        {
            GLDTypeItem selectedItem = listBox.SelectedItem as GLDTypeItem;
            if (selectedItem == null)
                return;
            foreach(var varGLDGroup in TransViewModelGTJ.GldItems)
            {
                if(selectedItem.GLDTypeName.CompareTo(varGLDGroup.GLDTypeName) == 0)
                {
                    dataGrid.ItemsSource = varGLDGroup.Pairs;
                    break;
                }
            }
        }

        private void ListBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged(m_heatList, m_heatGrid);
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closes only when validation passes and BtnOk finishes without an exception.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ValidateNum())
                return;

            BtnOk(true);
            if (bOkFailed)
                return;
            Close();
        }

        /// <summary>
        /// Same steps as Save, but the window stays open whether or not BtnOk succeeds.
        /// </summary>
        private void BtnApply_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ValidateNum())
                return;

            BtnOk(false);
        }

        /// <summary>
        /// bSave only chooses which tracking code is sent.
        /// </summary>
        private void BtnOk(bool bSave=true)
        {
            bOkFailed = false;
            try
            {
                string strWallRef = txtWallRef.Text.Trim();
                string strGroundRef = txtGroundRef.Text.Trim();

                // These have normally already passed ValidateNum. A parse exception here still
                // lands in the catch block and sets bOkFailed.
                double wallValue = Double.Parse(strWallRef);
                double groundValue = Double.Parse(strGroundRef);

                RevitModel.Current().WallRefValue = wallValue;
                RevitModel.Current().GroundRefValue = groundValue;

                string strpath = "";
                // The directory is created first so WriteXML has a folder to write into.
                if (!Directory.Exists(Revit2GFCCore.Global.Current().UserPath))
                    Directory.CreateDirectory(Revit2GFCCore.Global.Current().UserPath);
                strpath = Revit2GFCCore.Global.Current().UserPath + "\\Keywords.xml";

                TransViewModelGTJ.Updata();
                TransViewModelGTJ.WriteXML(strpath);


                //更新构件映射关系后，直接进行构件转化
                if (bSave)
                {
                    UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20607", "", "");
                }
                else
                {
                    UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20606", "", "");
                }

                // Rows are refreshed only when the parent's pageIndex is 0; any other page gets a
                // message box instead.
                if (mainFrm.pageIndex == 0)
                {
                    foreach (System.Windows.Forms.TreeListViewItem itm in mainFrm.curTreeListView.CheckedItems)
                    {
                        FamilyTag tagData = null;
                        RevitData revitData = null;
                        // Items are skipped when their data cannot be read, when either object is
                        // null, or when the item is collapsed.
                        if (Utility.GetTreeItemData(itm, ref tagData, ref revitData) == false)
                            continue;
                        if (tagData == null || revitData == null)
                            continue;

                        if (itm.IsExpanded == false)
                            continue;

                        string id = "";
                        string key = "";
                        string name = "";
                        string value = "";

                        //修改TreeListView中已选中的显示数据
                        mainFrm.GetRowData(revitData, tagData, ref id, ref name, ref key, ref value, true);
                        // GetRowData filled these four strings through ref parameters. Columns 1
                        // to 4 receive id, name, key and value in that order.
                        itm.SubItems[1].Text = id;
                        itm.SubItems[2].Text = name;
                        itm.SubItems[3].Text = key;
                        itm.SubItems[4].Text = value;

                        if (mainFrm.pageIndex == 0)
                        {
                            Utility.SyncData(mainFrm.treeListViewAll, revitData, itm, null);
                        }
                        else
                        {
                            Utility.SyncData(mainFrm.treeListViewUnMapped,  revitData, itm, null);
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("只能在未映射页签进行构件转化!");
                }

            }
            catch (Exception ex)
            {
                // An exception stops the loop partway, but the RevitModel values and the XML file
                // written earlier stay changed.
                bOkFailed = true;
                System.Windows.Forms.MessageBox.Show("保存失败：" + ex.Message, "提示");
            }
        }

        /// <summary>
        /// The wall value must parse and fall within 0 to 1000 inclusive, and the floor value
        /// within 0 to 10000. For example, "1000" passes and "1000.5" fails for walls. If the wall
        /// check fails, the floor value is not checked and focus moves to the wall box.
        /// </summary>
        private bool ValidateNum()
        {
            string strWallRef = txtWallRef.Text.Trim();
            string strGroundRef = txtGroundRef.Text.Trim();

            double outNum;
            try
            {
                outNum = Double.Parse(strWallRef);
                if (outNum < 0 || outNum > 1000)
                {
                    System.Windows.Forms.MessageBox.Show("墙面范围输入非法，请输入[0，1000]之间的正整数。", "提示");
                    txtWallRef.Focus();
                    return false;
                }
                else
                {
                    // The value is stored as soon as it passes, even if the floor value then
                    // fails.
                    RevitModel.Current().WallRefValue = outNum;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("墙面范围输入非法，请输入[0，1000]之间的正整数。", "提示");
                txtWallRef.Focus();
                return false;
            }

            try
            {
                outNum = Double.Parse(strGroundRef);
                if (outNum < 0 || outNum > 10000)
                {
                    System.Windows.Forms.MessageBox.Show("楼地面范围输入非法，请输入[0，10000]之间的正整数。", "提示");
                    txtGroundRef.Focus();
                    return false;
                }
                else
                {
                    RevitModel.Current().GroundRefValue = outNum;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("楼地面范围输入非法，请输入[0，10000]之间的正整数。", "提示");
                txtGroundRef.Focus();
                return false;
            }

            return true;
        }

        private void TxtWallRef_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key filtering happens in PreviewKeyDown, so blocked keys never reach the text box.
            LoginUtil.OnlyNum(e);
        }

        private void TxtGroundRef_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoginUtil.OnlyNum(e);
        }

        //collect tracking
        void ElementTransRuleGTJ_OnClosing(object sender, CancelEventArgs e)
        {
            // Sent on every close, including the Close call made by Save.
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20409", "", "");
        }

        private void M_heatGrid_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // No tracking is sent for a row whose index is -1.
            if (e.Row.GetIndex() == -1)
            {
                return;
            }

            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20601", "", "");
        }

        private void TextBox_PreviewMouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            // The handler assumes the sender is a TextBox; double-clicking selects its whole text.
            tbox.SelectAll();
        }

        private void TextBox_PreviewMouseDoubleClick_2(object sender, MouseButtonEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            // Setting SelectionStart to the text length puts the caret at the end.
            tbox.SelectionStart = tbox.Text.Length;
        }
    }
}
