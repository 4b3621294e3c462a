/*
 * Prepares a Revit document before conversion by changing it inside transactions and recording
 * derived geometry and wall, split-wall and sump data. PreHandle commits its changes: it unjoins
 * walls and other elements, removes solid cuts, then caches the geometry of selected slab, wall
 * and ceiling types into a GDatabase. PreProcess makes its changes only for a while: it deletes
 * inserts, strips wall sweeps and swaps curtain walls and roofs to layered types, records what it
 * needs into GlobalDocumentVar tables, then always rolls the transaction back. Linked documents
 * skip all document edits and only fill the wall-extend and sump tables. The memory helpers and
 * ToDesc report working-set differences around these steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using RevitAnalyzer.CommonEntity;

using Revit2GFCOperation;
using Revit2GFCModel;
using Revit2GFCCore;
using RevitGeometryUtil;

namespace RevitAnalyzer
{
    public class PreProcessOperation
    {          
        #region 工具方法

        /// <summary>
        /// 向文件中写内容
        /// </summary>
        /// <param name="path"></param>
        /// <param name="txt"></param>
        public static void Write(string path, string txt)
        {
            // FileMode.Create truncates an existing file or creates a new one, so each call
            // replaces the whole content.
            FileStream fileStream = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(fileStream);
            //开始写入
            sw.Write(txt);
            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            fileStream.Close();
        }

        /// <summary>
        /// 判断幕墙屋顶
        /// </summary>
        /// <param name="roof"></param>
        /// <returns></returns>
        public static bool IsCurtainRoof(RoofBase roof)
        {
            RoofType roofType = roof.RoofType;
            // A roof type with no compound structure counts as a curtain roof; any layered roof
            // type returns false.
            if (null == roofType.GetCompoundStructure())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region "计算内存"

        /// <summary>
        /// 计算当前内存
        /// </summary>
        /// <returns></returns>
        public static long CalMemory()
        {
            Process p = Process.GetCurrentProcess();
            // Working set of the current process in bytes; ToDesc expects two such readings taken
            // before and after a step.
            return p.WorkingSet64;
        }

        /// <summary>
        /// 计算内存峰值
        /// </summary>
        /// <returns></returns>
        public static long MaxMemory()
        {
            Process p = Process.GetCurrentProcess();
            // Highest working set this process has reached so far, in bytes, not the current
            // value.
            return p.PeakWorkingSet64;
        }
                
        #endregion

        public static string ToDesc(string elementName, long preWorkingSet, long posWorkingSet)
        {
            string resultSize = "";
            string desc = "";

            // Example: a before reading of 10,000,000 and an after reading of 13,670,016 give
            // 3,670,016 bytes, so m is 3 and k is 3584, producing "3M (3584KB)".
            long result = posWorkingSet - preWorkingSet;
            long m = (result / 1024) / 1024;
            // k is the whole difference in kilobytes, not the remainder after the megabytes; a
            // negative difference gives negative values, truncated toward zero.
            long k = result / 1024;
            resultSize = m.ToString() + "M (" + k.ToString() + "KB)";

            desc += elementName + "占用的内存:" + resultSize + "\n";
           
            return desc;
        }

        private static bool IsNewFramework(GElementType elementType)
        {
            // True only for the listed slab, raft, bedding, brick, concrete and curtain wall,
            // floor finish and ceiling types; PreHandle uses it to decide which elements get
            // geometry captured and cached.
            if (elementType == GElementType.AirSlab ||
                        elementType == GElementType.CantileverSlab ||
                        elementType == GElementType.ArchSlab ||
                        elementType == GElementType.BeamSlab ||
                        elementType == GElementType.NoBeamSlab ||
                        elementType == GElementType.FlatSlab ||
                        elementType == GElementType.RaftFD ||
                        elementType == GElementType.Bedding ||
                        elementType == GElementType.BrickWall ||  //砖混墙
                        elementType == GElementType.Normal_BrickWall ||  //砖混墙
                        elementType == GElementType.Section_BrickWall ||  //砖混墙
                        elementType == GElementType.ForceWall ||//混凝土墙
                        elementType == GElementType.Normal_ForceWall ||//混凝土墙
                        elementType == GElementType.Section_ForceWall ||//混凝土墙
                        elementType == GElementType.CurtainWall ||  //幕墙
                        elementType == GElementType.Normal_CurtainWall ||  //幕墙
                        elementType == GElementType.FloorFinish ||
                        elementType == GElementType.Ceiling ||
                        elementType == GElementType.HungCeiling
                )
                return true;
            return false;
        }

        public static void PreHandle(RevitData currentData, ref GDatabase gDatabase)
        {
            // The transaction is committed at the end, so the unjoins and cut removals below stay
            // in the document after this method returns.
            Document doc = currentData.Document;
            Transaction tran = new Autodesk.Revit.DB.Transaction(doc, "remove solid cutting");

            FailureHandlingOptions failOpt = tran.GetFailureHandlingOptions();
            // Failure messages are cleared if the transaction rolls back, and minor warnings are
            // delayed instead of shown during the edits.
            failOpt.SetClearAfterRollback(true);
            failOpt.SetDelayedMiniWarnings(true);
            tran.SetFailureHandlingOptions(failOpt);

            // Despite its name, this set holds currentData.SelectElement; the comparer makes
            // duplicate elements count once.
            HashSet<Element> unSelectElement = new HashSet<Element>(ElementComparer.Comparer);
            unSelectElement.UnionWith(currentData.SelectElement);

            HashSet<Element> recoveryElements = new HashSet<Element>(ElementComparer.Comparer);
            Dictionary<int, GeometryElement> geoDic = new Dictionary<int, GeometryElement>();

            GElementTypeConvertor convertor = GElementTypeConvertor.Current();
            try
            {
                tran.Start();

                FilteredElementCollector eleCollector = new FilteredElementCollector(doc);
                // Collects every wall instance in the whole document, not only those in
                // currentData.Elements.
                IEnumerable<Element> floorElements = eleCollector.OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().ToElements();
#region 墙内部打洞影响板墙生成
                foreach (Element floorEle in floorElements)
                {
                    // First throws if the converter yields no type, which ends the outer try and
                    // rolls back everything done so far.
                    GElementType elementType = convertor.ToElementType(currentData.GetGLDType(floorEle)).First();
                    if (IsNewFramework(elementType))
                    {
                        recoveryElements.Add(floorEle);
                    }
                    try
                    {
                        Wall floor = floorEle as Wall;
                        // Index 0 and 1 are the two ends of the wall; a failure, including a null
                        // cast for a non-wall, is swallowed so the loop goes on.
                        WallUtils.DisallowWallJoinAtEnd(floor, 0);
                        WallUtils.DisallowWallJoinAtEnd(floor, 1);
                    }
                    catch { }
                }
#endregion
                foreach (Element assemi in currentData.Elements)
                {
                    // Family instances are neither unjoined nor uncut here, and this loop never
                    // adds them to the recovery set.
                    if (assemi is FamilyInstance)
                    {
                        continue;
                    }                  
#region 解除构件连接关系
                    // Each joined element is unjoined in its own try, so one failing pair does not
                    // stop the others.
                    ICollection<ElementId> joinedId = JoinGeometryUtils.GetJoinedElements(doc, assemi);
                    foreach (ElementId join in joinedId)
                    {
                        try
                        {
                            Element joinEle = doc.GetElement(join);
                            JoinGeometryUtils.UnjoinGeometry(doc, assemi, joinEle);
                        }
                        catch
                        {
                        }
                    }
                    ICollection<ElementId> solidCutted = SolidSolidCutUtils.GetCuttingSolids(assemi);
                    foreach (ElementId cutting in solidCutted)
                    {
                        try
                        {
                            Element cutEle = doc.GetElement(cutting);
                            // The cutting solid is passed first and the cut element second,
                            // removing every cut that acts on this element.
                            SolidSolidCutUtils.RemoveCutBetweenSolids(doc, cutEle, assemi);
                        }
                        catch
                        {
                        }
                    }
                    // Matching types are recorded so their geometry can be read after the edits
                    // above have been applied.
                    GElementType elementType = convertor.ToElementType(currentData.GetGLDType(assemi)).First();
                    if (IsNewFramework(elementType))
                    {
                        recoveryElements.Add(assemi);
                    }
#endregion
                }
            }
            catch
            {
                if (tran.GetStatus() == TransactionStatus.Started)
                {
                    // After this rollback the status is no longer Started, so the finally block
                    // does not commit.
                    tran.RollBack();
                }
            }
            finally
            {
                if (tran.GetStatus() == TransactionStatus.Started)
                {
                    // Reached when the loops finish without an exception, making the unjoins and
                    // cut removals permanent.
                    tran.Commit();
                }

                // With a null database nothing is cached, yet the document edits above still
                // stand.
                if (null != gDatabase)
                {
                    foreach (Element ele in recoveryElements)
                    {
                        // Geometry is read after the commit, so it reflects the unjoined and uncut
                        // state; after a rollback it reflects the original state.
                        GeometryElement geoElement = GeometryUtil.GetGeometryElement(ele, currentData.Transform);
                        if (null != geoElement)
                        {
                            // Keyed by the integer id; the indexer overwrites rather than throwing
                            // on a repeated id.
                            geoDic[ele.Id.IntegerValue] = geoElement;
                        }
                    }

                    foreach (Element unSelect in unSelectElement)
                    {
                        // Only selected elements of the listed types are cached; others in the
                        // selection are ignored.
                        GElementType elementType = convertor.ToElementType(currentData.GetGLDType(unSelect)).First();
                        if (IsNewFramework(elementType))
                        {
                            GCacheObject cacheObj = new GCacheObject(convertor.ToElementType(currentData.GetGLDType(unSelect)).First());                      
                            // Geometry is set only when the element was also in the recovery set
                            // and returned geometry; otherwise the cache object keeps no geometry.
                            if (geoDic.ContainsKey(unSelect.Id.IntegerValue))
                            {
                                cacheObj.Geometry = geoDic[unSelect.Id.IntegerValue];
                            }
                            cacheObj.RvtEle = unSelect;
                            cacheObj.Transform = currentData.Transform;
                            cacheObj.DocId = currentData.UniqueID;
                            gDatabase.OriginObjects.Add(cacheObj);
                        }
                    }
                }
            }
        }

        #region 预处理
        /// <summary>
        /// Fills the GlobalDocumentVar tables for elements of the given GLD types; in a host
        /// document the model changes made to derive them are discarded.
        /// </summary>
        public static void PreProcess(RevitData revitData, params string[] normerixTypes)
        {
            //链接模式
            if (revitData.Document.IsLinked)
            {
                // A linked document is not edited, so only wall extends and sump data are computed
                // from its current state.
                IList<Element> curElements = revitData.FilterElementByGLDType(normerixTypes);
                foreach (Element element in curElements)
                {
                    //过滤掉在当前文档不存在的构件
                    if (!revitData.ExistInDocument(element))
                    {
                        continue;
                    }

                    IList<WallExtend> wallExtends = new List<WallExtend>();
                    WallExtend wallExtend = new WallExtend();
                    // BeNomal fills wallExtends and the table entry is written only when it
                    // returns true, replacing any earlier entry for the same id.
                    if (WallExtendUtils.BeNomal(element, ref wallExtends))
                    {
                        GlobalDocumentVar.curWallExtendTable[element.Id.IntegerValue] = wallExtends;
                    }
                }

                SumpPreProcess(revitData);

                return;
            }


            Document doc = revitData.Document;
            // The finally block always rolls this transaction back, so every deletion and type
            // change below is temporary and only the recorded tables persist.
            Transaction tran = new Autodesk.Revit.DB.Transaction(revitData.Document, "preHandle");

            FailureHandlingOptions failOpt = tran.GetFailureHandlingOptions();
            failOpt.SetClearAfterRollback(true);
            tran.SetFailureHandlingOptions(failOpt);


            try
            {
                tran.Start();
#region 清理需要删除的构件
                FilteredElementCollector eleCollector = new FilteredElementCollector(doc);
                IList<ElementFilter> eleFilters = new List<ElementFilter>();
                eleFilters.Add(new ElementCategoryFilter(BuiltInCategory.OST_Windows));//窗
                eleFilters.Add(new ElementCategoryFilter(BuiltInCategory.OST_Doors));//门
                eleFilters.Add(new ElementCategoryFilter(BuiltInCategory.OST_Reveals));//分隔条
                eleFilters.Add(new ElementCategoryFilter(BuiltInCategory.OST_Cornices));//墙饰条
                eleFilters.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Opening)));//矩形开洞
                // Gathers every window, door, reveal, cornice and opening instance in the whole
                // document.
                eleCollector.WherePasses(new LogicalOrFilter(eleFilters)).WhereElementIsNotElementType();

                // Adds elements matched by the listed GLD type names, including those outside the
                // category collector.
                IList<Element> curDeleteElements = revitData.FilterElementByGLDType(new string[] { "门", "窗", "墙洞", "集水坑" });

                List<Element> deletes = new List<Element>();
                foreach (var item in curDeleteElements)
                {
                    deletes.Add(item);

                }

                // Merging through the comparer deletes each element once even when both sources
                // return it.
                HashSet<Element> deleteHash = new HashSet<Element>(ElementComparer.Comparer);
                deleteHash.UnionWith(deletes);
                deleteHash.UnionWith(eleCollector.ToElements());

                foreach (Element ele in deleteHash)
                {
                    try
                    {
                        // Each deletion has its own try, so an element that cannot be deleted is
                        // skipped and the rest still go.
                        doc.Delete(ele.Id);
                    }
                    catch (Exception e)
                    {
                    }
                }

#endregion

#region 清除叠层墙的墙饰条和分隔条
                // Only selected elements present in this document are used, since the collector
                // below is limited to these ids.
                List<ElementId> selectIds = revitData.SelectElement.Where(e => revitData.ExistInDocument(e)).Select(e => e.Id).ToList();
                eleCollector = new FilteredElementCollector(doc, selectIds);
                IList<Wall> basicWalls = eleCollector.OfClass(typeof(Wall)).OfType<Wall>().Where(e => e.WallType.Kind == WallKind.Basic).ToList();
                foreach (Wall basicWall in basicWalls)
                {
                    try
                    {
                        WallType basicWallType = basicWall.WallType;
                        CompoundStructure structure = basicWallType.GetCompoundStructure();
                        if (null == structure)
                        {
                            continue;
                        }
                        // Only vertically compound basic wall types have their reveals and sweeps
                        // cleared; other structures are left unchanged.
                        if (!structure.IsVerticallyCompound)
                        {
                            continue;
                        }
                        bool changed = false;
                        if (structure.GetWallSweepsInfo(WallSweepType.Reveal).Count > 0)
                        {
                            structure.ClearWallSweeps(WallSweepType.Reveal);
                            changed = true;
                        }
                        if (structure.GetWallSweepsInfo(WallSweepType.Sweep).Count > 0)
                        {
                            structure.ClearWallSweeps(WallSweepType.Sweep);
                            changed = true;
                        }
                        if (changed)
                        {
                            // The edited structure is written back to the type only when a sweep
                            // list was cleared, which changes every wall of that type.
                            basicWallType.SetCompoundStructure(structure);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Regenerating here makes the later geometry and wall calculations see walls
                // without sweeps and without the deleted inserts.
                doc.Regenerate();
#endregion

#region 自定义屏蔽装饰材质面层
                IList<Element> curMatelElements = new List<Element>();

                FilteredElementCollector eleCollectorMatel = new FilteredElementCollector(doc);
                // The first material found in the document becomes the material of the single
                // layer on the temporary wall and roof types.
                Element MatelType = eleCollectorMatel.OfClass(typeof(Material)).FirstOrDefault();

                //墙
                IEnumerable<Wall> walls = revitData.FilterElementByGLDType(normerixTypes).OfType<Wall>();
                IEnumerable<Wall> walls1 = walls.Where(e => revitData.ExistInDocument(e));
                // Curtain walls among the GLD-filtered walls that exist in this document.
                IEnumerable<Wall> curCurtainWalls = walls1.Where(e => e.WallType.Kind == WallKind.Curtain);
                List<Wall> curCurtainWallList = curCurtainWalls.ToList();

                FilteredElementCollector eleCollectorWall = new FilteredElementCollector(doc);
                WallType curWallType = eleCollectorWall.OfClass(typeof(WallType)).ToElements().OfType<WallType>().Where(e => e.Kind == WallKind.Basic).FirstOrDefault();
                // Skipped when the document has no basic wall type. The random GUID name avoids
                // clashing with existing type names.
                if (null != curWallType)
                {
                    curWallType = curWallType.Duplicate(System.Guid.NewGuid().ToString()) as WallType;
                    // The duplicate gets one structural layer of thickness 100 divided by
                    // MathUtil.LinearScale, giving curtain walls a solid body to measure.
                    curWallType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 100 / MathUtil.LinearScale, MatelType.Id));
                }

                if (null != curWallType)
                foreach (Wall curtainWall in curCurtainWallList)
                {
                    try
                    {
                        // A wall whose type cannot be changed is skipped and not recorded, so it
                        // gets no entry in the solid table.
                        curtainWall.WallType = curWallType;
                        curMatelElements.Add(curtainWall);
                    }
                    catch
                    {
                    }
                }

                //屋顶
                FilteredElementCollector eleCollectorRoof = new FilteredElementCollector(doc);
                IList<RoofType> roofTypes = eleCollectorRoof.OfClass(typeof(RoofType)).ToElements().OfType<RoofType>().ToList();
                IList<RoofType> curRoofTypes = roofTypes.Where(e => null != e.GetCompoundStructure()).ToList();
                // Skipped when no roof type has a compound structure.
                RoofType curRoofType = curRoofTypes.FirstOrDefault();
                if (null != curRoofType)
                {
                    // Duplicated under a random GUID name so it does not clash with existing roof
                    // type names, then given the same single layer as the wall type.
                    curRoofType = curRoofType.Duplicate(System.Guid.NewGuid().ToString()) as RoofType;
                    curRoofType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 100 / MathUtil.LinearScale, MatelType.Id));
                }

                eleCollectorRoof = new FilteredElementCollector(doc);
                // Takes every roof in the document whose type has no compound structure, not only
                // selected or GLD-filtered roofs.
                IList<RoofBase> curCurtainRoofs = eleCollectorRoof.OfCategory(BuiltInCategory.OST_Roofs).Where(e => e is RoofBase && IsCurtainRoof(e as RoofBase)).OfType<RoofBase>().ToList();

                if (null != curRoofType)
                foreach (RoofBase curCurtainRoof in curCurtainRoofs)
                {
                    try
                    {
                        curCurtainRoof.RoofType = curRoofType;
                        curMatelElements.Add(curCurtainRoof);
                    }
                    catch { }
                }
                // Regenerating applies the type swaps before their geometry is read below.
                doc.Regenerate();

                Options opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;

                foreach (Element curCurtainMatel in curMatelElements)
                {
                    // Fine-detail geometry of each swapped wall and roof is recorded while the
                    // temporary types are in place, before the rollback removes them.
                    GlobalDocumentVar.curCurtainSolidTable[curCurtainMatel.Id.IntegerValue] = curCurtainMatel.get_Geometry(opt).GetTransformed(Transform.Identity);
                }
#endregion

                IList<Element> curWallElements = revitData.FilterElementByGLDType(normerixTypes);

                foreach (Element ele in curWallElements)
                {
                    try
                    {
                        //过滤掉在当前文档不存在的构件
                        if (!revitData.ExistInDocument(ele))
                        {
                            continue;
                        }

                        IList<WallExtend> wallExtends = new List<WallExtend>();
                        // Walls handled by BeNomal skip the split step; the continue stops them
                        // from also getting a split-wall entry.
                        if (WallExtendUtils.BeNomal(ele, ref wallExtends))
                        {
                            GlobalDocumentVar.curWallExtendTable[ele.Id.IntegerValue] = wallExtends;
                            continue;
                        }
                        if (ele is Wall)
                        {
                            Wall wall = ele as Wall;
                            SplitWallUtils splitWall = new SplitWallUtils();
                            // A split entry is stored only when the wall can be split and the
                            // result is non-empty.
                            if (splitWall.CanSplit(wall))
                            {
                                IList<SplitWallExtend> splitWallExtends = splitWall.GenerateSplitWall(wall);
                                if (null != splitWallExtends && splitWallExtends.Count > 0)
                                {
                                    GlobalDocumentVar.curSplitWallTable[wall.Id.IntegerValue] = splitWallExtends;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                }

                // Runs inside the transaction, so the sump data is computed after the deletions
                // and type swaps.
                SumpPreProcess(revitData);

            }
            catch
            {
                if (tran.GetStatus() == TransactionStatus.Started)
                {
                    // Any exception in the steps above discards all edits; tables already filled
                    // keep their entries.
                    tran.RollBack();
                }
            }
            finally
            {
                if (tran.GetStatus() == TransactionStatus.Started)
                {
                    // Rolls back on success too, returning the document to its state before
                    // PreProcess.
                    tran.RollBack();
                }
            }
        }
        #endregion

        /// <summary>
        /// Computes host curves for elements of the two GLD foundation types and stores them by
        /// integer id, replacing earlier entries; it edits nothing in the document.
        /// </summary>
        public static void SumpPreProcess(RevitData revitData)
        {
            IList<Element> curElements = revitData.FilterElementByGLDType(new string[] { "筏板基础", "桩承台" });
            foreach (Element element in curElements)
            {
                SumpExtend sumpExtend = new SumpExtend();
                // GetSumpHostCurves fills the SumpExtend passed by reference, and the result is
                // stored even if nothing was filled in.
                SumpExtend.GetSumpHostCurves(element, ref sumpExtend);
                GlobalDocumentVar.curSumpHostExtendTable[element.Id.IntegerValue] = sumpExtend;
            }
        }
    }
}
