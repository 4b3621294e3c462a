/*
 * Links building elements to their host or parent elements and stores the links in three tables on
 * the shared RevitModel: host-to-attached-children lists, child-to-parent pairs, and per-document
 * lists of elements that found no parent. BuildParentChildShip clears all three tables and then
 * runs every pass in a fixed order. The decoration, opening and lintel passes fill the host table.
 * Two later passes match sump pits to foundations and ceilings, floor finishes and roofs to slabs.
 * Each pass checks the parentless list, so a child whose host already failed is also marked
 * parentless.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using Revit2GFCModel;
using Revit2GFCCore;

namespace Revit2GFCOperation
{
    public class ParentChildShip
    {

        private static ParentChildShip parentChildShip = null;

        /// <summary>
        /// Creates the single instance on first call and returns that same instance afterwards.
        /// </summary>
        public static ParentChildShip Current()
        {
            if (parentChildShip == null)
            {
                parentChildShip = new ParentChildShip();
            }

            return parentChildShip;
        }

        public void BuildParentChildShip(List<RevitData> listData)
        {
            // Clearing first keeps links from a previous run from mixing with this one, since
            // every pass below only adds entries.
            RevitModel.Current().WallAttchElementTable.Clear();
            RevitModel.Current().ChildParentTable.Clear();
            RevitModel.Current().NoParentElemTable.Clear();
            // Runs before the slab and foundation matching. The parentless entries these passes
            // record are checked by the passes that follow them.
            BuildRelationShip(listData);
            // Reads RevitModel.Current().RevitDataCollection rather than the listData argument for
            // the two child-parent passes.
            AddChild2ParentMap(RevitModel.Current().RevitDataCollection, new string[] { "集水坑" }, new string[] { "桩承台", "筏板基础" });
            // Ceilings, floor finishes and roofs are matched to slabs through
            // DORLETORSlabOperation.FilterHostFloor rather than by taking the first candidate.
            AddChild2ParentMap(RevitModel.Current().RevitDataCollection, new string[] { "天棚", "楼地面", "屋面" }, new string[] { "有梁板", "无梁板", "平板", "拱板", "悬挑板", "空调板" });
        }

        void BuildRelationShip(List<RevitData> listData)
        {
            DecorationRelation(listData);
            OpeningRelation(listData);
            LintelBeamRelation(listData);

        }

        /// <summary>
        /// Gathers every child of the given types from all documents and gives each one an entry in
        /// ChildParentTable. Sump pits take the first candidate parent. Every other type goes
        /// through FilterHostFloor. A ceiling that has no host, or that is already in the table, is
        /// recorded as parentless. A floor finish or roof in the same case is left out silently.
        /// </summary>
        private void AddChild2ParentMap(List<RevitData> listData, string[] strArrChild, string[] strArrParent)
        {
            List<Element> listElements = new List<Element>();
            foreach (RevitData data in listData)
            {
                listElements.AddRange(data.FilterElementByNORMERIXType_All(strArrChild));
            }
            if (listElements.Count == 0)
                return;

            foreach (Element element in listElements)
            {
                RevitData data = RevitController.GetRevitData(listData, element);
                List<Element> listParent = RevitController.GetParentRelation(element, listData, strArrParent);
                // A sump pit takes the first parent candidate. Ceilings, floor finishes and roofs
                // choose among candidates through FilterHostFloor.
                if(data.GetNORMERIXType(element) != "集水坑")
                {
                    Element elementHost = DORLETORSlabOperation.FilterHostFloor(element,listParent, listData);
                    // The ContainsKey check stops Dictionary.Add from throwing when an element
                    // already has a parent. Such an element then falls into the branch below.
                    if(elementHost != null && !RevitModel.Current().ChildParentTable.ContainsKey(element.UniqueId))
                        RevitModel.Current().ChildParentTable.Add(element.UniqueId, elementHost.UniqueId);
                    else if(data.GetNORMERIXType(element) != "楼地面" && data.GetNORMERIXType(element) != "屋面")
                        AddError(data, element);
                }
                else
                {
                    if (listParent.Any()  && !RevitModel.Current().ChildParentTable.ContainsKey(element.UniqueId))
                        RevitModel.Current().ChildParentTable.Add(element.UniqueId, listParent[0].UniqueId);
                    else
                        AddError(data, element);
                }
            }
        }

        /// <summary>
        /// For each document, links doors, windows and wall openings to their host walls. Elements
        /// of those types that are neither FamilyInstance nor Opening are skipped.
        /// </summary>
        private void OpeningRelation(List<RevitData> listData)
        {
            foreach (RevitData data in listData)
            {
                List<Element> listElements = new List<Element>();
                FilteredElementCollector wallcollect = new FilteredElementCollector(data.Document);
                wallcollect.OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType();
                IEnumerable<Element> walllist = wallcollect.Where((e) => { return e is Wall && (e as Wall).WallType.Kind == WallKind.Curtain; });//筛选幕墙
                // Maps each curtain wall's integer id to the ids of its panels. Where a panel has
                // a host panel, that id is added too. A door or window hosted on either panel then
                // resolves to the wall.
                var WallID2PanelID = new Dictionary<int, HashSet<int>>();
                foreach (var wall in walllist)
                {
                    var curtainwall = wall as Wall;
                    var PanelIDs = new HashSet<int>();
                    if (curtainwall.CurtainGrid != null)
                    {
                        foreach (var panleID in curtainwall.CurtainGrid.GetPanelIds())
                        {
                            PanelIDs.Add(panleID.IntegerValue);
                            var panel = data.Document.GetElement(panleID) as Panel;
                            if (panel != null)
                            {
                                var hostpanel = panel.FindHostPanel();
                                if (hostpanel != ElementId.InvalidElementId)
                                    PanelIDs.Add(hostpanel.IntegerValue);
                            }
                        }
                    }
                    // Curtain walls without a grid, or with no panels, stay out of the map, so
                    // their inserts keep their own host.
                    if (PanelIDs.Count > 0)
                        WallID2PanelID[wall.Id.IntegerValue] = PanelIDs;
                }
                listElements.AddRange(data.FilterElementByNORMERIXType_All(new string[] { "门", "窗", "墙洞" }));

                foreach (Element element in listElements)
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance win = element as FamilyInstance;
                        if (win.Host == null)
                        {
                            AddError(data, element);
                            continue;
                        }
                        var hostElement = win.Host;
                        // Redirects the host to the curtain wall when the door or window sits on
                        // the wall itself or on one of its panels. The first matching wall wins.
                        foreach (var wh in WallID2PanelID)
                        {
                            if (hostElement.Id.IntegerValue == wh.Key || wh.Value.Contains(hostElement.Id.IntegerValue))
                            {
                                hostElement = data.Document.GetElement(new ElementId(wh.Key));
                                break;
                            }
                        }
                        // The parentless list is keyed by the document's UniqueID string. An
                        // insert whose host was already recorded as parentless is marked
                        // parentless itself instead of being linked.
                        if (RevitModel.Current().NoParentElemTable.ContainsKey(data.UniqueID.ToString()))
                        {
                            if (RevitModel.Current().NoParentElemTable[data.UniqueID.ToString()].Contains(hostElement.Id.IntegerValue))
                                AddError(data, element);
                            else
                                Add(hostElement, win);
                        }
                        else
                            Add(hostElement, win);
                    }
                    else if (element is Autodesk.Revit.DB.Opening)
                    {
                        Autodesk.Revit.DB.Opening opening = element as Autodesk.Revit.DB.Opening;
                        if (opening.Host == null)
                        {
                            AddError(data, element);
                            continue;
                        }
                        if (RevitModel.Current().NoParentElemTable.ContainsKey(data.UniqueID.ToString()) &&
                           RevitModel.Current().NoParentElemTable[data.UniqueID.ToString()].Contains(opening.Host.Id.IntegerValue))
                            AddError(data, element);
                        else if (opening.Host is Wall)
                        {
                            Wall hostWall = opening.Host as Wall;
                            // A stacked wall is split into its member walls, and the opening is
                            // attached to each of them. With two members, the same opening id
                            // appears under both walls.
                            if (hostWall.WallType.Kind == WallKind.Stacked)
                            {
                                foreach (ElementId elementId in hostWall.GetStackedWallMemberIds())
                                {
                                    Element memberWall = data.Document.GetElement(elementId);
                                    Add(memberWall, opening);
                                }
                            }
                            else
                                Add(opening.Host, opening);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Attaches wall finishes, insulation, dados and skirtings to their hosts. Wall sweeps use
        /// their own host ids, and walls use WallOperation.GetHostWall. Any element that ends up
        /// linked to no host is recorded as parentless. This includes elements that are neither a
        /// sweep nor a wall.
        /// </summary>
        private void DecorationRelation(List<RevitData> listData)
        {
            List<Element> listElements = new List<Element>();
            foreach (RevitData data in listData)
            {
                listElements.AddRange(data.FilterElementByNORMERIXType_All(new string[] { "墙面", "保温层", "墙裙", "踢脚" }));
            }

            foreach (Element element in listElements)
            {
                RevitData data = RevitController.GetRevitData(listData, element);

                // Becomes true once at least one host is linked. A sweep with several hosts is
                // added under each of them.
                bool b = false;
                if(element is WallSweep)
                {
                    WallSweep sweep = element as WallSweep;
                    foreach (ElementId id in sweep.GetHostIds())
                    {
                        b = true;
                        Add(data.Document.GetElement(id), sweep);
                    }
                }
                else if (element is Wall)
                {
                    IList<Element> listHost = WallOperation.GetHostWall(element, listData);
                    foreach (Element host in listHost)
                    {
                        b = true;
                        Add(host, element);
                    }
                }

                if (!b)
                    AddError(data, element);
            }
        }

        /// <summary>
        /// Links each lintel to the host returned by GetLintelBeamHost. A lintel whose host is
        /// missing, or is already listed as parentless, is recorded as parentless.
        /// </summary>
        private void LintelBeamRelation(List<RevitData> listData)
        {
            List<Element> listElements = new List<Element>();
            foreach (RevitData data in listData)
            {
                listElements.AddRange(data.FilterElementByNORMERIXType_All(new string[] { "过梁" }));
            }

            foreach (Element element in listElements)
            {
                RevitData data = RevitController.GetRevitData(listData, element);
                Element elementHost = DORLETORBeamOperation.GetLintelBeamHost(element, listData);
                if (elementHost != null)
                {
                    if (RevitModel.Current().NoParentElemTable.ContainsKey(data.UniqueID.ToString()) &&
                       RevitModel.Current().NoParentElemTable[data.UniqueID.ToString()].Contains(elementHost.Id.IntegerValue))
                        AddError(data, element);
                    else
                        Add(elementHost, element);
                }
                else
                {
                    AddError(data, element);
                }
            }
        }

        /// <summary>
        /// Appends the element's integer id to its document's parentless list, creating the list
        /// the first time. Ids are not checked for duplicates.
        /// </summary>
        void AddError(RevitData curData, Element elem)
        {
            List<int> list = new List<int>();
            if (RevitModel.Current().NoParentElemTable.ContainsKey(curData.UniqueID.ToString()))
                RevitModel.Current().NoParentElemTable[curData.UniqueID.ToString()].Add(elem.Id.IntegerValue);
            else
            {
                list.Add(elem.Id.IntegerValue);
                RevitModel.Current().NoParentElemTable[curData.UniqueID.ToString()] = list;
            }
        }

        /// <summary>
        /// Adds the child's UniqueId under the host's UniqueId in WallAttchElementTable. Duplicates
        /// are skipped, so adding the same pair twice leaves one entry. The host must be non-null.
        /// </summary>
        void Add(Element host, Element child)
        {
            if (RevitModel.Current().WallAttchElementTable.ContainsKey(host.UniqueId))
            {
                IList<string> list = RevitModel.Current().WallAttchElementTable[host.UniqueId];
                if (!list.Contains(child.UniqueId))
                    list.Add(child.UniqueId);
            }
            else
            {
                IList<string> list = new List<string>();
                list.Add(child.UniqueId);
                RevitModel.Current().WallAttchElementTable.Add(host.UniqueId, list);
            }
        }
    }
}
