/*
 * Lets the user pick Revit levels and turns them into the floor list and per-floor component
 * settings. Load runs InitialFrm, which builds the settings columns, loads the level image and
 * then calls initUI, which fills the type combo and calls loadData. loadData filters and sorts the
 * levels, draws the level strip (checkbox, image and label per level) and fills floorGridView from
 * FloorModel's GFloors. Level checkboxes, select-all/none and the type combo all go back through
 * UpdateCurSelectState, BuildGFloor and loadFloorData, and most steps read or write state on the
 * shared FloorModel.Current() instance. curLevels and m_labelList are parallel by index, and
 * m_nCurGFloorLevelID names the floor that the floorSetting edits and copies refer to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Microsoft.Win32;
using System.Linq;
using Revit2GFCControls.NavigationPage.Floor;

#region 警告
// ReSharper disable PossibleNullReferenceException

#endregion

namespace Revit2GFCControls.NavigationPage
{
    public partial class Step1 : UserControl
    {
        #region 常量

        /// <summary>
        /// Combo item texts. loadData compares them with cboElevType.Text, and initUI compares them
        /// with the stored floor type, so all three must match exactly.
        /// </summary>
        private const string StructureLevel = "结构标高";
        private const string BuildLevel = "建筑标高";
        private const string AllLevel = "全部标高";

        #endregion

        #region 成员

        private string m_stepName = "楼层转换";
        /// <summary>
        /// Levels currently drawn, highest elevation first once loadData has run; index i here
        /// matches m_labelList[i].
        /// </summary>
        private List<RFloor> curLevels = new List<RFloor>();
        
        /// <summary>
        /// InitialFrm appends the file name directly to this path, so the path must already end
        /// with a separator.
        /// </summary>
        private string m_strImagePath = Global.Current().ImgPath;
        /// <summary>
        /// Loaded once in InitialFrm and cloned for every level row; its width also sets the
        /// checkbox indent and the label's left edge.
        /// </summary>
        private Image levelImg;
        /// <summary>
        /// Pixels per whole unit of elevation difference between adjacent levels in the strip; it
        /// also sets the first row's offset (3 × 15 = 45 px for the checkbox, 4 × 15 = 60 px for
        /// the label).
        /// </summary>
        private int m_nFix = 15;
        /// <summary>
        /// Both heights advance the layout cursor after each checkbox and image, in loadLevelData
        /// and refreshText alike.
        /// </summary>
        private int m_nCheckBoxHigh = 14;
        private int m_nImgHigh = 15;

        /// <summary>
        /// Filled in loadLevelData in the same order as curLevels and read back by index in
        /// refreshText.
        /// </summary>
        private List<Label> m_labelList = new List<Label>();
        /// <summary>
        /// RevitId of the floor whose settings are shown in floorSetting; it stays -1 until
        /// reLoadFloorSetting first runs.
        /// </summary>
        private int m_nCurGFloorLevelID = -1;
        //Step1高度
        private int m_nStep1Height;
        //当前选中的首层
        private GFloor _curSelFirstFloor;
        //记录修改前厚度
        private int m_nPreThickness;
        //滚动条位置(用于从其他页面返回时保持滚动条位置不变)
        private int _lastScrollPosition = -1;
        #endregion

        #region 初始化

        /// <summary>
        /// Only builds the designer controls and hooks Load; no model data is read until Load
        /// fires.
        /// </summary>
        public Step1()
        {
            InitializeComponent();
            InitialData();
        }

        void InitialData()
        {
            // Data loading is deferred to the Load event.
            this.Load += new EventHandler(Step1_Load);
        }

        /// <summary>
        /// Order matters here. The settings columns must exist before initUI, which can reach
        /// reLoadFloorSetting through loadFloorData, and levelImg must be loaded before initUI
        /// because loadLevelData reads its width.
        /// </summary>
        void InitialFrm()
        {
            //加载楼层设置
            this.initFloorSettingGridView();
            //world下的numberpic找不到,需要手动加载images
            levelImg = System.Drawing.Image.FromFile(m_strImagePath + "levelImg.png");
            this.initUI();
            //标高UI
            this.SizeChanged += new EventHandler(Step1_SizeChanged);
            // Baseline for the height change that Step1_SizeChanged applies to levelPanel.
            m_nStep1Height = this.Size.Height;
            //楼层指定为缺省
            FloorModel.Current().CurFloorType = this.cboElevType.Text;
            floorGridView.Scroll += new ScrollEventHandler(FloorGrid_Scroll);
        }

        /// <summary>
        /// Also called directly from DoShow and FirstFloorValidation to reload everything.
        /// </summary>
        public void  Step1_Load(object sender, EventArgs e)
        {
            InitialFrm();
        }

        private void FloorGrid_Scroll(object sender, ScrollEventArgs e)
        {
            // Saved so loadFloorData can restore the top visible row after it clears and refills
            // the grid.
            _lastScrollPosition = this.floorGridView.FirstDisplayedScrollingRowIndex;
        }

        #endregion

        #region 界面数据初始化

        /// <summary>
        /// Fills the combo, builds RFloors from the document's links, removes combo types with no
        /// matching levels and loads data for the default item. It then reselects the stored floor
        /// type if it is still offered.
        /// </summary>
        private void initUI()
        {
            this.cboElevType.Items.Clear();
            this.cboElevType.Items.AddRange(new object[] { StructureLevel, BuildLevel, AllLevel });
            // loadElevType needs the full level list built here to know which types exist.
            FloorModel.Current().BuildRFloor(RevitController.GetDocLinkIds());
            loadElevType(FloorModel.Current().RFloors);
            loadData();
            FloorModel.Current().CurFloorType = RevitModel.Current().DocStorager.GetFloorType();

            for (int i = 0; i < this.cboElevType.Items.Count; ++i)
            {
                if (this.cboElevType.Items[i].ToString().CompareTo(FloorModel.Current().CurFloorType) == 0)
                {
                    // Setting SelectedIndex fires cboElevType_SelectedIndexChanged, but
                    // CurFloorType already equals this text, so that handler returns early;
                    // loadData is therefore called explicitly.
                    this.cboElevType.SelectedIndex = i;
                    loadData();
                    return;
                }
            }
        }

        /// <summary>
        /// Builds floorSetting's columns from the configured ColumInfos, one column per entry, with
        /// the column class chosen by ColumnHelper from the type name. If no entries are
        /// configured, the settings area is hidden.
        /// </summary>
        private void initFloorSettingGridView()
        {
            this.floorSetting.Columns.Clear();
            if (FloorModel.Current().ColumInfos.Count > 0)
            {
                foreach (ColumnInfo columnInfo in FloorModel.Current().ColumInfos)
                {
                    DataGridViewCellStyle style = new DataGridViewCellStyle();
                    DataGridViewColumn column = ColumnHelper.CreateColumn(columnInfo.ColumnType);


                    // The stored integers are cast straight to WinForms enums; the cast does not
                    // reject values outside an enum's range.
                    style.Alignment = (DataGridViewContentAlignment)columnInfo.Alignment;

                    column.Visible = columnInfo.Visible;
                    column.AutoSizeMode = (DataGridViewAutoSizeColumnMode)columnInfo.AutoSizeMode;
                    column.DefaultCellStyle = style;
                    column.HeaderText = columnInfo.HeaderText;
                    column.MinimumWidth = columnInfo.MinimumWidth;
                    column.Width = columnInfo.Width;
                    // The handlers below find cells by name ("ProLayerThickne", "TypeId", "Sfrc"),
                    // so the configuration must use those exact names for those columns.
                    column.Name = columnInfo.Name;
                    column.ReadOnly = columnInfo.ReadOnly;
                    column.SortMode = (DataGridViewColumnSortMode)columnInfo.SortMode;


                    this.floorSetting.Columns.Add(column);
                }
            }
            else
                hideFloorSetting();
        }

        /// <summary>
        /// The grid reuses its editing ComboBox between cells, so each handler is removed before it
        /// is added, which keeps a single subscription however often editing starts.
        /// </summary>
        private void floorSetting_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            {
                if (this.floorSetting.CurrentCell.GetType().Name == "DataGridViewComboBoxCell") //当前控件为下拉选式控件
                {
                    ((ComboBox)e.Control).SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
                    ((ComboBox)e.Control).SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
                    ((ComboBox)e.Control).DropDown -= new EventHandler(ComboBox_DropDown);
                    ((ComboBox)e.Control).DropDown += new EventHandler(ComboBox_DropDown);
                }
            }
        }

        /// <summary>
        /// Records the thickness before editing so CellEndEdit can restore it on bad input; text
        /// that does not parse leaves 0.
        /// </summary>
        private void floorSetting_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            int nColum = this.floorSetting.CurrentCell.ColumnIndex;
            string strColumName = this.floorSetting.Columns[nColum].Name;
            //厚度则获取
            if (0 == strColumName.CompareTo("ProLayerThickne"))
            {
                DataGridViewCell cell = this.floorSetting.CurrentRow.Cells["ProLayerThickne"];
                int.TryParse(Convert.ToString(cell.Value), out m_nPreThickness);
            }
        }

        /// <summary>
        /// Validates thickness edits, then copies every cell of the edited row into the
        /// ElementSetNode for the current floor and that row's type id. The model is updated only
        /// if at least one value changed.
        /// </summary>
        private void floorSetting_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //修改成功
            int nColum = this.floorSetting.CurrentCell.ColumnIndex;
            string strColumName = this.floorSetting.Columns[nColum].Name;
            if (strColumName.CompareTo("ProLayerThickne") == 0)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20305", "", "");
                DataGridViewCell cell = this.floorSetting.CurrentRow.Cells["ProLayerThickne"];
                int minValue = 0;
                // Examples: "abc" fails to parse, "-5" is below 0 and "1200" is above 1000, so
                // each is rejected and the old value restored; "250" is accepted.
                if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString())
                    || !int.TryParse(cell.Value.ToString(), out minValue)
                    || minValue < 0 || minValue > 1000)
                {
                    MessageBox.Show("请输入0-1000之间的整数!");
                    cell.Value = m_nPreThickness;
                    return;
                }
                // Marks the thickness as entered by hand, which makes
                // ComboBox_SelectedIndexChanged stop recalculating it from the concrete grade.
                cell.Tag = true;
            }
            DataGridViewRow row = this.floorSetting.CurrentRow;
            DataGridViewCell typeIdCell = row.Cells["TypeId"];
            if (typeIdCell != null && typeIdCell.Value != null)
            {
                string strtypeId = typeIdCell.Value.ToString();
                ElementSetNode elementSetNode = FloorModel.Current().GetFloorSettingInfo(this.m_nCurGFloorLevelID, strtypeId);
                bool isChanged = false;
                for (int i = 0; i < this.floorSetting.Columns.Count; i++)
                {
                    DataGridViewColumn column = this.floorSetting.Columns[i];
                    string strColumnName = column.Name;
                    string strColumnValue = "";
                    if (row.Cells[strColumnName].Value != null)
                    {
                        strColumnValue = row.Cells[strColumnName].Value.ToString();
                    }
                    if (0 == strColumnName.CompareTo("Sfrc"))
                    {
                        // Every "C" is removed, so the combo's "C30" is stored as "30".
                        strColumnValue = strColumnValue.Replace("C", "");
                    }
                    Object kValue = elementSetNode.GetProperty(strColumnName);
                    // Object.Equals compares the stored object with a string, so a stored value of
                    // another type counts as changed even when its text matches.
                    if (!Object.Equals(kValue, strColumnValue))
                    {
                        isChanged = true;
                        elementSetNode.UpdateProperty(strColumnName, strColumnValue);
                    }
                }
                if (isChanged)
                {
                    FloorModel.Current().UpdateGFloorSettingInfo(this.m_nCurGFloorLevelID, elementSetNode);
                } 
            }
        }

        //修改构件厚度尺寸
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the concrete grade changes, asks TestThickne for the thickness that goes with
            // this row's type id and the new grade, unless the thickness was entered by hand.
            int nColum = this.floorSetting.CurrentCell.ColumnIndex;
            string strColumName = this.floorSetting.Columns[nColum].Name;
            if (strColumName.CompareTo("Sfrc") == 0)
            {
                ComboBox comboBox = sender as ComboBox;
                string _selVal = comboBox.Text;
                _selVal = _selVal.Replace("C", "");
                DataGridViewCell cell = this.floorSetting.CurrentRow.Cells["ProLayerThickne"];
                DataGridViewCell typeIdCell = this.floorSetting.CurrentRow.Cells["TypeId"];
                object kTag = cell.Tag;
                if (kTag != null && Convert.ToBoolean(kTag))//如果是手动输入厚度，则不进行厚度校验
                {
                    return;
                }
                if (cell != null && typeIdCell != null)
                {
                    string strTypeID = typeIdCell.Value.ToString();
                    // After the "C" is removed the text must be digits, for example "C35" becomes
                    // 35.
                    int nSfrc = Convert.ToInt32(_selVal);
                    int _retThickness = FloorModel.Current().TestThickne(strTypeID, nSfrc);
                    // A result of -1 leaves the thickness cell as it was.
                    if (_retThickness != -1)
                    {
                        cell.Value = _retThickness;
                    }
                }
            }
        }

        private void ComboBox_DropDown(object sender, EventArgs e)
        {
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20304", "", "");
        }

        private void hideFloorSetting()
        {
            // Hides the whole settings area and enlarges the floor panel and grid to 565 × 418 to
            // take the freed space.
            this.panel1.Visible = false;
            this.CopyToOtherFloor.Visible = false;
            this.floorSetting.Visible = false;
            this.AsDefalutSetting.Visible = false;
            this.floorPanel.Size = new Size(565, 418);
            this.floorGridView.Size = new Size(565, 418);
        }

        #endregion

        #region 操作事件响应

        /// <summary>
        /// 复制到其他楼层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyToOtherFloor_Click(object sender, EventArgs e)
        {
            // Offers every floor except the current row as a target. If the user confirms, it
            // rebuilds one ElementSetNode per settings row from the grid's values and passes them,
            // with the chosen floor ids, to CopyGFloorSetInfoToAllGFloor.
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20306", "", "");
            List<FloorChooseInfo> vFloorChooseInfo = new List<FloorChooseInfo>();
            for (int i = 0; i < floorGridView.Rows.Count;i++)
            {
                DataGridViewRow row = floorGridView.Rows[i];
                if (row == floorGridView.CurrentRow)
                {
                    continue;
                }
                string strFloorName = row.Cells[this.floorName.Name].Value.ToString();
                int nLivelID = Convert.ToInt32(row.Cells[this.LiveID.Name].Value);
                FloorChooseInfo chooseInfo = new FloorChooseInfo();
                chooseInfo.FloorLevelId = nLivelID;
                chooseInfo.FloorName = strFloorName;
                vFloorChooseInfo.Add(chooseInfo);
            }

            // The dialog works on the same FloorChooseInfo objects, and the loop below reads their
            // bChoosed flags.
            GFloorSelect frmGFloorSelect = new GFloorSelect(ref vFloorChooseInfo);
            if (frmGFloorSelect.ShowDialog() == DialogResult.OK)
            {
                List<ElementSetNode> vElementSetInfo = new List<ElementSetNode>();
                List<int> vGFloorID = new List<int>();
                foreach (FloorChooseInfo floorChooseInfo in vFloorChooseInfo)
                {
                    if (floorChooseInfo.bChoosed)
                    {
                        vGFloorID.Add(floorChooseInfo.FloorLevelId);
                    }
                }
                for (int i = 0; i < this.floorSetting.Rows.Count; i++)
                {
                    DataGridViewRow row = this.floorSetting.Rows[i];
                    DataGridViewCell typeIdCell = row.Cells["TypeId"];
                    if (typeIdCell != null && typeIdCell.Value != null)
                    {
                        string strTypeId = typeIdCell.Value.ToString();
                        // The node for this floor and type is refreshed from the grid values
                        // before it is added to the copy list, with Sfrc values losing the "C"
                        // prefix.
                        ElementSetNode elementSetNode = FloorModel.Current().GetFloorSettingInfo(this.m_nCurGFloorLevelID, strTypeId);
                        for (int j = 0; j < this.floorSetting.Columns.Count; j++)
                        {
                            DataGridViewColumn column = this.floorSetting.Columns[j];
                            string strColumnName = column.Name;
                            string strColumnValue = row.Cells[strColumnName].Value.ToString();
                            if (0 == strColumnName.CompareTo("Sfrc"))
                            {
                                strColumnValue = strColumnValue.Replace("C", "");
                            }
                            elementSetNode.UpdateProperty(strColumnName, strColumnValue);
                        }
                        vElementSetInfo.Add(elementSetNode);
                    }
                }
                FloorModel.Current().CopyGFloorSetInfoToAllGFloor(vGFloorID, vElementSetInfo);
            }
        }


        /// <summary>
        /// 默认值按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AsDefalutSetting_Click(object sender, EventArgs e)
        {
            // Resets the settings of the floor in floorGridView's current row to default, then
            // reloads the settings grid, which also makes that floor m_nCurGFloorLevelID.
            DataGridViewRow row = this.floorGridView.CurrentRow;
            if (row == null)
            {
                return;
            }
            DataGridViewCell cell = row.Cells[this.LiveID.Name];
            if (cell != null)
            {
                int nLevelId = Convert.ToInt32(cell.Value);

                FloorModel.Current().SetGFloorSetAsDefalt(nLevelId);
                reLoadFloorSetting(nLevelId);
            }

        }


        /// <summary>
        /// 窗体大小改变后的操作
        /// </summary>
        private void Step1_SizeChanged(object sender, EventArgs e)
        {
            // Example: the control grows from 450 to 500 px high, so nDif is 50 and levelPanel
            // grows by 50; the baseline is then updated so the next change is measured from 500.
            int nDif = this.Size.Height - m_nStep1Height;
            this.levelPanel.Height += nDif;

            m_nStep1Height = this.Size.Height;
        }

        private void levelContentPanel_Click(object sender, EventArgs e)
        {
        }

        //根据楼层类型刷新List
        private void loadData()
        {
            // RFloors is rebuilt first because the lines below replace it with a filtered subset;
            // without this, switching from one type to a wider one would start from the earlier
            // subset.
            FloorModel.Current().BuildRFloor(RevitController.GetDocLinkIds());
            curLevels.Clear();
            // Any text other than the building or structure type, AllLevel included, keeps every
            // level.
            if (this.cboElevType.Text == BuildLevel)
            {
                curLevels.AddRange(FloorModel.Current().RFloors.Where(floor => floor.IsBuildLevel).ToList());
            }
            else if (this.cboElevType.Text == StructureLevel)
            {
                curLevels.AddRange(FloorModel.Current().RFloors.Where(floor => floor.IsStructureLevel).ToList());
            }
            else
            {
                curLevels.AddRange(FloorModel.Current().RFloors);
            }
            // The model's RFloors now holds only the levels of the shown type.
            FloorModel.Current().RFloors.Clear();
            FloorModel.Current().RFloors.AddRange(curLevels);
            curLevels.Clear();
            // Highest elevation first, so the strip is drawn from top to bottom.
            foreach (var floor in FloorModel.Current().RFloors.OrderByDescending(floor => floor.Elevation))
            {
                this.curLevels.Add(floor);
            }
            // Selection states go to the model and GFloors are rebuilt before the two views
            // redraw, the strip from curLevels and the grid from GFloors.
            FloorModel.Current().UpdateCurSelectState(curLevels);
            FloorModel.Current().BuildGFloor();
            loadLevelData();
            loadFloorData();
        }

        /// <summary>
        /// Removes combo types that have no levels. Example: with no building levels, BuildLevel
        /// and AllLevel are removed; AllLevel is added back at the end if any level is neither
        /// type.
        /// </summary>
        private void loadElevType(List<RFloor> rFloors)
        {
            try
            {
                if (rFloors.Count(floor => floor.IsBuildLevel) == 0)
                {
                    this.cboElevType.Items.Remove(BuildLevel);
                    this.cboElevType.Items.Remove(AllLevel);
               
                }
                if (rFloors.Count(floor => floor.IsStructureLevel) == 0)
                {
                    this.cboElevType.Items.Remove(StructureLevel);
                    this.cboElevType.Items.Remove(AllLevel);
                   
                }
                if (rFloors.Count(floor => !floor.IsBuildLevel && !floor.IsStructureLevel) > 0 && !this.cboElevType.Items.Contains(AllLevel))
                {
                    this.cboElevType.Items.Add(AllLevel);
                }

                // If every item was removed, this throws and the empty catch leaves the combo
                // empty. Otherwise the change can fire cboElevType_SelectedIndexChanged and
                // trigger loadData.
                this.cboElevType.SelectedIndex = 0;
            }
            catch(Exception)
            {
            }
        }

        //加载标高数据
        private void loadLevelData()
        {
            // Lays out one checkbox, one image and one label per level down levelContentPanel,
            // using a running cursor curPanelHigh.
            int curPanelHigh = 0;
            int fixHigh = 5;
            this.levelContentPanel.Controls.Clear();
            m_labelList.Clear();

            int labelWidth = 0;
            for (int i = 0; i < this.curLevels.Count; i++)
            {
                #region 标高控件

                RFloor rfloor = curLevels[i];

                Label levelLable = new Label();
                this.m_labelList.Add(levelLable);
                levelLable.Text = "[" + rfloor.Name + "]";
                levelLable.Font = new Font("微软雅黑", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                levelContentPanel.Controls.Add(levelLable);

                #endregion

                #region 计算checkBox的位置

                if (i == 0)
                {
                    curPanelHigh += 3 * this.m_nFix;
                }
                else
                {
                    // Example: levels at 8 and 4 give an offset of 4, so 4 × 15 = 60 px; an offset
                    // of 0.3 is truncated to 0 and raised to the 10 px minimum.
                    double dOffset = curLevels[i - 1].Elevation - rfloor.Elevation;
                    if (dOffset > 100)
                    {
                        dOffset = 100;//文字垂直偏移不大于100
                    }

                    int high = ((int)(dOffset) * this.m_nFix);
                    if (high < 10)
                    {
                        high = 10;
                    }

                    curPanelHigh += high;
                }
                CheckBox levelCheckBox = new CheckBox();
                levelCheckBox.Click += new EventHandler(levelCheckBox_Click);
                levelCheckBox.Height = m_nCheckBoxHigh;
                levelCheckBox.Width = 90;
                levelCheckBox.Tag = rfloor;
                levelCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
                levelCheckBox.TextAlign = ContentAlignment.TopLeft;
                // The text is the elevation scaled by MSCALE and rounded to three decimals; Tag
                // keeps the RFloor for levelCheckBox_Click.
                levelCheckBox.Text = Math.Round(rfloor.Elevation * RevitExport.FENSALIX.ExportUtils.MSCALE, 3).ToString();//转换成米
                levelCheckBox.Top = curPanelHigh;

                curPanelHigh += this.m_nCheckBoxHigh;

                levelCheckBox.Left = levelImg.Width / 3;

                levelCheckBox.Checked = rfloor.Selected;

                this.levelContentPanel.Controls.Add(levelCheckBox);
                #endregion

                #region 标高图片
                PictureBox levelImagePic = new PictureBox();

                levelImagePic.Width = levelImg.Width + 1;
                levelImagePic.Height = levelImg.Height + 1;

                // Each PictureBox gets its own copy of the shared image.
                levelImagePic.Image = ((Image)(levelImg.Clone()));

                levelImagePic.Left = fixHigh;

                levelImagePic.Top = curPanelHigh;

                this.levelContentPanel.Controls.Add(levelImagePic);
                #endregion

                curPanelHigh += this.m_nImgHigh;

                //获取最长label
                if ((levelImagePic.Width + levelLable.Width) > labelWidth)
                {
                    labelWidth = levelImagePic.Width + levelLable.Width;
                }
            }

            // The content panel is kept at least as tall as levelPanel.
            if (curPanelHigh < this.levelPanel.Height)
            {
                curPanelHigh = this.levelPanel.Height;
            }

            this.levelContentPanel.Height = curPanelHigh;
            // Width is the widest image plus label, plus 10 px.
            this.levelContentPanel.Width = labelWidth + 10;

            // Labels are positioned only once all controls have been added.
            refreshText();
        }

        //刷新文本条目
        private void refreshText()
        {
            // Repeats the vertical walk of loadLevelData, but starts 15 px lower and advances by
            // checkbox plus image height per row, so each label sits about level with its image
            // (row 0: image at 59, label at 60).
            int curPanelHigh = 0;

            for (int i = 0; i < this.curLevels.Count; i++)
            {
                RFloor rfloor = curLevels[i];
                Label label = this.m_labelList[i];

                label.Visible = true;

                // Labels start 15 px to the right of the image.
                int labelLeft = levelImg.Width + 15;

                if (i == 0)
                {
                    curPanelHigh += 4 * this.m_nFix;
                }
                else
                {
                    int high = (int)(curLevels[i - 1].Elevation - rfloor.Elevation) * this.m_nFix;
                    if (high < 10)
                    {
                        high = 10;
                    }
                    curPanelHigh += high;
                }
                label.Left = labelLeft;
                label.Top = curPanelHigh;

                curPanelHigh += this.m_nCheckBoxHigh;
                curPanelHigh += this.m_nImgHigh;
            }
        }

        /// <summary>
        /// Stores the checked state on the RFloor held in Tag, then rebuilds the floors and the
        /// floor grid; the level strip itself is not redrawn.
        /// </summary>
        private void levelCheckBox_Click(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20303", "", "");
            RFloor levelInfo = (RFloor)checkBox.Tag;
            if (null != levelInfo)
            {
                levelInfo.Selected = checkBox.Checked;
                FloorModel.Current().UpdateCurSelectState(curLevels);
                FloorModel.Current().BuildGFloor();
                loadFloorData();
            }
        }

        //加载楼层数据
        private void loadFloorData()
        {
            // Clears and refills floorGridView from GFloors; with no floors the grid stays empty
            // and the settings grid is left as it was.
            this.floorGridView.Rows.Clear();

            double elevation = 0d;
            double elevationBase = 0d;
            double elevationTop = 0d;

            List<GFloor> gFloors = FloorModel.Current().GFloors;
            if (gFloors.Count == 0)
            {
                return;
            }
            GFloor oGFloor = GetInitFirstFloor();
            int nFloorCount = gFloors.Count;
            this.floorGridView.Rows.Add(nFloorCount);
            if (null != _curSelFirstFloor)
            {
                // A first floor the user picked earlier overrides the default. If no floor in the
                // rebuilt list equals it, no row is ticked.
                oGFloor = _curSelFirstFloor;
            }
            for (int i = 0; i < nFloorCount; i++)
            {
                GFloor gFloor = gFloors[i];
                elevation = Math.Round(gFloor.Height, 3);
                elevationBase = Math.Round(gFloor.Elevation, 3);
                // Example: a base of 3.0 and a height of 3.6 give a top of 6.6.
                elevationTop = Math.Round(elevationBase + elevation, 3);
                this.floorGridView.Rows[i].Cells[this.firstFloor.Name].Value = IsFirstFloor(gFloor, oGFloor);
                if (i == nFloorCount - 1)
                {
                    // The last row cannot be ticked as the first floor.
                    this.floorGridView.Rows[i].Cells[this.firstFloor.Name].ReadOnly = true;
                }
                this.floorGridView.Rows[i].Cells[this.firstFloor.Name].Tag = gFloor;
                this.floorGridView.Rows[i].Cells[this.floorName.Name].Value = gFloor.Description;
                this.floorGridView.Rows[i].Cells[this.LiveID.Name].Value = gFloor.RevitId;
                this.floorGridView.Rows[i].Cells[this.bottomLevel.Name].Value = elevationBase;
                this.floorGridView.Rows[i].Cells[this.topLevel.Name].Value = elevationTop;
                this.floorGridView.Rows[i].Cells[this.floorHeight.Name].Value = elevation;
            }

            if (this.floorGridView.Rows.Count > 0)
            {
                if (this._lastScrollPosition != -1)
                {
                    // Example: a saved position of 12 with only 8 rows is clamped to row 7.
                    this.floorGridView.FirstDisplayedScrollingRowIndex = this._lastScrollPosition < this.floorGridView.RowCount ? this._lastScrollPosition : this.floorGridView.RowCount - 1;
                }

                // For these two product types, the settings grid follows the top row after every
                // reload.
                if (RevitModel.Current().ProductType.CompareTo("GGJ") == 0 ||
                    RevitModel.Current().ProductType.CompareTo("GMP") == 0)
                {
                    DataGridViewRow row = this.floorGridView.Rows[0];
                    DataGridViewCell cell = row.Cells[this.LiveID.Name];
                    if (cell != null)
                    {
                        int nLevelId = Convert.ToInt32(cell.Value);
                        reLoadFloorSetting(nLevelId);
                    }
                }
            }
        }

        /// <summary>
        /// 验证首层设置是否正确
        /// </summary>
        /// <returns></returns>
        public bool FirstFloorValidation()
        {
            // Reloads once if the grid is empty. It returns true if the grid is still empty or if
            // any row's floor has FirstFloor set; otherwise it shows a message and returns false.
            if (floorGridView.Rows.Count == 0)
            {
                Step1_Load(this, new EventArgs());
            }
            if (floorGridView.Rows.Count == 0)
            {
                return true;
            }
            for (int i = 0; i < floorGridView.Rows.Count; i++)
            {
                GFloor gFloorData = floorGridView.Rows[i].Cells[this.firstFloor.Name].Tag as GFloor;
                if (gFloorData != null && gFloorData.FirstFloor)
                {
                    return true;
                }
            }
            
            System.Windows.Forms.MessageBox.Show("请选择首层", "提示");
            return false;
        }

        /// <summary>
        /// Picks the default first floor: the floor whose elevation is closest to zero, excluding
        /// the last floor. Example: with -3.0, 0.0 and 3.0 plus a last floor, it picks 0.0.
        /// </summary>
        private GFloor GetInitFirstFloor()
        {
            try
            {
                double min = double.MaxValue;
                GFloor curSelFirstFloor = null;
                //最后一层为基础层，约定的，不能为首层
                List<GFloor> _temGFloors = new List<GFloor>();
                foreach (var item in FloorModel.Current().GFloors)
                {
                    // The last floor is excluded by RevitId, so any floor sharing that id is
                    // excluded too; with a single floor the result is null.
                    if (item.RevitId != FloorModel.Current().GFloors.Last().RevitId)
                    {
                        _temGFloors.Add(item);
                    }
                }
                foreach (var item in _temGFloors)
                {
                    // Because the comparison is strict, the earlier floor wins when two are
                    // equally close to zero.
                    if (Math.Abs(item.Elevation) < min)
                    {
                        min = Math.Abs(item.Elevation);
                        curSelFirstFloor = item;
                    }
                }
                return curSelFirstFloor;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// It is called as IsFirstFloor(rowFloor, chosenFirstFloor), so oGFloor is the row's floor.
        /// A match also sets its FirstFloor flag, and a null row floor leads to the catch and
        /// false.
        /// </summary>
        private bool IsFirstFloor(GFloor oGFloor, GFloor gFloor)
        {
            try
            {
               bool isFirst = false;
                RevitModel.Current().CurRevitData.FloorBelongTable.Keys.ToList();
                if (oGFloor.Equals(gFloor))
                {
                    oGFloor.FirstFloor = true;
                    return true;
                }
                return isFirst;
            }
            catch(Exception ex)
            {
                return false;
            }

        }

        //楼层表格单击事件
        private void floorGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e == null || e.RowIndex == -1)
            {
                return;
            }
            // Column 0 is the first-floor checkbox, and the last row is not allowed to be the
            // first floor.
            if (e.RowIndex == this.floorGridView.Rows.Count - 1 && this.floorGridView.CurrentCell.ColumnIndex == 0)
            {
                //最后一层为基础层，约定的，不能为首层
                MessageBox.Show("基础层不能设置为首层", "提示");
                return;
            }

            if (this.floorGridView.CurrentCell.ColumnIndex == 0)
            {
                // Makes the choice exclusive: the clicked row is ticked and flagged and every
                // other row is cleared. Making every cell ReadOnly leaves the values to this code,
                // so clicking an already ticked box keeps it ticked.
                for (int i = 0; i < this.floorGridView.Rows.Count; i++)
                {
                    DataGridViewCheckBoxCell checkBox = (DataGridViewCheckBoxCell)(this.floorGridView.Rows[i].Cells[0]);
                    checkBox.ReadOnly = true;
                    if (i == e.RowIndex)
                    {
                        checkBox.Value = true;
                        (checkBox.Tag as GFloor).FirstFloor = true;
                        this._curSelFirstFloor = (checkBox.Tag as GFloor);
                    }
                    else
                    {
                        checkBox.Value = false;
                        (checkBox.Tag as GFloor).FirstFloor = false;
                    }
                }
            }
        }

        /// <summary>
        /// 从新载入楼层设置信息
        /// </summary>
        /// <param name="nLevelId"></param>
        private void reLoadFloorSetting(int nLevelId)
        {
            // The id is stored before the empty check, so later edits and copies refer to this
            // floor even when it has no settings.
            this.m_nCurGFloorLevelID = nLevelId;
            this.floorSetting.Rows.Clear();
            List<ElementSetNode> vElementSetInfo = FloorModel.Current().GetFloorSettingInfo(this.m_nCurGFloorLevelID);
            if (vElementSetInfo == null || vElementSetInfo.Count < 1)
            {
                return;
            }
            this.floorSetting.Rows.Add(vElementSetInfo.Count);
            for (int i = 0; i < vElementSetInfo.Count; i++)
            {
                ElementSetNode elementSetNode = vElementSetInfo[i];
                // Each configured column is filled from the node property of the same name; a null
                // property gives an empty cell.
                foreach (ColumnInfo elementSetColumnInfo in FloorModel.Current().ColumInfos)
                {
                    string key = elementSetColumnInfo.Name;
                    string val = "";
                    object kObjectValue = elementSetNode.GetProperty(key);
                    if (kObjectValue != null)
                    {
                        val = kObjectValue.ToString();
                    }
                    DataGridViewCell dataGridViewCell = this.floorSetting.Rows[i].Cells[key];
                    if (elementSetColumnInfo.Name.CompareTo("Sfrc") == 0 && elementSetColumnInfo.ColumnType.CompareTo("DataGridViewComboBoxColumn") == 0)
                    {
                        // The "C" prefix is added back and the combo items are filled with "C"
                        // plus each concrete code, so a stored 30 shows as "C30" and is one of the
                        // cell's items.
                        val = "C" + val;
                        DataGridViewComboBoxCell comboBoxCell = (dataGridViewCell as DataGridViewComboBoxCell);
                        foreach (int nCode in FloorModel.Current().ConcreteCode)
                        {
                            string strCode = "C" + nCode;
                            comboBoxCell.Items.Add(strCode);
                        }
                    }
                    dataGridViewCell.Value = val;
                }
            }
        }

        /// <summary>
        /// Setting Checked from code does not raise Click, so levelCheckBox_Click does not run for
        /// each box; the model is updated and the floors rebuilt once at the end.
        /// </summary>
        private void chooseAllL_Click(object sender, EventArgs e)
        {
            foreach (var item in curLevels)
            {
                item.Selected = true;
            }
            foreach (Control control in this.levelContentPanel.Controls)
            {
                CheckBox chBox = control as CheckBox;
                if (chBox != null)
                    chBox.Checked = true;
            }
            levelContentPanel.Refresh();
            FloorModel.Current().UpdateCurSelectState(curLevels);
            FloorModel.Current().BuildGFloor();
            loadFloorData();
        }

        private void cancelAllL_Click(object sender, EventArgs e)
        {
            // Mirror of chooseAllL_Click with every level deselected.
            foreach (var item in curLevels)
            {
                item.Selected = false;
            }
            foreach (Control control in this.levelContentPanel.Controls)
            {
                CheckBox chBox = control as CheckBox;
                if (chBox != null)
                    chBox.Checked = false;
            }
            levelContentPanel.Refresh();
            FloorModel.Current().UpdateCurSelectState(curLevels);
            FloorModel.Current().BuildGFloor();
            loadFloorData();
        }

        #endregion

        #region 界面操作外部响应
        /// <summary>
        /// 界面显示
        /// </summary>
        public void DoShow()
        {
            //CAD项目中其他界面修改构件后由于CAD中文档间切换不会报错Setting，
            //所以需要在本界面显示时判断Setting是否修改过，修改过的Setting进行重新加载
            if (ProjectSetting.IsChanged)
            {
                // Reloads everything only when ProjectSetting reports a change; otherwise the
                // earlier state, including selections and scroll position, is kept.
                Step1_Load(this,new EventArgs());
                
            }
            this.Visible = true;
        }

        /// <summary>
        /// 界面关闭
        /// </summary>
        public void DoHidden()
        {
            this.Visible = false;
        }
        #endregion

        /// <summary>
        /// 界面单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void floorGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // For the two product types, clicking any cell of a data row loads that floor's
            // settings into floorSetting.
            if (e == null || e.RowIndex == -1)
            {
                return;
            }
            DataGridViewRow row = this.floorGridView.Rows[e.RowIndex];
            {
                if (RevitModel.Current().ProductType.CompareTo("GGJ") == 0 ||
                    RevitModel.Current().ProductType.CompareTo("GMP") == 0)
                {
                    DataGridViewCell cell = row.Cells[this.LiveID.Name];
                    if (cell != null)
                    {
                        int nLevelId = Convert.ToInt32(cell.Value);

                        reLoadFloorSetting(nLevelId);
                    }
                }
            }
        }

        private void floorOwernSetting_Click(object sender, EventArgs e)
        {
            FloorBelongFrm frm = new FloorBelongFrm();
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog(this);
        }

        private void cboElevType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns when the text equals the recorded type, which stops a programmatic selection
            // of the current type from loading twice; loadData runs before the new type is
            // recorded.
            if (FloorModel.Current().CurFloorType.CompareTo(this.cboElevType.Text) == 0)
            {
                return;
            }

            loadData();
            FloorModel.Current().CurFloorType = this.cboElevType.Text;

        }


    }
    // ReSharper restore PossibleNullReferenceException
}
