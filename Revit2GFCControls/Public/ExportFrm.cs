/*
 * Lets the user pick which floors and which element types of the host and linked Revit documents
 * go into an export, then turns those picks into per-document element lists. The constructor loads
 * stored settings, builds the floor tree, and then builds the element tree from each document's
 * type tables, with previously saved check flags restored. Pressing export reads both trees and
 * rewrites the check flags in elementTreeDatas. It then fills each RevitData's SelectElement with
 * elements that match a checked type and belong to a checked floor, and in export-all mode saves
 * the choices back to document storage. Choices and clicks are also reported to the
 * UserTrackingAction singleton.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Panel = System.Windows.Forms.Panel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitExport.FENSALIX;
using Revit2GFCModel.Floor;
using Revit2GFCControls.NavigationPage;

namespace Revit2GFCControls.Public
{
	/// <summary>
	/// Dialog form that closes with DialogResult.OK after a successful export and with Cancel
	/// otherwise; callers can check HasData before showing it.
	/// </summary>
	public class ExportFrm : Form
	{
		/// <summary>
		/// True exports every element; false limits host-document elements to those in the active
		/// graphical view, both when listing types and when collecting elements.
		/// </summary>
		private bool bExportAll = true;

		/// <summary>
		/// Cleared when there are no floors, no documents, or only empty category sets, so the
		/// caller can skip showing an empty dialog.
		/// </summary>
		private bool _hasData = true;

		/// <summary>
		/// Category/type/family-tag data per document, keyed by RevitData.UniqueID. It is built by
		/// buildTreeData, shown by InitialElement, and its Tag flags are overwritten on export and
		/// then persisted.
		/// </summary>
		private Dictionary<int, HashSet<QCElementInfo>> elementTreeDatas = new Dictionary<int, HashSet<QCElementInfo>>();

		private IContainer components = null;

		private Panel panel1;

		private GroupBox groupBox1;

		private TreeViewEx m_levelTree;

		private Panel panel2;

		private GroupBox groupBox2;

		private TreeViewEx m_elementTree;

		private Button m_cancelBtn;

		private Button m_exportBtn;

		private Button m_levelRerverseSelectBtn;

		private Button m_levelUnSelectAllBtn;

		private Button m_levelSelectAllBtn;

		private Button m_elementRerverseSelectBtn;

		private Button m_elementUnSelectAllBtn;

		private Button m_elementSelectAllBtn;

		public ExportFrm(bool bExportAll)
		{
			// Must be set before InitializeComponent and InitialData, because GetVisibleFamilyTag
			// reads it while the element tree is being filled.
			this.bExportAll = bExportAll;
			InitializeComponent();
			base.ShowInTaskbar = false;
			base.MaximizeBox = false;
			if (bExportAll)
			{
				UserTrackingAction.GetInstance().ExportMode = UserTrackingAction.ExportModeAll;
			}
			else
			{
				UserTrackingAction.GetInstance().ExportMode = UserTrackingAction.ExportModeVisible;
				UserTrackingAction.GetInstance().IsExportAll = false;
			}
			// A null result leaves the existing ProjectInfoSettingTable in place.
			IDictionary<string, string> projectSetInfo = RevitModel.Current().DocStorager.GetProjectSetInfo();
			if (projectSetInfo != null)
			{
				RevitModel.Current().ProjectInfoSettingTable = projectSetInfo;
			}
			RevitModel.Current().BreakByFloor = RevitModel.Current().DocStorager.GetIsSplitColumn();
			double floorSplitSetVal = RevitModel.Current().DocStorager.GetFloorSplitSetVal();
			// Only a positive stored value replaces FloorBelongValue, so zero or negative keeps
			// the current one.
			if (floorSplitSetVal > 0.0)
			{
				RevitModel.Current().FloorBelongValue = floorSplitSetVal;
			}
			// Handlers are attached before the trees are filled, but each handler only reports the
			// node equal to the tree's CurClickNode.
			m_elementTree.AfterCheckEx += ElementTree_AfterClickEvent;
			m_levelTree.AfterCheckEx += LevelTree_AfterClickEvent;
			List<GFloor> savedFloors = Utility.GetSavedFloors();
			List<GFloor> exportFloorData = RevitModel.Current().DocStorager.GetExportFloorData();
			// With no stored floor selection, the ExportElement flags from GetSavedFloors are kept
			// as they are; otherwise a floor is checked only if it equals one in the stored list.
			if (exportFloorData != null)
			{
				foreach (GFloor item in savedFloors)
				{
					GFloor curFloor = item;
					if (exportFloorData.Any((GFloor x) => x.Equals(curFloor)))
					{
						item.ExportElement = true;
					}
					else
					{
						item.ExportElement = false;
					}
				}
			}
			// Builds the floor tree first; InitialData then calls InitialElement, so both trees
			// are ready once the constructor returns.
			InitialData(savedFloors);
		}

		private void ElementTree_AfterClickEvent(TreeNode node)
		{
			if (node == m_elementTree.CurClickNode)
			{
				UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21002", "", "");
			}
		}

		private void LevelTree_AfterClickEvent(TreeNode node)
		{
			if (node == m_levelTree.CurClickNode)
			{
				UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21001", "", "");
			}
		}

		/// <summary>
		/// Linear search for the category whose name matches case-insensitively; the first match is
		/// returned through info. Returns false and leaves info untouched when there is none.
		/// </summary>
		private bool HasElement(HashSet<QCElementInfo> infos, string name, ref QCElementInfo info)
		{
			bool result = false;
			foreach (QCElementInfo info2 in infos)
			{
				if (string.Compare(info2.Category, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					info = info2;
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Same search over info.Detail, matching the type name case-insensitively.
		/// </summary>
		private bool HasElement(QCElementInfo info, string name, ref QCElementDetail detail)
		{
			bool result = false;
			foreach (QCElementDetail item in info.Detail)
			{
				if (string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					detail = item;
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Groups family tags into category, type and tag per document, then overlays saved check
		/// flags. For example, tags A and B that both map to category "Wall" and type "W1" become
		/// one Wall info with one W1 detail whose Tag is {A:true, B:true}.
		/// </summary>
		private void buildTreeData()
		{
			UIDocument uIDocument = new UIDocument(RevitModel.Current().CurDocument);
			// Ids of all elements in the current document's active graphical view; these are used
			// to drop linked-model entries whose id is not in that view.
			FilteredElementCollector filteredElementCollector = new FilteredElementCollector(RevitModel.Current().CurDocument, uIDocument.ActiveGraphicalView.Id);
			ICollection<ElementId> collector = filteredElementCollector.ToElementIds();
			HashSet<QCElementInfo> hashSet = new HashSet<QCElementInfo>(QCElementInfoComparer.Comparer);
			HashSet<FamilyTag> hashSet2 = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
			foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
			{
				RevitData curData = revitData;
				// Only linked documents listed by GetDocLinkIds, or documents that are not linked
				// at all, are processed.
				if (RevitController.GetDocLinkIds().Contains(curData.UniqueID) || !curData.Document.IsLinked)
				{
					// A UniqueID of -1 skips the view check; any other id must be among the active
					// view's element ids.
					if (curData.UniqueID != -1 && !collector.Any((ElementId e) => e.IntegerValue == curData.UniqueID))
					{
						continue;
					}
					// A fresh set per document, so each UniqueID key gets its own categories.
					hashSet = new HashSet<QCElementInfo>(QCElementInfoComparer.Comparer);
					hashSet2 = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
					// Each type-table key is expanded to its detail symbols when DetailSymbolTable
					// has an entry; otherwise the key itself is used.
					foreach (KeyValuePair<FamilyTag, string> item in curData.NORMERIXTypeTable)
					{
						if (curData.DetailSymbolTable.ContainsKey(item.Key))
						{
							hashSet2.UnionWith(curData.DetailSymbolTable[item.Key]);
						}
						else
						{
							hashSet2.Add(item.Key);
						}
					}
					foreach (FamilyTag item2 in hashSet2)
					{
						string normerixCategory = string.Empty;
						string normerixType = string.Empty;
						if (curData.ElementTransData.ContainsKey(item2))
						{
							normerixCategory = curData.ElementTransData[item2].NormerixCategory;
							normerixType = curData.ElementTransData[item2].NormerixType;
						}
						// Tags without both a category and a type name, including those missing
						// from ElementTransData, are left out of the tree.
						if (string.IsNullOrEmpty(normerixType) || string.IsNullOrEmpty(normerixCategory))
						{
							continue;
						}
						QCElementInfo info = null;
						// When the category exists, the tag is added to the matching type detail,
						// or to a new detail. In that case info is non-null, so the creation block
						// below is skipped.
						if (HasElement(hashSet, normerixCategory, ref info))
						{
							QCElementDetail detail = null;
							if (HasElement(info, normerixType, ref detail))
							{
								detail.Tag[item2] = true;
							}
							else
							{
								detail = new QCElementDetail();
								detail.Name = normerixType;
								detail.Tag[item2] = true;
								info.Detail.Add(detail);
							}
						}
						// info is still null only when no category matched, so a new category with
						// one detail holding this tag is created.
						if (info == null)
						{
							info = new QCElementInfo();
							info.Category = normerixCategory;
							QCElementDetail qCElementDetail = new QCElementDetail();
							qCElementDetail.Name = normerixType;
							qCElementDetail.Tag[item2] = true;
							info.Detail.Add(qCElementDetail);
							hashSet.Add(info);
						}
					}
					elementTreeDatas[curData.UniqueID] = hashSet;
				}
			}
			// Saved flags are applied only to documents, categories, types and tags that match
			// current data by Equals. Tags without a saved entry keep true.
			Dictionary<int, HashSet<QCElementInfo>> exportElementData = RevitModel.Current().DocStorager.GetExportElementData();
			if (exportElementData == null)
			{
				return;
			}
			foreach (KeyValuePair<int, HashSet<QCElementInfo>> item3 in exportElementData)
			{
				if (!elementTreeDatas.ContainsKey(item3.Key))
				{
					continue;
				}
				foreach (QCElementInfo stInfo in item3.Value)
				{
					IEnumerable<QCElementInfo> enumerable = elementTreeDatas[item3.Key].Where((QCElementInfo e) => e.Equals(stInfo));
					if (enumerable.Count() < 1)
					{
						continue;
					}
					QCElementInfo qCElementInfo = enumerable.FirstOrDefault();
					foreach (QCElementDetail stDetail in stInfo.Detail)
					{
						IEnumerable<QCElementDetail> enumerable2 = qCElementInfo.Detail.Where((QCElementDetail e) => e.Equals(stDetail));
						if (enumerable2 == null || enumerable2.Count() < 1)
						{
							continue;
						}
						QCElementDetail qCElementDetail = enumerable2.First();
						foreach (KeyValuePair<FamilyTag, bool> stdel in stDetail.Tag)
						{
							IEnumerable<KeyValuePair<FamilyTag, bool>> enumerable3 = qCElementDetail.Tag.Where((KeyValuePair<FamilyTag, bool> e) => e.Key.Equals(stdel.Key));
							if (enumerable3 != null && enumerable3.Count() >= 1)
							{
								KeyValuePair<FamilyTag, bool> keyValuePair = enumerable3.First();
								qCElementDetail.Tag[keyValuePair.Key] = stdel.Value;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs after buildTreeData and fills a four-level tree: document, category, type name and
		/// family-tag leaf.
		/// </summary>
		private void InitialElement()
		{
			buildTreeData();
			if (elementTreeDatas.Count == 0)
			{
				_hasData = false;
			}
			// If InitialData already cleared _hasData because there were no floors, it stays false
			// here.
			if (_hasData)
			{
				bool hasElements = false;
				for (int i = 0; i < elementTreeDatas.Count; i++)
				{
					KeyValuePair<int, HashSet<QCElementInfo>> keyValuePair = elementTreeDatas.ElementAt(i);
					if (keyValuePair.Value.Count > 0)
					{
						hasElements = true;
					}
				}
				_hasData = hasElements;
			}
			// Documents are labelled by their position in the dictionary: the first gets the fixed
			// main label, and later ones get a label built from the linked document's project
			// name.
			for (int j = 0; j < elementTreeDatas.Count; j++)
			{
				RevitData revitData = RevitModel.Current().RevitDataCollection.FirstOrDefault((RevitData x) => x.UniqueID == elementTreeDatas.ElementAt(j).Key);
				string actor = "";
				if (j == 0)
				{
					actor = "主模型";
				}
				else
				{
					actor = "链接模型 - " + Utility.GetProjectName(revitData.Document);
				}
				TreeNode treeNode = m_elementTree.AddNodeEx(actor, false);
				m_elementTree.SelectedNode = treeNode;
				treeNode.Tag = elementTreeDatas.ElementAt(j);
				foreach (QCElementInfo detail in elementTreeDatas.ElementAt(j).Value)
				{
					TreeNode treeNode2 = m_elementTree.AddNodeEx(detail.Category, false, treeNode);
					treeNode2.Tag = detail;
					foreach (QCElementDetail detail2 in detail.Detail)
					{
						// In visible-only mode, host tags with no element in the active view are
						// dropped, and a type with no remaining tags gets no node.
						Dictionary<FamilyTag, bool> visibleFamilyTag = GetVisibleFamilyTag(detail2.Tag, elementTreeDatas.ElementAt(j).Key);
						if (visibleFamilyTag.Count == 0)
						{
							continue;
						}
						TreeNode treeNode3 = m_elementTree.AddNodeEx(detail2.Name, false, treeNode2);
						treeNode3.Tag = detail2;
						foreach (KeyValuePair<FamilyTag, bool> item in visibleFamilyTag)
						{
							bool nameExists = false;
							foreach (TreeNode item2 in treeNode3.Nodes)
							{
								if (string.Compare(item2.Text, item.Key.Name) == 0)
								{
									nameExists = true;
									break;
								}
							}
							TreeNode treeNode4 = null;
							// The first leaf with a given name shows the plain name. Later leaves
							// with the same name get a suffix in parentheses, and are skipped when
							// no elements are found for the tag.
							if (!nameExists)
							{
								treeNode4 = m_elementTree.AddNodeEx(item.Key.Name, false, treeNode3);
							}
							else
							{
								HashSet<Element> hashSet = null;
								if (revitData.PartSymbolTable.ContainsKey(item.Key))
								{
									hashSet = revitData.PartSymbolTable[item.Key];
								}
								else if (revitData.SymbolTable.ContainsKey(item.Key))
								{
									hashSet = revitData.SymbolTable[item.Key];
								}
								if (hashSet == null || hashSet.Count < 1)
								{
									continue;
								}
								switch (RevitModel.Current().ProductType)
								{
								case "GQI":
									{
										string systemTypeName = item.Key.SystemTypeName;
										if (!string.IsNullOrEmpty(systemTypeName))
										{
											// For "GQI" the suffix is SystemTypeName cut at its
											// last "[", e.g. "Basic[2]" gives "(Basic)"; otherwise
											// the suffix is the family name of the first element
											// in the symbol table.
											int bracketIndex = systemTypeName.LastIndexOf("[");
											if (bracketIndex != -1)
											{
												systemTypeName = systemTypeName.Remove(bracketIndex);
											}
										}
										systemTypeName = "(" + systemTypeName + ")";
										treeNode4 = m_elementTree.AddNodeEx(item.Key.Name + systemTypeName, false, treeNode3);
										break;
									}
								default:
									{
										string familySuffix = "(" + RevitController.Family(hashSet.First()).Name + ")";
										treeNode4 = m_elementTree.AddNodeEx(item.Key.Name + familySuffix, false, treeNode3);
										break;
									}
								}
							}
							// Each leaf's Tag is a one-entry dictionary of tag and flag, which
							// GetSelectElement reads back on export.
							Dictionary<FamilyTag, bool> dictionary = new Dictionary<FamilyTag, bool>();
							dictionary[item.Key] = item.Value;
							treeNode4.Tag = dictionary;
							if (item.Value)
							{
								m_elementTree.CheckNode(treeNode4);
							}
							else
							{
								m_elementTree.UncheckNode(treeNode4);
							}
							// Lets the tree recompute the check state of related nodes after this
							// leaf is set.
							m_elementTree.UpdateRelNodeState(treeNode4);
						}
					}
					// Categories and documents left without child nodes are removed so no empty
					// branches are shown.
					if (treeNode2.Nodes.Count == 0)
					{
						treeNode2.Remove();
					}
				}
				if (treeNode.Nodes.Count == 0)
				{
					treeNode.Remove();
				}
			}
			m_elementTree.ExpandAll();
		}

		/// <summary>
		/// Returns tag unchanged in export-all mode or for any document other than UniqueID -1.
		/// Otherwise it keeps only the tags that have at least one element, taken from the first
		/// RevitData's tables, in the current document's active view.
		/// </summary>
		private Dictionary<FamilyTag, bool> GetVisibleFamilyTag(Dictionary<FamilyTag, bool> tag, int linkId)
		{
			if (bExportAll || linkId != -1)
			{
				return tag;
			}
			Dictionary<FamilyTag, bool> dictionary = new Dictionary<FamilyTag, bool>();
			foreach (KeyValuePair<FamilyTag, bool> item in tag)
			{
				HashSet<Element> hashSet = new HashSet<Element>(ElementComparer.Comparer);
				RevitData revitData = RevitModel.Current().RevitDataCollection[0];
				// SymbolTable is checked before PartSymbolTable here and in the export handler.
				if (revitData.SymbolTable.ContainsKey(item.Key))
				{
					hashSet.UnionWith(revitData.SymbolTable[item.Key]);
				}
				else if (revitData.PartSymbolTable.ContainsKey(item.Key))
				{
					hashSet.UnionWith(revitData.PartSymbolTable[item.Key]);
				}
				foreach (Element item2 in hashSet)
				{
					UIDocument uIDocument = new UIDocument(RevitModel.Current().CurDocument);
					if (new FilteredElementCollector(RevitModel.Current().CurDocument, uIDocument.ActiveGraphicalView.Id).ToElementIds().Contains(item2.Id))
					{
						dictionary.Add(item.Key, item.Value);
						break;
					}
				}
			}
			return dictionary;
		}

		public bool HasData()
		{
			return _hasData;
		}

		/// <summary>
		/// Builds a single root with each floor as a child, checked according to ExportElement and
		/// tagged with the GFloor, and then builds the element tree.
		/// </summary>
		private void InitialData(List<GFloor> floors)
		{
			if (floors.Count == 0)
			{
				_hasData = false;
			}
			TreeNode treeNode = m_levelTree.AddNodeEx("楼层", false);
			m_levelTree.UncheckNode(treeNode);
			m_levelTree.SelectedNode = treeNode;
			foreach (GFloor floor in floors)
			{
				TreeNode treeNode2 = null;
				if (floor.ExportElement)
				{
					treeNode2 = m_levelTree.AddNodeEx(floor.Description, true, treeNode);
					m_levelTree.CheckNode(treeNode2);
				}
				else
				{
					treeNode2 = m_levelTree.AddNodeEx(floor.Description, false, treeNode);
					m_levelTree.UncheckNode(treeNode2);
				}
				treeNode2.Tag = floor;
			}
			m_levelTree.ExpandAll();
			InitialElement();
		}

		/// <summary>
		/// Returns the checked floors and writes each floor's ExportElement to match its node. It
		/// also sets the tracking FloorSet text.
		/// </summary>
		private List<GFloor> GetSelectFloor()
		{
			bool allFloorsChecked = false;
			// A fully checked root means all floors, and FloorSet gets a fixed label.
			if (m_levelTree.Nodes.Count > 0 && TreeViewEx.GetNodeState(m_levelTree.Nodes[0]) == CheckState.Checked)
			{
				UserTrackingAction.GetInstance().FloorSet = "全部楼层";
				allFloorsChecked = true;
			}
			List<GFloor> list = new List<GFloor>();
			foreach (TreeNode node in m_levelTree.Nodes)
			{
				// An unchecked root clears ExportElement on every floor in GFloorManager, not only
				// on the floors in this tree.
				if (TreeViewEx.GetNodeState(node) == CheckState.Unchecked)
				{
					foreach (GFloor x in GFloorManager.Instance().GFloors)
					{
						x.ExportElement = false;
					}
					continue;
				}
				foreach (TreeNode node2 in node.Nodes)
				{
					GFloor gFloor = node2.Tag as GFloor;
					if (TreeViewEx.GetNodeState(node2) == CheckState.Unchecked)
					{
						gFloor.ExportElement = false;
					}
					else
					{
						gFloor.ExportElement = true;
						list.Add(node2.Tag as GFloor);
					}
				}
			}
			if (!allFloorsChecked)
			{
				UserTrackingAction.GetInstance().IsExportAll = false;
				if (list.Count == 1)
				{
					UserTrackingAction.GetInstance().FloorSet = list[0].Description;
				}
				else if (list.Count > 1)
				{
					// Names are joined in reverse tree order; checked floors F1, F2, F3 give
					// "F3、F2、F1".
					string floorSet = list.Last().Description;
					for (int index = list.Count - 2; index >= 0; index--)
					{
						floorSet = floorSet + "、" + list[index].Description;
					}
					UserTrackingAction.GetInstance().FloorSet = floorSet;
				}
			}
			return list;
		}

		/// <summary>
		/// Maps each document UniqueID to the set of tags on checked leaves. Unchecked document
		/// roots get no entry, while a checked root with no checked leaves gets an empty
		/// dictionary.
		/// </summary>
		private Dictionary<int, Dictionary<FamilyTag, bool>> GetSelectElement()
		{
			Dictionary<int, Dictionary<FamilyTag, bool>> dictionary = new Dictionary<int, Dictionary<FamilyTag, bool>>();
			foreach (TreeNode node in m_elementTree.Nodes)
			{
				Dictionary<FamilyTag, bool> dictionary2 = new Dictionary<FamilyTag, bool>();
				if (TreeViewEx.GetNodeState(node) == CheckState.Unchecked)
				{
					continue;
				}
				// A partly checked document root marks the tracking data as not exporting
				// everything.
				if (TreeViewEx.GetNodeState(node) != CheckState.Checked)
				{
					UserTrackingAction.GetInstance().IsExportAll = false;
					UserTrackingAction.GetInstance().ExportAllElement = "否";
				}
				foreach (TreeNode node3 in node.Nodes)
				{
					if (TreeViewEx.GetNodeState(node3) == CheckState.Unchecked)
					{
						continue;
					}
					foreach (TreeNode node4 in node3.Nodes)
					{
						if (TreeViewEx.GetNodeState(node4) == CheckState.Unchecked)
						{
							continue;
						}
						foreach (TreeNode node5 in node4.Nodes)
						{
							Dictionary<FamilyTag, bool> dictionary3 = node5.Tag as Dictionary<FamilyTag, bool>;
							if (TreeViewEx.GetNodeState(node5) == CheckState.Checked)
							{
								foreach (KeyValuePair<FamilyTag, bool> item in dictionary3)
								{
									dictionary2[item.Key] = true;
								}
							}
						}
					}
				}
				// The root's Tag is the KeyValuePair stored by InitialElement, and its Key is the
				// document's UniqueID.
				KeyValuePair<int, HashSet<QCElementInfo>> keyValuePair = (KeyValuePair<int, HashSet<QCElementInfo>>)node.Tag;
				dictionary[keyValuePair.Key] = dictionary2;
			}
			return dictionary;
		}

		private void ExportFrm_Load(object sender, EventArgs e)
		{
		}

		private void m_levelSelectAllBtn_Click(object sender, EventArgs e)
		{
			try
			{
				m_levelTree.CheckAll();
			}
			catch (Exception)
			{
			}
		}

		private void m_levelUnSelectAllBtn_Click(object sender, EventArgs e)
		{
			try
			{
				m_levelTree.UnCheckAll();
			}
			catch (Exception)
			{
			}
		}

		private void m_levelRerverseSelectBtn_Click(object sender, EventArgs e)
		{
			try
			{
				m_levelTree.ReverseCheck();
			}
			catch (Exception)
			{
			}
		}

		private void m_elementSelectAllBtn_Click(object sender, EventArgs e)
		{
			try
			{
				m_elementTree.CheckAll();
			}
			catch (Exception)
			{
			}
		}

		private void m_elementUnSelectAllBtn_Click(object sender, EventArgs e)
		{
			try
			{
				m_elementTree.UnCheckAll();
			}
			catch (Exception)
			{
			}
		}

		private void m_elementRerverseSelectBtn_Click(object sender, EventArgs e)
		{
			try
			{
				m_elementTree.ReverseCheck();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Any exception is swallowed, leaving the dialog open with no message.
		/// </summary>
		private void m_exportBtn_Click(object sender, EventArgs e)
		{
			try
			{
				List<GFloor> selectFloor = GetSelectFloor();
				// Floors are checked before elements, so with no floor checked the element tree is
				// never read.
				if (selectFloor.Count == 0)
				{
					TaskDialog.Show("提示", "没有选择楼层，请重新选择");
					return;
				}
				Dictionary<int, Dictionary<FamilyTag, bool>> selectElement = GetSelectElement();
				UserTrackingAction.GetInstance().HasLinkRevit = "否";
				// Linked models are reported as present when the project settings hold a non-empty
				// "LinkIds" entry.
				if (RevitModel.Current().ProjectInfoSettingTable.ContainsKey("LinkIds") && !string.IsNullOrEmpty(RevitModel.Current().ProjectInfoSettingTable["LinkIds"]))
				{
					UserTrackingAction.GetInstance().HasLinkRevit = "是";
				}
				// Only empty when every document root is unchecked.
				if (selectElement.Count == 0)
				{
					TaskDialog.Show("提示", "没有选择构件，请重新选择");
					return;
				}
				for (int i = 0; i < RevitModel.Current().RevitDataCollection.Count; i++)
				{
					RevitData revitData = RevitModel.Current().RevitDataCollection[i];
					List<FamilyTag> list = new List<FamilyTag>();
					if (selectElement.ContainsKey(revitData.UniqueID))
					{
						foreach (KeyValuePair<FamilyTag, bool> item in selectElement[revitData.UniqueID])
						{
							if (item.Value)
							{
								list.Add(item.Key);
							}
						}
					}
					// Rewrites every tag flag in this document's tree data to true if selected and
					// false otherwise, so the data persisted below matches the current choice.
					if (elementTreeDatas.ContainsKey(revitData.UniqueID))
					{
						foreach (QCElementInfo item2 in elementTreeDatas[revitData.UniqueID])
						{
							foreach (QCElementDetail item3 in item2.Detail)
							{
								Dictionary<FamilyTag, bool> dictionary = new Dictionary<FamilyTag, bool>(item3.Tag);
								item3.Tag.Clear();
								foreach (KeyValuePair<FamilyTag, bool> item4 in dictionary)
								{
									bool isSelected = false;
									foreach (FamilyTag item5 in list)
									{
										if (item5.Equals(item4.Key))
										{
											isSelected = true;
											break;
										}
									}
									if (isSelected)
									{
										item3.Tag[item4.Key] = true;
									}
									else
									{
										item3.Tag[item4.Key] = false;
									}
								}
							}
						}
					}
					HashSet<Element> hashSet = new HashSet<Element>(ElementComparer.Comparer);
					foreach (FamilyTag item6 in list)
					{
						if (revitData.SymbolTable.ContainsKey(item6))
						{
							hashSet.UnionWith(revitData.SymbolTable[item6]);
						}
						else if (revitData.PartSymbolTable.ContainsKey(item6))
						{
							hashSet.UnionWith(revitData.PartSymbolTable[item6]);
						}
						// In visible-only mode, host-document elements are intersected with the
						// active view's elements after each tag is added, so every element kept is
						// in that view.
						if (!bExportAll && !revitData.Document.IsLinked)
						{
							UIDocument uIDocument = new UIDocument(RevitModel.Current().CurDocument);
							hashSet.IntersectWith(new FilteredElementCollector(revitData.Document, uIDocument.ActiveGraphicalView.Id).ToElements());
						}
					}
					// SelectElement is rebuilt from scratch: for each checked floor in
					// FloorBelongTable, a copy of the selected elements is intersected with that
					// floor's valid elements and appended.
					revitData.SelectElement.Clear();
					foreach (KeyValuePair<GFloor, HashSet<int>> item7 in revitData.FloorBelongTable)
					{
						bool floorSelected = false;
						foreach (GFloor item8 in selectFloor)
						{
							if (item8.Equals(item7.Key))
							{
								floorSelected = true;
								break;
							}
						}
						if (floorSelected)
						{
							HashSet<Element> hashSet2 = new HashSet<Element>(ElementComparer.Comparer);
							foreach (Element item9 in hashSet)
							{
								hashSet2.Add(item9);
							}
							List<Element> list2 = new List<Element>();
							{
								foreach (int item10 in item7.Value)
								{
									// Ids that no longer resolve, or that resolve to invalid
									// objects, are dropped before the intersection.
									Document document = revitData.Document;
									ElementId id = new ElementId(item10);
									Element element = document.GetElement(id);
									if (element != null && element.IsValidObject)
									{
										list2.Add(element);
									}
								}
								hashSet2.IntersectWith(list2);
								revitData.SelectElement.AddRange(hashSet2);
							}
						}
					}
				}
				// Selections are saved to document storage only in export-all mode.
				if (bExportAll)
				{
					RevitModel.Current().DocStorager.SetExportElementData(elementTreeDatas);
					RevitModel.Current().DocStorager.SetExportFloorData(selectFloor);
				}
				base.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception)
			{
			}
		}

		private void m_cancelBtn_Click(object sender, EventArgs e)
		{
			try
			{
				base.DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception)
			{
			}
		}

		private void m_levelTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
		}

		/// <summary>
		/// Standard designer disposal of the components container before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the floor tree and its three buttons in the left panel, and the element tree, its
		/// three buttons, export and cancel in the right panel; it also wires the click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_levelRerverseSelectBtn = new System.Windows.Forms.Button();
			this.m_levelUnSelectAllBtn = new System.Windows.Forms.Button();
			this.m_levelSelectAllBtn = new System.Windows.Forms.Button();
			this.m_levelTree = new Revit2GFCControls.TreeViewEx();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_cancelBtn = new System.Windows.Forms.Button();
			this.m_exportBtn = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_elementRerverseSelectBtn = new System.Windows.Forms.Button();
			this.m_elementUnSelectAllBtn = new System.Windows.Forms.Button();
			this.m_elementSelectAllBtn = new System.Windows.Forms.Button();
			this.m_elementTree = new Revit2GFCControls.TreeViewEx();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Location = new System.Drawing.Point(3, 1);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(253, 622);
			this.panel1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.m_levelRerverseSelectBtn);
			this.groupBox1.Controls.Add(this.m_levelUnSelectAllBtn);
			this.groupBox1.Controls.Add(this.m_levelSelectAllBtn);
			this.groupBox1.Controls.Add(this.m_levelTree);
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox1.Location = new System.Drawing.Point(9, 4);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox1.Size = new System.Drawing.Size(241, 585);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "楼层列表";
			// 
			// m_levelRerverseSelectBtn
			// 
			this.m_levelRerverseSelectBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_levelRerverseSelectBtn.Location = new System.Drawing.Point(180, 553);
			this.m_levelRerverseSelectBtn.Name = "m_levelRerverseSelectBtn";
			this.m_levelRerverseSelectBtn.Size = new System.Drawing.Size(57, 23);
			this.m_levelRerverseSelectBtn.TabIndex = 3;
			this.m_levelRerverseSelectBtn.Text = "反选";
			this.m_levelRerverseSelectBtn.UseVisualStyleBackColor = true;
			this.m_levelRerverseSelectBtn.Click += new System.EventHandler(this.m_levelRerverseSelectBtn_Click);
			// 
			// m_levelUnSelectAllBtn
			// 
			this.m_levelUnSelectAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_levelUnSelectAllBtn.Location = new System.Drawing.Point(117, 553);
			this.m_levelUnSelectAllBtn.Name = "m_levelUnSelectAllBtn";
			this.m_levelUnSelectAllBtn.Size = new System.Drawing.Size(57, 23);
			this.m_levelUnSelectAllBtn.TabIndex = 2;
			this.m_levelUnSelectAllBtn.Text = "全清";
			this.m_levelUnSelectAllBtn.UseVisualStyleBackColor = true;
			this.m_levelUnSelectAllBtn.Click += new System.EventHandler(this.m_levelUnSelectAllBtn_Click);
			// 
			// m_levelSelectAllBtn
			// 
			this.m_levelSelectAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_levelSelectAllBtn.Location = new System.Drawing.Point(56, 553);
			this.m_levelSelectAllBtn.Name = "m_levelSelectAllBtn";
			this.m_levelSelectAllBtn.Size = new System.Drawing.Size(57, 23);
			this.m_levelSelectAllBtn.TabIndex = 1;
			this.m_levelSelectAllBtn.Text = "全选";
			this.m_levelSelectAllBtn.UseVisualStyleBackColor = true;
			this.m_levelSelectAllBtn.Click += new System.EventHandler(this.m_levelSelectAllBtn_Click);
			// 
			// m_levelTree
			// 
			this.m_levelTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_levelTree.Indent = 19;
			this.m_levelTree.ItemHeight = 19;
			this.m_levelTree.Location = new System.Drawing.Point(3, 22);
			this.m_levelTree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.m_levelTree.Name = "m_levelTree";
			this.m_levelTree.Size = new System.Drawing.Size(235, 525);
			this.m_levelTree.TabIndex = 0;
			this.m_levelTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_levelTree_AfterSelect);
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.Add(this.m_cancelBtn);
			this.panel2.Controls.Add(this.m_exportBtn);
			this.panel2.Controls.Add(this.groupBox2);
			this.panel2.Location = new System.Drawing.Point(262, 2);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(255, 622);
			this.panel2.TabIndex = 1;
			// 
			// m_cancelBtn
			// 
			this.m_cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_cancelBtn.Location = new System.Drawing.Point(177, 598);
			this.m_cancelBtn.Name = "m_cancelBtn";
			this.m_cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.m_cancelBtn.TabIndex = 3;
			this.m_cancelBtn.Text = "取消";
			this.m_cancelBtn.UseVisualStyleBackColor = true;
			this.m_cancelBtn.Click += new System.EventHandler(this.m_cancelBtn_Click);
			// 
			// m_exportBtn
			// 
			this.m_exportBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_exportBtn.Location = new System.Drawing.Point(96, 598);
			this.m_exportBtn.Name = "m_exportBtn";
			this.m_exportBtn.Size = new System.Drawing.Size(75, 23);
			this.m_exportBtn.TabIndex = 2;
			this.m_exportBtn.Text = "导出";
			this.m_exportBtn.UseVisualStyleBackColor = true;
			this.m_exportBtn.Click += new System.EventHandler(this.m_exportBtn_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.m_elementRerverseSelectBtn);
			this.groupBox2.Controls.Add(this.m_elementUnSelectAllBtn);
			this.groupBox2.Controls.Add(this.m_elementSelectAllBtn);
			this.groupBox2.Controls.Add(this.m_elementTree);
			this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox2.Location = new System.Drawing.Point(3, 4);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox2.Size = new System.Drawing.Size(249, 585);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "构件列表";
			// 
			// m_elementRerverseSelectBtn
			// 
			this.m_elementRerverseSelectBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_elementRerverseSelectBtn.Location = new System.Drawing.Point(187, 553);
			this.m_elementRerverseSelectBtn.Name = "m_elementRerverseSelectBtn";
			this.m_elementRerverseSelectBtn.Size = new System.Drawing.Size(57, 23);
			this.m_elementRerverseSelectBtn.TabIndex = 3;
			this.m_elementRerverseSelectBtn.Text = "反选";
			this.m_elementRerverseSelectBtn.UseVisualStyleBackColor = true;
			this.m_elementRerverseSelectBtn.Click += new System.EventHandler(this.m_elementRerverseSelectBtn_Click);
			// 
			// m_elementUnSelectAllBtn
			// 
			this.m_elementUnSelectAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_elementUnSelectAllBtn.Location = new System.Drawing.Point(124, 553);
			this.m_elementUnSelectAllBtn.Name = "m_elementUnSelectAllBtn";
			this.m_elementUnSelectAllBtn.Size = new System.Drawing.Size(57, 23);
			this.m_elementUnSelectAllBtn.TabIndex = 2;
			this.m_elementUnSelectAllBtn.Text = "全清";
			this.m_elementUnSelectAllBtn.UseVisualStyleBackColor = true;
			this.m_elementUnSelectAllBtn.Click += new System.EventHandler(this.m_elementUnSelectAllBtn_Click);
			// 
			// m_elementSelectAllBtn
			// 
			this.m_elementSelectAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_elementSelectAllBtn.Location = new System.Drawing.Point(63, 553);
			this.m_elementSelectAllBtn.Name = "m_elementSelectAllBtn";
			this.m_elementSelectAllBtn.Size = new System.Drawing.Size(57, 23);
			this.m_elementSelectAllBtn.TabIndex = 1;
			this.m_elementSelectAllBtn.Text = "全选";
			this.m_elementSelectAllBtn.UseVisualStyleBackColor = true;
			this.m_elementSelectAllBtn.Click += new System.EventHandler(this.m_elementSelectAllBtn_Click);
			// 
			// m_elementTree
			// 
			this.m_elementTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_elementTree.Indent = 19;
			this.m_elementTree.ItemHeight = 19;
			this.m_elementTree.Location = new System.Drawing.Point(2, 22);
			this.m_elementTree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.m_elementTree.Name = "m_elementTree";
			this.m_elementTree.Size = new System.Drawing.Size(244, 525);
			this.m_elementTree.TabIndex = 0;
			// 
			// ExportFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(520, 626);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "ExportFrm";
			this.Text = "导出";
			this.Load += new System.EventHandler(this.ExportFrm_Load);
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
