/*
 * Shows a dialog where the user picks floors, element categories and types, and check items, then
 * writes those choices into the shared model before a model check runs. The constructor reads the
 * current RevitData and the check-item list from RevitModel.Current() and fills the check-item
 * list view, the floor tree and a category, type and family-tag tree. On confirm, GetCheckedLevels
 * sets each floor's ExportElement, GetCheckedElements rebuilds the first RevitData's SelectElement
 * from the checked tags, and GetCheckedContents collects the checked items. Every RevitData's
 * selection is then cut down to elements that belong to an exported floor. After an OK result,
 * callers read SelectContents, IgnorePrevious and CurData.
 */
using ModelCheck;
using Revit2GFCCore;
using Revit2GFCModel;
using Floor = Revit2GFCModel.Floor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Revit2GFCControls
{
    public partial class ModelCheckForm : Form
    {
        const string strSelect = "选择";
        /// <summary>
        /// Header text for the two read-only columns that initListView builds.
        /// </summary>
        const string strContent = "检查项";
        const string strPricision = "检查精度(mm)";
        const string strDescript = "描述";

        /// <summary>
        /// Level that generates the active plan view, set in initLevelTreeView. It is null when the
        /// active view is not a plan or has no level, and GetCheckedLevels then reads the floor
        /// tree instead.
        /// </summary>
        private Autodesk.Revit.DB.Level curLevel = null;

        /// <summary>
        /// Set from the "check ignored items" box as its inverse, in cbIgnore_CheckedChanged and
        /// again when the check is confirmed.
        /// </summary>
        public bool IgnorePrevious { get { return ignore; } }
        /// <summary>
        /// Filled only by GetCheckedContents during a confirmed check, in list-view row order.
        /// </summary>
        public IList<CheckContent> SelectContents { get { return selectContents; } }

        public RevitData CurData { get{ return curData; } }
        private List<CheckContent> selectContents = new List<CheckContent>();

        private RevitData curData = null;
        private bool ignore = false;

        /// <summary>
        /// Built once in the constructor. Each item becomes one list row and is kept as that row's
        /// Tag.
        /// </summary>
        private List<CheckContent> contents = null;     //所有的检查项

        private Autodesk.Revit.DB.Document m_doc = null;


        /// <summary>
        /// If the model holds no RevitData, the constructor returns right after
        /// InitializeComponent, so curData, contents and m_doc stay null and every list stays
        /// empty. Otherwise the init order matters: initListView needs contents and
        /// initLevelTreeView needs m_doc for the active view.
        /// </summary>
        public ModelCheckForm()
        {

            InitializeComponent();
            this.ShowInTaskbar = false;

            if (RevitModel.Current().RevitDataCollection.Count < 1)
            {
                return;
            }
            this.curData = RevitModel.Current().CurRevitData;

            this.contents = CheckContent.CreateContents(RevitModel.Current().CheckContents);
            this.m_doc = curData.Document;

            initListView();
            initLevelTreeView();
            initFamilyTreeView();
        }

        private void initListView()
        {
            // Turns off label editing that the designer enabled, so the read-only columns cannot
            // be renamed in place.
            listViewContents.LabelEdit = false;
            listViewContents.BackColor = Color.White;
            listViewContents.EditFont = new Font("微软雅黑", 9, FontStyle.Regular);
            listViewContents.FullRowSelect = true;

            ColumnHeaderEx col = new ColumnHeaderEx(ListViewColumnStyleEx.ReadOnly);
            col.Width = 200;
            col.Text = strContent;
            col.TextAlign = HorizontalAlignment.Left;
            listViewContents.Columns.Add(col);

            col = new ColumnHeaderEx(ListViewColumnStyleEx.ReadOnly);
            col.Width = 500;
            col.Text = strDescript;
            col.TextAlign = HorizontalAlignment.Left;
            listViewContents.Columns.Add(col);


            // index is incremented before the parity test, so the first row (index 1) stays white
            // and the second, fourth and later even rows get a light gray background.
            int index = 0;
            foreach (CheckContent c in this.contents)
            {
                index++;
                ListViewItem item = this.listViewContents.Items.Add(c.Content);
                item.Tag = c;
                // Every check item starts checked, so confirming without changes selects all of
                // them.
                item.Checked = true;
                if (index % 2 == 0)
                {
                    item.BackColor = Color.LightGray;
                }
                
                item.SubItems.Add(c.Descript);
            }
        }

        /// <summary>
        /// Linear, case-insensitive ordinal scan by Category. On a match it sets info to the first
        /// hit and returns true; otherwise info is left as passed in.
        /// </summary>
        private bool HasElement(HashSet<QCElementInfo> infos, string name, ref QCElementInfo info)
        {
            bool has = false;
            foreach (QCElementInfo i in infos)
            {
                if (string.Compare(i.Category, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    info = i;
                    has = true;
                    break;
                }
            }
            return has;
        }

        /// <summary>
        /// Same scan as the overload above, run over the info's Detail entries and matched by Name.
        /// </summary>
        private bool HasElement(QCElementInfo info, string name, ref QCElementDetail detail)
        {
            bool has = false;
            foreach (QCElementDetail i in info.Detail)
            {
                    if (string.Compare(i.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        detail = i;
                        has = true;
                        break;
                    }
                
            }
            return has;
        }

        /// <summary>
        /// Builds a three-level tree from the first RevitData: category nodes, type nodes under
        /// them, and family-tag nodes under each type. Each node's Tag holds its QCElementInfo,
        /// QCElementDetail or FamilyTag, which GetCheckedElements reads later.
        /// </summary>
        private void initFamilyTreeView()
        {
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            HashSet<QCElementInfo> infos = new HashSet<QCElementInfo>(QCElementInfoComparer.Comparer);

            HashSet<FamilyTag> set = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            // A tag with an entry in DetailSymbolTable is replaced by its detail symbols; any
            // other tag is kept as is. FamilyTagComparer drops duplicates across both cases.
            foreach (KeyValuePair<FamilyTag, string> p in data.NORMERIXTypeTable)
            {
                if (data.DetailSymbolTable.ContainsKey(p.Key))
                {
                    set.UnionWith(data.DetailSymbolTable[p.Key]);
                }
                else
                {
                    set.Add(p.Key);
                }
            }

            foreach (FamilyTag tag in set)
            {
                string category = string.Empty;
                string type = string.Empty;
                // A tag with no ElementTransData entry, or an empty category or type, gets no
                // node.
                if (data.ElementTransData.ContainsKey(tag))
                {
                    category = data.ElementTransData[tag].NormerixCategory;
                    type = data.ElementTransData[tag].NormerixType;
                }

                if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(category))
                {
                    QCElementInfo element = null;
                    // Tags are grouped first by category and then by type. For example, two tags
                    // that share both category and type end up in one detail's Tag dictionary,
                    // both marked true.
                    if (this.HasElement(infos, category, ref element))
                    {
                        QCElementDetail detail = null;
                        if (this.HasElement(element, type, ref detail))
                        {
                            detail.Tag[tag] = true;
                        }
                        else
                        {
                            detail = new QCElementDetail();
                            detail.Name = type;
                            detail.Tag[tag] = true;
                            element.Detail.Add(detail);
                        }
                    }
                    // element is still null only when no category matched, because HasElement
                    // assigns it on a match.
                    if(element == null)
                    {
                        element = new QCElementInfo();
                        element.Category = category;

                        QCElementDetail detail = new QCElementDetail();
                        detail.Name = type;
                        detail.Tag[tag] = true;

                        element.Detail.Add(detail);
                        infos.Add(element);
                    }
                }
            }

            foreach (QCElementInfo element in infos)
            {
                TreeNode elementNode = this.treeViewElement.AddNodeEx(element.Category, false);
                elementNode.Tag = element;
                foreach (QCElementDetail detail in element.Detail)
                {
                    TreeNode detailNode = this.treeViewElement.AddNodeEx(detail.Name, false, elementNode);
                    detailNode.Tag = detail;
                    // When a sibling node already shows the same tag name, the new node gets a
                    // suffix in parentheses so the two can be told apart.
                    foreach (KeyValuePair<FamilyTag, bool> tag in detail.Tag)
                    {
                        bool has = false;
                        foreach (TreeNode node in detailNode.Nodes)
                        {
                            // This string.Compare call has no ignore-case option, so names that
                            // differ only in case count as distinct here.
                            if (string.Compare(node.Text, tag.Key.Name) == 0)
                            {
                                has = true;
                                break;
                            }
                        }
                        TreeNode tagNode = null;
                        if (!has)
                        {
                            tagNode = this.treeViewElement.AddNodeEx(tag.Key.Name, false, detailNode);
                        }
                        else
                        {
                            //加上族名
                            HashSet<global::Autodesk.Revit.DB.Element> set2 = null;
                            if (data.PartSymbolTable.ContainsKey(tag.Key))
                            {
                                set2 = data.PartSymbolTable[tag.Key];
                            }
                            else if (data.SymbolTable.ContainsKey(tag.Key))
                            {
                                set2 = data.SymbolTable[tag.Key];
                            }

                            // A duplicate-named tag with no elements in either symbol table is
                            // skipped and gets no node.
                            if (set2 == null || set2.Count < 1)
                            {
                                continue;
                            }
                            else
                            {
                                FamilyTag keyTag = RevitController.Family(set2.First());
                                string name = tag.Key.SystemTypeName;
                                // For the "GQI" product type, the suffix is the tag's
                                // SystemTypeName with everything from the last "[" removed. For
                                // example, "Type A[01]" becomes "(Type A)". Other product types
                                // use the family name of the tag's first element.
                                if (RevitModel.Current().ProductType == "GQI")
                                {
                                    if (!string.IsNullOrEmpty(name)) 
                                    {
                                        int index = name.LastIndexOf("[");
                                        if (index != -1)
                                        {
                                            name = name.Remove(index);  //仅保留类型名称，去除系统类型的编码部分
                                        }
                                    }
                                    name = "(" + name + ")";
                                }
                                else
                                {
                                    name = "(" + keyTag.Name + ")";
                                }
                                tagNode = this.treeViewElement.AddNodeEx(tag.Key.Name + name, false, detailNode);
                            }
                        }
                        
                        // The tag is stored on the node so GetCheckedElements can map checked
                        // nodes back to elements. Every Tag value is set true above, so every tag
                        // node starts checked here.
                        tagNode.Tag = tag.Key;
                        //获取细部设置
                        if (tag.Value)
                        {
                            this.treeViewElement.CheckNode(tagNode);
                        }
                        else
                        {
                            this.treeViewElement.UncheckNode(tagNode);
                        }
                        this.treeViewElement.UpdateRelNodeState(tagNode);
                    }
                }

                if (elementNode.Nodes.Count == 0)
                {
                    elementNode.Remove();
                }
            }
        }

        /// <summary>
        /// If the active view is a plan with a generating level, current-level mode is preselected
        /// and the floor tree is disabled. Otherwise select-level mode is used, and the
        /// current-level option is disabled outright when the view is not a plan.
        /// </summary>
        private void initLevelTreeView()
        {
            if (m_doc.ActiveView is Autodesk.Revit.DB.ViewPlan)
            {
                rbSelectLevel.Checked = false;
                rbCurrentLevel.Checked = true;

                curLevel = m_doc.ActiveView.GenLevel;
                this.enableLevelSelect(false);

                //无楼层
                if (this.curLevel == null)
                {
                    rbSelectLevel.Checked = true;
                    rbCurrentLevel.Checked = false;
                    this.enableLevelSelect(true);
                }
            }
            else
            {
                rbSelectLevel.Checked = true;
                rbCurrentLevel.Checked = false;
                rbCurrentLevel.Enabled = false;
                this.enableLevelSelect(true);
            }

            // Fills the tree with one root node and one child per floor key of the first
            // RevitData's FloorBelongTable, each child tagged with its GFloor.
            TreeNode root = this.treeViewLevel.AddNodeEx("楼层", null);
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            // allFloors is shared with GetCheckedLevels and btnCheck_Click, which read and set
            // each floor's ExportElement flag.
            this.allFloors = data.FloorBelongTable.Keys.ToList();
            foreach(Floor.GFloor f in this.allFloors)
            {
                TreeNode level = this.treeViewLevel.AddNodeEx(f.Description, true, root);
                level.Tag = f;
            }
            this.treeViewLevel.ExpandAll();
        }

        private List<Floor.GFloor> allFloors = null;

        private void listViewContents_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Closes with a Cancel result. The designer also sets this button as CancelButton, so the
        /// Esc key does the same.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Collects tags from tag nodes that are not unchecked, under type and category nodes that
        /// are also not unchecked. Returns false when none are found. Otherwise it replaces the
        /// first RevitData's SelectElement with all their elements, merged through ElementComparer.
        /// </summary>
        private bool GetCheckedElements()
        {
            List<FamilyTag> tagset = new List<FamilyTag>();
            foreach (TreeNode node in this.treeViewElement.Nodes)
            {
                if (TreeViewEx.GetNodeState(node) != CheckState.Unchecked)
                {
                    // A category node that is neither fully unchecked nor fully checked marks the
                    // tracking record as not exporting every element.
                    if (TreeViewEx.GetNodeState(node) != CheckState.Checked)
                    {
                        UserTrackingAction.GetInstance().IsExportAll = false;
                        UserTrackingAction.GetInstance().ExportAllElement = "否";
                    }
                    foreach (TreeNode detailNode in node.Nodes)//构件类型
                    {
                        if (TreeViewEx.GetNodeState(detailNode) != CheckState.Unchecked)
                        {
                            foreach (TreeNode tagNode in detailNode.Nodes)//表头
                            {
                                if (TreeViewEx.GetNodeState(tagNode) != CheckState.Unchecked)
                                {
                                    FamilyTag tag = tagNode.Tag as FamilyTag;
                                    tagset.Add(tag);
                                }
                            }
                        }
                    }
                }
            }

            if (tagset.Count == 0)
            {
                return false;
            }
            else
            {
                RevitData curData = RevitModel.Current().RevitDataCollection[0];
                HashSet<Autodesk.Revit.DB.Element> set = new HashSet<Autodesk.Revit.DB.Element>(ElementComparer.Comparer);
                foreach (FamilyTag tag in tagset)
                {
                    // SymbolTable is tried before PartSymbolTable, so a tag found in both
                    // contributes only its SymbolTable elements.
                    if (curData.SymbolTable.ContainsKey(tag))
                    {
                        set.UnionWith(curData.SymbolTable[tag]);
                    }
                    else if(curData.PartSymbolTable.ContainsKey(tag))
                    {
                        set.UnionWith(curData.PartSymbolTable[tag]);
                    }

                }
                // The selection is cleared first so elements from an earlier pick do not carry
                // over.
                curData.SelectElement.Clear();
                curData.SelectElement.AddRange(set);
                return true;
            }
        }

        /// <summary>
        /// Sets ExportElement on every floor. In current-level mode, only the floor whose RevitId
        /// equals the active level's integer id is marked. In tree mode, each floor node that is
        /// not unchecked marks its floor true and every other floor is marked false.
        /// </summary>
        private bool GetCheckedLevels()
        {
            // With the current level chosen, only the floor built from that level is exported.
            if (rbCurrentLevel.Checked && curLevel != null)
            {
                foreach (Floor.GFloor f in allFloors)
                {
                    f.ExportElement = f.RevitId == curLevel.Id.IntegerValue;
                }
                return true;
            }
            foreach (TreeNode node in this.treeViewLevel.Nodes)
            {
                if (TreeViewEx.GetNodeState(node) == CheckState.Unchecked)//无选择单层的情况
                {
                    foreach(Floor.GFloor f in allFloors)
                    {
                        f.ExportElement = false;
                    }
                }
                foreach (TreeNode level in node.Nodes)
                {
                    Floor.GFloor f = level.Tag as Floor.GFloor;
                    if (TreeViewEx.GetNodeState(level) == CheckState.Unchecked)
                    {
                        f.ExportElement = false;
                    }
                    else
                    {
                        f.ExportElement = true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Appends the CheckContent of each checked row to selectContents and reports whether at
        /// least one was found.
        /// </summary>
        private bool GetCheckedContents()
        {
            bool check = false;
            foreach (ListViewItem item in this.listViewContents.Items)
            {
                if (item.Checked && item.Tag is CheckContent)
                {
                    check = true;
                    this.selectContents.Add(item.Tag as CheckContent);
                }
            }
            return check;
        }

        /// <summary>
        /// Validation runs in a fixed order: levels, then categories, then check items. Each
        /// failure shows a prompt and returns with the dialog still open. GetCheckedElements must
        /// run before the floor filter below, which prunes the selection it builds.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            //数据追踪
            UserTrackingAction.GetInstance().SendTrackingInfo(this.curData.Document, "20819", "", "");
            //获取楼层
            bool ret = GetCheckedLevels();
            if (!ret)
            {
                MessageBox.Show("选择检查楼层!", "提示");
                return;
            }

            //获取构件类别
            ret = GetCheckedElements();
            if (!ret)
            {
                MessageBox.Show("选择检查类别!", "提示");
                return;
            }

            //获取检查项
            ret = GetCheckedContents();
            if (!ret)
            {
                MessageBox.Show("选择检查内容!", "提示");
                return;
            }

            // For each RevitData, element ids of floors whose ExportElement is set are gathered,
            // with floors matched through Equals. Selected elements outside that set are then
            // removed. For example, with floors F1 {1,2} and F2 {3} and only F1 exported, a
            // selection of {1,3} becomes {1}.
            foreach(RevitData data in RevitModel.Current().RevitDataCollection)
            {
                HashSet<int> zIncludeSet = new HashSet<int>();
                //根据当前选择的楼层修正要检查的构件集
                foreach(KeyValuePair<Floor.GFloor, HashSet<int>> p in data.FloorBelongTable)
                {
                    bool contain = false;
                    foreach(Floor.GFloor f in allFloors)
                    {
                        if(f.ExportElement && f.Equals(p.Key))
                        {
                            contain = true;
                            break;
                        }
                    }
                    if (contain)
                    {
                        zIncludeSet.UnionWith(p.Value);
                    }
                }

                // The loop runs backwards so RemoveAt does not shift elements that have not been
                // visited yet.
                for (int i = data.SelectElement.Count - 1; i >= 0; i--)
                {
                    if (!zIncludeSet.Contains(data.SelectElement.ElementAt(i).Id.IntegerValue))
                    {
                        data.SelectElement.RemoveAt(i);
                    }
                }
            }
            // After the selections are final, the type table is stored, the ignore flag is taken
            // from the check box, and the dialog closes with OK.
            RevitModel.Current().DocStorager.SetNORMERIXTypeTable();
            this.ignore = !cbIgnore.Checked;
            this.Close();
            this.DialogResult = DialogResult.OK;

        }

        private void treeViewElement_AfterSelect(object sender, TreeViewEventArgs e)
        {

        }

        private void btnModelMap_Click(object sender, EventArgs e)
        {
            TransformRuleForm form = new TransformRuleForm(this.curData);
            form.ShowDialog();
        }

        /// <summary>
        /// Current-level mode is allowed only while the active view is a plan. Otherwise the user
        /// gets a message and the radio buttons switch back to select-level mode.
        /// </summary>
        private void rbCurrentLevel_Click(object sender, EventArgs e)
        {
            if(this.m_doc.ActiveView is Autodesk.Revit.DB.ViewPlan)
            { }
            else
            {
                MessageBox.Show("当期视图非平面视图,无法选择当前楼层,请转到平面视图", "提示");
                rbCurrentLevel.Checked = false;
                rbSelectLevel.Checked = true;
                return;
            }

            enableLevelSelect(false);
        }

        /// <summary>
        /// Switching to select-level mode checks every floor again and re-enables the floor tree
        /// and its buttons.
        /// </summary>
        private void rbSelectLevel_Click(object sender, EventArgs e)
        {
            this.treeViewLevel.CheckAll();
            enableLevelSelect(true);
        }

        private void btnLevelCheckAll_Click(object sender, EventArgs e)
        {
            this.treeViewLevel.CheckAll();
        }

        private void btnLevelClear_Click(object sender, EventArgs e)
        {
            this.treeViewLevel.UnCheckAll();
        }

        private void btnLevelReverseCheck_Click(object sender, EventArgs e)
        {
            this.treeViewLevel.ReverseCheck();
        }

        private void btnCategoryCheckAll_Click(object sender, EventArgs e)
        {
            this.treeViewElement.CheckAll();
        }

        private void btnCategoryClear_Click(object sender, EventArgs e)
        {
            this.treeViewElement.UnCheckAll();
        }

        private void btnCategoryReverseCheck_Click(object sender, EventArgs e)
        {
            this.treeViewElement.ReverseCheck();
        }

        /// <summary>
        /// Enables or disables the floor tree and its three selection buttons together, so they
        /// always share one state.
        /// </summary>
        private void enableLevelSelect(bool enable = true)
        {
            this.treeViewLevel.Enabled = enable;
            this.btnLevelCheckAll.Enabled = enable;
            this.btnLevelClear.Enabled = enable;
            this.btnLevelReverseCheck.Enabled = enable;
        }

        private void btnPrecision_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A checked box means ignored items are checked again, so IgnorePrevious becomes false.
        /// </summary>
        private void cbIgnore_CheckedChanged(object sender, EventArgs e)
        {
            this.ignore = !cbIgnore.Checked;
        }
    }
}
