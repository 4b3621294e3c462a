/*
 * Builds parent–child links between Revit elements and stores them in three tables shared through
 * RevitModel.Current(). ChildParentTable maps a child's UniqueId to one parent UniqueId.
 * WallAttchElementTable maps a host's UniqueId to the UniqueIds of the elements attached to it.
 * NoParentElemTable maps a RevitData UniqueID string to the integer IDs of elements whose host
 * could not be used. BuildParentChildShip clears all three tables and then runs AddChild2ParentMap
 * for two child/parent type groups. The opening, decoration and lintel helpers resolve a host per
 * element and record it through Add, or through AddError when no host is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCCore;


namespace Revit2GFCOperation
{
    public class ParentChildShip
    {
        /// <summary>
        /// The single shared instance, created on the first call to Current.
        /// </summary>
        private static ParentChildShip parentChildShip;
        private static Func<Element, bool> dt;
        /// <summary>
        /// Creates the instance on first use; every later call returns that same object.
        /// </summary>
        public static ParentChildShip Current()
        {
            if (parentChildShip == null)
            {
                parentChildShip = new ParentChildShip();
            }

            return parentChildShip;
        }

        /// <summary>
        /// Rebuilds the relations from scratch. The three tables are emptied first, so the
        /// duplicate checks further down only see entries written during this run.
        /// </summary>
        public void BuildParentChildShip(List<RevitData> listData)
        {
            Revit2GFCModel.RevitModel.Current().WallAttchElementTable.Clear();
            Revit2GFCModel.RevitModel.Current().ChildParentTable.Clear();
            Revit2GFCModel.RevitModel.Current().NoParentElemTable.Clear();
            BuildRelationShip(listData);

            // Elements of type "集水坑" take a parent of type "桩承台" or "筏板基础". The search runs over
            // the model's full RevitDataCollection, not over the listData argument.
            AddChild2ParentMap(Revit2GFCModel.RevitModel.Current().RevitDataCollection, "集水坑".Split(';'), "桩承台;筏板基础".Split(';'));
            // Elements of type "天棚", "楼地面" or "屋面" take one of the listed slab types as parent.
            // The host is picked by DORLETORSlabOperation.FilterHostFloor inside
            // AddChild2ParentMap.
            AddChild2ParentMap(Revit2GFCModel.RevitModel.Current().RevitDataCollection, "天棚;楼地面;屋面".Split(';'), "有梁板;无梁板;平板;拱板;悬挑板;空调板".Split(';'));
        }

        private void BuildRelationShip(List<RevitData> listData)
        {
        }


        /// <summary>
        /// Gathers every element of the child types from all data sets and records at most one
        /// parent per element in ChildParentTable. An element already in that table keeps its
        /// existing parent. An element with no usable candidate gets no entry, and nothing is
        /// written to NoParentElemTable here.
        /// </summary>
        private void AddChild2ParentMap(List<RevitData> listData, string[] strArrChild, string[] strArrParent)
        {
            List<Element> elems = new List<Element>();
            foreach (RevitData data in listData)
            {
                elems.AddRange(data.FilterElementByGLDType_All(strArrChild));
            }

            // With no child elements there is nothing to map, so the per-element lookups are
            // skipped.
            if (elems.Count == 0)
            {
                return;
            }

            RevitData  revitData;
            List<Element> lstRelations;
            Element curParent;
            foreach (Element elem in elems)
            {
                // The owning RevitData is looked up per element because the children come from
                // several documents. Parent candidates are limited to the type names passed in
                // strArrParent.
                revitData = RevitController.GetRevitData(listData, elem);
                lstRelations = RevitController.GetParentRelation(elem, listData, strArrParent);
                if (revitData.GetGLDType(elem) != "集水坑")
                {
                    // FilterHostFloor may return null. In that case, or when the element already
                    // has a parent, the element is left unmapped: the "楼地面"/"屋面" branch continues,
                    // and "天棚" reaches the end of the loop body with the same result.
                    curParent = DORLETORSlabOperation.FilterHostFloor(elem, lstRelations, listData);
                    if (curParent != null && !RevitModel.Current().ChildParentTable.ContainsKey(elem.UniqueId))
                    {
                        RevitModel.Current().ChildParentTable.Add(elem.UniqueId, curParent.UniqueId);
                        continue;
                    }
                    else if(revitData.GetGLDType(elem) == "楼地面" || revitData.GetGLDType(elem) == "屋面")
                    {
                        continue;
                    }
                }
                else if (lstRelations.Any() && !RevitModel.Current().ChildParentTable.ContainsKey(elem.UniqueId))
                {
                    // A pit takes the first candidate returned by GetParentRelation, so that order
                    // decides the parent when a pit touches several foundations. An empty
                    // candidate list leaves the pit unmapped.
                    RevitModel.Current().ChildParentTable.Add(elem.UniqueId, lstRelations[0].UniqueId);
                }
            }
        }

        /// <summary>
        /// For each document, links doors, windows and wall openings ("门;窗;墙洞") to their host in
        /// WallAttchElementTable. Curtain walls are indexed first so that an insert hosted by a
        /// curtain panel is attached to the wall that owns the panel rather than to the panel
        /// itself.
        /// </summary>
        private void OpeningRelation(List<RevitData> listData)
        {
            List<Element> lstHostToChild = new List<Element>();
            foreach (RevitData curData in listData)
            {
                FilteredElementCollector col = new FilteredElementCollector(curData.Document);
                col.OfCategory(BuiltInCategory.OST_Walls);
                col.WhereElementIsNotElementType();
                // Keeps only Wall instances whose type kind is Curtain; the collector has already
                // excluded element types.
                IEnumerable<Element> eles = from elem in col where elem is Wall && (elem as Wall).WallType.Kind == WallKind.Curtain select elem;



                //根据幕墙，建立panel ID与panel hostID的hashMap
                Dictionary<int, HashSet<int>> panelIDs = new Dictionary<int, HashSet<int>>();
                // Maps each curtain wall's ID to the IDs of its grid panels plus each panel's host
                // panel, so an insert hosted at either level resolves to the same wall.
                foreach (Element elem in eles)
                {
                    Wall wall = elem as Wall;
                    HashSet<int> ids = new HashSet<int>();
                    if (wall.CurtainGrid != null)
                    {
                        CurtainGrid grid = wall.CurtainGrid;
                        foreach (ElementId id in grid.GetPanelIds())
                        {
                            ids.Add(id.IntegerValue);
                            Panel panel = curData.Document.GetElement(id) as Panel;
                            if (panel != null)
                            {
                                ElementId hostPanel = panel.FindHostPanel();
                                if (hostPanel != ElementId.InvalidElementId)
                                {
                                    ids.Add(hostPanel.IntegerValue);
                                }
                            }
                        }
                    }
                    // Walls with no grid or no panels get no entry in the map.
                    if (ids.Count > 0)
                    {
                        panelIDs[elem.Id.IntegerValue] = ids;
                    }
                }
                // The list is reset for each document, so only that document's elements are
                // matched against that document's panel map.
                lstHostToChild.Clear();
                lstHostToChild.AddRange(curData.FilterElementByGLDType_All("门;窗;墙洞".Split(';')));
                foreach (Element curElem in lstHostToChild)
                {
                    if (curElem is FamilyInstance)
                    {
                        FamilyInstance instance = curElem as FamilyInstance;
                        // An insert with no host is listed in NoParentElemTable and skipped.
                        if (instance.Host == null)
                        {
                            AddError(curData, curElem);
                            continue;
                        }
                        else
                        {
                            Element refElem = instance.Host;
                            // Scans the map linearly; the first curtain wall whose own ID or panel
                            // set contains the host ID replaces the host, and any other host is
                            // kept. Example: a window hosted by panel 501 of curtain wall 300 is
                            // attached to wall 300.
                            foreach (var entry in panelIDs)
                            {
                                if (refElem.Id.IntegerValue == entry.Key || entry.Value.Contains(refElem.Id.IntegerValue))
                                {
                                    refElem = curData.Document.GetElement(new ElementId(entry.Key));
                                    break;
                                }
                            }
                            // If the resolved host is already listed as having no parent for this
                            // data set, the insert is listed too instead of being attached. Only
                            // hosts listed before this point are caught, so the order in which
                            // relations are built matters.
                            if (Revit2GFCModel.RevitModel.Current().NoParentElemTable.ContainsKey(curData.UniqueID.ToString()))
                            {
                                if (Revit2GFCModel.RevitModel.Current().NoParentElemTable[curData.UniqueID.ToString()].Contains(refElem.Id.IntegerValue))
                                {
                                    AddError(curData, curElem);
                                    continue;
                                }
                            }

                            Add(refElem, instance);
                        }
                    }
                    else if (curElem is Opening)
                    {
                        Opening opening = curElem as Opening;
                        // An opening with no host is listed in NoParentElemTable and skipped, the
                        // same as a hostless family instance.
                        if (opening.Host == null)
                        {
                            AddError(curData, curElem);
                            continue;
                        }
                        else
                        {
                            if (Revit2GFCModel.RevitModel.Current().NoParentElemTable.ContainsKey(curData.UniqueID.ToString()))
                            {
                                if (Revit2GFCModel.RevitModel.Current().NoParentElemTable[curData.UniqueID.ToString()].Contains(opening.Host.Id.IntegerValue))
                                {
                                    AddError(curData, curElem);
                                    continue;
                                }
                            }
                            // Only openings hosted by walls are recorded; an opening on any other
                            // host gets neither a link nor an error entry.
                            if (opening.Host is Wall)
                            {
                                Wall wall = opening.Host as Wall;
                                //更新叠层墙剩余部分ID
                                WallType wallType = wall.WallType;
                                // An opening in a stacked wall is attached to each member wall.
                                // Because of the continue below, it is never attached to the
                                // stacked wall itself.
                                if (wallType.Kind == WallKind.Stacked)
                                {
                                    ICollection<ElementId> ids = wall.GetStackedWallMemberIds();
                                    foreach (ElementId id in ids)
                                    {
                                        Element ele = curData.Document.GetElement(id);
                                        Add(ele, opening);
                                    }
                                    continue;
                                }
                                Add(opening.Host, opening);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Links wall finishes ("墙面;保温层;墙裙;踢脚") from all data sets to their host walls. Wall sweeps
        /// use their own host IDs and finish walls use WallOperation.GetHostWall. An element left
        /// with no host, including one of any other class, is listed in NoParentElemTable. Unlike
        /// the opening and lintel paths, this path does not check whether the host is already in
        /// that table.
        /// </summary>
        private void DecorationRelation(List<RevitData> listData)
        {
            List<Element> lstHostToChild = new List<Element>();
            foreach (RevitData curData in listData)
            {
                lstHostToChild.AddRange(curData.FilterElementByGLDType_All("墙面;保温层;墙裙;踢脚".Split(';')));
            }
            RevitData curData1;
            bool bCheck;
            foreach (Element curElem in lstHostToChild)
            {
                // Host IDs are resolved in the document of the data set that owns the finish.
                curData1 = RevitController.GetRevitData(listData, curElem);
                bCheck = false;
                if (curElem is WallSweep)
                {
                    WallSweep sweep = curElem as WallSweep;
                    ICollection<ElementId> ids = sweep.GetHostIds();
                    foreach (ElementId id in ids)
                    {
                        // The flag is set for each host found, and a sweep with several hosts is
                        // attached to every one of them.
                        bCheck = true;
                        Add(curData1.Document.GetElement(id), sweep);
                    }
                }
                else if (curElem is Wall)
                {
                    IList<Element> hostWalls = WallOperation.GetHostWall(curElem, listData);
                    foreach (Element hostWall in hostWalls)
                    {
                        bCheck = true;
                        Add(hostWall, curElem);
                    }
                }
                if (!bCheck)
                {
                    AddError(curData1, curElem);
                }
            }
        }
        /// <summary>
        /// Links lintels ("过梁") to the host returned by DORLETORBeamOperation.GetLintelBeamHost. A
        /// null host, or a host already in NoParentElemTable, sends the lintel to NoParentElemTable
        /// instead.
        /// </summary>
        private void LintelBeamRelation(List<RevitData> listData)
        {
            List<Element> lstHostToChild = new List<Element>();
            foreach (RevitData curData in listData)
            {
                lstHostToChild.AddRange(curData.FilterElementByGLDType_All("过梁".Split(';')));
            }
            RevitData curData1;
            Element curElem1;
            foreach (Element curElem in lstHostToChild)
            {
                curData1 = RevitController.GetRevitData(listData, curElem);
                curElem1 = DORLETORBeamOperation.GetLintelBeamHost(curElem, listData);
                if (curElem1 != null)
                {
                    if (Revit2GFCModel.RevitModel.Current().NoParentElemTable.ContainsKey(curData1.UniqueID.ToString()))
                    {
                        if (Revit2GFCModel.RevitModel.Current().NoParentElemTable[curData1.UniqueID.ToString()].Contains(curElem1.Id.IntegerValue))
                        {
                            AddError(curData1, curElem);
                            continue;
                        }
                    }

                    Add(curElem1, curElem);
                }
                else
                {
                    AddError(curData1, curElem);
                }
            }
        }

        /// <summary>
        /// Appends the element's integer ID to the list for this data set, creating the list on
        /// first use. The key is the data set's UniqueID as a string, which keeps integer IDs from
        /// different documents apart.
        /// </summary>
        private void AddError(RevitData curData, Element elem)
        {
            List<int> lstElems = new List<int>();

            if (RevitModel.Current().NoParentElemTable.ContainsKey(curData.UniqueID.ToString()))
            {
                RevitModel.Current().NoParentElemTable[curData.UniqueID.ToString()].Add(elem.Id.IntegerValue);
            }
            else
            {
                lstElems.Add(elem.Id.IntegerValue);
                RevitModel.Current().NoParentElemTable[curData.UniqueID.ToString()] = lstElems;
            }
        }

        /// <summary>
        /// Appends child to the host's list in WallAttchElementTable, keyed by UniqueId, and skips
        /// a child already in the list. Example: Add(wall, door) twice gives [door], and a later
        /// Add(wall, window) gives [door, window].
        /// </summary>
        private void Add(Element host, Element child)
        {
            if (RevitModel.Current().WallAttchElementTable.ContainsKey(host.UniqueId))
            {
                IList<string> lstID = RevitModel.Current().WallAttchElementTable[host.UniqueId];
                if (!lstID.Contains(child.UniqueId))
                {
                    lstID.Add(child.UniqueId);
                }
            }
            else
            {
                IList<string> lstID = new List<string>();
                lstID.Add(child.UniqueId);
                RevitModel.Current().WallAttchElementTable.Add(host.UniqueId, lstID);
            }
        }

    }
}
