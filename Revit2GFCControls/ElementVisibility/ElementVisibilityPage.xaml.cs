////////////////////////////////////////////////////
//本类用于构建链接模型可见性管理器们控制界面    //
////////////////////////////////////////////////////
namespace Revit2GFCControls.ElementVisibility {
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using TreeView = System.Windows.Forms.TreeView;
    using TreeNode = System.Windows.Forms.TreeNode;
    using TreeViewEventArgs = System.Windows.Forms.TreeViewEventArgs;
    using TreeViewAction = System.Windows.Forms.TreeViewAction;
    using CheckState = System.Windows.Forms.CheckState;
    using Revit2GFCControls.ElementVisibility;
    using Revit2GFCModel;
    using Revit2GFCCore;
    using Revit2GFCModel.Floor;
    public partial class ElementVisibilityPage : Page, IDockablePaneProvider {
        /// <summary>
        /// Private, so instances come only from Current(). The handler is created first and wrapped
        /// in an ExternalEvent. The three check handlers fill the handler's ShowElements and
        /// HideElements sets and then call Raise, so Revit runs the handler later instead of the
        /// page changing the model directly.
        /// </summary>
        private ElementVisibilityPage() {
            this.eventHander = new VisibilityExternalEvent();
            m_Event = ExternalEvent.Create(this.eventHander);
            InitializeComponent();
            // Auto-refresh starts on and Apply starts disabled. This matches cbRefresh_Click,
            // which enables Apply only while auto-refresh is off.
            this.cbRefresh.IsChecked = true;
            this.applyBtn.IsEnabled = false;
            // Each tree's AfterCheckEx goes to its own handler. The normerix and Revit handlers
            // detach each other's handler while copying states across, so a copied state does not
            // start a second round of updates.
            normerixTypeTreeView.AfterCheckEx += new AfterCheckedEvent(normerixViewAfterCheck);
            revitTreeView.AfterCheckEx += new AfterCheckedEvent(revitViewAfterCheck);
            gFloorTreeView.AfterCheckEx += new AfterCheckedEvent(floorViewAfterCheck);
        }
        /// <summary>
        /// 静态方法 获取单例对象
        /// </summary>
        /// <returns></returns>
        public static ElementVisibilityPage Current() {
            // Lazy creation: the first call builds the page and every later call returns the same
            // object. Its caches and tree states therefore carry over from one use of the pane to
            // the next.
            if (g_ElementVisibilityPage == null) {
                g_ElementVisibilityPage = new ElementVisibilityPage();
            }
            return g_ElementVisibilityPage;
        }
        /// <summary>
        /// 静态内部属性 单例对象缓存
        /// </summary>
        private static ElementVisibilityPage g_ElementVisibilityPage = null;
        /// <summary>
        /// 模型类别对构件以及构件下标准族名称树形字典
        /// </summary>
        private Dictionary<FamilyTag, HashSet<FamilyTag>> _familyTable
            = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// 模型类别对构件名、构件以及所有实例字典
        /// </summary>
        private Dictionary<FamilyTag, HashSet<FamilyTag>> _SymbolTable
            = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// 构件（名）的可见性状态字典(1-可见，0-不可见）
        /// </summary>
        private Dictionary<FamilyTag, int> _SymbolNodeState = new Dictionary<FamilyTag, int>(FamilyTagComparer.Comparer);
        /// <summary>
        /// 本地化，初始化各种缓存字典
        /// </summary>
        private void localization() {
            // Only the first RevitData in the collection is ever used. With an empty collection
            // the method returns early, and both caches keep whatever they held before.
            if (RevitModel.Current().RevitDataCollection.Count < 1) {
                return;
            }
            // Both tables are rebuilt from scratch, so families no longer in the data drop out.
            // _SymbolNodeState is deliberately not cleared here.
            this._familyTable.Clear();
            this._SymbolTable.Clear();
            //获取当前的RevitData――
            //算量模型(对于三维可视化来说就是每个Doc)对应一个RevitData
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            // FamilyTable maps a category tag to its family tags. Each family is copied into a new
            // FamilyTag built from Name and ID. In _SymbolTable, that copy maps to its detail
            // symbols from DetailSymbolTable, or to the family itself when it has none. Example:
            // family F with details {D1, D2} and family G with none, both under category K. This
            // gives _familyTable[K] = {F', G'}, _SymbolTable[F'] = {D1, D2} and _SymbolTable[G'] =
            // {G}.
            foreach (KeyValuePair<FamilyTag, HashSet<FamilyTag>> item in data.FamilyTable) {
                HashSet<FamilyTag> f_set = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                foreach (FamilyTag family in item.Value) {
                    FamilyTag f_tmp = new FamilyTag(family.Name, family.ID);
                    f_set.Add(f_tmp);
                    HashSet<FamilyTag> set = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                    if (data.DetailSymbolTable.ContainsKey(family)) {
                        set.UnionWith(data.DetailSymbolTable[family]);
                    } else {
                        set.Add(family);
                    }
                    // If two families, possibly under different categories, yield copies that
                    // FamilyTagComparer treats as equal, their symbol sets are merged rather than
                    // one replacing the other.
                    if (this._SymbolTable.ContainsKey(f_tmp)) {
                        this._SymbolTable[f_tmp].UnionWith(set);
                    } else {
                        HashSet<FamilyTag> ns = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        ns.UnionWith(set);
                        this._SymbolTable[f_tmp] = ns;
                    }
                }
                this._familyTable[item.Key] = f_set;
            }
            // Every known member starts visible. The dictionary is not cleared, so states from an
            // earlier run stay until reset here or overwritten by initNORMERIXTypeView.
            foreach (KeyValuePair<FamilyTag, HashSet<FamilyTag>> item in this._SymbolTable) {
                foreach (FamilyTag family in item.Value) {
                    // 1 is the visible value. updateRevitViewCheckStae counts exactly these 1
                    // entries to derive a family node's state.
                    this._SymbolNodeState[family] = 1;
                }
            }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData() {
            //加载构件可见性情况
            Dictionary<int, Dictionary<FamilyTag, int>> symbolMap
                = RevitModel.Current().DocStorager.GetSymbolVisibleTable();
            // The saved tables are keyed by document id. Each is attached to the RevitData that
            // FindRevtiDataById returns for that id, and ids with no loaded RevitData are skipped.
            // A null map leaves the VData tables as they were.
            if (symbolMap != null) {
                foreach (KeyValuePair<int, Dictionary<FamilyTag, int>> item in symbolMap) {
                    RevitData data = RevitModel.FindRevtiDataById(item.Key);
                    if (data != null) {
                        // The whole table is replaced, not merged, so any states already in VData
                        // for this document are discarded.
                        data.VData.SymbolVisibleTable = item.Value;
                    }
                }
            }
            //加载楼层可见性情况
            Dictionary<int, Dictionary<GFloor, int>> overlappingMap = RevitModel.Current().DocStorager.GetFloorVisibleTable();
            if (overlappingMap != null) {
                foreach (KeyValuePair<int, Dictionary<GFloor, int>> item in overlappingMap) {
                    RevitData data = RevitModel.FindRevtiDataById(item.Key);
                    if (data != null) {
                        data.VData.FloorVisibleTable = item.Value;
                    }
                }
            }
            // Order matters here. The saved tables must already be in VData, because the three
            // init methods read each node's starting check state from them. localization must run
            // before initRevitView, which reads _familyTable to build its third level.
            this.localization();
            this.initNORMERIXTypeView();
            this.initRevitView();
            this.initFloorView();
        }
        /// <summary>
        /// 更新gldview
        /// </summary>
        private void updateNormerixView() {
            // The normerix tree is reconciled in place rather than rebuilt. Nodes that still match
            // the data keep their current check state, and only missing nodes are added (checked)
            // or stale ones removed.
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            // Maps each cost category text to the set of cost type texts that should appear under
            // the "算量模型" root.
            Dictionary<string, HashSet<string>> wantedTable = new Dictionary<string, HashSet<string>>();
            //building symbols
            HashSet<FamilyTag> symbols = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            // The wanted tree maps each cost category to its cost types, built the same way as in
            // initNORMERIXTypeView.
            foreach (KeyValuePair<FamilyTag, string> item in data.NORMERIXTypeTable) {
                //如果发现外检符号表包括了但墙构件头标，则设置外检符号为细部表对应的值集合
                if (data.DetailSymbolTable.ContainsKey(item.Key)) {
                    // A symbol with detail entries is replaced by those details, so the tree lists
                    // detail symbols rather than the parent symbol.
                    symbols.UnionWith(data.DetailSymbolTable[item.Key]);
                } else {
                    symbols.Add(item.Key);
                }
            }
            // Symbols with no ElementTransData entry are skipped. Example: ElementTransData maps A
            // to ("C1", "T1"), B to ("C1", "T2") and E to ("C2", "T1"). wantedTable becomes {"C1":
            // {"T1", "T2"}, "C2": {"T1"}}.
            foreach (FamilyTag symbol in symbols) {
                if (data.ElementTransData.ContainsKey(symbol)) {
                    ElementTransInfo info = data.ElementTransData[symbol];
                    if (wantedTable.ContainsKey(info.NormerixCategory)) {
                        wantedTable[info.NormerixCategory].Add(info.NormerixType);
                    } else {
                        HashSet<string> hs = new HashSet<string>();
                        hs.Add(info.NormerixType);
                        wantedTable.Add(info.NormerixCategory, hs);
                    }
                }
            }
            // The top-level nodes are found by their display text. These labels must stay
            // identical to the ones initNORMERIXTypeView creates.
            TreeNode parent = null;
            TreeNode notChangedNode = null;
            foreach (TreeNode item in this.normerixTypeTreeView.Nodes) {
                if (item.Text == "算量模型") {
                    parent = item;
                }
                if (item.Text == "未映射构件") {
                    notChangedNode = item;
                }
            }
            // Without both top-level nodes, which only initNORMERIXTypeView creates, there is
            // nothing to update.
            if (parent == null || notChangedNode == null) {
                return;
            }
            HashSet<string> curTable = new HashSet<string>();
            foreach (TreeNode node in parent.Nodes) {
                curTable.Add(node.Text);
            }
            // Category nodes that are missing are appended after the existing ones, with Checked
            // state.
            foreach (KeyValuePair<string, HashSet<string>> item in wantedTable) {
                if (!curTable.Contains(item.Key)) {
                    this.normerixTypeTreeView.AddNodeEx(item.Key, CheckState.Checked, parent);
                }
            }
            // After RemoveAt, the next node shifts into slot i. Decrementing i makes the loop test
            // that node instead of skipping it. Every index-based removal loop in this class uses
            // the same pattern.
            for (int i = 0; i < parent.Nodes.Count; i++) {
                TreeNode node = parent.Nodes[i];
                if (!wantedTable.ContainsKey(node.Text)) {
                    parent.Nodes.RemoveAt(i);
                    i--;
                }
            }
            // Second level: the type nodes under each category are brought in line with its wanted
            // type set. The search does not break on a match, so if two category nodes share a
            // text, the last one is the one updated.
            foreach (KeyValuePair<string, HashSet<string>> item in wantedTable) {
                TreeNode node = null;
                foreach (TreeNode tmp in parent.Nodes) {
                    if (tmp.Text == item.Key) {
                        node = tmp;
                    }
                }
                if (node == null) {
                    continue;
                }
                HashSet<string> curSubTable = new HashSet<string>();
                foreach (TreeNode subNode in node.Nodes) {
                    curSubTable.Add(subNode.Text);
                }
                foreach (string subItem in item.Value) {
                    if (!curSubTable.Contains(subItem)) {
                        this.normerixTypeTreeView.AddNodeEx(subItem, true, node);
                    }
                }
                for (int i = 0; i < node.Nodes.Count; i++) {
                    TreeNode subNode = node.Nodes[i];
                    if (!item.Value.Contains(subNode.Text)) {
                        node.Nodes.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Collects each category's current type nodes into a dictionary keyed by category
            // text, for the leaf pass that follows.
            Dictionary<string, List<TreeNode>> curTreeTable = new Dictionary<string, List<TreeNode>>();
            foreach (TreeNode node in parent.Nodes) {
                List<TreeNode> l_node = new List<TreeNode>();
                foreach (TreeNode subNode in node.Nodes) {
                    l_node.Add(subNode);
                }
                curTreeTable[node.Text] = l_node;
            }
            foreach (KeyValuePair<string, List<TreeNode>> item in curTreeTable) {
                foreach (TreeNode subItem in item.Value) {
                    HashSet<FamilyTag> curFamilylTable = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                    // A type node's wanted leaves are every ElementTransData key whose category
                    // and type both match. These come from the whole translation table, not only
                    // from the symbols set built above. The table is scanned once per type node.
                    foreach (KeyValuePair<FamilyTag, ElementTransInfo> transPair in data.ElementTransData) {
                        if (transPair.Value.NormerixCategory == item.Key && transPair.Value.NormerixType == subItem.Text) {
                            curFamilylTable.Add(transPair.Key);
                        }
                    }
                    foreach (FamilyTag family in curFamilylTable) {
                        bool has = false;
                        foreach (TreeNode node in subItem.Nodes) {
                            if (node.Tag != null && family.Equals(node.Tag)) {
                                has = true;
                                break;
                            }
                        }
                        if (!has) {
                            // New leaves carry the FamilyTag in Tag, and all later matching
                            // compares Tag, not text. The label is the bare Name, without the
                            // suffix that initNORMERIXTypeView adds to duplicate names.
                            this.normerixTypeTreeView.AddNodeEx(family.Name, true, subItem).Tag = family;
                        }
                    }
                    // Leaves are removed if they have no tag or if their tag is not among the
                    // wanted symbols for this category and type.
                    for (int i = 0; i < subItem.Nodes.Count; i++) {
                        TreeNode node = subItem.Nodes[i];
                        if (node.Tag == null) {
                            subItem.Nodes.RemoveAt(i);
                            i--;
                        } else if (!curFamilylTable.Contains(node.Tag as FamilyTag)) {
                            subItem.Nodes.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
            // Unmapped symbols are NORMERIXTypeTable entries whose value is null or empty.
            HashSet<FamilyTag> unchangedSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            var unchangedItems = from e in data.NORMERIXTypeTable
                                 where string.IsNullOrEmpty(e.Value)
                                 select e;
            foreach (KeyValuePair<FamilyTag, string> item in unchangedItems) {
                unchangedSet.Add(item.Key);
            }
            foreach (FamilyTag item in unchangedSet) {
                bool has = false;
                foreach (TreeNode node in notChangedNode.Nodes) {
                    if (node.Tag != null && item.Equals(node.Tag)) {
                        has = true;
                        break;
                    }
                }
                if (!has) {
                    // The label is the name plus the system type name in parentheses, cut before
                    // its last "[". Example: Name "W1" with SystemTypeName "Basic Wall[12]" gives
                    // "W1(Basic Wall)". Here the suffix is added whenever a system type name
                    // exists, not only for duplicate names as in initNORMERIXTypeView.
                    string treeName = item.Name;
                    if (!string.IsNullOrEmpty(item.SystemTypeName)) {
                        string typeName = item.SystemTypeName;
                        int index = typeName.LastIndexOf("[");
                        if (index != -1) {
                            typeName = typeName.Remove(index);
                        }
                        treeName += "(" + typeName + ")";
                    }
                    this.normerixTypeTreeView.AddNodeEx(treeName, true, notChangedNode).Tag = item;
                }
            }
            for (int i = 0; i < notChangedNode.Nodes.Count; i++) {
                TreeNode node = notChangedNode.Nodes[i];
                if (node.Tag == null || node.Tag.GetType() != typeof(FamilyTag)) {
                    notChangedNode.Nodes.RemoveAt(i);
                    i--;
                }
                if (!unchangedSet.Contains(node.Tag)) {
                    notChangedNode.Nodes.RemoveAt(i);
                    i--;
                }
            }
            // The four fixed groups are matched by their label text and refreshed from the
            // matching VData table.
            foreach (TreeNode item in this.normerixTypeTreeView.Nodes) {
                HashSet<FamilyTag> curSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                TreeNode parentNode = null;
                switch (item.Text) {
                    case "注释类别":
                        curSet.UnionWith(data.VData.AnnotationCatTable.Keys);
                        parentNode = item;
                        break;
                    case "分析模型类别":
                        curSet.UnionWith(data.VData.AnalyticalModelCatTable.Keys);
                        parentNode = item;
                        break;
                    case "CAD链接":
                        curSet.UnionWith(data.VData.CADLinkTable.Keys);
                        parentNode = item;
                        break;
                    case "Revit链接":
                        curSet.UnionWith(data.VData.RevitLinkTable.Keys);
                        parentNode = item;
                        break;
                    default:
                        break;
                }
                // curSet is never null here, so the count is the real test. A group whose table
                // has become empty is skipped and keeps its old children. updateNodes removes
                // untagged children, so the "注释类别" placeholder disappears once that table has
                // entries.
                if (curSet != null && parentNode != null && curSet.Count > 0) {
                    this.updateNodes(item, curSet);
                }
            }
            this.normerixTypeTreeView.ExpandAll();
        }
        /// <summary>
        /// 更新模型类别视图
        /// </summary>
        private void updateRevitView() {
            //获取当前的RevitData――
            //算量模型(对于三维可视化来说就是每个Doc)对应一个RevitData
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            // Reconciles the Revit tree on three levels. Categories sit under "模型类别". Their
            // families come from CategoryTable. The third level under each family comes from
            // _familyTable, which Update refreshes through localization just before this runs.
            TreeNode root = null;
            foreach (TreeNode item in this.revitTreeView.Nodes) {
                if (item.Text == "模型类别") {
                    root = item;
                    break;
                }
            }
            // The keys are copied into a set built with FamilyTagComparer, so the Contains tests
            // below use the same equality as the data tables.
            HashSet<FamilyTag> categories = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            categories.UnionWith(data.CategoryTable.Keys);
            foreach (FamilyTag item in categories) {
                bool has = false;
                foreach (TreeNode node in root.Nodes) {
                    if (node.Tag != null && item.Equals(node.Tag)) {
                        has = true;
                    }
                }
                if (!has) {
                    this.revitTreeView.AddNodeEx(item.Name, true, root).Tag = item;
                }
            }
            // The continue after a removal keeps the second test from running on the node that has
            // just shifted into slot i.
            for (int i = 0; i < root.Nodes.Count; i++) {
                TreeNode node = root.Nodes[i];
                if (node.Tag == null || node.Tag.GetType() != typeof(FamilyTag)) {
                    root.Nodes.RemoveAt(i);
                    i--;
                    continue;
                }
                if (!categories.Contains(node.Tag as FamilyTag)) {
                    root.Nodes.RemoveAt(i);
                    i--;
                }
            }
            // Second level: each category's family children are matched by Tag against
            // CategoryTable for that category. Children are added as checked and removed when
            // absent.
            foreach (TreeNode cat in root.Nodes) {
                if (cat.Tag == null || cat.Tag.GetType() != typeof(FamilyTag)) {
                    continue;
                }
                if (!data.CategoryTable.ContainsKey(cat.Tag as FamilyTag)) {
                    continue;
                }
                HashSet<FamilyTag> families = data.CategoryTable[cat.Tag as FamilyTag];
                foreach (FamilyTag item in families) {
                    bool has = false;
                    foreach (TreeNode p in cat.Nodes) {
                        if (p.Tag != null && item.Equals(p.Tag)) {
                            has = true;
                            break;
                        }
                    }
                    if (!has) {
                        this.revitTreeView.AddNodeEx(item.Name, true, cat).Tag = item;
                    }
                }
                for (int i = 0; i < cat.Nodes.Count; i++) {
                    TreeNode f_node = cat.Nodes[i];
                    if (f_node.Tag == null || f_node.Tag.GetType() != typeof(FamilyTag)) {
                        cat.Nodes.RemoveAt(i);
                        i--;
                        continue;
                    }
                    if (!families.Contains(f_node.Tag as FamilyTag)) {
                        cat.Nodes.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Collects every family node into a flat list before the third-level pass adds
            // children beneath them.
            List<TreeNode> all_nodes = new List<TreeNode>();
            foreach (TreeNode cat in root.Nodes) {
                foreach (TreeNode node in cat.Nodes) {
                    all_nodes.Add(node);
                }
            }
            foreach (TreeNode m_node in all_nodes) {
                if (m_node.Tag == null || m_node.Tag.GetType() != typeof(FamilyTag)) {
                    continue;
                }
                // A family with no _familyTable entry is skipped, and its current children stay
                // untouched. Unlike initRevitView, this pass does not merge tags by Name, so two
                // tags with the same Name each get a node.
                if (!this._familyTable.ContainsKey(m_node.Tag as FamilyTag)) {
                    continue;
                }
                HashSet<FamilyTag> m_families = this._familyTable[m_node.Tag as FamilyTag];
                foreach (FamilyTag item in m_families) {
                    bool has = false;
                    foreach (TreeNode p in m_node.Nodes) {
                        if (p.Tag != null && item.Equals(p.Tag)) {
                            has = true;
                            break;
                        }
                    }
                    if (!has) {
                        this.revitTreeView.AddNodeEx(item.Name, true, m_node).Tag = item;
                    }
                }
                for (int i = 0; i < m_node.Nodes.Count; i++) {
                    TreeNode f_node = m_node.Nodes[i];
                    if (f_node.Tag == null || f_node.Tag.GetType() != typeof(FamilyTag)) {
                        m_node.Nodes.RemoveAt(i);
                        i--;
                        continue;
                    }
                    if (!m_families.Contains(f_node.Tag as FamilyTag)) {
                        m_node.Nodes.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Same fixed-group refresh as in updateNormerixView. Groups whose VData table is empty
            // are skipped.
            foreach (TreeNode item in this.revitTreeView.Nodes) {
                HashSet<FamilyTag> curTable = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                TreeNode parent = null;
                switch (item.Text) {
                    case "注释类别":
                        curTable.UnionWith(data.VData.AnnotationCatTable.Keys);
                        parent = item;
                        break;
                    case "分析模型类别":
                        curTable.UnionWith(data.VData.AnalyticalModelCatTable.Keys);
                        parent = item;
                        break;
                    case "CAD链接":
                        curTable.UnionWith(data.VData.CADLinkTable.Keys);
                        parent = item;
                        break;
                    case "Revit链接":
                        curTable.UnionWith(data.VData.RevitLinkTable.Keys);
                        parent = item;
                        break;
                    default:
                        break;
                }
                if (curTable != null && parent != null && curTable.Count > 0) {
                    this.updateNodes(item, curTable);
                }
            }
            this.revitTreeView.ExpandAll();
        }
        /// <summary>
        ///  更新树节点Nodes
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="table">目标表</param>
        private void updateNodes(TreeNode parent, HashSet<FamilyTag> table) {
            // Two-way sync of a node's children to a tag set. Tags not found among the children
            // are added as checked nodes. Children are then removed if their Tag is null, is not
            // exactly a FamilyTag (subclasses fail the GetType test), or is not in the set.
            // Matching uses FamilyTag.Equals in the add step and the set's comparer in the remove
            // step.
            if (parent == null) {
                return;
            }
            foreach (FamilyTag item in table) {
                bool has = false;
                foreach (TreeNode node in parent.Nodes) {
                    if (node.Tag != null && item.Equals(node.Tag)) {
                        has = true;
                        break;
                    }
                }
                if (!has) {
                    this.revitTreeView.AddNodeEx(item.Name, true, parent).Tag = item;
                }
            }
            for (int i = 0; i < parent.Nodes.Count; i++) {
                TreeNode node = parent.Nodes[i];
                if (node.Tag == null || node.Tag.GetType() != typeof(FamilyTag)) {
                    parent.Nodes.RemoveAt(i);
                    i--;
                    continue;
                }
                if (!table.Contains(node.Tag as FamilyTag)) {
                    parent.Nodes.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// 更新整成整个树形视图
        /// </summary>
        public void Update() {
            // localization must come first, because updateRevitView reads the _familyTable it
            // refreshes. The floor tree is not reconciled here. Nodes added by the update methods
            // start checked rather than reading the saved VData states.
            this.localization();//本地化
            this.updateNormerixView();//更新算量模型类别视图
            this.updateRevitView();//更新revit模型类别视图
        }
        /// <summary>
        /// 管理外部事件的处理器
        /// </summary>
        private VisibilityExternalEvent eventHander;
        /// <summary>
        /// Raise asks Revit to run eventHander later. The check handlers only add to its
        /// ShowElements and HideElements sets, while applyBtn_Click clears both before refilling
        /// them.
        /// </summary>
        private ExternalEvent m_Event;
        /// <summary>
        /// 为父节点添加占位节点
        /// </summary>
        /// <param name="treeView">树形视图</param>
        /// <param name="parentNode">父节点</param>
        private void addPlaceHolder(TreeViewEx treeView, TreeNode parentNode) {
            // The placeholder has no Tag, so the check handlers and UpLoad skip it, and
            // updateNodes removes it.
            treeView.AddNodeEx("管道占位符", true, parentNode);
        }
        /// <summary>
        /// 实例化树形视图
        /// </summary>
        private void initNORMERIXTypeView() {
            // The tree is cleared before the data check, so with no RevitData it ends up empty.
            // Six top-level nodes are created in order: "算量模型", "未映射构件", "注释类别", "分析模型类别", "CAD链接"
            // and "Revit链接". Leaf states come from VData.SymbolVisibleTable and default to 1.
            // Through the CheckState cast, 0 is Unchecked, 1 Checked and 2 Indeterminate.
            normerixTypeTreeView.Nodes.Clear();
            if (RevitModel.Current().RevitDataCollection.Count < 1) {
                return;
            }
            //获取当前的RevitData――
            //算量模型(对于三维可视化来说就是每个Doc)对应一个RevitData
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            //构建按算量模型分类表
            Dictionary<string, HashSet<string>> normerixTypeTable = new Dictionary<string, HashSet<string>>();
            // Expands symbols into detail symbols the same way updateNormerixView does, so both
            // methods agree on which leaves exist.
            HashSet<FamilyTag> symbols = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (KeyValuePair<FamilyTag, string> item in data.NORMERIXTypeTable) {
                if (data.DetailSymbolTable.ContainsKey(item.Key)) {
                    symbols.UnionWith(data.DetailSymbolTable[item.Key]);
                } else {
                    symbols.Add(item.Key);
                }
            }
            foreach (FamilyTag symbol in symbols) {
                if (data.ElementTransData.ContainsKey(symbol)) {
                    ElementTransInfo info = data.ElementTransData[symbol];
                    if (normerixTypeTable.ContainsKey(info.NormerixCategory)) {
                        normerixTypeTable[info.NormerixCategory].Add(info.NormerixType);
                    } else {
                        HashSet<string> hs = new HashSet<string>();
                        hs.Add(info.NormerixType);
                        normerixTypeTable.Add(info.NormerixCategory, hs);
                    }
                }
            }
            //增加算量模型节点
            TreeNode normerixRoot = this.normerixTypeTreeView.AddNodeEx("算量模型", true, null);
            // Three levels are built: category, then type, then symbol. Type nodes carry the type
            // string as Tag, so the check handlers, which need a FamilyTag, ignore clicks on them.
            foreach (KeyValuePair<string, HashSet<string>> item in normerixTypeTable) {
                TreeNode p = this.normerixTypeTreeView.AddNodeEx(item.Key, true, normerixRoot);
                foreach (string subItem in item.Value) {
                    TreeNode sp = this.normerixTypeTreeView.AddNodeEx(subItem, true, p);
                    sp.Tag = subItem;
                    HashSet<string> nameHs = new HashSet<string>();
                    // For each type node, every symbol is scanned and only those whose translation
                    // matches this category and type are kept. The cost is symbols times type
                    // nodes.
                    foreach (FamilyTag m_item in symbols) {
                        if (data.ElementTransData.ContainsKey(m_item)) {
                            if (data.ElementTransData[m_item].NormerixCategory != item.Key ||
                                data.ElementTransData[m_item].NormerixType != subItem) {
                                continue;
                            }
                            string treeName = m_item.Name;
                            // Names are made unique within each type node only. The first symbol
                            // with a name gets the bare name. Later ones get a suffix: the system
                            // type name cut before its last "[", or the family name of the
                            // symbol's first element when there is no system type name. A
                            // duplicate with no elements, or whose family lookup returns null, is
                            // skipped and gets no node.
                            if (nameHs.Contains(treeName)) {
                                HashSet<Element> m_elements = null;
                                if (data.PartSymbolTable.ContainsKey(m_item)) {
                                    m_elements = data.PartSymbolTable[m_item];
                                } else if (data.SymbolTable.ContainsKey(m_item)) {
                                    m_elements = data.SymbolTable[m_item];
                                }
                                if (m_elements == null || m_elements.Count < 1) {
                                    continue;
                                }
                                FamilyTag m_family = RevitController.Family(m_elements.First());
                                if (m_family == null) {
                                    continue;
                                }
                                string typeName = m_item.SystemTypeName;
                                if (string.IsNullOrEmpty(typeName)) {
                                    treeName += "(" + m_family.Name + ")";
                                }
                                else {
                                    int index = typeName.LastIndexOf("[");
                                    if (index != -1) {
                                        typeName = typeName.Remove(index);
                                    }
                                    treeName += "(" + typeName + ")";
                                }
                            }
                            nameHs.Add(treeName);
                            //保存树节点状态
                            int count = 1;
                            if (data.VData.SymbolVisibleTable.ContainsKey(m_item)) {
                                count = data.VData.SymbolVisibleTable[m_item];
                            }
                            TreeNode m_sp = this.normerixTypeTreeView.AddNodeEx(treeName, (CheckState)count, sp);
                            m_sp.Tag = m_item;
                            this._SymbolNodeState[m_item] = count;
                        }//end if
                    }//end foreach
                }
            }
            //添加未映射构件到未映射类别节点表中
            HashSet<string> nameHs2 = new HashSet<string>();
            TreeNode notTrans = this.normerixTypeTreeView.AddNodeEx("未映射构件", true, null);
            foreach (KeyValuePair<FamilyTag, string> item in data.NORMERIXTypeTable) {
                // A null or empty mapping value marks a symbol that has no cost translation. Its
                // element set is looked up directly in SymbolTable.
                if (string.IsNullOrEmpty(item.Value)) {
                    HashSet<Element> elements = data.SymbolTable[item.Key];
                    string treeName = item.Key.Name;
                    if (nameHs2.Contains(treeName)) {
                        FamilyTag m_family = RevitController.Family(elements.First());
                        string typeName = item.Key.SystemTypeName;
                        if (string.IsNullOrEmpty(typeName)) {
                            treeName += "(" + m_family.Name + ")";
                        }
                        else {
                            int index = typeName.LastIndexOf("[");
                            if (index != -1) {
                                typeName = typeName.Remove(index);
                            }
                            treeName += "(" + typeName + ")";
                        }
                    }
                    nameHs2.Add(item.Key.Name);
                    int count = 1;
                    if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                        count = data.VData.SymbolVisibleTable[item.Key];
                    }
                    TreeNode n_sp = this.normerixTypeTreeView.AddNodeEx(treeName, (CheckState)count, notTrans);
                    n_sp.Tag = item.Key;
                }
            }
            //添加注释类别节点
            TreeNode anno = this.normerixTypeTreeView.AddNodeEx("注释类别", true, null);
            // The placeholder is added before the real entries, so this group always has at least
            // one child even when AnnotationCatTable is empty.
            addPlaceHolder(normerixTypeTreeView, anno);
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> item in data.VData.AnnotationCatTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.normerixTypeTreeView.AddNodeEx(item.Key.Name, (CheckState)count, anno);
                m_sp.Tag = item.Key;
            }
            //添加分析模型节点
            TreeNode anal = this.normerixTypeTreeView.AddNodeEx("分析模型类别", true, null);
            // This group gets no placeholder, so an empty AnalyticalModelCatTable leaves a node
            // with no children.
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> item in data.VData.AnalyticalModelCatTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.normerixTypeTreeView.AddNodeEx(item.Key.Name, (CheckState)count, anal);
                m_sp.Tag = item.Key;
            }
            //添加CAD链接
            TreeNode cadlink = this.normerixTypeTreeView.AddNodeEx("CAD链接", true, null);
            // The link tables map each tag to a single Element rather than to a set. Only the keys
            // are used to build nodes.
            foreach (KeyValuePair<FamilyTag, Element> item in data.VData.CADLinkTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.normerixTypeTreeView.AddNodeEx(item.Key.Name, (CheckState)count, cadlink);
                m_sp.Tag = item.Key;
            }
            //添加ＲＶＴ链接
            TreeNode revitlink = this.normerixTypeTreeView.AddNodeEx("Revit链接", true, null);
            foreach (KeyValuePair<FamilyTag, Element> item in data.VData.RevitLinkTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.normerixTypeTreeView.AddNodeEx(item.Key.Name, (CheckState)count, revitlink);
                m_sp.Tag = item.Key;
            }
            this.normerixTypeTreeView.ExpandAll();
            // Selects the first root, "算量模型", after expanding the whole tree.
            this.normerixTypeTreeView.SelectedNode = this.normerixTypeTreeView.Nodes[0];
        }
        /// <summary>
        /// 构建模型类别树形视图
        /// </summary>
        private void initRevitView() {
            // Only third-level nodes read saved states from SymbolVisibleTable. Category and
            // family nodes are always created checked. The third level comes from _familyTable, so
            // localization must have run first.
            revitTreeView.Nodes.Clear();
            if (RevitModel.Current().RevitDataCollection.Count < 1) {
                return;
            }
            //获取当前的RevitData――
            //算量模型(对于三维可视化来说就是每个Doc)对应一个RevitData
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            TreeNode save = this.revitTreeView.AddNodeEx("模型类别", true, null);
            foreach (KeyValuePair<FamilyTag, HashSet<FamilyTag>> item in data.CategoryTable) {
                TreeNode parent = revitTreeView.AddNodeEx(item.Key.Name, true, save);
                parent.Tag = item.Key;
                foreach (FamilyTag family in item.Value) {
                    TreeNode p = revitTreeView.AddNodeEx(family.Name, true, parent);
                    p.Tag = family;
                    // A family with no _familyTable entry stays a leaf that carries its FamilyTag.
                    if (!this._familyTable.ContainsKey(family)) {
                        continue;
                    }
                    HashSet<string> nameHs = new HashSet<string>();
                    foreach (FamilyTag m_family in this._familyTable[family]) {
                        int count = 1;
                        if (data.VData.SymbolVisibleTable.ContainsKey(m_family)) {
                            count = data.VData.SymbolVisibleTable[m_family];
                        }
                        // Within one family node, tags sharing a Name are merged: the first one
                        // gets a node and the rest are dropped without a suffix.
                        if (!nameHs.Contains(m_family.Name)) {
                            nameHs.Add(m_family.Name);
                            TreeNode t_sp = revitTreeView.AddNodeEx(m_family.Name, (CheckState)count, p);
                            t_sp.Tag = m_family;
                        }
                    }
                }
            }
            //添加注释类别节点
            TreeNode anno = this.revitTreeView.AddNodeEx("注释类别", true, null);
            // These groups use the same VData keys as the normerix tree. This lets
            // revitViewAfterCheck find matching leaves in the other tree through AlmostEqual.
            addPlaceHolder(revitTreeView, anno);
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> item in data.VData.AnnotationCatTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.revitTreeView.AddNodeEx(item.Key.Name, (CheckState)count, anno);
                m_sp.Tag = item.Key;
            }
            //添加分析模型节点
            TreeNode anal = this.revitTreeView.AddNodeEx("分析模型类别", true, null);
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> item in data.VData.AnalyticalModelCatTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.revitTreeView.AddNodeEx(item.Key.Name, (CheckState)count, anal);
                m_sp.Tag = item.Key;
            }
            //添加CAD链接节点
            TreeNode cadLink = this.revitTreeView.AddNodeEx("CAD链接", true, null);
            foreach (KeyValuePair<FamilyTag, Element> item in data.VData.CADLinkTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.revitTreeView.AddNodeEx(item.Key.Name, (CheckState)count, cadLink);
                m_sp.Tag = item.Key;
            }
            //添加链接节点
            TreeNode revitLink = this.revitTreeView.AddNodeEx("Revit链接", true, null);
            foreach (KeyValuePair<FamilyTag, Element> item in data.VData.RevitLinkTable) {
                int count = 1;
                if (data.VData.SymbolVisibleTable.ContainsKey(item.Key)) {
                    count = data.VData.SymbolVisibleTable[item.Key];
                }
                TreeNode m_sp = this.revitTreeView.AddNodeEx(item.Key.Name, (CheckState)count, revitLink);
                m_sp.Tag = item.Key;
            }
            this.revitTreeView.ExpandAll();
            this.revitTreeView.SelectedNode = this.revitTreeView.Nodes[0];
        }
        /// <summary>
        /// Builds one root, "算量楼层", with a node per GFloor key of FloorBelongTable, sorted by
        /// GFloor.OrderByBigger. Each node takes its state from FloorVisibleTable (default 1) and
        /// carries its GFloor as Tag. The root has no Tag, so floorViewAfterCheck ignores clicks on
        /// it.
        /// </summary>
        private void initFloorView() {
            this.gFloorTreeView.Nodes.Clear();
            if (RevitModel.Current().RevitDataCollection.Count < 1) {
                return;
            }
            TreeNode root = this.gFloorTreeView.AddNodeEx("算量楼层", true, null);
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            List<GFloor> floorList = data.FloorBelongTable.Keys.ToList();
            floorList.Sort(GFloor.OrderByBigger);
            foreach (GFloor item in floorList) {
                int count = 1;
                if (RevitModel.Current().RevitDataCollection[0].VData.FloorVisibleTable.ContainsKey(item)) {
                    count = RevitModel.Current().RevitDataCollection[0].VData.FloorVisibleTable[item];
                }
                TreeNode f = this.gFloorTreeView.AddNodeEx(item.ToDescript(), (CheckState)count, root);
                f.Tag = item;
            }
            this.gFloorTreeView.ExpandAll();
            this.gFloorTreeView.SelectedNode = gFloorTreeView.Nodes[0];
        }
        /// <summary>
        /// 对于gld树节点的打勾事件的处理
        /// </summary>
        /// <param name="curNode">当前树节点</param>
        private void normerixViewAfterCheck(TreeNode curNode) {
            // Order of work: ignore nodes without a FamilyTag, record the new state, and copy it
            // into the Revit tree. If auto-refresh is off, stop there and leave the model to
            // Apply. Otherwise collect the affected elements, limit them to checked floors for
            // mapped symbols, queue them to show or hide, and raise the event.
            TreeNode e = curNode;
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
            //如果是叶子节点，此节点必须为FamilyTag标记，一定是实例
            if (!(e.Tag is FamilyTag)) {
                return;
            }
            FamilyTag symbol = e.Tag as FamilyTag;
            //保存树节点状态
            if (this._SymbolNodeState.ContainsKey(symbol)) {
                // Only tags that are already keys, set by localization or initNORMERIXTypeView,
                // are updated. Other tags are not added to the dictionary.
                this._SymbolNodeState[symbol] = (int)TreeViewEx.GetNodeState(e);
            }
            //更新模型类别树形视图相关的节点状态
            this.revitTreeView.AfterCheckEx -= new AfterCheckedEvent(revitViewAfterCheck);
            this.updateRevitViewCheckStae(e);
            this.revitTreeView.AfterCheckEx += new AfterCheckedEvent(revitViewAfterCheck);
            // The copy into the Revit tree happens even when auto-refresh is off. Only the model
            // update is skipped.
            if (this.cbRefresh.IsChecked == false) {
                return;
            }
            //获取点击相关的所有构件
            if (data.PartSymbolTable.ContainsKey(symbol)) {
                elements.UnionWith(data.PartSymbolTable[symbol]);
            } else if (data.SymbolTable.ContainsKey(symbol)) {
                elements.UnionWith(data.SymbolTable[symbol]);
            }
            // A mapped symbol, meaning any ElementTransData key AlmostEqual to it, is limited to
            // elements on floors that are checked. Example: the symbol has element ids {1, 2, 3}
            // and the only checked floor holds {2, 3, 9}. Only {2, 3} are shown or hidden. With no
            // floor checked, the intersection is empty and nothing changes.
            if (data.ElementTransData.Keys.Any(key => key.AlmostEqual(symbol))) {
                HashSet<Element> floorElements = new HashSet<Element>(ElementComparer.Comparer);
                var nodes = this.gFloorTreeView.CheckedNodes();
                foreach (TreeNode node in nodes) {
                    // Only floors whose state is exactly Checked count. The Tag test leaves out
                    // the "算量楼层" root.
                    if (TreeViewEx.GetNodeState(node) == CheckState.Checked
                        && node.Tag != null && node.Tag is GFloor) {
                        foreach (KeyValuePair<GFloor, HashSet<int>> item in data.FloorBelongTable) {
                            if (GFloor.FloorComparer.Equals(item.Key, node.Tag as GFloor)) {
                                Document doc = data.Document;
                                List<Element> floorelements = new List<Element>();
                                foreach (int ID in item.Value) {
                                    // FloorBelongTable stores integer ids. Each is resolved
                                    // against data.Document, and ids that give no element or an
                                    // invalid one are dropped.
                                    Element element = doc.GetElement(new ElementId(ID));
                                    if (element != null && element.IsValidObject) {
                                        floorelements.Add(element);
                                    }
                                }
                                floorElements.UnionWith(floorelements);
                            }
                        }
                    }
                }
                elements.IntersectWith(floorElements);
            } else {
                // An unmapped symbol ignores floors. The elements from VData.FilterElements are
                // added to those already collected.
                elements.UnionWith(data.VData.FilterElements(symbol));
            }
            //查看状态
            CheckState state = TreeViewEx.GetNodeState(e);
            // Only Checked shows. Unchecked and Indeterminate both hide.
            if (state == CheckState.Checked) {
                eventHander.ShowElements.UnionWith(elements);
            } else {
                eventHander.HideElements.UnionWith(elements);
            }
            // Raise only queues the handler, so the sets can gather changes from several clicks
            // before Revit runs it.
            m_Event.Raise();
        }
        /// <summary>
        /// 对于模型类别树节点的打勾事件的处理
        /// </summary>
        /// <param name="curNode">当前树节点</param>
        private void revitViewAfterCheck(TreeNode curNode) {
            // The mirror of normerixViewAfterCheck. Every normerix leaf whose FamilyTag is
            // AlmostEqual to the clicked tag takes the clicked node's state, while
            // normerixViewAfterCheck is detached. _SymbolNodeState is updated only when the
            // clicked tag is a _SymbolTable key whose set contains the matched leaf tag.
            TreeNode e = curNode;
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            //如果是类型参照，此节点必须为FamilyTag标记，一定是实例
            if (!(e.Tag is FamilyTag)) {
                return;
            }
            FamilyTag symbol = e.Tag as FamilyTag;
            //跟新gld树形视图的节点状态
            this.normerixTypeTreeView.AfterCheckEx -= new AfterCheckedEvent(normerixViewAfterCheck);
            List<TreeNode> normerixNodes = this.normerixTypeTreeView.GetAllNodes();
            // This int state is read from the Revit tree and written unchanged into matching
            // normerix leaves.
            int state = this.revitTreeView.GetState(e);
            foreach (TreeNode item in normerixNodes) {
                if (item.Tag == null) {
                    continue;
                }
                if (item.Tag.GetType() != typeof(FamilyTag)) {
                    continue;
                }
                if (symbol.AlmostEqual(item.Tag as FamilyTag)) {
                    this.normerixTypeTreeView.SetState(item, state);
                    if (this._SymbolTable.ContainsKey(symbol)) {
                        if (this._SymbolTable[symbol].Contains(item.Tag as FamilyTag)) {
                            this._SymbolNodeState[item.Tag as FamilyTag] = state;
                        }
                    }
                }
            }
            this.normerixTypeTreeView.AfterCheckEx += new AfterCheckedEvent(normerixViewAfterCheck);
            if (this.cbRefresh.IsChecked == false) {
                return;
            }
            HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
            // Elements are gathered from every SymbolTable key AlmostEqual to the clicked tag, not
            // by exact lookup. Unlike normerixViewAfterCheck, PartSymbolTable is not used here.
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> item in data.SymbolTable) {
                if (item.Key.AlmostEqual(symbol)) {
                    elements.UnionWith(item.Value);
                }
            }
            // Same floor limit as normerixViewAfterCheck: for mapped symbols, only elements on
            // floors checked in the floor tree are affected.
            if (data.ElementTransData.Keys.Any(key => key.AlmostEqual(symbol))) {
                HashSet<Element> floorElements = new HashSet<Element>(ElementComparer.Comparer);
                var nodes = this.gFloorTreeView.CheckedNodes();
                foreach (TreeNode node in nodes) {
                    if (TreeViewEx.GetNodeState(node) == CheckState.Checked
                        && node.Tag != null && node.Tag is GFloor) {
                        foreach (KeyValuePair<GFloor, HashSet<int>> item in data.FloorBelongTable) {
                            if (GFloor.FloorComparer.Equals(item.Key, node.Tag as GFloor)) {
                                Document doc = data.Document;
                                List<Element> floorelements = new List<Element>();
                                foreach (int ID in item.Value) {
                                    Element element = doc.GetElement(new ElementId(ID));
                                    if (element != null && element.IsValidObject) {
                                        floorelements.Add(element);
                                    }
                                }
                                floorElements.UnionWith(floorelements);
                            }
                        }
                    }
                }
                elements.IntersectWith(floorElements);
            } else {
                //获取点击相关的所有构件
                elements.UnionWith(data.VData.FilterElements(symbol));
            }
            //查看状态
            CheckState fistate = TreeViewEx.GetNodeState(e);
            if (fistate == CheckState.Checked) {
                eventHander.ShowElements.UnionWith(elements);
            } else {
                eventHander.HideElements.UnionWith(elements);
            }
            m_Event.Raise();
        }
        /// <summary>
        /// Returns before any work when auto-refresh is off; floors have no cross-tree mirroring.
        /// Elements of every checked normerix leaf, mapped or not, are intersected with the toggled
        /// floor's elements only. Example: the leaves give ids {1, 2, 3} and the floor holds {3,
        /// 4}. Element 3 alone is shown when the floor is checked, or hidden otherwise.
        /// </summary>
        private void floorViewAfterCheck(TreeNode curNode) {
            if (this.cbRefresh.IsChecked == false) {
                return;
            }
            TreeNode e = curNode;
            //如果楼层树节点不是一个楼层，则返回
            if (!(e.Tag is GFloor)) {
                return;
            }
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            IList<TreeNode> normerixNodes = this.normerixTypeTreeView.CheckedNodes();
            HashSet<Element> symbols = new HashSet<Element>(ElementComparer.Comparer);
            foreach (TreeNode item in normerixNodes) {
                if (item.Tag != null && item.Tag is FamilyTag) {
                    FamilyTag family = item.Tag as FamilyTag;
                    if (data.PartSymbolTable.ContainsKey(family)) {
                        symbols.UnionWith(data.PartSymbolTable[family]);
                    } else if (data.SymbolTable.ContainsKey(family)) {
                        symbols.UnionWith(data.SymbolTable[family]);
                    }
                }
            }
            {
                //获取楼层关联的构件实例
                HashSet<Element> floorElements = new HashSet<Element>(ElementComparer.Comparer);
                foreach (KeyValuePair<GFloor, HashSet<int>> item in data.FloorBelongTable) {
                    // Floors are compared with FloorComparer over every key rather than looked up
                    // directly. All keys equal to the toggled floor add their elements.
                    if (GFloor.FloorComparer.Equals(item.Key, e.Tag as GFloor)) {
                        Document doc = data.Document;
                        List<Element> elements = new List<Element>();
                        foreach (int ID in item.Value) {
                            Element element = doc.GetElement(new ElementId(ID));
                            if (element != null && element.IsValidObject) {
                                elements.Add(element);
                            }
                        }
                        floorElements.UnionWith(elements);
                    }
                }
                symbols.IntersectWith(floorElements);
            }
            //查看楼层状态
            CheckState state = TreeViewEx.GetNodeState(e);
            if (state == CheckState.Checked) {
                eventHander.ShowElements.UnionWith(symbols);
            } else {
                eventHander.HideElements.UnionWith(symbols);
            }
            m_Event.Raise();
        }
        /// <summary>
        /// 更新模型类别叶子树节点的状态
        /// </summary>
        /// <param name="node">被更新的节点</param>
        private void updateRevitViewCheckStae(TreeNode node) {
            // Recomputes every Revit node tagged with a FamilyTag. A node whose tag is a
            // _SymbolTable key takes a state derived from its symbols' _SymbolNodeState values.
            // Any other node takes the clicked node's state, but only when the two tags' ToString
            // results match.
            if (node == null || node.Tag.GetType() != typeof(FamilyTag)) {
                return;
            }
            FamilyTag symbol = node.Tag as FamilyTag;
            List<TreeNode> revitNodes = this.revitTreeView.GetAllNodes();
            // State of the clicked node, read from the normerix tree. It is used only for nodes
            // that are not _SymbolTable keys.
            int state = this.normerixTypeTreeView.GetState(node);
            foreach (TreeNode item in revitNodes) {
                if (item.Tag == null || item.Tag.GetType() != typeof(FamilyTag)) {
                    continue;
                }
                FamilyTag m_family = item.Tag as FamilyTag;
                if (this._SymbolTable.ContainsKey(m_family)) {
                    // Symbols missing from _SymbolNodeState count as not visible.
                    int count = 0;
                    foreach (FamilyTag subitem in this._SymbolTable[m_family]) {
                        if (this._SymbolNodeState.ContainsKey(subitem)) {
                            if (1 == this._SymbolNodeState[subitem]) {
                                ++count;
                            }
                        }
                    }
                    int nodeState = 1;//可见性（0表示不可见1表示可见）
                    // Example: a family with symbols {A, B, C}, where A and B are 1 and C is 0,
                    // gives count 2 of 3 and state 2, partly visible. An empty symbol set gives
                    // count 0 equal to Count 0, so the state is 1.
                    if (count == this._SymbolTable[m_family].Count) {
                        nodeState = 1;//三种状态，０表示全不选中，１表示全选中，2表示中间状态
                    } else if (count == 0) {
                        nodeState = 0;
                    } else {
                        nodeState = 2;
                    }
                    this.revitTreeView.SetState(item, nodeState);
                } else {
                    if (symbol.ToString() == m_family.ToString()) {
                        this.revitTreeView.SetState(item, state);
                    }
                }
            }
        }
        /// <summary>
        /// 启动Revit工作窗口面板
        /// </summary>
        /// <param name="data"></param>
        public void SetupDockablePane(DockablePaneProviderData data) {
            // Revit calls this when the pane is registered. The page itself becomes the pane
            // content, initially docked on the right.
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Right;
        }
        /// <summary>
        /// Fixed id for this dockable pane. Registering and later looking up the pane both go
        /// through this same value.
        /// </summary>
        public static DockablePaneId VISIBILITYPANEID = new DockablePaneId(new Guid("696C947A-A553-49A8-AD81-31D175B98D4D"));
        /// <summary>
        /// 对于”应用“按钮的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void applyBtn_Click(object sender, RoutedEventArgs e) {
            // Apply recomputes everything instead of working incrementally. It shows elements of
            // checked normerix leaves that lie on checked floors and hides every other element in
            // data.Elements. Example: data.Elements {1..5}, leaves give {1, 2, 3}, checked floors
            // hold {2, 3, 4}. Then {2, 3} are shown and {1, 4, 5} hidden.
            eventHander.ShowElements.Clear();
            eventHander.HideElements.Clear();
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            IList<TreeNode> normerixNodes = this.normerixTypeTreeView.CheckedNodes();
            HashSet<Element> symbols = new HashSet<Element>(ElementComparer.Comparer);
            foreach (TreeNode node in normerixNodes) {
                // This test uses "is", which also accepts subclasses of FamilyTag, unlike the
                // exact GetType checks used elsewhere.
                if (node.Tag is FamilyTag) {
                    FamilyTag family = node.Tag as FamilyTag;
                    if (data.PartSymbolTable.ContainsKey(family)) {
                        symbols.UnionWith(data.PartSymbolTable[family]);
                    } else if (data.SymbolTable.ContainsKey(family)) {
                        symbols.UnionWith(data.SymbolTable[family]);
                    }
                }
            }
            {
                //获取楼层关联的构件实例
                IList<TreeNode> floorNodes = this.gFloorTreeView.CheckedNodes();
                HashSet<Element> floorElements = new HashSet<Element>(ElementComparer.Comparer);
                foreach (TreeNode node in floorNodes) {
                    // Floors are found here by direct dictionary lookup. The check handlers
                    // instead scan every key with FloorComparer.
                    if (node.Tag != null && node.Tag is GFloor && data.FloorBelongTable.ContainsKey(node.Tag as GFloor)) {
                        HashSet<int> IDs = data.FloorBelongTable[node.Tag as GFloor];
                        Document doc = data.Document;
                        List<Element> elements = new List<Element>();
                        foreach (int ID in IDs) {
                            Element element = doc.GetElement(new ElementId(ID));
                            if (element != null && element.IsValidObject) {
                                elements.Add(element);
                            }
                        }
                        floorElements.UnionWith(elements);
                    }
                }
                // With no floor checked, floorElements is empty. Nothing is shown and every
                // element in data.Elements is hidden.
                symbols.IntersectWith(floorElements);
                this.eventHander.ShowElements.UnionWith(symbols);
                {
                    //对于未选中的节点进行处理
                    HashSet<Element> hideElements = new HashSet<Element>(ElementComparer.Comparer);
                    hideElements.UnionWith(data.Elements);
                    hideElements.ExceptWith(symbols);
                    this.eventHander.HideElements.UnionWith(hideElements);
                    m_Event.Raise();
                }
            }
        }
        /// <summary>
        /// 对于cbRefresh复选框的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbRefresh_Click(object sender, RoutedEventArgs e) {
            // IsChecked is a nullable bool. Only true disables Apply, so a null value leaves Apply
            // enabled.
            if (this.cbRefresh.IsChecked == true) {
                this.applyBtn.IsEnabled = false;
            } else {
                this.applyBtn.IsEnabled = true;
            }
        }
        /// <summary>
        /// 把控制界面常改变的属性更新到缓存vData中
        /// </summary>
        /// <param name="write">是否把缓存写入到模型文档中</param>
        public void UpLoad(bool write = true) {
            // Copies the current tree states into VData. Both tables are cleared first, so tags no
            // longer shown in any tree are not kept. States are stored as CheckState ints (0, 1,
            // 2).
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            data.VData.SymbolVisibleTable.Clear();
            data.VData.FloorVisibleTable.Clear();
            List<TreeNode> gFloorAllNodes = this.gFloorTreeView.GetAllNodes();
            foreach (TreeNode node in gFloorAllNodes) {
                if (node.Tag != null && node.Tag is GFloor) {
                    int state = (int)TreeViewEx.GetNodeState(node);
                    data.VData.FloorVisibleTable[node.Tag as GFloor] = state;
                }
            }
            gFloorAllNodes.Clear();
            gFloorAllNodes = this.normerixTypeTreeView.GetAllNodes();
            foreach (TreeNode node in gFloorAllNodes) {
                if (node.Tag != null && node.Tag is FamilyTag) {
                    int state = (int)TreeViewEx.GetNodeState(node);
                    data.VData.SymbolVisibleTable[node.Tag as FamilyTag] = state;
                }
            }
            gFloorAllNodes.Clear();
            // The Revit tree is written after the normerix tree into the same SymbolVisibleTable.
            // For a tag present in both trees, the Revit tree's state wins.
            gFloorAllNodes = this.revitTreeView.GetAllNodes();
            foreach (TreeNode node in gFloorAllNodes) {
                if (node.Tag != null && node.Tag is FamilyTag) {
                    int state = (int)TreeViewEx.GetNodeState(node);
                    data.VData.SymbolVisibleTable[node.Tag as FamilyTag] = state;
                }
            }
            // With write false, only the in-memory VData tables change. Otherwise DocStorager is
            // asked to store both tables.
            if (write == false) {
                return;
            }
            RevitModel.Current().DocStorager.SetSymbolVisibleTable();
            RevitModel.Current().DocStorager.SetFloorVisibleTable();
        }
    }
}
