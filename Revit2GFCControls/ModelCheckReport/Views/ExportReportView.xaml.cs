/*
 * Hosts one shared report window that lists model-check results and filters them by element type
 * and by check type. The static Frm holds the instance: GetInstance creates it when it is missing,
 * refreshes the static view model and shows it owned by the process's main window, and closing the
 * window clears Frm. Filter drop-downs copy their selections into ElementTypes and CheckTypes and
 * call SetTableData. SetTableData groups the filtered results by element type or by check type,
 * fills ErrorInfos and the left list, and a left-list selection scrolls the error grid. The Locate
 * and Export buttons reach Revit through the helper's ExternalEvent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using Autodesk.Revit.UI;
using ModelCheck;
using Revit2GFCControls.ModelCheckReport.Helper;
using Revit2GFCControls.ModelCheckReport.Models;
using Revit2GFCControls.ModelCheckReport.Utility;
using Revit2GFCControls.ModelCheckReport.ViewModels;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;
using TreeView = System.Windows.Forms.TreeView;

namespace Revit2GFCControls.ModelCheckReport.Views
{
    /// <summary>
    /// 导出报告
    /// </summary>
    public partial class ExportReportView
    {
        #region Fields

        /// <summary>
        /// 显示类型，从构件类型为0开始；从检查类型开始为1
        /// </summary>
        private int showIndex;

        /// <summary>
        /// 构件类型分类后的检查结果
        /// </summary>
        private List<CheckClassify> _elementTypeResult;

        /// <summary>
        /// 检查类型分类后的检查结果
        /// </summary>
        private List<CheckClassify> _checkTypeResult; 

        /// <summary>
        /// 构件类型勾选的数据
        /// </summary>
        private List<string> _elementTypes = new List<string>();

        /// <summary>
        /// 检查类型勾选的数据
        /// </summary>
        private List<string> _checkTypes = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        /// 导出报告表单实例
        /// </summary>
        public static ExportReportView Frm { get; set; }

        /// <summary>
        /// InitData creates the helper and Event together once. Event.Raise makes Revit call
        /// Helper.Execute later, in its own context.
        /// </summary>
        private ExportReportViewHelper Helper { get; set; }

        public ExternalEvent Event { get; set; }

        /// <summary>
        /// 报告视图模型类
        /// </summary>
        public static ModelCheckReportViewModel ExportReportMainViewModel { get; set; }

        /// <summary>
        /// 构件类型的检查结果
        /// </summary>
        public List<CheckClassify> ElementTypeResult
        {
            get { return _elementTypeResult; }
            set { _elementTypeResult = value; }
        }

        /// <summary>
        /// 检查类型的检查结果
        /// </summary>
        public List<CheckClassify> CheckTypeResult
        {
            get { return _checkTypeResult; }
            set { _checkTypeResult = value; }
        }

        /// <summary>
        /// 构件类型勾选的数据
        /// </summary>
        public List<string> ElementTypes
        {
            get { return _elementTypes; }
            set { _elementTypes = value; }
        }

        /// <summary>
        /// 检查类型勾选的数据
        /// </summary>
        public List<string> CheckTypes
        {
            get { return _checkTypes; }
            set { _checkTypes = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor is private, so windows are created only through GetInstance. The view
        /// model receives UpdateUI as a callback, and the constructor also calls UpdateUI once, so
        /// the combo boxes are bound and the first table is built before the window is shown.
        /// </summary>
        private ExportReportView()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            InitData();
            ExportReportMainViewModel = null;
            ExportReportMainViewModel = new ModelCheckReportViewModel(UpdateUI);

            UpdateUI(ExportReportMainViewModel);
        }
        #endregion

        #region ExportReportView Instance
        /// <summary>
        /// 获取检查报告表单实例
        /// </summary>
        /// <param name="resultInstance">结果实例</param>
        /// <param name="memoByReason">以问题为条件的备忘结论</param>
        /// <param name="memoByElement">以构件为条件的备忘结论</param>
        /// <param name="n">纵坐标值</param>
        /// <returns>检查报告实例</returns>
        public static ExportReportView GetInstance(CheckResultModel resultInstance, string memoByReason, string memoByElement, int n)
        {

            // An open window is reused. A later call only changes the title and refreshes the data
            // with the new arguments.
            if (Frm == null)
            {
                Frm = new ExportReportView();
            }
            // A zero n gives the plain title. For example, n = 3 gives "导出报告-3".
            if (n == 0)
            {
                Frm.Title = "导出报告";
            }
            else
            {
                Frm.Title = "导出报告-" + n;
            }
            ExportReportMainViewModel.MemoByReason = memoByReason;
            ExportReportMainViewModel.MemoByElement = memoByElement;
            // The memo strings are assigned to the shared view model before RefreshData is called
            // with the new result instance.
            ExportReportMainViewModel.RefreshData(resultInstance);

            // FindWindow with a null class name matches any top-level window whose title equals
            // the current process's main window title. Setting Owner to that handle keeps the
            // report above that window. When nothing matches, the handle is zero and no owner is
            // set.
            var mainHandle = FindWindow(null, Process.GetCurrentProcess().MainWindowTitle);
            var helper = new WindowInteropHelper(Frm)
            {
                Owner = mainHandle
            };
            // Show keeps the window modeless. Activate brings it to the front even when it was
            // already open.
            Frm.Show();
            Frm.Activate();
            return Frm;
        }

        /// <summary>
        /// Clearing Frm makes the next GetInstance build a fresh window, which creates a new view
        /// model in its constructor.
        /// </summary>
        private void ExportReportView_OnClosed(object sender, EventArgs e)
        {
            Frm = null;
        }
        #endregion

        #region
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The guard keeps one helper and one external event per window.
            if (Helper == null)
            {
                Helper = new ExportReportViewHelper(this);
                Event = ExternalEvent.Create(Helper);
            }

            // The image folder is a sibling of the assembly's folder. For example, an assembly in
            // …\Plugin\bin gives …\Plugin\Image\.
            var location = Assembly.GetExecutingAssembly().Location;
            var dll = new DirectoryInfo(Path.GetDirectoryName(location)).Parent;
            var imgPathRoot = dll.FullName + @"\Image\";

            var imageList = new ImageList();
            // The order of these images sets the indexes the expand and collapse handlers switch
            // between: the first image is index 0, used for collapsed nodes, and the second is
            // index 1, used for expanded ones.
            imageList.Images.Add(System.Drawing.Image.FromFile(imgPathRoot + @"\1.png"));
            imageList.Images.Add(System.Drawing.Image.FromFile(imgPathRoot + @"\2.png"));

            exportFailureTree.SmallImageList = imageList;
            exportFailureTree.Font = new System.Drawing.Font("微软雅黑", 9f);
            exportFailureTree.GridLines = true;
            ExportReportUtil.SetTreeData(exportFailureTree);
            exportFailureTree.ExpandAll();
        }

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string IpClassName, string IpWindowName);
        #endregion

        #region 事件
        /// <summary>
        /// 根据视图模型，更新报告的界面
        /// </summary>
        /// <param name="viewModel"></param>
        private void UpdateUI(ModelCheckReportViewModel viewModel)
        {
            try
            {
                // Setting both the static property and DataContext lets the XAML bindings and the
                // code-behind use the same model.
                ExportReportMainViewModel = viewModel;
                DataContext = ExportReportMainViewModel;
                cob_ElementTypeItems.DataSource = ExportReportMainViewModel.ElementTypeDT;
                // "值" is the column shown in the drop-down, and "序号" is the column used as the
                // selected value.
                cob_ElementTypeItems.DisplayMemberPath = "值";
                cob_ElementTypeItems.SelectedValuePath = "序号";
                cob_ModelCheckItems.DataSource = ExportReportMainViewModel.ModelCheckDT;
                cob_ModelCheckItems.DisplayMemberPath = "值";
                cob_ModelCheckItems.SelectedValuePath = "序号";

                // 加入有构件类型和检查类型过滤完成后的事件（只能选择了一个构件类型或者检查类型后才去更新树）
                cob_ElementTypeItems.PopBox.DropDownClosed += ElementTypePopBox_DropDownClosed;
                cob_ModelCheckItems.PopBox.DropDownClosed += ModelCheckPopBox_DropDownClosed;

                // 模拟全选
                var tempCheck = new CheckBox { Tag = 0, Content = "全选", IsChecked = true };
                // The selections are emptied first so that the simulated click below starts from
                // nothing and leaves every item selected.
                cob_ElementTypeItems.SelectedValues.Clear();
                cob_ElementTypeItems.SelectedDisplays.Clear();
                cob_ModelCheckItems.SelectedValues.Clear();
                cob_ModelCheckItems.SelectedDisplays.Clear();

                var args = new RoutedEventArgs();

                cob_ElementTypeItems.ckb_CobItem_Click(tempCheck, args);
                cob_ModelCheckItems.ckb_CobItem_Click(tempCheck, args);

                var eventArgs = new EventArgs();

                // The handlers are called directly so that no drop-down has to be opened. The
                // first call fills ElementTypes and builds the table while CheckTypes still holds
                // its old entries. The second call fills CheckTypes and builds the table again, so
                // the final table reflects both new selections.
                ElementTypePopBox_DropDownClosed(cob_ElementTypeItems, eventArgs);
                ModelCheckPopBox_DropDownClosed(cob_ModelCheckItems, eventArgs);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// An index of 0 groups by element type and any other value groups by check type. The last
        /// FilterResult argument chooses the grouping. ErrorInfos becomes the flat list of every
        /// group's results in group order. The left list gets one entry per group, showing ToString
        /// and keeping Name as OriginalName for matching.
        /// </summary>
        private void SetTableData(int index)
        {
            try
            {
                ElementTypeItem tempE1;
                ModelCheckItem tempE2;

                if (index == 0)
                {
                    // 0：按照构件类型显示时，启用左侧构件类型选择表
                    cb_elements.IsChecked = true;
                    // cb_elements is set to true before cb_items is cleared. This way
                    // cb_items_Unchecked_1 finds the other box checked and leaves cb_items
                    // unchecked.
                    cb_items.IsChecked = false;
                    lst_elementTypeName.Visibility = Visibility.Visible;
                    lst_modelCheckName.Visibility = Visibility.Collapsed;
                    ExportReportMainViewModel.IsShowElementType = false;
                    ElementTypeResult = ExportReportMainViewModel.ResultInstance.FilterResult(ElementTypes, CheckTypes, false);

                    #region 设置左下表格的数据源，左上表格的数据源
                    ExportReportMainViewModel.ErrorInfos.Clear();

                    foreach (var element in ElementTypeResult)
                    {
                        foreach (var check in element.Results)
                        {
                            ExportReportMainViewModel.ErrorInfos.Add(check);
                        }
                    }

                    ExportReportMainViewModel.SelectedElementTypeItems.Clear();
                    foreach (var item in ElementTypeResult)
                    {
                        tempE1 = new ElementTypeItem();
                        tempE1.ElementTypeName = item.ToString();
                        tempE1.OriginalName = item.Name;
                        ExportReportMainViewModel.SelectedElementTypeItems.Add(tempE1);
                    }

                    // The first group is selected only when nothing is selected yet, so an
                    // existing choice is kept. The change of selection raises SelectionChanged,
                    // which scrolls the grid.
                    if (lst_elementTypeName.Items.Count > 0 && lst_elementTypeName.SelectedIndex == -1)
                    {
                        lst_elementTypeName.SelectedIndex = 0;
                    }
                    #endregion
                }
                else
                {
                    // 1：按照检查项显示时，启用左侧检查类型选择表
                    cb_elements.IsChecked = false;
                    cb_items.IsChecked = true;
                    lst_elementTypeName.Visibility = Visibility.Collapsed;
                    lst_modelCheckName.Visibility = Visibility.Visible;
                    ExportReportMainViewModel.IsShowElementType = true;
                    CheckTypeResult = ExportReportMainViewModel.ResultInstance.FilterResult(ElementTypes, CheckTypes, true);

                    #region 设置左下表格的数据源，左上表格的数据源
                    ExportReportMainViewModel.ErrorInfos.Clear();

                    foreach (var item in CheckTypeResult)
                    {
                        foreach (var check in item.Results)
                        {
                            ExportReportMainViewModel.ErrorInfos.Add(check);
                        }
                    }

                    ExportReportMainViewModel.SelectedModelCheckItems.Clear();
                    foreach (var item in CheckTypeResult)
                    {
                        tempE2 = new ModelCheckItem();
                        tempE2.ModelCheckName = item.ToString();
                        tempE2.OriginalName = item.Name;
                        ExportReportMainViewModel.SelectedModelCheckItems.Add(tempE2);
                    }

                    if (lst_modelCheckName.Items.Count > 0 && lst_modelCheckName.SelectedIndex == -1)
                    {
                        lst_modelCheckName.SelectedIndex = 0;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 构造构件类型和检查类型后更新构件类型列表和检查类型列表，根据构件类型更新左侧下表
        /// </summary>
        private void ElementTypePopBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                ElementTypes.Clear();
                foreach (var s in cob_ElementTypeItems.SelectedDisplays)
                {
                    ElementTypes.Add(s);
                }
             
                SetTableData(showIndex);
            }
            catch (Exception ex)
            {

            }
        }

        private void ModelCheckPopBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                CheckTypes.Clear();
                foreach (var s in cob_ModelCheckItems.SelectedDisplays)
                {
                    CheckTypes.Add(s);
                }

                SetTableData(showIndex);
            }
            catch (Exception ex)
            {
               
            }
        }

        private void lst_elementTypeName_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // The grid row is found by its index in ErrorInfos, so this depends on dg_error
                // showing ErrorInfos in its original order. The first result whose GLDType equals
                // the group name, ignoring case, is selected. Scrolling to the last row and then
                // to the match brings the match in from below, so it sits near the top of the
                // view.
                var selectedItem = lst_elementTypeName.SelectedItem as ElementTypeItem;
                if (selectedItem != null)
                {
                    var content = selectedItem.OriginalName;
                    for (var i = 0; i < ExportReportMainViewModel.ErrorInfos.Count; i++)
                    {
                        var item = ExportReportMainViewModel.ErrorInfos[i];
                        if (string.Compare(content, item.GLDType, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            dg_error.SelectedIndex = i;
                            dg_error.Focus();
                            dg_error.UpdateLayout();
                            dg_error.ScrollIntoView(dg_error.Items[dg_error.Items.Count - 1]);
                            dg_error.UpdateLayout();
                            dg_error.ScrollIntoView(dg_error.SelectedItem);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void lst_modelCheckName_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // In check-type mode the group name is matched against each result's Content
                // instead of its GLDType, and the scrolling works the same way.
                var selectedItem = lst_modelCheckName.SelectedItem as ModelCheckItem;
                if (selectedItem != null)
                {
                    var content = selectedItem.OriginalName;
                    for (var i = 0; i < ExportReportMainViewModel.ErrorInfos.Count; i++)
                    {
                        var item = ExportReportMainViewModel.ErrorInfos[i];
                        if (string.Compare(content, item.Content, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            dg_error.SelectedIndex = i;
                            dg_error.Focus();
                            dg_error.UpdateLayout();
                            dg_error.ScrollIntoView(dg_error.Items[dg_error.Items.Count - 1]);
                            dg_error.UpdateLayout();
                            dg_error.ScrollIntoView(dg_error.SelectedItem);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 描述    ：右侧数据列表定位按钮事件
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">事件</param>
        private void Button_Locate_Click(object sender, RoutedEventArgs e)
        {
            // A CommandParameter that is not a CheckResult becomes null, and the event is still
            // raised with it.
            var button = sender as Button;
            if (button != null)
            {
                // Both helper fields are set before Raise because Execute reads them only when
                // Revit handles the event.
                Helper.CurrentResult = button.CommandParameter as CheckResult;
                Helper.EventIdentify = ExportReportViewHelper.EventFlag.eLocate;
                Event.Raise();
            }
        }

        /// <summary>
        /// 描述    ：右侧数据列表导出按钮事件
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">事件</param>
        private void Button_ExportToExcel_Click(object sender, RoutedEventArgs e)
        {
            // CurrentResult keeps its last value, since the export case in Execute does not read
            // it.
            Helper.EventIdentify = ExportReportViewHelper.EventFlag.eExportToExcel;
            Event.Raise();
        }

        /// <summary>
        /// 选中按照构件类型显示单选按钮事件
        /// </summary>
        /// <param name="sender">checkbox</param>
        /// <param name="e">事件</param>
        private void cb_elements_Checked_1(object sender, RoutedEventArgs e)
        {
            // showIndex is stored so that later filter changes rebuild the table in the same
            // grouping.
            showIndex = 0;
            SetTableData(showIndex);
        }

        /// <summary>
        /// 选中按照检查项显示单选按钮事件
        /// </summary>
        /// <param name="sender">checkbox</param>
        /// <param name="e">事件</param>
        private void cb_items_Checked_1(object sender, RoutedEventArgs e)
        {
            showIndex = 1;
            SetTableData(showIndex);
        }

        /// <summary>
        /// 如果节点处于关闭状态，关闭子节点后父节点改变图标
        /// </summary>
        /// <param name="sender">treelistview</param>
        /// <param name="e">事件</param>
        private void exportFailureTree_BeforeCollapse_1(object sender, System.Windows.Forms.TreeListViewCancelEventArgs e)
        {
            // An expanded icon (index 1) turns back to collapsed (index 0) only for nodes that
            // have children. Leaf nodes keep their icon.
            if (e.Item.ImageIndex == 1 && e.Item.Items.Count > 0)
            {
                e.Item.ImageIndex = 0;
            }
        }

        /// <summary>
        /// 如果节点处于关闭状态，打开子节点后父节点改变图标
        /// </summary>
        /// <param name="sender">treelistview</param>
        /// <param name="e">事件</param>
        private void exportFailureTree_BeforeExpand_1(object sender, System.Windows.Forms.TreeListViewCancelEventArgs e)
        {
            // Expanding switches a collapsed icon to expanded without checking for children.
            if (e.Item.ImageIndex == 0)
            {
                e.Item.ImageIndex = 1;
            }
        }

        /// <summary>
        /// click，阻止用户单击
        /// </summary>
        /// <param name="sender">事件</param>
        private void cb_elements_Unchecked_1(object sender, RoutedEventArgs e)
        {
            // The two boxes act like radio buttons. If unchecking this one would leave neither box
            // checked, it is checked again and the grouping stays on element type.
            if (!(cb_items.IsChecked ?? false))
            {
                showIndex = 0;
                cb_elements.IsChecked = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// click,阻止用户单击
        /// </summary>
        private void cb_items_Unchecked_1(object sender, RoutedEventArgs e)
        {
            // This mirrors the element box: the last checked box cannot be cleared, and the
            // grouping stays on check type.
            if (!(cb_elements.IsChecked ?? false))
            {
                showIndex = 1;
                cb_items.IsChecked = true;
                e.Handled = true;
            }
        }
        #endregion
    }
}
