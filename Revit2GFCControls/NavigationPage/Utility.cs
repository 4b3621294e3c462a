/*
 * Static helpers for a page that links Revit elements and family types to GLD component types and
 * shows them in a TreeListView laid out four levels or three levels deep. Lookups read shared
 * state through RevitModel.Current() and FloorModel.Current(): the category configuration, the
 * project settings table, the RevitData collection and the per-floor settings. The tree helpers
 * use GetTreeItemData to turn a leaf row into its FamilyTag and owning RevitData. They then match
 * rows by data UniqueID, tag ID and SystemTypeName and copy the reference row's column text,
 * leaving column 4 alone when the product type is "GQI". Link checks and project naming read the
 * comma-separated "LinkIds" setting and the "ProjectName" setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCModel.Floor;

namespace Revit2GFCControls.NavigationPage
{
    public class Utility
    {
        //获取未映射构件
        public static HashSet<Element> GetUnMappedElements(RevitData curData)
        {
            // Elements are gathered into a set built with ElementComparer.Comparer, so an element
            // reached through two unmapped keys is kept once, as that comparer defines equality.
            HashSet<Element> set = new HashSet<Element>(ElementComparer.Comparer);
            //复制剩余项，用于特殊构件处理
            foreach (var pair in curData.NORMERIXTypeTable)
            {
                // A key whose mapped type is null or empty counts as unmapped, and every element
                // listed under it in SymbolTable is added.
                if (string.IsNullOrEmpty(pair.Value))
                {
                    // Keys missing from SymbolTable add nothing, so the set is empty when every
                    // key is mapped or no unmapped key has symbols.
                    if (curData.SymbolTable.ContainsKey(pair.Key))
                    {
                        foreach (var altair in curData.SymbolTable[pair.Key])
                        {
                            set.Add(altair);
                        }
                    }
                }
            }
            return set;
        }

        public static string GetNormerixCategory(string gldType, ref bool hasMaterial)
        {
            string category = "";

            // Entries are scanned in order, and the first one whose SubCategory dictionary holds
            // gldType supplies the Category and the hasMaterial flag. With no match the result is
            // an empty string and hasMaterial keeps the caller's value, so callers must initialise
            // it.
            foreach (GLDElementConfig item in RevitModel.Current().GLDElementCategoryTable)
            {
                if (item.SubCategory.ContainsKey(gldType))
                {
                    category = item.Category;

                    hasMaterial = item.SubCategory[gldType];
                    break;
                }
            }
            return category;
        }

        /// <summary>
        /// 获取有保存属性的楼层
        /// </summary>
        /// <returns></returns>
        public static List<GFloor> GetSavedFloors()
        {
            // Only the first RevitData in the collection is consulted, and the floors are the keys
            // of its FloorBelongTable.
            RevitData curData = RevitModel.Current().RevitDataCollection[0];
            List<GFloor> list = curData.FloorBelongTable.Keys.ToList();
            // ToList gives a new list, so sorting it with GFloor.OrderByBigger leaves the table's
            // own key order untouched.
            list.Sort(GFloor.OrderByBigger);

            return list;
        }

        ///根据匹配字符串，提取混凝土强度
        public static string MatchConcGrade(string matchStr,List<string> concGrades)
        {
            string grade = "";
            // Grades are tried in list order and the first substring hit wins, so order decides
            // overlaps. With grades {"C3", "C30"} and matchStr "C30", the result is "C3". With no
            // hit the result is an empty string.
            foreach (string item in concGrades)
            {
                if (matchStr.Contains(item))
                {
                    grade = item;
                    break;
                }
            }
            return grade;
        }

        ////根据构件类型提取混凝土强度
        public static string MatchConcGrade(string gldType)
        {
            //取第一层族类型的混凝土强度，没有设置第一层构件信息的返回空
            List<GFloor> gFloors = FloorModel.Current().GFloors;
            // -1000 marks that no floor flagged FirstFloor was found; otherwise the first flagged
            // floor in GFloors supplies its RevitId.
            int id = -1000;//取第1层
            foreach (var item in gFloors)
            {
                if (item.FirstFloor)
                {
                    id = item.RevitId;
                    break;
                }
            }
            // Without a first floor there is no settings list to look up, so the grade is empty.
            if (-1000 == id)
            {
                return "";
            }

            string concGrade = "";
            var settingMaps = FloorModel.Current().FloorSettingInfoTable;
            // Only the settings list keyed by the first floor's id is read, and the break after it
            // ends the search whether or not a grade was found there.
            foreach (var settingList in settingMaps)
            {
                if (settingList.Key == id)
                {
                    foreach (var item in settingList.Value)
                    {
                        var obj = item.GetProperty("ElementName");
                        string elementName = obj.ToString();
                        // A row named "基础" is a special case: it supplies the grade for any type
                        // whose configured category is "基础". The three types listed below are
                        // excluded and fall through to the Describe match like any other type.
                        if (string.Compare(elementName, "基础", StringComparison.OrdinalIgnoreCase) == 0)//基础层
                        {
                            // 基础类构件（基础梁、承台梁、垫层除外）取基础一项
                            bool hasMat = false;
                            string tempType = GetNormerixCategory(gldType, ref hasMat);
                            if (string.Compare(tempType, "基础", StringComparison.OrdinalIgnoreCase) == 0 
                                && string.Compare(gldType, "基础梁", StringComparison.OrdinalIgnoreCase) != 0
                                && string.Compare(gldType, "承台梁", StringComparison.OrdinalIgnoreCase) != 0
                                && string.Compare(gldType, "垫层", StringComparison.OrdinalIgnoreCase) != 0
                                )
                            {
                                obj = item.GetProperty("Sfrc");
                                // The grade is "C" followed by the text of the Sfrc value, so an
                                // Sfrc of 30 gives "C30".
                                concGrade = "C" + obj.ToString();
                                return concGrade;
                            }
                        }
                        obj = item.GetProperty("Describe");
                        string strType = obj.ToString();
                        // Describe is matched by substring, so the first row whose description
                        // contains gldType wins even when later rows would also match.
                        if (strType.Contains(gldType))
                        {
                            obj = item.GetProperty("Sfrc");
                            concGrade = "C" + obj.ToString();
                            return concGrade;
                        }
                    }
                    break;
                }
            }
            // Empty when the first floor has no settings entry or when no row matched.
            return concGrade;
        }

        /// <summary>
        /// 获取树item数据
        /// </summary>
        /// <param name="treeItem"></param>
        /// <param name="tag"></param>
        /// <param name="curData"></param>
        /// <returns></returns>
        public static bool GetTreeItemData(TreeListViewItem treeItem, ref FamilyTag tag, ref RevitData curData)
        {
            //获取itemdata
            if (treeItem.ChildrenCount > 0)
            {
                // Only leaf rows carry data, so a row with children is a grouping node and is
                // rejected.
                return false;
            }
            // Leaves whose Tag is not a FamilyTag are rejected too, and both ref arguments are
            // then left untouched.
            if (!(treeItem.Tag is FamilyTag))
            {
                return false;
            }
            tag = (treeItem.Tag as FamilyTag);
            // The owning RevitData is read from the Tag of the great-grandparent row. When that
            // ancestor exists but its Tag is not a RevitData, curData keeps the caller's value and
            // the method still returns true, which is why callers also test curData for null.
            if (treeItem.Parent.Parent.Parent != null)
            {
                if ((treeItem.Parent.Parent.Parent.Tag is RevitData))
                {
                    curData = (treeItem.Parent.Parent.Parent.Tag as RevitData);
                }
            }
            else
            {
                // Without a great-grandparent, the first RevitData in the collection is used.
                curData = RevitModel.Current().RevitDataCollection[0];
            }
            return true;
        }

        /// <summary>
        /// 使用当前构件设置其他用同类型的item
        /// </summary>
        /// <param name="treeItem"></param>
        public static void SetTreeItemFromRefItem(TreeListView treeList, RevitData refData, TreeListViewItem refItem)
        {
            // A row matches refItem when its RevitData UniqueID, its tag ID and its SystemTypeName
            // all equal the reference's. Each matching row receives refItem's text in columns 0 to
            // 3, and also in column 4 unless the product type is "GQI". Row tags are not replaced
            // here, unlike in SyncData.
            FamilyTag refTag = refItem.Tag as FamilyTag;
            foreach (TreeListViewItem item in treeList.Items)
            {
                foreach (TreeListViewItem item2 in item.Items)
                {
                    foreach (TreeListViewItem item3 in item2.Items)
                    {
                        // An item3 with children is a grouping row whose children are the leaves;
                        // an item3 without children is itself the leaf. The two branches therefore
                        // cover both tree depths.
                        if (item3.Items.Count > 0)
                        {
                            foreach (TreeListViewItem item4 in item3.Items)
                            {
                                FamilyTag curItemTag = null;
                                RevitData curData = null;
                                if (GetTreeItemData(item4, ref curItemTag, ref curData) && null != curItemTag && null != curData)
                                {
                                    if (refData.UniqueID == curData.UniqueID && refTag.ID == curItemTag.ID && refTag.SystemTypeName.CompareTo(curItemTag.SystemTypeName) == 0)
                                    {
                                        item4.SubItems[0].Text = refItem.SubItems[0].Text;
                                        item4.SubItems[1].Text = refItem.SubItems[1].Text;
                                        item4.SubItems[2].Text = refItem.SubItems[2].Text;
                                        item4.SubItems[3].Text = refItem.SubItems[3].Text;
                                        switch (RevitModel.Current().ProductType)
                                        {
                                             //以下客户端不处理
                                            case "GQI":
                                                break;
                                            default:
                                                item4.SubItems[4].Text = refItem.SubItems[4].Text;
                                                break;
                                        }

                                        // The search goes on, so every row with the same key
                                        // gets the new text.
                                        continue;
                                    }
                                }
                            }
                            // Once its children are handled, a grouping row is not tested as a
                            // leaf itself.
                            continue;
                        }
                        FamilyTag tempTag = null;
                        RevitData tempData = null;
                        if (GetTreeItemData(item3, ref tempTag, ref tempData) && null != tempTag && null != tempData)
                        {
                            if (refData.UniqueID == tempData.UniqueID && refTag.ID == tempTag.ID && refTag.SystemTypeName.CompareTo(tempTag.SystemTypeName) == 0)
                            {
                                item3.SubItems[0].Text = refItem.SubItems[0].Text;
                                item3.SubItems[1].Text = refItem.SubItems[1].Text;
                                item3.SubItems[2].Text = refItem.SubItems[2].Text;
                                item3.SubItems[3].Text = refItem.SubItems[3].Text;
                                switch (RevitModel.Current().ProductType)
                                {
                                     //以下客户端不处理
                                    case "GQI":
                                        break;
                                    default:
                                        item3.SubItems[4].Text = refItem.SubItems[4].Text;
                                        break;
                                }
                                // Scanning carries on through the remaining rows, so further
                                // matches are updated too.
                                continue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 同步data数据
        /// </summary>
        /// <param name="treeItem"></param>
        public static void SyncData(TreeListView treelist, RevitData refData, TreeListViewItem refItem, FamilyTag originalTag = null)
        {
            // Works like SetTreeItemFromRefItem, but also points each matched row's Tag at refTag.
            // A row also matches when its tag's ToString text equals originalTag's, so a row still
            // carrying the old tag after the reference tag changed can be found.
            FamilyTag refTag = refItem.Tag as FamilyTag;
            foreach (TreeListViewItem item in treelist.Items)
            {
                foreach (TreeListViewItem item2 in item.Items)
                {
                    foreach (TreeListViewItem item3 in item2.Items)
                    {
                        if (item3.Items.Count > 0)
                        {
                            foreach (TreeListViewItem item4 in item3.Items)
                            {
                                FamilyTag itemTreeListTag = null;
                                RevitData tempData = null;
                                if (GetTreeItemData(item4, ref itemTreeListTag, ref tempData) && null != itemTreeListTag && null != tempData)
                                {
                                    bool matchesOriginalTag = false;
                                    // The comparison uses string CompareTo, which is
                                    // culture-sensitive rather than ordinal.
                                    if (originalTag != null && itemTreeListTag.ToString().CompareTo(originalTag.ToString()) == 0)
                                    {
                                        matchesOriginalTag = true;
                                    }
                                    if ((tempData.UniqueID == refData.UniqueID && itemTreeListTag.ID == refTag.ID && itemTreeListTag.SystemTypeName.CompareTo(refTag.SystemTypeName) == 0) || matchesOriginalTag)
                                    {
                                        // Replacing the Tag means that later lookups through
                                        // GetTreeItemData on this row return the reference tag.
                                        item4.Tag = refTag;
                                        item4.SubItems[0].Text = refItem.SubItems[0].Text;
                                        item4.SubItems[1].Text = refItem.SubItems[1].Text;
                                        item4.SubItems[2].Text = refItem.SubItems[2].Text;
                                        item4.SubItems[3].Text = refItem.SubItems[3].Text;
                                        switch (RevitModel.Current().ProductType)
                                        {
                                             //以下客户端不处理
                                            case "GQI":
                                                break;
                                            default:
                                                item4.SubItems[4].Text = refItem.SubItems[4].Text;
                                                break;
                                        }
                                        // Syncing stops after the first matching row.
                                        return;
                                    }
                                }
                            }
                            // Grouping rows are skipped as leaves here as well.
                            continue;
                        }
                        FamilyTag tag2 = null;
                        RevitData curData = null;
                        if (GetTreeItemData(item3, ref tag2, ref curData) && null != tag2 && null != curData)
                        {
                            bool matchesOriginalTag = false;
                            if (originalTag != null && tag2.ToString().CompareTo(originalTag.ToString()) == 0)
                            {
                                matchesOriginalTag = true;
                            }
                            if ((curData.UniqueID == refData.UniqueID && tag2.ID == refTag.ID && tag2.SystemTypeName.CompareTo(refTag.SystemTypeName) == 0) || matchesOriginalTag)
                            {
                                item3.Tag = refTag;
                                item3.SubItems[0].Text = refItem.SubItems[0].Text;
                                item3.SubItems[1].Text = refItem.SubItems[1].Text;
                                item3.SubItems[2].Text = refItem.SubItems[2].Text;
                                item3.SubItems[3].Text = refItem.SubItems[3].Text;
                                switch (RevitModel.Current().ProductType)
                                {
                                     //以下客户端不处理
                                    case "GQI":
                                        break;
                                    default:
                                        item3.SubItems[4].Text = refItem.SubItems[4].Text;
                                        break;
                                }
                                // In either layout only one row is updated, because the first
                                // match in tree order ends the method.
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 是否名称已经存在
        /// </summary>
        /// <param name="newName"></param>
        ///  <param name="refItem"></param>
        /// <returns></returns>
        public static bool IsNameExsit(string newName, TreeListViewItem refItem, TreeListView treeList)
        {
            // Looks for another row under the same parent component as refItem whose column 0
            // equals newName, ignoring case. refItem itself is excluded by comparing the tags'
            // ToString text. For example, with newName "beam" and a sibling named "Beam", the
            // result is true.
            bool nameExists = false;
            //1.判断新名称newName是否出现在refTag(refBuilding)下
            FamilyTag refTag = refItem.Tag as FamilyTag; //refItem构件
            // The parent row's tag identifies which grouping row to search under.
            FamilyTag refParentTag = (refItem.Parent).Tag as FamilyTag;//refBuilding构件
            foreach (TreeListViewItem item in treeList.Items)//第一层迭代
            {
                foreach (TreeListViewItem item2 in item.Items)//item是楼层，item2是系统类型
                {
                    //第三层迭代
                    foreach (TreeListViewItem item3 in item2.Items)//第三层迭代 item2是refBuilding,item3是,item4,item5是构件
                    {
                        //视图有第四层，层，系统，类型,模型 或 层，系统，类型
                        if (item3.Items.Count > 0)//有视图
                        {
                            // In the four-level layout the grouping row is item3, and its children
                            // are the candidates.
                            FamilyTag tag2 = item3.Tag as FamilyTag; //item3构件
                            if (String.Compare(tag2.ToString(), refParentTag.ToString(), StringComparison.OrdinalIgnoreCase) == 0)//同一构件
                            {
                                //第四层迭代
                                foreach (TreeListViewItem item4 in item3.Items)
                                {
                                    FamilyTag curItemTag = null;
                                    RevitData curData = null;
                                    if (GetTreeItemData(item4, ref curItemTag, ref curData) && null != curItemTag && null != curData)
                                    {
                                        if (String.Compare(refTag.ToString(), curItemTag.ToString(), StringComparison.OrdinalIgnoreCase) != 0)//非自己
                                        {
                                            if (String.Compare(newName, item4.SubItems[0].Text, StringComparison.OrdinalIgnoreCase) == 0)//名字相同
                                            {
                                                //名字存在
                                                nameExists = true;
                                                return nameExists;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else//无视图
                        {
                            // In the three-level layout the grouping row is item2, and each leaf
                            // item3 beneath it is tested directly.
                            FamilyTag tag2 = item2.Tag as FamilyTag; //item2构件
                            if (String.Compare(tag2.ToString(), refParentTag.ToString(), StringComparison.OrdinalIgnoreCase) == 0)//同一构件
                            {
                                FamilyTag tempTag = null;
                                RevitData tempData = null;
                                if (GetTreeItemData(item3, ref tempTag, ref tempData) && null != tempTag && null != tempData)
                                {
                                    if (String.Compare(refTag.ToString(), tempTag.ToString(), StringComparison.OrdinalIgnoreCase) != 0)//非自己
                                    {
                                        if (String.Compare(newName, item3.SubItems[0].Text, StringComparison.OrdinalIgnoreCase) == 0)//名字相同
                                        {
                                            //名字存在
                                            nameExists = true;
                                            return nameExists;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // False when no other row under that parent uses the name, and also when no grouping
            // row matches the parent.
            return nameExists;
        }

        /// <summary>
        /// 判断是否为连接文件
        /// </summary>
        /// <param name="data"></param>
        public static bool IsLinkCheck(RevitData data)
        {
            // A UniqueID of -1 is treated as linked without consulting the settings.
            if (-1 == data.UniqueID)
            {
                return true;
            }
            bool isLinked = false;
            if (RevitModel.Current().ProjectInfoSettingTable.ContainsKey("LinkIds"))
            {
                string s1 = RevitModel.Current().ProjectInfoSettingTable["LinkIds"];
                // LinkIds is a comma-separated list, and pieces that do not parse as int are
                // skipped. int.TryParse accepts surrounding spaces, so "12, x, 40" checks 12 and
                // 40.
                string[] arr = s1.Split(',');
                foreach (string s in arr)
                {
                    int linkId = -1;
                    if (int.TryParse(s, out linkId))
                    {
                        if (data.UniqueID == linkId)
                        {
                            return true;
                        }
                    }
                }
            }
            // False when the setting is absent or when no listed id equals the UniqueID.
            return isLinked;
        }

        /// <summary>
        /// Same test as the RevitData overload, but takes the id directly.
        /// </summary>
        public static bool IsLinkCheck(int uniqueId)
        {
            if (-1 == uniqueId)
            {
                return true;
            }
            bool isLinked = false;
            if (RevitModel.Current().ProjectInfoSettingTable.ContainsKey("LinkIds"))
            {
                string s1 = RevitModel.Current().ProjectInfoSettingTable["LinkIds"];
                string[] arr = s1.Split(',');
                foreach (string s in arr)
                {
                    int linkId = -1;
                    if (int.TryParse(s, out linkId))
                    {
                        if (uniqueId == linkId)
                        {
                            return true;
                        }
                    }
                }
            }
            return isLinked;
        }
        /// <summary>
        /// 获取工程名
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string GetProjectName(Document doc)
        {
            // The document Title is used first, and the settings table is consulted only when the
            // title is empty.
            string docName = doc.Title;
            if (string.IsNullOrEmpty(docName))
            {
                //这里有点特殊特殊
                if (RevitModel.Current().ProjectInfoSettingTable == null || RevitModel.Current().ProjectInfoSettingTable.Count == 0)
                {
                    //获取工程设置
                    IDictionary<string, string> projDic = RevitModel.Current().DocStorager.GetProjectSetInfo();
                    // Stored project settings are copied into ProjectInfoSettingTable only when
                    // the table is null or empty and storage returns a dictionary, so an existing
                    // table is never replaced.
                    if (projDic != null)
                    {
                        RevitModel.Current().ProjectInfoSettingTable = projDic;
                    }
                }
                IDictionary<string, string> dic = RevitModel.Current().ProjectInfoSettingTable;
                // In that case the name comes from the ProjectName setting.
                docName = dic["ProjectName"];
            }
            if (docName.Contains(".rvt"))
            {
                // Drops the last four characters when ".rvt" appears in the name, so "Tower.rvt"
                // becomes "Tower".
                docName = docName.Substring(0, docName.Length - 4);
            }
            return docName;
        }
    }
}
