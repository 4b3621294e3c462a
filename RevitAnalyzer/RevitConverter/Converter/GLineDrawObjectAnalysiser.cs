/*
 * Turns one cached Revit element into line-based draw objects, each a baseline curve plus a
 * cross-section profile. When the shape can't be read that way, it falls back to a plain draw
 * object that carries the raw geometry. AnalysisLineElement picks a strategy through
 * getAnalysisMethod. Either getCommomElementInfo (the location curve of an un-offset structural
 * framing instance, corrected against the solid and joined elements) or getUnusualElementInfo
 * (sections and baselines recovered from the largest solid) then fills the cross sections and
 * baselines. createDrawObject builds a section frame from the first section face and first
 * baseline, measures the profile, and emits one GLineDrawObject per baseline. It reuses an equal
 * profile already held by draw objects of the same element type in GDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCOperation;
using RevitGeometryUtil;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// Works on one cached object fixed at construction. Every analysis method reads geometry
    /// through _curObj.GetGeometryObjects() and, where needed, the Revit element and
    /// _curObj.Transform, so the analysis methods take no geometry arguments of their own.
    /// </summary>
    public class GLineDrawObjectAnalysiser
    {
        /// <summary>
        /// Source of the geometry objects and of the transform applied to location curves and
        /// joined-element curves. createDrawObject also hands it to each draw object it creates.
        /// </summary>
        protected GCacheObject _curObj = null;
        /// <summary>
        /// Cached copy of _curObj.RvtEle, used for the Location, Category, join and type lookups.
        /// </summary>
        protected Element _curElement = null;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="obj"></param>
        public GLineDrawObjectAnalysiser(GCacheObject obj)
        {
            // obj must be non-null, since its RvtEle is read first. No geometry is touched until
            // an analysis method is called.
            _curElement = obj.RvtEle;
            _curObj = obj;
        }

        /// <summary>
        /// 检查偏移参数变化情况
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="yJustificationParamName"></param>
        /// <param name="yOffsetValueParamName"></param>
        /// <param name="zJustificationParamName"></param>
        /// <param name="zOffsetValueParamName"></param>
        /// <returns></returns>
        private bool IsParamSetChanged(FamilyInstance instance, 
                                        BuiltInParameter yJustificationParamName, 
                                        BuiltInParameter yOffsetValueParamName, 
                                        BuiltInParameter zJustificationParamName, 
                                        BuiltInParameter zOffsetValueParamName)
        {
            // Each of the four checks can only raise the flag, so a missing parameter (null)
            // counts as unchanged. The result is true if any present parameter differs from its
            // neutral value.
            bool isChanged = false;
            Parameter param = instance.get_Parameter(yJustificationParamName);
            // Any Y justification value other than 2 counts as a change. The Z justification below
            // uses 0 as its neutral value instead.
            if (param != null && 2 != param.AsInteger())
            {
                isChanged = true;
            }

            param = instance.get_Parameter(yOffsetValueParamName);
            // Offsets are compared against a 1e-06 tolerance, so a stored value such as 5e-07
            // still counts as no offset.
            if (param != null && Math.Abs(param.AsDouble()) >= 1e-06)
            {
                isChanged = true;
            }

            param = instance.get_Parameter(zJustificationParamName);
            if (param != null && param.AsInteger() != 0)
            {
                isChanged = true;
            }

            param = instance.get_Parameter(zOffsetValueParamName);
            if (param != null && Math.Abs(param.AsDouble()) >= 1e-06)
            {
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// 判断构件是否偏移
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        private bool IsInstanceOffseted(FamilyInstance instance)
        {
            // Without the YZ justification parameter the instance is treated as not offset, which
            // keeps it eligible for the common method.
            Parameter param = instance.get_Parameter(BuiltInParameter.YZ_JUSTIFICATION);
            if (param == null)
            {
                return false;
            }

            bool isOffseted = false;
            int sideOrtop = param.AsInteger();
            // Value 0 means one shared parameter set applies to both ends. Any other value checks
            // the separate start and end sets.
            if (0 == sideOrtop)
            {
                isOffseted = IsParamSetChanged(instance,
                                                BuiltInParameter.Y_JUSTIFICATION,
                                                BuiltInParameter.Y_OFFSET_VALUE,
                                                BuiltInParameter.Z_JUSTIFICATION,
                                                BuiltInParameter.Z_OFFSET_VALUE);
            }
            else
            {
                // The start-end result is kept and combined with the end check below rather than
                // being overwritten.
                isOffseted = IsParamSetChanged(instance,
                                                BuiltInParameter.START_Y_JUSTIFICATION,
                                                BuiltInParameter.START_Y_OFFSET_VALUE,
                                                BuiltInParameter.START_Z_JUSTIFICATION,
                                                BuiltInParameter.START_Z_OFFSET_VALUE);

                // The end check always runs and is ORed with the start result, so both ends are
                // inspected and either one being changed marks the instance offset.
                isOffseted = IsParamSetChanged(instance,
                                                BuiltInParameter.END_Y_JUSTIFICATION,
                                                BuiltInParameter.END_Y_OFFSET_VALUE,
                                                BuiltInParameter.END_Z_JUSTIFICATION,
                                                BuiltInParameter.END_Z_OFFSET_VALUE) || isOffseted;
            }

            return isOffseted;
        }

        /// <summary>
        /// 获取分析方法
        /// </summary>
        /// <returns></returns>
        protected AnalysisMethod getAnalysisMethod()
        {
            // Only a FamilyInstance that passes every test below keeps the common method. Each
            // failed test returns the solid method at once.
            AnalysisMethod result = AnalysisMethod.eCommonMethod;
            if (_curElement is FamilyInstance)
            {
                FamilyInstance fi = _curElement as FamilyInstance;
                // The common path later reads the location as a LocationCurve without checking it,
                // so instances with no location, or one placed by point, are routed to the solid
                // method here.
                if (null == fi.Location)
                {
                    return AnalysisMethod.eSolidMethod;
                }

                if (!(fi.Location is LocationCurve))
                {
                    return AnalysisMethod.eSolidMethod;
                }

                // Only the structural framing category is eligible for the common method. Any
                // other category of family instance goes to the solid analysis.
                if (fi.Category.Id.IntegerValue != (int)BuiltInCategory.OST_StructuralFraming)
                {
                    return AnalysisMethod.eSolidMethod;
                }

                // A justification or offset separates the solid from the location curve, so the
                // curve can't be used directly as the baseline.
                if (IsInstanceOffseted(fi))
                {
                    return AnalysisMethod.eSolidMethod;
                }
            }
            else
            {
                // Elements that aren't family instances are always analysed from their solid.
                result = AnalysisMethod.eSolidMethod;
            }
            return result;
        }

        /// <summary>
        /// 按照实体，纠正基线
        /// </summary>
        /// <param name="sectionFaces"></param>
        /// <param name="baseLine"></param>
        /// <param name="correctStartPt"></param>
        /// <param name="correctEndPt"></param>
        private void correctBaseLineBySolid(List<PlanarFace> sectionFaces, Curve baseLine, ref XYZ correctStartPt, ref XYZ correctEndPt)
        {
            // Expects at least two faces: the first is intersected for the start point and the
            // second for the end point. Both outputs stay untouched unless both faces meet the
            // curve.
            PlanarFace negativeFace = sectionFaces[0];
            PlanarFace positiveFace = sectionFaces[1];

            // 取第一个相交点
            IntersectionResultArray irArray = null;
            // Only the first intersection point of each face is used; further hits are ignored.
            negativeFace.Intersect(baseLine, out irArray);
            XYZ startPt = null;
            if (irArray != null && irArray.Size > 0)
            {
                foreach (IntersectionResult ir in irArray)
                {
                    startPt = ir.XYZPoint;
                    break;
                }
            }

            positiveFace.Intersect(baseLine, out irArray);
            XYZ endPt = null;
            if (irArray != null && irArray.Size > 0)
            {
                foreach (IntersectionResult ir in irArray)
                {
                    endPt = ir.XYZPoint;
                    break;
                }
            }

            // Corrected points are written only when the hit pair matches the baseline ends in
            // neither order. Example: for a line (0,0,0)-(10,0,0), hits at (0,0,0) and (10,0,0),
            // in either order, leave the outputs null, while hits at (-0.5,0,0) and (10.5,0,0) set
            // them.
            if (startPt != null && endPt != null)
            {
                if (!startPt.IsAlmostEqualTo(baseLine.GetEndPoint(0)) ||
                        !endPt.IsAlmostEqualTo(baseLine.GetEndPoint(1)))
                {
                    if (!startPt.IsAlmostEqualTo(baseLine.GetEndPoint(1)) ||
                        !endPt.IsAlmostEqualTo(baseLine.GetEndPoint(0)))
                    {
                        correctStartPt = startPt;
                        correctEndPt = endPt;
                    }
                }
            }
        }
        
        /// <summary>
        /// 按照关联图元，纠正基线
        /// </summary>
        /// <param name="element"></param>
        /// <param name="baseLine"></param>
        /// <param name="correctStartPt"></param>
        /// <param name="correctEndPt"></param>
        private void correctBaseLineByJoinElement(Element element, Curve baseLine, ref XYZ correctStartPt, ref XYZ correctEndPt)
        {
            // Any exception from the join lookup or the intersection is swallowed, leaving the
            // outputs with whatever was written before the failure.
            try
            {
                Document doc = element.Document;
                // Only elements geometrically joined to this one are considered. Each joined
                // element that has a location curve can mark an endpoint.
                ICollection<ElementId> connectIds = JoinGeometryUtils.GetJoinedElements(doc, element);

                foreach (ElementId id in connectIds)
                {
                    Element connEle = doc.GetElement(id);
                    LocationCurve lc = connEle.Location as LocationCurve;
                    if (null != lc)
                    {
                        Curve curve = lc.Curve;

                        // Joined curves are brought into the coordinate system of the baseline,
                        // which callers have already transformed by _curObj.Transform.
                        if (!_curObj.Transform.IsIdentity)
                        {
                            curve = curve.CreateTransformed(_curObj.Transform);
                        }

                        IntersectionResultArray irArray;
                        baseLine.Intersect(curve, out irArray);

                        // Only a single intersection is used; several crossings or an overlap are
                        // skipped.
                        if (irArray != null && irArray.Size == 1)
                        {
                            IntersectionResult ir = irArray[0];
                            if (null != ir)
                            {
                                XYZ intersectPt = ir.XYZPoint;

                                // A hit counts only when it coincides with a baseline end, so
                                // these outputs never move an endpoint; they record which ends
                                // touch a joined element. When several joined elements qualify,
                                // the last one processed wins.
                                if (baseLine.GetEndPoint(0).IsAlmostEqualTo(intersectPt))
                                {
                                    correctStartPt = intersectPt;
                                }

                                if (baseLine.GetEndPoint(1).IsAlmostEqualTo(intersectPt))
                                {
                                    correctEndPt = intersectPt;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// 延伸基线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="sPt1"></param>
        /// <param name="ePt1"></param>
        /// <param name="sPt2"></param>
        /// <param name="ePt2"></param>
        /// <returns></returns>
        private Curve getExtendCurve(Curve curve, XYZ sPt1, XYZ ePt1, XYZ sPt2, XYZ ePt2)
        {
            // All four candidates null means there is nothing to merge, so the same curve object
            // is returned.
            if (null == sPt1 && null == ePt1 && null == sPt2 && null == ePt2)
            {
                return curve;
            }

            // p1 and p2 hold the current start and end and are replaced as candidates are
            // accepted.
            XYZ p1 = curve.GetEndPoint(0);
            XYZ p2 = curve.GetEndPoint(1);

            // Dispatch is on the runtime type name. Only Line and Arc are extended; every other
            // curve type is returned unchanged.
            switch (curve.GetType().Name)
            {
                case "Line":
                    {
                        XYZ newSPt = curve.GetEndPoint(0);
                        XYZ newEPt = curve.GetEndPoint(1);

                        // The second candidate for each end is consulted only when the first is
                        // non-null, so sPt2 or ePt2 on its own has no effect.
                        if (null != sPt1)
                        {
                            // 起点有两处，取距离对象终点较远的
                            if (null != sPt2)
                            {
                                // Picks the candidate farther from the opposite end, which gives
                                // the longer line. Example: ends (0,0,0)-(10,0,0) with sPt1
                                // (-1,0,0) and sPt2 (0.5,0,0) give distances 11 and 9.5, so
                                // (-1,0,0) becomes the new start.
                                double dis1 = sPt1.DistanceTo(p2);
                                double dis2 = sPt2.DistanceTo(p2);
                                newSPt = dis1 > dis2 ? sPt1 : sPt2;
                            }
                            else
                            {
                                newSPt = sPt1;
                            }
                        }

                        if (null != ePt1)
                        {
                            // 终点有两处，取距离对象起点较远的
                            if (null != ePt2)
                            {
                                double dis1 = ePt1.DistanceTo(p1);
                                double dis2 = ePt2.DistanceTo(p1);
                                newEPt = dis1 > dis2 ? ePt1 : ePt2;
                            }
                            else
                            {
                                newEPt = ePt1;
                            }
                        }

                        // When neither end moved, the original instance is returned rather than a
                        // new Line.
                        if (newSPt.IsAlmostEqualTo(p1) && newEPt.IsAlmostEqualTo(p2))
                        {
                            return curve;
                        }

                        // Line.CreateBound needs two distinct points, so the chosen start and end
                        // must not coincide.
                        return Line.CreateBound(newSPt, newEPt);
                    }
                case "Arc":
                    {
                        // For arcs, sPt2 only matters through the equality test. Otherwise the
                        // choice is between sPt1 and the current start.
                        if (null != sPt1)
                        {
                            // 起点有两处，取较长的圆弧
                            if (null != sPt2)
                            {
                                if (sPt1.IsAlmostEqualTo(sPt2))
                                {
                                    p1 = sPt1;
                                }
                                else
                                {
                                    if (!sPt1.IsAlmostEqualTo(p1))
                                    {
                                        // Builds a trial arc with ends sPt1 and p1 passing through
                                        // p2. sPt1 is kept only if that arc is longer than the
                                        // original curve.
                                        Arc nArc = Arc.Create(sPt1, p1, p2);
                                        p1 = nArc.Length > curve.Length ? sPt1 : p1;
                                    }
                                    else
                                    {
                                        p1 = p1;
                                    }
                                }
                            }
                            else
                            {
                                p1 = sPt1;
                            }
                        }

                        if (null != ePt1)
                        {
                            // 终点有两处，取较长的圆弧
                            if (null != ePt2)
                            {
                                if (ePt1.IsAlmostEqualTo(ePt2))
                                {
                                    p2 = ePt1;
                                }
                                else
                                {
                                    if (!ePt1.IsAlmostEqualTo(p2))
                                    {
                                        // The end uses the same test: a trial arc with ends p1 and
                                        // p2 through ePt1, keeping ePt1 only if that arc is
                                        // longer. p1 may already hold the new start here.
                                        Arc nArc = Arc.Create(p1, p2, ePt1);
                                        p2 = nArc.Length > curve.Length ? ePt1 : p2;
                                    }
                                    else
                                    {
                                        p2 = p2;
                                    }
                                }
                            }
                            else
                            {
                                p2 = ePt1;
                            }
                        }

                        // If neither endpoint changed, the original arc is returned.
                        if (p1.IsAlmostEqualTo(curve.GetEndPoint(0)) && p2.IsAlmostEqualTo(curve.GetEndPoint(1)))
                        {
                            return curve;
                        }

                        // When only the end moved, the new arc runs from the original start to p2
                        // through the original end. Otherwise it runs from p1 to p2 with the
                        // original start as its interior point.
                        if (p1.IsAlmostEqualTo(curve.GetEndPoint(0)))
                        {
                            return Arc.Create(curve.GetEndPoint(0), p2, curve.GetEndPoint(1));
                        }
                        else
                        {
                            return Arc.Create(p1, p2, curve.GetEndPoint(0));
                        }
                    }
                default:
                    {
                        return curve;
                    }
            }
        }

        /// <summary>
        /// 判断是否为梁加腋
        /// </summary>
        /// <param name="nHaunchingLength"></param>
        /// <param name="nHaunchingWidth"></param>
        /// <returns></returns>
        protected bool isBeamHaunching(ref int nHaunchingLength, ref int nHaunchingWidth)
        {
            // Any exception, including a face that can't be cast to PlanarFace below, ends in
            // false. The ref outputs are written only on the success path.
            try
            {
                List<GeometryObject> list = _curObj.GetGeometryObjects();

                // 该构件中不多于一个体,则不能做还原梁加腋操作
                List<Solid> solids = list.Where(e => e is Solid).Cast<Solid>().ToList();
                // A haunch needs the beam body plus at least one extra solid, so zero or one solid
                // can't qualify.
                if (solids.Count <= 1)
                {
                    return false;
                }

                // 加腋分析时，针对体中的实体做处理（对应于Revit中的梁）
                // 将最大体积的体优先排除，剩余的体做判断
                Solid maxSolid = null;
                double maxVolume = double.MinValue;
                // The largest-volume solid is taken as the beam body.
                foreach (Solid s in solids)
                {
                    if (s.Volume > maxVolume)
                    {
                        maxVolume = s.Volume;
                        maxSolid = s;
                    }
                }

                // Removing the body leaves only the candidate haunch solids for the checks below.
                solids.Remove(maxSolid);

                List<Solid> subSolids = new List<Solid>();
                foreach (Solid s in solids)
                {
                    // SplitVolumes separates each remaining solid into its disconnected pieces, so
                    // one solid made of two separate lumps counts as two.
                    subSolids.AddRange(SolidUtils.SplitVolumes(s));
                }

                // 剩余体被切割为一个或两个体，两个时体积须相等，方可判定为梁加腋
                if (subSolids.Count > 2 || subSolids.Count < 1)
                {
                    return false;
                }

                // Example: one piece passes, and two pieces of 0.500 and 0.505 pass (difference
                // 0.005). Three pieces, or two pieces of 0.5 and 0.6, fail.
                if (subSolids.Count == 2 && Math.Abs(subSolids[0].Volume - subSolids[1].Volume) > 0.01)
                {
                    return false;
                }

                // Only the first piece's faces are inspected; with two pieces the second is
                // checked by volume alone. Exactly five faces are required.
                List<PlanarFace> faces = subSolids[0].Faces.Cast<PlanarFace>().ToList();
                if (faces.Count != 5)
                {
                    return false;
                }

                // The top face is the one whose normal points straight up (Z within 1e-06 of 1).
                // Its rectangle side sideH becomes the haunch length.
                PlanarFace topFace = faces.FirstOrDefault(face => (MathUtil.IsAlmostEqual(
                        MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1, 1e-06)));

                int sideW = 0;
                int sideH = 0;

                // If the top face isn't a rectangle, the piece isn't accepted as a haunch.
                if (!GeometryUtil.IsRect(topFace, ref sideW, ref sideH))
                {
                    return false;
                }

                // 获得对立面的面积
                int nSideWidth = 0, nSideHeight = 0;
                // Candidates are faces whose normal has no Z component, i.e. vertical side faces.
                // The last one that tests as a rectangle is kept, and the nSideHeight value left
                // by the rectangle tests becomes the haunch width.
                List<PlanarFace> bottomFace = faces.Where(face
                    => (MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 0, 1e-06))).ToList();
                PlanarFace face2 = null;
                foreach (PlanarFace face in bottomFace.Where(face=>GeometryUtil.IsRect(face,ref nSideWidth,ref nSideHeight)))
                {
                    face2 = face;
                }

                // Without any rectangular vertical face the shape is rejected.
                if (null == face2)
                {
                    return false;
                }

                // The length comes from the top face and the width from a vertical face, both as
                // integers from the rectangle tests.
                nHaunchingLength = sideH;
                nHaunchingWidth = nSideHeight;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 1、基本实体体型
        /// 2、梯形截面
        /// 尺寸由打断后的DrawObject的几何体实现
        /// </summary>
        /// <param name="crossSections"></param>
        /// <param name="baseLine"></param>
        /// <param name="varyingSectionHeight"></param>
        /// <param name="isTopFaceFlat"></param>
        /// <returns></returns>
        protected bool getBigSmallHeadElementInfo(ref List<PlanarFace> crossSections, ref Curve baseLine, ref double varyingSectionHeight, bool isTopFaceFlat)
        {
            // Handles only a single solid, so elements with haunch pieces or several bodies are
            // rejected here.
            List<GeometryObject> list = _curObj.GetGeometryObjects();

            // 收集几何体
            List<Solid> solids = list.Where(e => e is Solid).Cast<Solid>().ToList();

            // 此方法应该拆分梁加腋的情况
            if (solids.Count != 1)
            {
                return false;
            }

            // The only solid is the body whose faces are paired below.
            Solid solid = solids.ElementAt(0);

            // 收集体列表
            List<PlanarFace> planarFaces = new List<PlanarFace>();

            // 检测是否是规则体
            if (!DORLETORBeamOperation.IsBasicSoild(solid, ref planarFaces))
            {
                return false;
            }

            // 将体的六个面两两配对
            Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> faceMap = new Dictionary<int, KeyValuePair<PlanarFace,PlanarFace>>(); 
            DORLETORBeamOperation.GroupByPair(planarFaces, faceMap);

            // 确保可以配对成功
            if (faceMap.Count != 2)
            {
                return false;
            }

            // 获取面积最小的一组截面，并确定基线
            int minDisGroup = 1;
            double minDis = double.MaxValue;
            foreach (int key in faceMap.Keys)
            {
                if (faceMap[key].Value.Area < minDis)
                {
                    minDis = faceMap[key].Value.Area;
                    minDisGroup = key;
                }
            }

            // 确定横截面(确保该横截面与构件其他面垂直)
            PlanarFace crossSection = faceMap[minDisGroup].Key;
            PlanarFace crossSection2 = faceMap[minDisGroup].Value;

            // 横截面需要特殊判断的情况
            // 判断底面是否为横截面
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal
                (DORLETORBeamOperation.GetBottomPlanarFace(planarFaces)), MultiVersionFunctions.GetPlanceFaceNormal(crossSection)))
            {
                if (!isTopFaceFlat)
                {
                    return false;
                }                
            }

            // 判断项面是否为横截面
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal
                (DORLETORBeamOperation.GetTopPlanarFace(planarFaces)), MultiVersionFunctions.GetPlanceFaceNormal(crossSection)))
            {
                // 如果是变截面梁
                if (isTopFaceFlat)
                {
                    return false;
                }
            }

            // The baseline joins the top-edge centres of the two sections. The second point is
            // moved to the first point's height, so the baseline is level.
            XYZ p1 = GeometryUtil.GetTopEdgeCenter(crossSection);
            XYZ p2 = GeometryUtil.GetTopEdgeCenter(crossSection2);

            // 确保横截面中线平行于其他的面
            p2 = new XYZ(p2.X, p2.Y, p1.Z);

            // 设置构件的基线结束
            if (null != p1 && null != p2)
            {
                // baseLine is assigned before the rectangle checks, so the caller's curve is
                // replaced even when the method then returns false.
                Line bLine = Line.CreateBound(p1, p2);
                baseLine = bLine;

                int nheight1 = 0, nwidth1 = 0, nheight2 = 0, nWidth2 = 0;
                // The two IsRect calls take their ref outputs in swapped order, so nheight1 and
                // nWidth2 both hold each face's first measured side. These must be equal, and the
                // second side of crossSection2 becomes varyingSectionHeight.
                bool w1 = GeometryUtil.IsRect(crossSection, ref nheight1, ref nwidth1);
                bool w2 = GeometryUtil.IsRect(crossSection2, ref nWidth2, ref nheight2);

                if (!w1 || !w2 || nheight1 != nWidth2)
                {
                    return false;
                }

                // Because the section at the start isn't required to share this value, the result
                // can describe a section whose size varies along the member.
                varyingSectionHeight = nheight2;
            }
            else
            {
                return false;
            }            

            // 计算两个截面
            List<PlanarFace> sectionFace = new List<PlanarFace>();
            sectionFace.Add(crossSection);
            sectionFace.Add(crossSection2);

            // 查找构件左侧或者右侧
            if (crossSection.Origin.DistanceTo(baseLine.GetEndPoint(0)) > crossSection2.Origin.DistanceTo(baseLine.GetEndPoint(0)))
            {
                sectionFace.Reverse();
            }

            // crossSections is assigned only here, so on any earlier false return the caller's
            // list is left as passed in.
            crossSections = sectionFace;

            return true;
        }

        /// <summary>
        /// 验证求交验证是否是规则实体
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="sectionFace"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool checkSpecialSolid(Solid solid, Face sectionFace, List<Curve> curves)
        {
            // Tests only a single straight curve: several curves or a non-line curve return false.
            // curves[0] is read directly, so callers pass at least one curve.
            if (curves.Count > 1)
            {
                return false;
            }

            if (!(curves[0] is Line))
            {
                return false;
            }

            Line line = curves[0] as Line;
            // The extruded volume, length × section area, is compared with the real volume, and a
            // gap over 5% returns true. Example: length 10 and area 0.5 give 5. A solid of 4
            // differs by 1 > 0.2, so the result is true; a solid of 4.9 differs by 0.1 < 0.245, so
            // it is false.
            double volume = line.Length * sectionFace.Area;
            // 考虑基线不在轮廓的正中央的情况,做一个5%的误差比较
            if (Math.Abs(volume - solid.Volume) > solid.Volume * 0.05)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 2、通用样式
        /// 只有一个实体(对应Revit中的梁)
        /// 包含两个对称的面
        /// 体中心的边与这两个面的交线为直线peAxisLine
        /// </summary>
        /// <param name="crossSections"></param>
        /// <param name="baseLine"></param>
        /// <returns></returns>
        protected bool getCommomElementInfo(ref List<PlanarFace> crossSections, ref Curve baseLine, bool isOnTop)
        {
            {
                // At least one solid is required, and the largest by volume is analysed.
                List<Solid> solids = _curObj.GetGeometryObjects().Where(e => e is Solid).Cast<Solid>().ToList();

                // 此方法必须解决梁加腋的情况
                if (solids.Count == 0)
                {
                    return false;
                }

                // _curElement and its Location are cast without checks, so this method relies on
                // getAnalysisMethod having returned eCommonMethod.
                FamilyInstance fi = _curElement as FamilyInstance;
                LocationCurve lc = fi.Location as LocationCurve;
                Curve locationCurve = lc.Curve;
                    
                // The location curve is moved into the coordinate system of the cached geometry
                // before any intersection.
                locationCurve = locationCurve.CreateTransformed(_curObj.Transform);

                Solid solid = solids.ElementAt(0);
                for (int i = 1; i < solids.Count; i++)
                {
                    if (solids.ElementAt(i).Volume > solid.Volume)
                    {
                        solid = solids.ElementAt(i);
                    }
                }

                // The chosen solid must be one connected volume; a solid that splits into several
                // pieces is left to the fallback.
                List<Solid> bodys = SolidUtils.SplitVolumes(solid).ToList();
                if (bodys.Count != 1)
                {
                    return false;
                }

                solids.Remove(solid);

                // All faces are kept for the height check and the top/bottom search; only the
                // planar ones are candidates for sections.
                List<Face> faces = solid.Faces.Cast<Face>().ToList();

                List<PlanarFace> planarFaces = faces.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();

                if (planarFaces.Count < 2)
                {
                    return false;
                }

                // CheckSectionFaces picks the faces that act as sections for the location curve.
                // Exactly two with areas equal within 0.001 are required.
                List<PlanarFace> sectionFaces = Revit2GFCOperation.SectionLineOperation.CheckSectionFaces(locationCurve, planarFaces);
                if (sectionFaces.Count != 2 ||
                    !MathUtil.IsAlmostEqual(sectionFaces[0].Area, sectionFaces[1].Area, 0.001))
                {                    
                    return false;
                }

                // The first section must have a single edge loop, so sections with holes are
                // rejected.
                if (sectionFaces[0].GetEdgesAsCurveLoops().Count > 1)
                {
                    return false;
                }

                // A location curve parallel to the world Z axis, i.e. a vertical member, is
                // rejected.
                if (GeometryUtil.IsParallel(locationCurve, Line.CreateBound(XYZ.Zero, XYZ.BasisZ), null, null, null))
                {
                    return false;
                }

                // 直线基线时检查截面高度
                if (locationCurve is Line)
                {
                    // For straight members, the highest point of the whole solid may exceed the
                    // highest point of the two section faces by at most 0.01. A taller solid means
                    // the sections don't cover the full height.
                    XYZ checkMinPt = null, checkMaxPt = null;
                    Revit2GFCOperation.FaceUtils.GetFaceExtremePt(new List<Face>() { sectionFaces[0], sectionFaces[1] }, ref checkMinPt, ref checkMaxPt);

                    XYZ actMinPt = null, actMaxPt = null;
                    Revit2GFCOperation.FaceUtils.GetFaceExtremePt(faces, ref actMinPt, ref actMaxPt);

                    // 构件高度大于原始线的一定值
                    if ((actMaxPt.Z - checkMaxPt.Z) > 0.01)
                    {
                        return false;
                    }

                }

                // 按实体和连接图元纠正基线端点
                XYZ correctStartPt = null, correctEndPt = null;
                // There are two sources of corrected endpoints: where the section faces cross the
                // curve, and where joined elements' curves meet its ends.
                correctBaseLineBySolid(sectionFaces, locationCurve, ref correctStartPt, ref correctEndPt);

                XYZ joinSPt = null, joinEPt = null;
                correctBaseLineByJoinElement(_curElement, locationCurve, ref joinSPt, ref joinEPt);

                // getExtendCurve merges both sources, preferring the candidate that gives the
                // longer curve.
                baseLine = getExtendCurve(locationCurve, correctStartPt, correctEndPt, joinSPt, joinEPt);

                //如果是梁并且以梁顶做对齐，则要把 baseline 往下矫正
                if (!isOnTop)
                {
                    // Runs only when isOnTop is false. The section faces are excluded, so the
                    // highest and lowest remaining faces give the vertical extent used for the
                    // shift.
                    List<Face> otherFaces = faces.Where(face=>!sectionFaces.Contains<Face>(face)).ToList();

                    Face maxTopFace = Revit2GFCOperation.FaceUtils.GetMaxTopFace(otherFaces);
                    Face minBottomFace = Revit2GFCOperation.FaceUtils.GetMinBottomFace(otherFaces);

                    XYZ maxTopTopPt = XYZ.Zero;
                    XYZ maxTopBottomPt = XYZ.Zero;
                    Revit2GFCOperation.FaceUtils.GetFaceExtremePt(maxTopFace, ref maxTopTopPt, ref maxTopBottomPt);

                    XYZ minBottomTopPt = XYZ.Zero;
                    XYZ minBottomBottomPt = XYZ.Zero;
                    Revit2GFCOperation.FaceUtils.GetFaceExtremePt(minBottomFace, ref minBottomTopPt, ref minBottomBottomPt);

                    XYZ offsetXYZ = null;
                    // The translation vector is a difference between extreme points of the top and
                    // bottom faces. Which bottom point is used depends on whether both faces are
                    // planar.
                    if (maxTopFace is PlanarFace && minBottomFace is PlanarFace)
                    {
                        offsetXYZ = maxTopBottomPt - minBottomBottomPt;
                    }
                    else
                    {
                        offsetXYZ = maxTopBottomPt - minBottomTopPt;
                    }

                    // The shift applies to the already-extended baseline, so endpoint corrections
                    // are kept.
                    baseLine = baseLine.CreateTransformed(Transform.CreateTranslation(offsetXYZ));
                }

                // On success the two section faces are returned in the order CheckSectionFaces
                // produced.
                crossSections = sectionFaces;
            }

            return true;
        }

        /// <summary>
        /// 3、非Platform Type
        /// 没有面与轴线垂直(通过求交得到最小外接VOLUME和基线轴线)
        /// 存在与这条线平行且与面平行的棱(这个面的一种可能性为这个近似四棱台的底面，得到最大VOLUME和基线轴线，关于基线轴线，需要求交)
        /// 对应Revit中的桁架(基线走到现在基本没有问题，但是开发好了之后需要做标准比较)
        /// </summary>
        /// <param name="crossSections"></param>
        /// <param name="baseLine"></param>
        /// <returns></returns>
        protected bool getUnusualElementInfo(ref List<PlanarFace> crossSections, ref List<Curve> baseLines, bool isOnTop)
        {
            // Every failure inside, including exceptions from the geometry utilities, returns
            // false, which callers treat as not convertible.
            try
            {
                List<Solid> solids = _curObj.GetGeometryObjects().Where(e => e is Solid).Cast<Solid>().ToList();

                // 此方法必须解决梁加腋的情况
                if (solids.Count == 0)
                {
                    return false;
                }

                #region 通用代码(与getCommonElementInfo相同)
                // The solid is selected as in getCommomElementInfo: the largest solid, required to
                // be one connected volume with at least two planar faces.
                Solid solid = solids.ElementAt(0);
                for (int i = 1; i < solids.Count; i++)
                {
                    if (solids.ElementAt(i).Volume > solid.Volume)
                    {
                        solid = solids.ElementAt(i);
                    }
                }

                List<Solid> bodys = SolidUtils.SplitVolumes(solid).ToList();
                if (bodys.Count != 1)
                {
                    return false;
                }

                List<Face> faces = solid.Faces.Cast<Face>().ToList();
                if (faces.Count(face => face is PlanarFace) < 2)
                {
                    return false;
                }

                List<PlanarFace> planarFaces = faces.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();

                #endregion

                List<PlanarFace> sectionFaces = new List<PlanarFace>();
                // Handles elements with and without a location curve; each branch must end with
                // exactly two section faces.
                LocationCurve lc = _curElement.Location as LocationCurve;
                Curve locationCurve = null;
                PlanarFace crossSection = null;
                if (null != lc)
                {
                    // 如果基线是横的，就有一个面平行于基线
                    locationCurve = lc.Curve;

                    // 确定基线正确的位置
                    locationCurve = locationCurve.CreateTransformed(_curObj.Transform);

                    // 通用的处理方式，如果基线就是横的，剩下的两个面都应该满足面积相等，且于基线平行
                    sectionFaces = Revit2GFCOperation.SectionLineOperation.CheckSectionFaces(locationCurve, planarFaces);
                    // 特殊的情况
                    if (sectionFaces.Count != 2 ||
                        !MathUtil.IsAlmostEqual(sectionFaces[0].Area, sectionFaces[1].Area, 0.001))
                    {
                        // Fallback when the location curve doesn't give two equal faces:
                        // candidates are gathered from all faces and then filtered against the
                        // curve.
                        sectionFaces = Revit2GFCOperation.SectionLineOperation.GetSectionFaces(faces);
                        sectionFaces = Revit2GFCOperation.SectionLineOperation.CheckSectionFaces(locationCurve, sectionFaces);
                        // 最后兼容不出现的情况
                        if(sectionFaces.Count != 2)
                        {
                            return false;
                        }
                    }

                    // 如果托梁落在柱子上，那么托梁的绘图线就落在面的圆弧上了
                    if (locationCurve is NurbSpline || locationCurve is Ellipse)
                    {
                        crossSection = sectionFaces[0];
                        // The vertical correction is measured against the first section face and
                        // depends on isOnTop.
                        double correctZElev = Revit2GFCOperation.SectionLineOperation.GetCorrectCurveElev(crossSection, locationCurve, isOnTop);
                        locationCurve = locationCurve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, correctZElev)));

                        // 不要得到面
                        baseLines.Add(locationCurve);
                        return false;
                    }
                }
                else
                {
                    // Without a location curve, the highest face (isOnTop) or the lowest face is
                    // the reference. It must exist and have a single edge loop.
                    Face planarFace = isOnTop ? Revit2GFCOperation.FaceUtils.GetMaxTopFace(planarFaces) :
                        Revit2GFCOperation.FaceUtils.GetMinBottomFace(planarFaces);
                    if (null == planarFace)
                    {
                        return false;
                    }

                    if (planarFace.GetEdgesAsCurveLoops().Count > 1)
                    {
                        return false;
                    }

                    // A solid with six faces, all planar, takes its sections from shape. Faces
                    // whose normals lie within 3 degrees of the Z axis are dropped, and the
                    // remaining faces whose area equals the minimum within 0.001 become the
                    // sections. The reference face must then have exactly four edges.
                    if ((faces.Count == 6) && (planarFaces.Count == 6))
                    {
                        planarFaces = planarFaces.Where(face => !GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(face), XYZ.BasisZ, Math.PI * 3 / 180)).ToList();
                        sectionFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(face.Area, planarFaces.Min(pFace => pFace.Area), 0.001)).ToList();
                        if (planarFace.GetEdgesAsCurveLoops().First().Count() != 4)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Other shapes take the section faces reported by GetSectionFaces; in
                        // either case exactly two are needed.
                        sectionFaces = Revit2GFCOperation.SectionLineOperation.GetSectionFaces(faces);
                    }
                    if (sectionFaces.Count != 2)
                    {
                        return false;
                    }
                }

                // Sections with more than one edge loop, i.e. with holes, are rejected on every
                // path.
                if (sectionFaces[0].GetEdgesAsCurveLoops().Count > 1)
                {
                    return false;
                }

                crossSection = sectionFaces[0];

                List<Curve> newActualCurves = new List<Curve>();
                // GetActualCurves returns one baseline per segment and fills newActualCurves with
                // a matching curve for each. The two lists must be non-empty and of equal length.
                List<Curve> basalLines = Revit2GFCOperation.SectionLineOperation.GetActualCurves(sectionFaces, faces, ref newActualCurves, isOnTop);

                // 验证基线
                if (basalLines.Count == 0 || basalLines.Count != newActualCurves.Count)
                {
                    return false;
                }

                // Any vertical baseline rejects the element, as in the common method.
                if (basalLines.Any(curve => GeometryUtil.IsParallel(curve, 
                    Line.CreateBound(XYZ.Zero, XYZ.BasisZ), null, null, null)))
                {
                    return false;
                }

                // 以basalLine第一条基线为标准判断路径上的标高
                double startElev = Revit2GFCOperation.SectionLineOperation.GetCorrectCurveElev(crossSection, basalLines[0], isOnTop);
                double endElev = Revit2GFCOperation.SectionLineOperation.GetCorrectCurveElev(crossSection, newActualCurves[0], isOnTop);

                // baseLines is cleared first, so only the rebuilt curves are returned even if the
                // caller passed a non-empty list.
                baseLines.Clear();
                for (int i = 0; i < basalLines.Count; i++)
                {
                    // Each segment is rebuilt from its two curves and the shared start and end
                    // elevations.
                    baseLines.Add(Revit2GFCOperation.SectionLineOperation.CreateCurve(basalLines[i], newActualCurves[i], startElev, endElev));
                }

                // 能确定左右侧，不需要判断
                if (sectionFaces[0].Origin.DistanceTo(baseLines.First().GetEndPoint(0)) > sectionFaces[1].Origin.DistanceTo(baseLines.First().GetEndPoint(0)))
                {
                    sectionFaces.Reverse();
                }

                crossSections = sectionFaces;
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取几何体的最小高度
        /// </summary>
        /// <returns></returns>
        protected double getMinElev()
        {
            // Returns 0 when there are no solids.
            List<Solid> solids = _curObj.GetGeometryObjects().Where(e => e is Solid).Cast<Solid>().ToList();

            if (solids.Count == 0)
            {
                return 0;
            }

            // Only the largest solid by volume contributes, so smaller pieces such as haunches
            // don't lower the result.
            Solid solid = solids.ElementAt(0);
            for (int i = 1; i < solids.Count; i++)
            {
                if (solids.ElementAt(i).Volume > solid.Volume)
                {
                    solid = solids.ElementAt(i);
                }
            }

            List<Face> faces = solid.Faces.Cast<Face>().ToList();

            double maxElev = 0;
            double minElev = 0;

            // GetTopBottom reports both extremes of the faces, and only the lower one is returned.
            GFaceConverterHelper.GetTopBottom(faces, ref maxElev, ref minElev);

            return minElev;
        }

        /// <summary>
        /// 取到线的始末位置的高程
        /// </summary>
        /// <param name="crossSections"></param>
        /// <param name="actualCurve"></param>
        /// <param name="startElev"></param>
        /// <param name="endElev"></param>
        protected void getStartEndElev(List<PlanarFace> crossSections, Curve actualCurve, ref double startElev, ref double endElev)
        {
            // A null section list means the elevations follow the curve's own endpoints.
            // createDrawObject passes null whenever there are several baselines.
            if (null == crossSections)
            {
                startElev = actualCurve.GetEndPoint(0).Z;
                endElev = actualCurve.GetEndPoint(1).Z;
                return;
            }

            // Counts the straight edges in the first loop of the first section whose direction is
            // perpendicular to Z, i.e. horizontal edges.
            int verticalEdgeCount = 0;
            foreach (Curve curve in crossSections[0].GetEdgesAsCurveLoops().First())
            {
                if (curve is Line)
                {
                    Line edge = curve as Line;
                    if (GeometryUtil.IsPerpendicular(edge.Direction, XYZ.BasisZ))
                    {
                        verticalEdgeCount++;
                    }
                }
            }

            // 判定为矩形，且沿线对象还是直线
            if (2 == verticalEdgeCount)
            {
                startElev = actualCurve.GetEndPoint(0).Z;
                endElev = actualCurve.GetEndPoint(1).Z;
                if (MathUtil.CompareValue(startElev, endElev) != 0)
                {
                    return;
                }
            }

            // 含有曲线，则取截面的最高点与最低点计算高程
            XYZ minPt = null, maxPt = null;
            Revit2GFCOperation.FaceUtils.GetFaceExtremePt(crossSections[0], ref minPt, ref maxPt);
            // Each end takes the highest point of its section face, but never less than the curve
            // end's own Z. Example: a section top of 3.0 with a curve start at Z 3.2 gives a start
            // elevation of 3.2.
            startElev = maxPt.Z;

            XYZ minPt1 = null, maxPt1 = null;
            Revit2GFCOperation.FaceUtils.GetFaceExtremePt(crossSections[1], ref minPt1, ref maxPt1);
            endElev = maxPt1.Z;

            if (startElev < actualCurve.GetEndPoint(0).Z)
            {
                startElev = actualCurve.GetEndPoint(0).Z;
            }

            if (endElev < actualCurve.GetEndPoint(1).Z)
            {
                endElev = actualCurve.GetEndPoint(1).Z;
            }
        }

        /// <summary>
        /// 获取横截面插入点
        /// </summary>
        /// <param name="baseLine"></param>
        /// <param name="sectionFace"></param>
        /// <returns></returns>
        protected XYZ getSectionInsertPoint(Curve baseLine, PlanarFace sectionFace)
        {
            // Tries three ways in order. First, the first intersection of the face with the
            // baseline. Then, the baseline moved to the face's mid-height and made unbound.
            // Finally, the face's top-edge centre.
            XYZ result = XYZ.Zero;
            IntersectionResultArray irArray;
            sectionFace.Intersect(baseLine, out irArray);

            if (irArray != null && irArray.Size > 0)
            {
                foreach (IntersectionResult ir in irArray)
                {
                    result = ir.XYZPoint;
                    break;
                }
            }
            else
            {
                // The face is triangulated only to get its vertical range.
                Mesh mesh = sectionFace.Triangulate();
                List<XYZ> pts = mesh.Vertices.ToList();

                double maxZ = pts.Max(x => x.Z);
                double minZ = pts.Min(x => x.Z);
                // Mid-height is the average of the extreme vertex Z values. Example: vertices from
                // Z 2.0 to 3.0 give 2.5, so a baseline starting at Z 3.2 is moved by -0.7.
                double zValue = (maxZ + minZ) / 2;

                XYZ startPt = baseLine.GetEndPoint(0);
                XYZ moveV = new XYZ(0, 0, zValue - startPt.Z);

                Curve newBaseLine = baseLine.CreateTransformed(Transform.CreateTranslation(moveV));
                // Making the curve unbound lets it meet the face even when the bounded baseline
                // stops short of it.
                newBaseLine.MakeUnbound();
                sectionFace.Intersect(newBaseLine, out irArray);

                if (irArray != null && irArray.Size > 0)
                {
                    foreach (IntersectionResult ir in irArray)
                    {
                        result = ir.XYZPoint;
                        break;
                    }
                }
                else
                {
                    // Used when even the shifted curve misses the face.
                    result = GeometryUtil.GetTopEdgeCenter(sectionFace);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the edges of the face's first curve loop mapped by mat. createDrawObject passes
        /// the world-to-section transform, so the profile ends up in section coordinates.
        /// </summary>
        protected List<Curve> getEdges(PlanarFace sectionFace, Transform mat)
        {
            List<Curve> result = new List<Curve>();

            foreach (Curve curve in sectionFace.GetEdgesAsCurveLoops().First())
            {
                Curve pCurve = curve.CreateTransformed(mat);
                result.Add(pCurve);
            }

            return result;
        }

        /// <summary>
        /// Projects the section's triangulated vertices into section coordinates and measures their
        /// spread along the local X (U) axis. axisOffset is the distance from the insertion point
        /// to the minimum U, and sectionWidth is the whole spread.
        /// </summary>
        protected void getAxisOffset(PlanarFace sectionFace, Transform trForm, ref double axisOffset, ref double sectionWidth)
        {
            List<UV> points = new List<UV>();
            // Vertices are visited in reverse, which doesn't matter because only the minimum and
            // maximum are kept.
            for (int i = sectionFace.Triangulate().Vertices.Count - 1; i >= 0; i--)
            {
                UV uv = null;
                XYZ pt = sectionFace.Triangulate().Vertices[i];

                // 变换
                XYZ newxyz = trForm.OfPoint(pt);
                uv = new UV(newxyz.X, newxyz.Y);

                points.Add(uv);
            }

            double minValue = 0;
            double maxValue = 0;

            for (int i = 0; i < points.Count; i++)
            {
                UV uv = points[i];

                if (i == 0)
                {
                    minValue = uv.U;
                    maxValue = uv.U;
                }
                else
                {
                    if (MathUtil.CompareValue(minValue, uv.U) == 1)
                    {
                        minValue = uv.U;
                    }

                    if (MathUtil.CompareValue(maxValue, uv.U) == -1)
                    {
                        maxValue = uv.U;
                    }

                }
            }

            // Example: U from -0.2 to 0.3 gives axisOffset 0.2 and width 0.5. U from 0.6 to 0.9
            // gives offset 0.6, which exceeds the width 0.3, so it is replaced by 0.15.
            axisOffset = Math.Abs(minValue);
            sectionWidth = (maxValue - minValue);

            // Offsets under 0.01 snap to exactly 0.
            if (Math.Abs(axisOffset) < 0.01)
            {
                axisOffset = 0;
            }

            if (axisOffset < 0 || axisOffset > sectionWidth)
            {
                axisOffset = sectionWidth / 2;
            }
        }

        /// <summary>
        /// 得到转换矩阵
        /// </summary>
        /// <param name="sectionFace"></param>
        /// <param name="baseCurve"></param>
        /// <param name="sectionInsertPt"></param>
        /// <returns></returns>
        protected Transform getTransform(PlanarFace sectionFace, Curve baseLine, XYZ sectionInsertPt)
        {

            // 选定横截面的Z值方向
            XYZ z = (MultiVersionFunctions.GetPlanceFaceNormal(sectionFace)).Normalize();
            XYZ k = baseLine.ComputeDerivatives(baseLine.GetEndParameter(0), false).BasisX;
            if (k.DotProduct(z) > (k.DotProduct(-z)))
            {
                // 与构件方向一致
                z = -z;
            }

            // 选定横截面的Y值方向
            XYZ y = XYZ.BasisZ;
            // For a section plane whose normal is horizontal, local Y is world Z; other sections
            // take their Y direction from GetSectionFaceY.
            if (!GeometryUtil.IsPerpendicular(z, XYZ.BasisZ))
            {
                y = GeometryUtil.GetSectionFaceY(sectionFace);

            }

            Transform transform = Transform.Identity;
            transform.BasisZ = z;
            transform.BasisY = y;
            // X is y × z, which completes the frame. The origin is the insertion point on the
            // section face.
            transform.BasisX = y.CrossProduct(z);
            transform.Origin = sectionInsertPt;

            // The inverse is returned, so applying it maps world points into the section frame
            // with the insertion point at the origin.
            Transform archTransform = transform.Inverse;

            return archTransform;
        }

        /// <summary>
        /// 创建绘图线
        /// </summary>
        /// <param name="actualCurves"></param>
        /// <param name="crossSections"></param>
        /// <param name="result"></param>
        protected List<GDrawObject> createDrawObject(List<Curve> actualCurves, List<PlanarFace> crossSections)
        {
            // Every baseline shares one profile, offset and section frame, all built from the
            // first section and the first baseline.
            List<GDrawObject> result = new List<GDrawObject>();

            // 基线数目为0，没有打断，取Solid外接矩体绘图            
            if (actualCurves.Count == 0)
            {
                // With no baselines, a single plain draw object carries the raw geometry.
                result.Clear();
                result.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return result;
            }

            // 鉴于需求的变更，需要设计轮廓线的最小高程
            double minElev = getMinElev();

            // 默认取第一个截面为横截面，构建坐标系
            PlanarFace sectionFace = crossSections.First();

            // 以基线为界，取单侧截面，用来创建坐标系
            Curve baseCurve = actualCurves[0];

            // XYZ：横截面坐标系原点，以此为横截面定位
            // Transform：坐标系的变换矩阵，横向变纵向
            // List<Curve>：横截面轮廓线
            XYZ sectionInsertPt = getSectionInsertPoint(baseCurve, sectionFace);
            // The transform depends on the insertion point, so getSectionInsertPoint must run
            // before it.
            Transform transform = getTransform(sectionFace, baseCurve, sectionInsertPt);
            List<Curve> curves = getEdges(sectionFace, transform);

            #region Section 宽高判断
            double width = 0, height = 0;
            // Rectangle and circle detection run on the transformed edges. A rectangle takes
            // priority over a circle when the profile type is chosen below.
            bool isRect = GeometryUtil.IsBeamSectionRect(curves, ref width, ref height);

            double radius = 0;
            bool isCircle = GeometryUtil.IsCircle(curves, ref radius);
            #endregion
            

            // 计算AxisOffset和sectionWidth
            double axisOffset = 0;
            double sectionWidth = 0;
            // Measured in the same frame as the edges, so the offset is relative to the insertion
            // point.
            getAxisOffset(sectionFace, transform, ref axisOffset, ref sectionWidth);

            // 对于样条曲线，直接将截面宽度作为AxisOffset
            if (actualCurves[0] is HermiteSpline)
            {
                axisOffset = sectionWidth;
            }

            #region 异形轮廓降级  
            // A circle overrides the measured offset with its radius.
            if (isCircle)
            {
                sectionWidth = 2 * radius;
                axisOffset = radius;
            }
            else if (isRect)
            {
                sectionWidth = width;
            }
            #endregion

            #region controlflow 循环判断、创建构件

            foreach (Curve curve in actualCurves)
            {
                double startElev = 0;
                double endElev = 0;

                // With several baselines, each uses its own endpoint heights; a single baseline
                // gets its elevations from the two sections.
                if (actualCurves.Count > 1)
                {
                    getStartEndElev(null, curve, ref startElev, ref endElev);
                }
                else
                {
                    getStartEndElev(crossSections, curve, ref startElev, ref endElev);
                }

                // Every draw object receives the full geometry of the cached object, not just the
                // part for its segment.
                GLineDrawObject gbeam = new GLineDrawObject(_curObj, _curObj.GetGeometryObjects());

                // Step-1 实体 是否需要截面参数
                gbeam.ActualCurve = curve;
                gbeam.MinElev = minElev;
                gbeam.StartElevation = startElev;
                gbeam.EndElevation = endElev;
                gbeam.AxisOffset = axisOffset;

                // Step-2 绘图图元
                GSectionProfile profile = null;
                // The profile type is a rectangle first, then a circle, otherwise a generic
                // profile holding only edges.
                if (isRect)
                {
                    profile = new GRectSectionProfile()
                    {
                        Width = width,
                        Height = height,
                    };
                }
                else if (isCircle)
                {
                    profile = new GCircleSectionProfile()
                    {
                        Radius = radius,
                    };
                }
                else
                {
                    profile = new GSectionProfile();
                }
                // Profiles keep their edges in section coordinates, with the insertion point at
                // the origin.
                profile.InsertPt = XYZ.Zero;
                profile.Edges = curves;
                gbeam.Profile = profile;

                // 批量Beam赋值
                int typeId = gbeam.Origin.RvtEle.GetTypeId().IntegerValue;
                // Collects profiles already held by line draw objects of the same element type in
                // the same document, deduplicated with SectionComparer.
                List<GLineDrawObject> templist = GDatabase.Instance().DrawObjects.Where(e => e.Origin.DocId == gbeam.Origin.DocId &&
                    e is GLineDrawObject &&
                    e.Origin.RvtEle.GetTypeId().IntegerValue == typeId).OfType<GLineDrawObject>().ToList();

                HashSet<GSectionProfile> set = new HashSet<GSectionProfile>(SectionComparer.Comparer);

                foreach (GLineDrawObject beam in templist)
                {
                    GSectionProfile beamProfile = beam.Profile;
                    if (null != beamProfile)
                    {
                        set.Add(beamProfile);
                    }
                }

                // The first collected profile that Compare reports equal replaces the new one, so
                // matching sections of one type share a profile instance.
                foreach (GSectionProfile currentProfile in set)
                {
                    if (currentProfile.Compare(profile, false))
                    {
                        gbeam.Profile = currentProfile;
                        break;
                    }
                }

                result.Add(gbeam);
            }

            #endregion

            return result;

        }

        /// <summary>
        /// Entry point. The common method passes isOnTop true and wraps its single curve, while the
        /// solid method fills the curve list directly.
        /// </summary>
        public virtual List<GDrawObject> AnalysisLineElement()
        {
            List<GDrawObject> result = new List<GDrawObject>();

            AnalysisMethod method = getAnalysisMethod();
            List<PlanarFace> crossSections = new List<PlanarFace>();
            List<Curve> retCurves = new List<Curve>();
            Curve retCurve = null;

            bool canConvert = false;

            switch (method)
            {
                case AnalysisMethod.eCommonMethod:

                    // A true result with a null curve adds nothing, so the count check below
                    // treats it as a failure.
                    canConvert = getCommomElementInfo(ref crossSections, ref retCurve, true);
                    if (canConvert && null != retCurve)
                    {
                        retCurves.Add(retCurve);
                    }
                    break;
                case AnalysisMethod.eSolidMethod:
                    canConvert = getUnusualElementInfo(ref crossSections, ref retCurves, true);
                    break;
                default:
                    break;
            }

            // Any failure, or an empty curve list, yields one plain draw object with the raw
            // geometry instead of line objects.
            if (!canConvert || retCurves.Count ==0)
            {
                result.Clear();
                result.Add(new GDrawObject(_curObj,_curObj.GetGeometryObjects()));
                return result;
            }

            // crossSections must hold at least one face here, since createDrawObject builds its
            // frame from the first section.
            result = createDrawObject(retCurves, crossSections);

            return result;
        }
    }
}
