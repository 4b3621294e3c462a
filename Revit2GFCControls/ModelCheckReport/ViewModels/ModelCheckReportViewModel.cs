/*
 * A view model for a model-check report window. It builds two data tables from the current check
 * result and holds the error rows shown in a list, along with that list's select-all checkbox
 * state. It also handles locating, refreshing, ignoring and repairing rows in a Revit document.
 * ResultInstance is the shared state: RefreshData swaps it, rebuilds both tables and calls back to
 * the owning window. UpdateResultModel copies the list rows and ignored results into the model
 * held by ResourceManager. Handlers that change the model wrap CheckResultController calls in a
 * Revit Transaction, and several of them switch ApplicationEventResponse off while they run.
 */
using ModelCheck;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Revit2GFCControls.ModelCheckReport.Models;
using Revit2GFCControls.ModelCheckReport.Services;
using Revit2GFCControls.ModelCheckReport.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCCore;
using Revit2GFCModel;
using GLDRevitAPI;

namespace Revit2GFCControls.ModelCheckReport.ViewModels
{
    /// <summary>
    /// 模型检查窗口VM
    /// </summary>
    public class ModelCheckReportViewModel : NotificationObject
    {
        /// <summary>
        ///  构件类型DataTable
        /// </summary>
        private DataTable _elementTypeDT = null;

        public DelegateCommand ClickCommand { get; set; }
        /// <summary>
        /// These three commands are created in the constructor. Each runs the matching private
        /// handler in the checkbox region, which keeps the IsSelected flags of ErrorInfos and
        /// SelectAllState in step.
        /// </summary>
        public DelegateCommand SelectAllCommand { get; set; }
        public DelegateCommand UnSelectAllCommand { get; set; }
        public DelegateCommand SelectItemCommand { get; set; }

        /// <summary>
        /// 构件类型DataTable
        /// </summary>
        public DataTable ElementTypeDT
        {
            // This property raises no change notification. LoadElementTypeDataTable replaces the
            // table, and the owning window learns of new tables through RefreshDataDelegate in
            // RefreshData.
            get { return _elementTypeDT; }
            set { _elementTypeDT = value; }
        }

        /// <summary>
        ///  检查类型DataTable
        /// </summary>
        private DataTable _modelCheckDT = null;

        /// <summary>
        /// 检查类型DataTable
        /// </summary>
        public DataTable ModelCheckDT
        {
            // Like ElementTypeDT, this is replaced without notification and rebuilt from
            // ResultInstance each time LoadElementTypeDataTable runs.
            get { return _modelCheckDT; }
            set { _modelCheckDT = value; }
        }

        /// <summary>
        /// The collection is emptied in place by Clear, so a bound view keeps the same instance.
        /// Assigning a new collection raises PropertyChanged so the view rebinds.
        /// </summary>
        private ObservableCollection<ElementTypeItem> _selectedElementTypeItems = new ObservableCollection<ElementTypeItem>();
        /// <summary>
        /// 构建类型树视图选中项
        /// </summary>
        public ObservableCollection<ElementTypeItem> SelectedElementTypeItems
        {
            get
            {
                return _selectedElementTypeItems;
            }
            set
            {
                _selectedElementTypeItems = value;
                RaisePropertyChanged("SelectedElementTypeItems");
            }
        }

        private ObservableCollection<ModelCheckItem> _selectedModelCheckItems = new ObservableCollection<ModelCheckItem>();
        /// <summary>
        /// 模型检查树视图选中项
        /// </summary>
        public ObservableCollection<ModelCheckItem> SelectedModelCheckItems
        {
            get
            {
                return _selectedModelCheckItems;
            }
            set
            {
                this._selectedModelCheckItems = value;
                this.RaisePropertyChanged("SelectedModelCheckItems");
            }
        }

        /// <summary>
        /// The batch handlers walk these rows by index, checking IsSelected, and UpdateResultModel
        /// copies them into the shared model's Total. Clear empties this same instance rather than
        /// replacing it.
        /// </summary>
        private ObservableCollection<CheckResult> _errorInfos = new ObservableCollection<CheckResult>();
        /// <summary>
        /// 构建错误类型构件列表
        /// </summary>
        public ObservableCollection<CheckResult> ErrorInfos
        {
            get
            {
                return _errorInfos;
            }
            set
            {
                this._errorInfos = value;
                this.RaisePropertyChanged("ErrorInfos");
            }
        }

        /// <summary>
        /// This has three states. eSelected means every row is ticked, eUnSelected means the user
        /// cleared all rows, and eMultiSelected means a partial selection reached through
        /// SelectItemCommandExecute.
        /// </summary>
        private CheckBoxState _selectAllState = CheckBoxState.eUnSelected;
        /// <summary>
        ///  构件错误列表全选复选框状态
        /// </summary>
        public CheckBoxState SelectAllState
        {
            get
            {
                return _selectAllState;
            }
            set
            {
                this._selectAllState = value;
                this.RaisePropertyChanged("SelectAllState");
            }
        }

        private bool _isShowElementType = false;

        /// <summary>
        /// 模型tab切换
        /// </summary>
        public bool IsShowElementType
        {
            get
            {
                return _isShowElementType;
            }
            set
            {
                this._isShowElementType = value;
                this.RaisePropertyChanged("IsShowElementType");
            }
        }

        /// <summary>
        /// Bindable remark text for the by-reason view. The setter raises PropertyChanged so the
        /// view refreshes.
        /// </summary>
        private string _memoByReason = "";
        /// <summary>
        /// 按种类备注
        /// </summary>
        public string MemoByReason
        {
            get
            {
                return _memoByReason;
            }
            set
            {
                this._memoByReason = value;
                this.RaisePropertyChanged("MemoByReason");
            }
        }

        private string _memoByElement = "";
        /// <summary>
        /// 按构件备注
        /// </summary>
        public string MemoByElement
        {
            get
            {
                return _memoByElement;
            }
            set
            {
                this._memoByElement = value;
                this.RaisePropertyChanged("MemoByElement");
            }
        }

        /// <summary>
        /// 检查结果
        /// </summary>
        public CheckResultModel ResultInstance { get; set; }

        /// <summary>
        /// Set from the constructor argument and invoked with this view model at the end of
        /// RefreshData, so the window can rebind after the tables are rebuilt.
        /// </summary>
        public Globals.UpdateDelegate RefreshDataDelegate { get; set; }


        #region 事件处理函数
        /// <summary>
        /// 构造器
        /// </summary>
        public ModelCheckReportViewModel(Globals.UpdateDelegate delegateParam)
        {
            // ResultInstance must exist before LoadElementTypeDataTable runs, because both tables
            // are built from it. The window therefore starts with tables made from an empty
            // result.
            ResultInstance = new CheckResultModel();
            LoadElementTypeDataTable();
            //指向主窗口刷新函数
            RefreshDataDelegate = delegateParam;

            SelectAllCommand = new DelegateCommand(SelectAllCommandExecute);
            UnSelectAllCommand = new DelegateCommand(UnSelectAllCommandExecute);
            SelectItemCommand = new DelegateCommand(SelectItemCommandExecute);
        }


        /// <summary>
        /// This copies the view's state into the model returned by ResourceManager.MCModel(). Each
        /// list is cleared before AddRange, so repeated calls replace the contents instead of
        /// appending duplicates. GraphicTable is assigned by reference from ResultInstance.
        /// </summary>
        public void UpdateResultModel()
        {
            ResourceManager.MCModel().Total.Clear();
            ResourceManager.MCModel().Total.AddRange(ErrorInfos);
            ResourceManager.MCModel().IgnoreResults.Clear();
            ResourceManager.MCModel().IgnoreResults.AddRange(ResultInstance.IgnoreResults);
            ResourceManager.MCModel().GraphicTable = ResultInstance.GraphicTable;
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="resultInstance"></param>
        public void RefreshData(CheckResultModel resultInstance)
        {
            // The order matters here: the new result is stored first, the tables are rebuilt from
            // it, and only then is the window called back. Calling back earlier would let the
            // window read tables built from the previous result.
            ResultInstance = resultInstance;

            LoadElementTypeDataTable();

            RefreshDataDelegate(this);
        }

        /// <summary>
        /// 加载构件信息DataTable
        /// </summary>
        private void LoadElementTypeDataTable()
        {
            // Both tables come from the same result, and only the second argument differs: 0 fills
            // ElementTypeDT and 1 fills ModelCheckDT.
            ElementTypeDT = DataService.CreateDataSource(ResultInstance, 0);
            ModelCheckDT = DataService.CreateDataSource(ResultInstance, 1);
        }
        #endregion
        #region 右键菜单实现函数

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="currentResult"></param>
        /// <param name="uiDoc"></param>
        public void LocateErrorModelCommandExecute(CheckResult currentResult, UIDocument uiDoc)
        {
            // Event response is off for the whole method. It is restored at the end on every path,
            // because the catch below absorbs exceptions from the locate work.
            ApplicationEventResponse.GetInstance().Enable = false;
            // This stays false when uiDoc or currentResult is null or when locating throws, which
            // leads to the failure dialog. A row whose CanLocation is false counts as success
            // without touching the view.
            bool sucess = false;
            if (uiDoc != null)
            {
                Transaction ts = null;
                try
                {
                    if (currentResult != null)
                    {
                        if (currentResult.CanLocation)
                        {
                            // For the GQI product type, the row's related element ids plus its own
                            // element id are shown and selected inside a transaction. Any other
                            // product type defers to CheckResultController.Location, whose return
                            // value becomes the success flag.
                            if (RevitModel.Current().ProductType.CompareTo("GQI") == 0)
                            {
                                List<ElementId> ids = new List<ElementId>();
                                ids.AddRange(currentResult.RelationIDs());
                                ids.Add(currentResult.CurElementId());
                                if (ids.Count > 0)
                                {
                                    ts = new Transaction(uiDoc.Document);
                                    ts.Start("ShowElements");
                                    uiDoc.ShowElements(ids);
                                    //支持Revit2014多选定位
                                    List<Element> Elements = new List<Element>();
                                    // Each id is resolved to an Element because
                                    // MultiVersionFunctions.SelectElements takes elements rather
                                    // than ids.
                                    foreach (ElementId i in ids)
                                    {
                                        Elements.Add(uiDoc.Document.GetElement(i));
                                    }

                                    MultiVersionFunctions.SelectElements(uiDoc, Elements);

                                    ts.Commit();

                                    sucess = true;
                                }
                            }
                            else
                            {
                                sucess = CheckResultController.Location(uiDoc, ResultInstance, currentResult);
                            }
                        }
                        else
                        {
                            sucess = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // The rollback is guarded by the Started status, so a failure before or during
                    // Start does not try to roll back a transaction that never began.
                    if (ts != null && ts.GetStatus() == TransactionStatus.Started)
                        ts.RollBack();
                }
            }
            if (!sucess)
            {
                TaskDialog.Show("提示", "定位失败!");
            }
            ApplicationEventResponse.GetInstance().Enable = true;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="currentResult"></param>
        /// <param name="uiDoc"></param>
        public void RefreshErrorModelCommandExecute(CheckResult currentResult, UIDocument uiDoc)
        {
            // Null rows and rows already perfect return before event response is switched off, so
            // those early exits have nothing to restore.
            if (currentResult == null || currentResult.Perfect)
            {
                return;
            }

            ApplicationEventResponse.GetInstance().Enable = false;

            if (uiDoc != null)
            {
                Transaction ts = new Transaction(uiDoc.Document, "RefreshErrorModel");
                try
                {
                    ts.Start();
                    // Update rechecks the row against ResultInstance. If the row now passes, it is
                    // marked with the auto-correct refresh icon and foreground 1, the same marking
                    // the batch refresh uses.
                    CheckResultController.Update(ResultInstance, currentResult);
                    if (currentResult.Perfect)
                    {
                        currentResult.RefreshState = ImageSourceCategory.eAutoCorrect;
                        currentResult.ForegroundColor = 1;
                    }
                }
                catch (Exception)
                {
                    // After a rollback the status is no longer Started, so the finally block skips
                    // Commit. On success the status is still Started and the work is committed.
                    if (ts.HasStarted())
                        ts.RollBack();
                }
                finally
                {
                    if (ts.GetStatus() == TransactionStatus.Started)
                        ts.Commit();
                }

            }
            ApplicationEventResponse.GetInstance().Enable = true;
        }
        /// <summary>
        ///  忽略
        /// </summary>
        /// <param name="currentResult"></param>
        /// <param name="uiDoc"></param>
        public void IgnoreErrorModelCommandExecute(CheckResult currentResult, UIDocument uiDoc)
        {
            if (currentResult == null || currentResult.Perfect)
            {
                return;
            }

            ApplicationEventResponse.GetInstance().Enable = false;
            try
            {
                if (currentResult != null)
                {
                    // This toggles the ignore flag. The first press marks the row ignored with
                    // foreground 1 and adds it to IgnoreResults only if no equal entry exists. It
                    // then runs CheckResultController.Resume in its own transaction; a failure
                    // there rolls back, but the row stays marked ignored.
                    if (!currentResult.Ignore)
                    {
                        currentResult.IgnoreState = ImageSourceCategory.eIgnore;
                        currentResult.ForegroundColor = 1;
                        currentResult.Ignore = true;
                        int index = ResultInstance.IgnoreResults.FindIndex(e => e.Equals(currentResult));
                        if (index < 0)
                        {
                            ResultInstance.IgnoreResults.Add(currentResult);
                        }
                        Transaction ts = new Transaction(uiDoc.Document, "Ignore");
                        try
                        {
                            ts.Start();
                            CheckResultController.Resume(ResultInstance, currentResult);
                            ts.Commit();
                        }
                        catch
                        {
                            ts.RollBack();
                        }
                    }
                    else
                    {
                        // The second press undoes the ignore. Foreground 0 is restored only for
                        // rows that still fail, so a perfect row keeps 1. The first equal entry is
                        // removed from IgnoreResults, and no transaction is opened on this path.
                        currentResult.IgnoreState = ImageSourceCategory.ePostIgnore;
                        if (!currentResult.Perfect)
                        {
                            currentResult.ForegroundColor = 0;
                        }
                        currentResult.Ignore = false;
                        int index = ResultInstance.IgnoreResults.FindIndex(e => e.Equals(currentResult));
                        if (index > -1)
                        {
                            ResultInstance.IgnoreResults.RemoveAt(index);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached on every path after the early return, because the empty catch above absorbs
            // failures.
            ApplicationEventResponse.GetInstance().Enable = true;
        }

        /// <summary>
        /// 自动修正
        /// </summary>
        /// <param name="currentResult"></param>
        /// <param name="uiDoc"></param>
        public void AutoCorrectModelCommandExecute(CheckResult currentResult, UIDocument uiDoc)
        {
            UserTrackingAction.GetInstance().SendTrackingInfo(uiDoc.Document, "20816", "", "");

            // Null or already perfect rows need no repair, so the method returns before opening a
            // transaction.
            if (currentResult == null || currentResult.Perfect)
            {
                return;
            }

            if (uiDoc != null)
            {
                Transaction ts = new Transaction(uiDoc.Document, "AutoCorrectModel");
                try
                {
                    ts.Start();
                    if (currentResult != null)
                    {
                        // Repair sets currentResult.State, which decides below whether the row is
                        // rechecked.
                        CheckResultController.Repair(ResultInstance, currentResult);
                        // The result is rechecked only when Repair reports OK. Other
                        // repair states leave the row as it is.
                        if (currentResult.State == RepairState.OK)
                        {
                            currentResult.AutoCorrectState = ImageSourceCategory.ePostAutoCorrect;
                            CheckResultController.Update(ResultInstance, currentResult);
                            if (currentResult.Perfect)
                            {
                                currentResult.RefreshState = ImageSourceCategory.eAutoCorrect;
                                currentResult.ForegroundColor = 1;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    if (ts.HasStarted())
                        ts.RollBack();
                }
                finally
                {
                    // This uses the same commit-or-rollback pattern as the single refresh: commit
                    // only while the transaction is still Started.
                    if (ts.GetStatus() == TransactionStatus.Started)
                        ts.Commit();
                }

            }
        }
        #endregion
        #region 工具栏实现函数
        /// <summary>
        /// 批量刷新
        /// </summary>
        /// <param name="uiDoc"></param>
        public void BatchRefreshCommandExecute(UIDocument uiDoc)
        {
            // All selected rows share one transaction. Each row's failure is caught inside the
            // loop, so one bad row does not undo the others. Only an exception escaping the loop
            // rolls back the whole batch.
            ApplicationEventResponse.GetInstance().Enable = false;

            List<int> failedCorrect = new List<int>();
            if (uiDoc != null)
            {
                Transaction ts = new Transaction(uiDoc.Document, "BatchRefresh");
                try
                {
                    ts.Start();
                    //很奇怪bool值不停变得有不为false的可能（可能跟数据类型的造型有关)~所以还是用false初始化吧================
                    for (int i = 0; i < ErrorInfos.Count; i++)
                    {
                        var sucess = false;
                        var currentResult = this.ErrorInfos[i];
                        // Null or unselected rows leave sucess false and so are recorded in
                        // failedCorrect as well.
                        if (currentResult != null && currentResult.IsSelected)
                        {
                            // A row that already passes counts as success, and continue skips both
                            // the recheck and the failure record.
                            if (currentResult.Perfect)
                            {
                                sucess = true;
                                continue;
                            }
                            try
                            {
                                // Update's return value is the row's success flag, independent of
                                // whether the row became perfect.
                                sucess = CheckResultController.Update(ResultInstance, currentResult);
                                if (currentResult.Perfect)
                                {
                                    currentResult.RefreshState = ImageSourceCategory.eAutoCorrect;
                                    currentResult.ForegroundColor = 1;
                                }
                            }
                            catch (Exception)
                            {
                                sucess = false;
                            }
                        }
                        if (!sucess)
                        {
                            // The record holds 1-based row positions. For example, a failure at
                            // index 2 records 3.
                            failedCorrect.Add(i + 1);
                        }
                    }
                }
                catch (Exception)
                {
                    if (ts.HasStarted())
                        ts.RollBack();
                }
                finally
                {
                    if (ts.GetStatus() == TransactionStatus.Started)
                        ts.Commit();
                }
            }
            ApplicationEventResponse.GetInstance().Enable = true;
        }

        /// <summary>
        /// 批量修正
        /// </summary>
        /// <param name="uiDoc"></param>
        public void BatchCorrectCommandExecute(UIDocument uiDoc)
        {
            // This works like BatchRefreshCommandExecute but calls Repair. It does not switch
            // ApplicationEventResponse off.
            List<int> failedCorrect = new List<int>();
            if (uiDoc != null)
            {
                Transaction ts = new Transaction(uiDoc.Document, "BatchCorrect");
                try
                {
                    ts.Start();
                    //很奇怪bool值不停变得有不为false的可能（可能跟数据类型的造型有关)~所以还是用false初始化吧================
                    for (int i = 0; i < ErrorInfos.Count; i++)
                    {
                        var sucess = false;
                        var currentResult = this.ErrorInfos[i];
                        if (currentResult != null && currentResult.IsSelected)
                        {
                            if (currentResult.Perfect)
                            {
                                sucess = true;
                                continue;
                            }
                            try
                            {
                                // Success comes from Repair's return value. The recheck below runs
                                // only when State is OK, so a row can count as success without
                                // being rechecked.
                                sucess = CheckResultController.Repair(ResultInstance, currentResult);
                                if (currentResult.State == RepairState.OK)
                                {
                                    currentResult.AutoCorrectState = ImageSourceCategory.ePostAutoCorrect;
                                    CheckResultController.Update(ResultInstance, currentResult);
                                    if (currentResult.Perfect)
                                    {
                                        currentResult.RefreshState = ImageSourceCategory.eAutoCorrect;
                                        currentResult.ForegroundColor = 1;
                                    }
                                }

                            }
                            catch (Exception)
                            {
                                sucess = false;
                            }
                        }
                        if (!sucess)
                        {
                            // Positions are 1-based here too, so the first row records 1.
                            failedCorrect.Add(i + 1);
                        }
                    }
                }
                catch (Exception)
                {
                    if (ts.HasStarted())
                        ts.RollBack();
                }
                finally
                {
                    if (ts.GetStatus() == TransactionStatus.Started)
                        ts.Commit();
                }

            }
        }

        /// <summary>
        /// 导出Excel文件
        /// </summary>
        /// <param name="type">0:按种类 1  2  3 </param>
        public void ExportToExcelCommandExecute(int type, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // When the result has no entries, a message is shown and the method returns before
                // the save dialog opens.
                if (ResultInstance.Total.Count == 0)//检查结果为空
                {
                    System.Windows.MessageBox.Show("没有需要导出的检查报告");
                    return;
                }
                // A Windows Forms save dialog offers .xls files, with the file name defaulting to
                // the Revit document's name.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Execl files (*.xls)|*.xls";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.FileName = RevitController.GetDocName(doc);
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // ExportExcel's boolean return picks the success or failure message. The type
                    // argument is passed through unchanged to choose the report layout.
                    System.Windows.MessageBox.Show(ExportExcelUtil.ExportExcel(saveFileDialog.FileName, this.ResultInstance, type) ? "导出成功！" : "导出失败！");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Re-runs the model check through the ModelCheckExecutor singleton for the given
        /// application.
        /// </summary>
        public void ReModelCheckCommandExecute(UIApplication uiApp)
        {
            ModelCheck.ModelCheckExecutor.GetInstance().ReExecute(uiApp);
        }
        #endregion
        #region 错误构件列表全选复选框

        /// <summary>
        /// 单击复选框
        /// </summary>
        private void ClickCommandExecute()
        {
            // This toggles between all selected and none selected. eMultiSelected falls to the
            // default branch and changes nothing.
            switch (this.SelectAllState)
            {
                case CheckBoxState.eSelected:
                    this.SelectAllState = CheckBoxState.eUnSelected;
                    this.UnSelectAllCommandExecute();
                    break;
                case CheckBoxState.eUnSelected:
                    this.SelectAllState = CheckBoxState.eSelected;
                    this.SelectAllCommandExecute();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 选择全选框
        /// </summary>
        private void SelectAllCommandExecute()
        {
            // Every row is ticked and the state becomes eSelected, whatever the previous state
            // was.
            foreach (var item in ErrorInfos)
            {
                item.IsSelected = true;
            }
            this.SelectAllState = CheckBoxState.eSelected;
        }
        /// <summary>
        /// 反选全选框
        /// </summary>
        private void UnSelectAllCommandExecute()
        {
            // While the state is eMultiSelected, this does nothing, so a partial selection
            // survives. From eSelected or eUnSelected, every row is cleared and the state becomes
            // eUnSelected.
            if (SelectAllState != CheckBoxState.eMultiSelected)
            {
                foreach (var item in ErrorInfos)
                {
                    item.IsSelected = false;
                }
                this.SelectAllState = CheckBoxState.eUnSelected;
            }
        }
        /// <summary>
        /// 选择某项复选框
        /// </summary>
        private void SelectItemCommandExecute()
        {
            // The state is eSelected only when the selected count equals the row count. For
            // example, 5 of 5 selected gives eSelected, while 2 of 5 or 0 of 5 gives
            // eMultiSelected. An empty list gives 0 == 0 and so eSelected.
            int selectCount = ErrorInfos.Count(i => i.IsSelected);
            if (selectCount == ErrorInfos.Count)
            {
                this.SelectAllState = CheckBoxState.eSelected;
            }
            else
            {
                this.SelectAllState = CheckBoxState.eMultiSelected;
            }
        }

        #endregion

        #region 清除数据集
        /// <summary>
        /// Empties the three bound collections in place. It leaves ResultInstance, both data tables
        /// and SelectAllState unchanged.
        /// </summary>
        public void Clear()
        {
            ErrorInfos.Clear();
            SelectedElementTypeItems.Clear();
            SelectedModelCheckItems.Clear();
        }
        #endregion
    }
}
