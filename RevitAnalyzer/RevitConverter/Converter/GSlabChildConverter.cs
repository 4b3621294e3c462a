/*
 * Converts building elements that lie against slabs, such as ceilings. Face analysis turns the
 * element into draw objects, a virtual hook turns them into slab children, and each child is
 * matched to a nearby slab element already stored in the shared GDatabase. A match needs overlap
 * in elevation, with a 0.001 tolerance, and then a positive plan intersection area of the first
 * curve loops. When a stored slab's draw objects mix slabs with earlier children, they are
 * grouped, merged into combined slabs and written back to the database. The parent found therefore
 * depends on what the database holds when each element is converted.
 */
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// 建筑构件Convert类
    /// </summary>
    class GChildConverter : GConverter
    {
        /// <summary>
        /// Delegates to the GDatabase singleton; the tolerance and type filter pass through
        /// unchanged.
        /// </summary>
        protected List<GCacheObject> QueryNearby(GCacheObject obj, double tolerance, params GElementType[] elementTypes)
        {
            return GDatabase.Instance().QueryNearby(obj, tolerance, elementTypes);
        }
    }

    /// <summary>
    /// 顶棚Slab子类Converter
    /// </summary>
    class GSlabChildConverter : GChildConverter
    {
        /// <summary>
        /// z轴上是否相交
        /// </summary>
        /// <param name="leftTop"></param>
        /// <param name="leftBottom"></param>
        /// <param name="rightTop"></param>
        /// <param name="rightBottom"></param>
        /// <returns></returns>
        private bool isZAxisIntersect(double leftTop, double leftBottom, double rightTop, double rightBottom)
        {
            // The two ranges are bottom-to-top spans; this rejects the left span lying wholly
            // above the right one by more than 0.001. For example, left bottom 3.0005 against
            // right top 3.0 differs by 0.0005, so touching spans still count as intersecting.
            if (leftBottom - rightTop > 0.001) // 存在一定的精度问题
            {
                return false;
            }
            // Mirror case: the right span lies wholly above the left one.
            if (0.001 < rightBottom - leftTop)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断两个轮廓有没有相交
        /// </summary>
        /// <param name="leftLoop"></param>
        /// <param name="leftMat"></param>
        /// <param name="rightLoop"></param>
        /// <param name="rightMat"></param>
        /// <returns></returns>
        private bool isCurveLoopsIntersect(CurveLoop leftLoop, Transform leftMat, CurveLoop rightLoop, Transform rightMat)
        {
            // Each loop's curves are moved by its own matrix when one is given and is not
            // identity, so both loops are compared in the same space; a null or identity matrix
            // keeps the curves as they are.
            IList<Curve> leftCurves = new List<Curve>();
            foreach (Curve curve in leftLoop)
            {
                if (null == leftMat || leftMat.IsIdentity)
                {
                    leftCurves.Add(curve);
                }
                else
                {
                    Curve transformedCurve = curve.CreateTransformed(leftMat);
                    leftCurves.Add(transformedCurve);
                }
            }

            IList<Curve> rightCurves = new List<Curve>();
            foreach (Curve curve in rightLoop)
            {
                if (null == rightMat || rightMat.IsIdentity)
                {
                    rightCurves.Add(curve);
                }
                else
                {
                    Curve transformedCurve = curve.CreateTransformed(rightMat);
                    rightCurves.Add(transformedCurve);
                }
            }

            // A returned area of zero or less counts as no intersection.
            double intersectionArea = GWallConverterHelper.Intersect(leftCurves, rightCurves);
            if (intersectionArea > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Slab及其子类是否相交
        /// </summary>
        /// <param name="curConverterObj"></param>
        /// <param name="drawObjs"></param>
        /// <returns></returns>
        private bool isIntersect(GSlabChild curConverterObj, List<GDrawObject> drawObjs)
        {
            // The list is one group in the shape [slab], [slab, child] or [slab, child, child];
            // any other count gives false. With one slab, its own elevation span and first loop
            // are tested.
            switch (drawObjs.Count)
            {
                case 1:
                    {
                        GSlab slab = drawObjs.First() as GSlab;
                        bool zAxisOk = isZAxisIntersect(curConverterObj.TopFaceMaxElev, curConverterObj.BottomFaceMinElev,
                                                        slab.TopFaceMaxElev, slab.BottomFaceMinElev);
                        if (zAxisOk)
                        {
                            bool xyOk = isCurveLoopsIntersect(slab.CurveLoops.First(), slab.ObliqueMatrix,
                                                                    curConverterObj.CurveLoops.First(), curConverterObj.ObliqueMatrix);
                            if (xyOk)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                // The span runs from the slab top down to the lower bottom of slab and child,
                // while the plan test still uses the slab's loop. For example, slab top 3.0 and
                // bottom 2.8 with child bottom 2.7 gives the span 2.7 to 3.0.
                case 2:
                    {
                        GSlab slab = drawObjs.First() as GSlab;
                        GSlabChild slabChild = drawObjs.Last() as GSlabChild;
                        double minBottom = Math.Min(slab.BottomFaceMinElev, slabChild.BottomFaceMinElev);
                        bool zAxisOk = isZAxisIntersect(curConverterObj.TopFaceMaxElev, curConverterObj.BottomFaceMinElev, slab.TopFaceMaxElev, minBottom);
                        if (zAxisOk)
                        {
                            bool xyOk = isCurveLoopsIntersect(slab.CurveLoops.First(), slab.ObliqueMatrix,
                                                        curConverterObj.CurveLoops.First(), curConverterObj.ObliqueMatrix);
                            if (xyOk)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                // With three objects, both the top elevation and the plan loop come from the first
                // child, not the slab; the bottom is the lowest of all three.
                case 3:
                    {
                        GSlab slab = drawObjs[0] as GSlab;
                        GSlabChild slabChild0 = drawObjs[1] as GSlabChild;
                        GSlabChild slabChild1 = drawObjs[2] as GSlabChild;
                        double minBottom = Math.Min(slab.BottomFaceMinElev, Math.Min(slabChild0.BottomFaceMinElev, slabChild1.BottomFaceMinElev));
                        bool zAxisOk = isZAxisIntersect(curConverterObj.TopFaceMaxElev, curConverterObj.BottomFaceMinElev, slabChild0.TopFaceMaxElev, minBottom);
                        if (zAxisOk)
                        {
                            bool xyOk = isCurveLoopsIntersect(slabChild0.CurveLoops.First(), slabChild0.ObliqueMatrix,
                                                            curConverterObj.CurveLoops.First(), curConverterObj.ObliqueMatrix);
                            if (xyOk)
                            {
                                return true;
                            }
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// 融合对象
        /// </summary>
        /// <param name="drawObjs"></param>
        /// <returns></returns>
        private GDrawObject processMerge(List<GDrawObject> drawObjs)
        {
            // Uses the same group shapes as isIntersect. A single object is returned as is, and
            // any count other than one to three gives null.
            switch (drawObjs.Count)
            {
                case 1:
                    return drawObjs.First();
                case 2:
                    {
                        GSlab slab = drawObjs.First() as GSlab;
                        GSlabChild slabChild = drawObjs.Last() as GSlabChild;
                        double minBottom = Math.Min(slab.BottomFaceMinElev, slabChild.BottomFaceMinElev);
                        // A new slab is built on the source slab's element. Top, loops and matrix
                        // come from the slab, thicknesses add up (0.2 + 0.1 gives 0.3), the bottom
                        // is the lower of the two and SolidCreation is cleared.
                        GSlab gSlab = new GSlab(slab.Origin, slab.Origin.GetGeometryObjects());
                        gSlab.TopfaceNormal = slab.TopfaceNormal;
                        gSlab.TopFaceMinElev = slab.TopFaceMinElev;
                        gSlab.TopFaceMaxElev = slab.TopFaceMaxElev;
                        gSlab.CurveLoops = slab.CurveLoops;
                        gSlab.ElementType = slab.ElementType;
                        gSlab.Thickness = slab.Thickness + slabChild.Thickness;
                        gSlab.ExtraInfo = slab.ExtraInfo;
                        gSlab.GeoType = slab.GeoType;
                        gSlab.ObliqueMatrix = slab.ObliqueMatrix;
                        gSlab.SolidCreation = null;
                        gSlab.BottomFaceMinElev = minBottom;
                        // For arc slabs, slabInfo is the same object the source slab holds, so its
                        // bottom arc is taken from the child and its thickness set to the summed
                        // value there as well.
                        if (gSlab.GeoType == SlabGeoType.eArcSlab)
                        {
                            GArcSlabExtraInfo slabChildInfo = slabChild.ExtraInfo as GArcSlabExtraInfo;
                            GArcSlabExtraInfo slabInfo = gSlab.ExtraInfo as GArcSlabExtraInfo;
                            slabInfo.BottomArc = slabChildInfo.BottomArc;
                            slabInfo.Thickness = gSlab.Thickness;
                            gSlab.ExtraInfo = slabInfo;
                        }

                        return gSlab;
                    }
                case 3:
                    {
                        GSlab slab = drawObjs[0] as GSlab;
                        GSlabChild slabChild0 = drawObjs[1] as GSlabChild;
                        GSlabChild slabChild1 = drawObjs[2] as GSlabChild;
                        double minBottom = Math.Min(slab.BottomFaceMinElev, Math.Min(slabChild0.BottomFaceMinElev, slabChild1.BottomFaceMinElev));
                        GSlab gSlab = new GSlab(slab.Origin, slab.Origin.GetGeometryObjects());
                        // In the three-object case the top normal, elevations, loops, matrix and
                        // extra info come from the first child, element and geometry type from the
                        // slab, and the arc's bottom from the second child.
                        gSlab.TopfaceNormal = slabChild0.TopfaceNormal;
                        gSlab.TopFaceMinElev = slabChild0.TopFaceMinElev;
                        gSlab.TopFaceMaxElev = slabChild0.TopFaceMaxElev;
                        gSlab.CurveLoops = slabChild0.CurveLoops;
                        gSlab.ElementType = slab.ElementType;
                        gSlab.Thickness = slabChild0.Thickness + slabChild1.Thickness + slab.Thickness;
                        gSlab.ExtraInfo = slabChild0.ExtraInfo;
                        gSlab.GeoType = slab.GeoType;
                        gSlab.ObliqueMatrix = slabChild0.ObliqueMatrix;
                        gSlab.SolidCreation = null;
                        gSlab.BottomFaceMinElev = minBottom;
                        if (gSlab.GeoType == SlabGeoType.eArcSlab)
                        {
                            GArcSlabExtraInfo slabChild1Info = slabChild1.ExtraInfo as GArcSlabExtraInfo;
                            GArcSlabExtraInfo slabInfo = gSlab.ExtraInfo as GArcSlabExtraInfo;
                            slabInfo.BottomArc = slabChild1Info.BottomArc;
                            slabInfo.Thickness = gSlab.Thickness;
                            gSlab.ExtraInfo = slabInfo;
                        }
                        return gSlab;
                    }
            }

            return null;
        }

        /// <summary>
        /// Slab与其子类融合
        /// </summary>
        /// <param name="curConverterObj"></param>
        /// <param name="nearbyObjs"></param>
        /// <returns></returns>
        private GSlab processParent(GSlabChild curConverterObj, List<GCacheObject> nearbyObjs)
        {
            // Nearby elements are tried in order and the first match ends the search. An element
            // with no stored objects is skipped, but one whose stored objects include no exact
            // GSlab ends the whole search with null.
            GDatabase database = GDatabase.Instance();
            foreach (GCacheObject temp in nearbyObjs)
            {
                UniqueIdentifier uniqueId = temp.GetIdentify();
                IList<GDrawObject> drawObjs = database.Query(uniqueId);
                if (drawObjs.Count > 0)
                {
                    int slabCnt = drawObjs.Count(x => x.GetType() == typeof(GSlab));
                    if (slabCnt == 0)
                    {
                        return null;
                    }

                    // When every stored object is a slab, each is tested alone and the first hit
                    // is returned; nothing is written back.
                    if (slabCnt == drawObjs.Count)
                    {
                        foreach (GDrawObject drawObj in drawObjs)
                        {
                            List<GDrawObject> objs = new List<GDrawObject>();
                            objs.Add(drawObj);
                            if (isIntersect(curConverterObj, objs))
                            {
                                return drawObj as GSlab;
                            }
                        }
                    }
                    else
                    {
                        // Mixed lists are split into groups that each start at a GSlab, and the
                        // following non-slab objects join that group. For example, [S, C, S, C, C]
                        // becomes [[S, C], [S, C, C]]. The type test is exact, so a subclass of
                        // GSlab counts as a non-slab here, and leading non-slabs join the first
                        // group.
                        List<List<GDrawObject>> reg = new List<List<GDrawObject>>();
                        List<GDrawObject> curProcess = new List<GDrawObject>();
                        for (int index = 0; index < drawObjs.Count; index++)
                        {
                            if (curProcess.Count == 0 || drawObjs[index].GetType() != typeof(GSlab))
                            {
                                curProcess.Add(drawObjs[index]);
                            }
                            else
                            {
                                reg.Add(curProcess);
                                curProcess = new List<GDrawObject>();
                                curProcess.Add(drawObjs[index]);
                            }
                        }

                        if (curProcess.Count > 0)
                        {
                            reg.Add(curProcess);
                        }

                        // Only the first intersecting group is used.
                        bool ok = false;
                        int intersectIndex = -1;
                        for (int index = 0; index < reg.Count; index++)
                        {
                            if (isIntersect(curConverterObj, reg[index]))
                            {
                                ok = true;
                                intersectIndex = index;
                                break;
                            }
                        }

                        // If no group intersects, the database is left unchanged and the next
                        // nearby element is tried.
                        if (ok)
                        {
                            IList<GDrawObject> results = new List<GDrawObject>();
                            GSlab parent = null;
                            foreach (var list in reg)
                            {
                                // A group of more than three objects merges to null, and its
                                // objects are kept unmerged. The parent is the merged result of
                                // the intersecting group.
                                GDrawObject obj = processMerge(list);
                                if (null != obj)
                                {
                                    results.Add(obj);
                                    // Reference comparison picks out the merged result of the
                                    // intersecting group; if that group merged to null, the parent
                                    // stays null.
                                    if (list == reg[intersectIndex])
                                    {
                                        parent = obj as GSlab;
                                    }
                                }
                                else
                                {
                                    foreach (GDrawObject item in list)
                                    {
                                        results.Add(item);
                                    }
                                }
                            }

                            // The element's stored draw objects are replaced by the merged list,
                            // so later lookups see the combined slabs.
                            database.RemoveDrawObject(uniqueId);
                            database.AddDrawObject(results);
                            return parent;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 几何转化
        /// </summary>
        /// <param name="converterObjs"></param>
        /// <returns></returns>
        protected virtual List<GDrawObject> getSlabChild(List<GDrawObject> converterObjs)
        {
            // Base hook returns the face-analysis objects unchanged; subclasses turn them into
            // their own child types.
            return converterObjs;
        }
        
        /// <summary>
        /// 建筑构件转化
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> converterObjs = new List<GDrawObject>();
            // A missing cache object or Revit element yields an empty list.
            if (null == obj || null == obj.RvtEle)
            {
                return converterObjs;
            }
            
            GFaceAnalysiser analysiser = new GFaceAnalysiser(obj);
            List<GDrawObject> drawObjs = analysiser.AnalysisFaceElement();
            // If face analysis produced something other than a slab first, the result is returned
            // without any parent search; an empty result still goes through the hook.
            if (drawObjs.Count > 0)
            {
                GDrawObject drawObj = drawObjs.First();
                if (!(drawObj is GSlab))
                {
                    return drawObjs;
                }
            }

            List<GDrawObject> childrenConverterObjs = getSlabChild(drawObjs);
            // Only these slab kinds are searched as possible parents.
            List<GElementType> elementTypes = new List<GElementType>()
            {
                GElementType.AirSlab,
                GElementType.CantileverSlab,
                GElementType.BeamSlab,
                GElementType.NoBeamSlab,
                GElementType.FlatSlab,
                GElementType.ArchSlab,
            };

            foreach (GDrawObject converterObj in childrenConverterObjs)
            {
                // Objects that are not GSlabChild are returned without a parent.
                GSlabChild curConverterObj = converterObj as GSlabChild;
                if (null != curConverterObj)
                {
                    IList<GCacheObject> nearbyObjs = this.QueryNearby(curConverterObj.Origin, 0.01d, elementTypes.ToArray());
                    GSlab convertInfo = this.processParent(curConverterObj, nearbyObjs.ToList());
                    if (null != convertInfo)
                    {
                        // The parent is recorded by unique id; after a merge this is the id of the
                        // merged slab just written to the database.
                        curConverterObj.Parent = convertInfo.UniqueId;
                    }
                }
            }

            return childrenConverterObjs;
        }
    }

    /// <summary>
    /// 顶棚Converter
    /// </summary>
    class GCeilingConverter : GSlabChildConverter
    {
        /// <summary>
        /// Supplies the conversion hook used by convert, so the ceilings returned here are the
        /// objects that then go through the parent search.
        /// </summary>
        protected override List<GDrawObject> getSlabChild(List<GDrawObject> converterObjs)
        {
            List<GDrawObject> results = new List<GDrawObject>();
            // An empty list gives no ceilings; otherwise the family type is read from the first
            // object. All ceilings get the same decorate name, and non-slab objects are dropped.
            if (converterObjs.Count == 0)
            {
                return results;
            }
            FamilyTag familytag = RevitController.ElementType(converterObjs.First().Origin.RvtEle);
            foreach (GDrawObject converterObj in converterObjs)
            {
                GSlab gSlab = converterObj as GSlab;
                if (null != gSlab)
                {
                    GCeiling Ceiling = new GCeiling(gSlab);
                    Ceiling.ElementType = GElementType.Normal_Ceiling;
                    Ceiling.DecorateName = familytag.Name;
                    results.Add(Ceiling);
                }
            }

            return results;
        }
    }
}
