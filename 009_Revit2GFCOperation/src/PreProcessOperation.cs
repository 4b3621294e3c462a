/*
 * Prepares a Revit document for export by editing it and caching derived data in the
 * GlobalDocumentVar tables, with a few helpers for writing text and reading process memory.
 * PreHandle runs in its own transaction and commits, so its wall-join and solid-cut removals
 * persist. PreProcess works in one of two ways. For a linked document it only reads, filling the
 * wall-extend and sump tables. Otherwise it deletes openings, strips wall sweeps and swaps curtain
 * types for solid ones, then reads geometry and always rolls back, so only the cached tables keep
 * its results. SumpPreProcess runs last in both paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using NORMERIXRevitAPI.Utils;
using Revit2GFCCore;
using Revit2GFCModel;
namespace Revit2GFCOperation
{
    public class PreProcessOperation
    {
        public static void Write(string path, string txt)
        {
            // FileMode.Create truncates an existing file or makes a new one, so each call replaces
            // the whole file with txt.
            FileStream fs1 = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs1);
            sw.Write(txt);
            sw.Flush();
            sw.Close();
            fs1.Close();
        }
        /// <summary>
        /// Any roof whose type has no compound structure counts as a curtain roof here. PreProcess
        /// uses this to choose which roofs get the solid replacement type.
        /// </summary>
        public static bool IsCurtainRoof(RoofBase roof)
        {
            if (roof.RoofType.GetCompoundStructure() == null)
             {
                return true;
             }
            return false;
        }
        /// <summary>
        /// 当前进程的内存占用
        /// </summary>
        public static long CalMemory()
        {
          // This is a snapshot of the current working set in bytes. Pair a reading before and
          // after some work with ToDesc to report the difference.
          return Process.GetCurrentProcess().WorkingSet64;
        }
        public static long MaxMemory()
        {
          // This is the highest working set the process has reached so far, not the current value.
          return Process.GetCurrentProcess().PeakWorkingSet64;
        }
        /// <summary>
        /// 获得图元的内存占用
        /// </summary>
        public static String ToDesc(String elementName, long preWorkingSet, long posWorkingSet)
        {
            //工作集（内存）
            long subtraction = posWorkingSet - preWorkingSet;
            // Integer division truncates both units. For example, a difference of 5,500,000 bytes
            // gives 5 (5,500,000/1024/1024) and 5371 KB. A drop in memory gives negative numbers.
            String workingSet =  (subtraction / 1024 / 1024).ToString()+"M (" + (subtraction  / 1024).ToString() +"KB)";
            return elementName + "占用的内存:" + workingSet + "\n";
        }
        public static void PreHandle(RevitData currentData )  
        {
            Document doc = currentData.Document;
             
            // Both failure options help the batch run without prompts: failures are cleared after
            // a rollback, and warnings are shown later in compact form.
            Transaction preTran = new Transaction(doc);
            preTran.SetName("remove solid cutting");
            FailureHandlingOptions failOpt = preTran.GetFailureHandlingOptions();
            failOpt.SetClearAfterRollback(true);
            failOpt.SetDelayedMiniWarnings(true);
            preTran.SetFailureHandlingOptions(failOpt);
            try
            {
                preTran.Start();
                FilteredElementCollector wallCollector = new FilteredElementCollector(doc);
                // Joins are disallowed on every non-type wall in the document, not just the
                // selected elements. Indices 0 and 1 are the two ends of the wall's location
                // curve.
                var walls = wallCollector.OfClass(typeof(Wall)).WhereElementIsNotElementType().ToElements();
                foreach (var w in walls)
                {
                    var wall = w as Wall;
                    WallUtils.DisallowWallJoinAtEnd(wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(wall, 1);

                }
                // Family instances are skipped. For every other element, each geometry join and
                // each solid cut in which it is the cut element is removed.
                foreach (var e in currentData.Elements)
                {
                    if (e is FamilyInstance)
                    {
                        continue;
                    }
                    var joinedIds = JoinGeometryUtils.GetJoinedElements(doc, e);
                    foreach (var id in joinedIds)
                    {
                        // Failures are handled per pair, so one join that cannot be removed does
                        // not stop the rest.
                        try
                        {
                            var joinedEle = doc.GetElement(id);
                            JoinGeometryUtils.UnjoinGeometry(doc, e, joinedEle);


                        }
                        catch
                        {
                        }
                    }
                    var cutIds = SolidSolidCutUtils.GetCuttingSolids(e);
                    foreach (var id in cutIds)
                    {
                        try
                        {
                            var cutEle = doc.GetElement(id);
                            SolidSolidCutUtils.RemoveCutBetweenSolids(doc, cutEle, e);


                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // After a rollback the status is no longer Started, so the finally block does not
                // commit a half-done change.
                if (preTran.GetStatus() == TransactionStatus.Started)
                {
                    preTran.RollBack();
                }
            }
            finally
            {
                // On the normal path the transaction is committed here, so these edits stay in the
                // document, unlike the ones made in PreProcess.
                if (preTran.GetStatus() == TransactionStatus.Started)
                {
                    preTran.Commit();
                }


            }
        }

        public static void PreProcess(RevitData revitData, params string[] normerixTypes)
        {

            // A linked document cannot take a transaction, so this branch only reads. It fills the
            // wall-extend table for elements that exist in the document, then the sump table, and
            // returns.
            if (revitData.Document.IsLinked)
            {
                IEnumerable<Element> filterElements = revitData.FilterElementByNORMERIXType(normerixTypes);
                foreach (var ele in filterElements)
                {
                     
                    if (revitData.ExistInDocument(ele))
                    {

                        IList<WallExtend> walls = new List<WallExtend>();
                       
                        if (WallExtendUtils.BeNomal(ele, ref walls))
                        {
                            // Entries are keyed by the integer element id. A later run overwrites
                            // the earlier entry for the same element.
                            GlobalDocumentVar.curWallExtendTable[ele.Id.IntegerValue] = walls;
                        }

                    }
                }
                SumpPreProcess(revitData);
                return;
            }

            Document doc = revitData.Document;
           
            // Every edit from here on is temporary. The finally block rolls this transaction back,
            // and the catch does too on an exception. The edits exist only while geometry and
            // extends are read into the global tables.
            Transaction preTran = new Transaction(revitData.Document, "preHandle");
            FailureHandlingOptions failOpt = preTran.GetFailureHandlingOptions();
            failOpt.SetClearAfterRollback(true);
            preTran.SetFailureHandlingOptions(failOpt);
            try
            {
                preTran.Start();
                FilteredElementCollector tempCollector = new FilteredElementCollector(doc);
                IList<ElementFilter> elementFilterList = new List<ElementFilter>();
                //模型表


                elementFilterList.Add(
                    new ElementCategoryFilter(BuiltInCategory.OST_Doors));
                elementFilterList.Add(
                    new ElementCategoryFilter(BuiltInCategory.OST_Windows));
                elementFilterList.Add(
                    new ElementCategoryFilter(BuiltInCategory
                        .OST_Cornices));
                elementFilterList.Add(
                    new ElementCategoryFilter(BuiltInCategory
                        .OST_Reveals));
                elementFilterList.Add(new ElementClassFilter(typeof(Opening)));
                FilteredElementCollector modelCollector = tempCollector
                    .WherePasses(new LogicalOrFilter(elementFilterList))
                    .WhereElementIsNotElementType();
                // Elements classified as door, window, wall hole or sump are removed along with
                // the category and Opening matches.
                List<Element> eles = revitData.FilterElementByNORMERIXType(
                    "门", "窗","墙洞","集水坑");
                IList<Element> addList = new List<Element>();
                foreach (var ele in eles)
                {
                    addList.Add(ele);
                }
                // Both sources can return the same element. The set with ElementComparer keeps
                // only one entry each, so each element is deleted once.
                HashSet<Element> hashEles = new HashSet<Element>(ElementComparer.Comparer);
                hashEles.UnionWith(addList);
                hashEles.UnionWith(modelCollector.ToElements());
                foreach (var ele in hashEles)
                {
                    try
                    {
                        // A delete that fails is ignored so the rest are still removed. This can
                        // happen when an element has already gone with one removed earlier.
                        doc.Delete(ele.Id);

                    }
                    catch (Exception )
                    {
                    }
                }
                List<ElementId> solidEleIds = revitData.SelectElement
                    .Select(e => e.Id).ToList();
                //清除基本墙类型中的墙饰条和分隔条
                FilteredElementCollector wallCollector
                    = new FilteredElementCollector(doc, solidEleIds);
                // Only basic walls among revitData.SelectElement are checked.
                List<Wall> walls
                    = wallCollector.OfClass(typeof(Wall)).OfType<Wall>()
                        .Where(e => e.WallType.Kind == WallKind.Basic).ToList();
                foreach(var item in walls)
                {
                    var wallType = item.WallType;
                    // GetCompoundStructure returns a copy, so clearing sweeps changes nothing
                    // until SetCompoundStructure writes it back. That write happens only when
                    // something was actually cleared. Walls that share a type repeat the same
                    // check.
                    var structure=wallType.GetCompoundStructure();
                    if (structure!=null&&structure.IsVerticallyCompound)
                    {
                        bool isClearSuccess = false;
                        if(structure.GetWallSweepsInfo(WallSweepType.Reveal).Count>0)
                        {
                            structure.ClearWallSweeps(WallSweepType.Reveal);
                            isClearSuccess = true;
                        }
                        if (structure.GetWallSweepsInfo(WallSweepType.Sweep).Count > 0)
                        {
                            structure.ClearWallSweeps(WallSweepType.Sweep);
                            isClearSuccess = true;
                        }
                        if (isClearSuccess)
                        {
                            wallType.SetCompoundStructure(structure);
                        }                     
                    }

                }
                // The document is regenerated so that deletions and sweep removal show in later
                // geometry.
                doc.Regenerate();
                FilteredElementCollector collectorMaterial = new FilteredElementCollector(doc);
                // This takes the first material in the document. If there is none, materialEle.Id
                // throws and the catch around the curtain region skips it.
                Element materialEle = collectorMaterial.OfClass(typeof(Material)).FirstOrDefault();
                IList<Element> allElemnt = new List<Element>();

                #region 幕墙处理
                try
                {
                List<Wall> curtainwalls = revitData.FilterElementByNORMERIXType(normerixTypes)
                    .OfType<Wall>()
                    .Where(e => revitData.ExistInDocument(e))
                    .Where(e => e.WallType.Kind == WallKind.Curtain)
                    .ToList();
                WallType rewallType = null;
                WallType walltype = null;

                var wallTypeElements
                    = new FilteredElementCollector(doc)
                        .OfClass(typeof(WallType))
                        .ToElements();
                IEnumerable<WallType> basicWallTypes = null;
                basicWallTypes = wallTypeElements
                    .OfType<WallType>()
                    .Where(e => e.Kind == WallKind.Basic);
                rewallType = basicWallTypes.FirstOrDefault();
                // This throws if the document has no basic wall type. The catch around this
                // region then skips the curtain step.
                walltype = rewallType.Duplicate(
                    Guid.NewGuid().ToString()) as WallType;
                walltype.SetCompoundStructure(
                    CompoundStructure.CreateSingleLayerCompoundStructure(
                        MaterialFunctionAssignment.Structure,
                        100 / 304.8, materialEle.Id));
                foreach (Wall wall in curtainwalls)
                {
                    try
                    {
                        // Each curtain wall takes the solid type. A wall that rejects the change
                        // is left out of allElemnt, so none of its geometry is cached.
                        wall.WallType = walltype;
                        allElemnt.Add(wall);
                    }
                    catch
                    {
                    }
                }

                FilteredElementCollector roofcollector
                    = new FilteredElementCollector(doc);
                var roofCandidateTypes
                    = roofcollector.OfClass(typeof(RoofType)).ToElements();
                // Only a roof type that already has a compound structure can be duplicated into a
                // layered solid type. If none exists, roofType is null and the curtain step is
                // skipped.
                var roofType = roofCandidateTypes.OfType<RoofType>()
                    .Where(e => e.GetCompoundStructure() != null)
                    .FirstOrDefault();


                roofType = roofType.Duplicate(Guid.NewGuid().ToString())
                    as RoofType;
                roofType.SetCompoundStructure(
                    CompoundStructure.CreateSingleLayerCompoundStructure(
                        MaterialFunctionAssignment.Structure,
                        100 / 304.8, materialEle.Id));
                FilteredElementCollector curtainRoofcollector = new FilteredElementCollector(doc);
                // Roofs are collected from the whole document, not filtered by normerixTypes, and
                // IsCurtainRoof picks out the ones whose type has no compound structure.
                var curtainWallRoofs = curtainRoofcollector
                    .OfCategory(
                        BuiltInCategory.OST_Roofs).Where(e => e is RoofBase
                    && IsCurtainRoof(e as RoofBase))
                    .OfType<RoofBase>()
                    .ToList();


                foreach (RoofBase wall in curtainWallRoofs)
                {
                    try
                    {
                        wall.RoofType = roofType;
                        allElemnt.Add(wall);
                    }
                    catch
                    {
                    }
                }
                // The document must be regenerated before get_Geometry, or the geometry would not
                // yet show the new wall and roof types.
                doc.Regenerate();
                var opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;


                foreach (Element e in allElemnt)
                {
                    // The geometry is stored with a fine detail level and an identity transform,
                    // keyed by element id. It stays usable after the rollback replaces the types
                    // again.
                    GlobalDocumentVar.
                        curCurtainSolidTable[e.Id.IntegerValue]
                        = (e.get_Geometry(opt)
                            .GetTransformed(Transform.Identity));
                }

                }
                catch
                {
                }
                #endregion
                #region 墙扩展表
                // The element list is read again after the deletions, and ExistInDocument filters
                // out any element that is gone.
                foreach (var ele in revitData.FilterElementByNORMERIXType(normerixTypes))
                {
                    try
                    {
                        if (!revitData.ExistInDocument(ele))
                        {
                            continue;
                        }
                        IList<WallExtend> wallExtends = new List<WallExtend>();
                        // A wall that BeNomal rejects goes through SplitWallUtils instead. Only a
                        // non-empty split result is stored, keyed the same way as the extend
                        // table.
                        if (WallExtendUtils.BeNomal(ele, ref wallExtends))
                        {
                            GlobalDocumentVar.curWallExtendTable[ele.Id.IntegerValue] = wallExtends;
                        }
                        else if (ele is Wall)
                        {
                            Wall wall = ele as Wall;
                            if (wall != null)
                            {
                                SplitWallUtils spWall = new SplitWallUtils();
                                //变形 无法拆分
                                if (spWall.CanSplit(wall))
                                {
                                    //分割墙的体量（一个墙包含多个体量）
                                    IList<SplitWallExtend> splitWalls
                                        = spWall.GenerateSplitWall(wall);
                                    if (splitWalls != null && splitWalls.Count > 0)
                                    {
                                        {
                                            //分割墙和建立实体的表键值修改一致
                                            GlobalDocumentVar.curSplitWallTable[wall.Id.IntegerValue] = splitWalls;

                                        }
                                    }

                                }

                            }

                        }

                    }
                    catch (Exception)
                    {
                    }
                }
                #endregion
                // This runs inside the transaction, so it reads hosts while deletions and type
                // swaps are still in place. Its failure also falls to the catch below.
                SumpPreProcess(revitData);
            }
            catch
            {
                if (preTran.GetStatus() == TransactionStatus.Started)
                {
                    preTran.RollBack();
                }
            }
            finally
            {
                if (preTran.GetStatus() == TransactionStatus.Started)
                {
                    // This rollback runs even on success, which undoes every edit made since the
                    // transaction started.
                    preTran.RollBack();
                }
            }
        }
        /// <summary>
        /// 集水坑汇总扩展预处理
        /// </summary>
        /// <param name="revitData"></param>
        public static void SumpPreProcess(RevitData revitData)
        {
           
            // This covers raft foundations and pile caps. It gathers each host's curves into a new
            // SumpExtend and stores it by integer id, replacing any earlier entry.
            foreach (var ele in revitData.FilterElementByNORMERIXType("筏板基础","桩承台"))
            {
                SumpExtend sumpHost = new SumpExtend();
                SumpExtend.GetSumpHostCurves(ele,  ref sumpHost);
                GlobalDocumentVar.curSumpHostExtendTable[ele.Id.IntegerValue] = sumpHost;

            }
        }
    }
}
