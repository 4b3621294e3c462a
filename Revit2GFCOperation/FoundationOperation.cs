/*
 * Checks whether the solids of a Revit foundation element match simple parametric shapes, and
 * returns their dimensions when they do. For isolated footings, IsAbnormality gathers the
 * element's solids and hands them to ParseSolid. ParseSolid collects the planar faces sorted by
 * height and picks the near-horizontal ones. It checks that their centers stand on one vertical
 * line, then fits each run of four side faces between two horizontal faces as a rectangular
 * frustum or prism using AnalysisFaces and IsRectOverlap. Strip footings are checked solid by
 * solid for two matching side faces, and sump pits for three horizontal levels with rectangular
 * outlines. Each Is...Abnormality method returns true when the shape is rejected and false when
 * its outputs were filled.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    /// <summary>
    /// FoundationListOperation 列表操作
    /// </summary>
    public class FoundationOperation
    {
        /// <summary>
        /// 多边形ID
        /// </summary>
        public static Dictionary<int, string> PolyID = new Dictionary<int, string>() { { 1, "四棱锥台形独立基础" }, { 2, "杯形基础" } };

        /// <summary>
        /// 获取面的中心点
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        private static double GetFacePoint(PlanarFace face)
        {
            // The outline is seeded with the two ends of the first edge of the first loop so that
            // it starts non-empty; the loop below then grows it to the bounding box of every
            // triangulation vertex.
            Outline faceOutLine = new Outline(face.GetEdgesAsCurveLoops().First().First<Curve>().GetEndPoint(0), face.GetEdgesAsCurveLoops().First().First<Curve>().GetEndPoint(1));
            foreach (XYZ pt in face.Triangulate().Vertices)
            {
                faceOutLine.AddPoint(pt);
            }
            // Only the Z of the box center is kept, and CompareFace sorts by it. For example, a
            // sloped face spanning Z 0 to 2 reports 1.
            XYZ midPoint = GeometryUtil.MidPoint(faceOutLine.MinimumPoint, faceOutLine.MaximumPoint);
            return midPoint.Z;
        }

        /// <summary>
        /// 根据高度比较GFC的面
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareFace(PlanarFace x, PlanarFace y)
        {
            // Heights come from GetFacePoint, the mid-height of each face's bounding box, so a
            // sloped face ranks by its middle and not by its top.
            double xPoint = GetFacePoint(x);
            double yPoint = GetFacePoint(y);
            // The heights are passed as (y, x), while the area tie-break below passes (x, y). If
            // CompareValue orders like a standard comparer, faces sort from highest to lowest, and
            // faces at an equal height sort by ascending area.
            if (MathUtil.CompareValue(yPoint, xPoint) == 0)
            {
                return MathUtil.CompareValue(x.Area, y.Area);
            }
            return MathUtil.CompareValue(yPoint, xPoint);
        }

        /// <summary>
        /// 根据高度比较GFC的线
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareLine(Line x, Line y)
        {
            // Only the start point's Z is read; for the horizontal edges this is used on, both
            // ends share that Z. The arguments are swapped as in CompareFace, so higher edges sort
            // first.
            return MathUtil.CompareValue(y.GetEndPoint(0).Z, x.GetEndPoint(0).Z);
        }

        /// <summary>
        /// 计算面参数
        /// </summary>
        /// <param name="curFace">上一个面</param>
        /// <param name="nextFace">下一个面</param>
        /// <param name="faces">待计算面数组</param>
        /// <param name="upWidth">面宽</param>
        /// <param name="upLength">面长</param>
        /// <param name="downWidth">底面宽</param>
        /// <param name="downLength">底面长</param>
        /// <param name="height">两个平面之间的距离</param>
        /// <returns>true:面拟合成功。false面拟合失败</returns>
        public static bool AnalysisFaces(PlanarFace curFace, PlanarFace nextFace, List<PlanarFace> faces, ref double upWidth, ref double upLength, ref double downWidth, ref double downLength, ref double height)
        {
            bool bRet = true;
            // The side faces of a rectangular frustum or prism form exactly four quadrilaterals,
            // so any other count is rejected before any geometry is read.
            if (faces.Count != 4)//必须为四个面
            {
                return false;
            }
            List<Line> zLines = new List<Line>();
            for (int i = 0; i < faces.Count; i++)
            {
                PlanarFace face = faces[i];
                CurveArray curves = new CurveArray();
                GeometryUtil.GetFaceCurves(face, ref curves);
                if (curves == null)
                {
                    return false;
                }
                // Collinear pieces are merged by CombainLoop before counting, so a side split into
                // several segments can still pass the four-edge test.
                curves = GeometryUtil.CombainLoop(curves);
                if (curves.Size != 4)
                {
                    return false;
                }
                foreach (Curve line in curves)
                {
                    if (line is Line)
                    {
                        Line temp = (line as Line);
                        // An edge perpendicular to the Z axis is horizontal. Each trapezoid or
                        // rectangle side face contributes its top and bottom edges and skips its
                        // two rising edges.
                        if (temp.Direction.ToCadVector3d().IsPerpendicularTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis))
                        {
                            zLines.Add(temp);
                        }
                    }
                    else
                    {
                        // Any arc or other non-line edge means the side is not a flat
                        // quadrilateral, so the fit fails.
                        return false;
                    }
                }
            }
            zLines.Sort(CompareLine);
            // Four faces with two horizontal edges each give 8. After the height sort, the first
            // four are the upper rim and the last four the lower rim; any other count means a face
            // had missing or extra horizontal edges.
            if (zLines.Count != 8)
            {
                return false;
            }
            CurveArray A1 = new CurveArray();
            CurveArray A2 = new CurveArray();
            for (int i = 0; i < zLines.Count; i++)
            {
                if (i < 4)
                {
                    A1.Append(zLines.ElementAt(i));
                }
                else
                {
                    A2.Append(zLines.ElementAt(i));
                }
            }
            if (A1.Size > 0 && A2.Size > 0)
            {
                // The height is the Z gap between the highest upper-rim edge and the highest
                // lower-rim edge. With the descending sort it is positive; for example, rims at Z
                // 1.5 and 0.5 give 1.0.
                height = A1[0].GetEndPoint(0).Z - A2[0].GetEndPoint(0).Z;
            }
            // The upper rim's four edges must form a rectangle, whose width and length go to
            // upWidth and upLength; the lower rim fills downWidth and downLength in the same way.
            bool bIsRect = GeometryUtil.IsPlaneRect(A1, ref upWidth, ref upLength);
            if (!bIsRect)
            {
                return false;
            }
            bIsRect = GeometryUtil.IsPlaneRect(A2, ref downWidth, ref downLength);
            if (!bIsRect)
            {
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// 判断两个面的原点
        /// </summary>
        /// <param name="horFaceOrigins">水平面的原点集合</param>
        /// <returns></returns>
        public static bool IsSameOrigin(List<XYZ> horFaceOrigins)
        {
            bool bRet = true;
            // At least two horizontal-face centers are needed to define a direction.
            if (horFaceOrigins.Count < 2)
            {
                return false;
            }
            // The segment runs from the first center to the last. Since the faces were sorted by
            // height, these are the extreme levels.
            Autodesk.AutoCAD.Geometry.LineSegment3d lineSegment = new Autodesk.AutoCAD.Geometry.LineSegment3d(horFaceOrigins.First().ToCadPoint3d(), horFaceOrigins.Last().ToCadPoint3d());
            // A segment that is not vertical means the levels are offset sideways, so the shape is
            // not a stack of centered layers.
            if (!lineSegment.Direction.IsParallelTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis))
            {
                return false;
            }
            // Only the interior points are tested, because the two end points define the segment.
            // For example, centers at (0,0,3), (0,0,2) and (0,0,0) pass, while a middle point at
            // (0.1,0,2) fails.
            for (int i = 1; i < horFaceOrigins.Count - 1; i++)
            {
                if (!lineSegment.IsOn(horFaceOrigins[i].ToCadPoint3d()))
                {
                    return false;
                }
            }
            return bRet;
        }

        /// <summary>
        /// GFC的面法向是否在同一个方向
        /// </summary>
        /// <param name="faces">GFC的面集合</param>
        /// <returns></returns>
        public static int FaceDirection(List<PlanarFace> faces)
        {
            int iRet = -1;
            int iUp = 0, iDown = 0;
            foreach (PlanarFace face in faces)
            {
                XYZ normal = face.GetPlanceFaceNormal();
                // Counts faces whose normal is perpendicular to Z, which are vertical walls,
                // against all others, which are sloped or horizontal. The returned code is 0 when
                // every face is vertical, 1 when none is, and -1 for a mix.
                bool bRet = normal.ToCadVector3d().IsPerpendicularTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis);

                if (bRet)
                {
                    iUp++;
                }
                else
                {
                    iDown++;
                }
            }
            // For an empty list both counts equal the count of zero, so iRet is set to 0 and then
            // overwritten by 1; an empty list therefore returns 1.
            if (iUp == faces.Count)
            {
                iRet = 0;
            }
            if (iDown == faces.Count)
            {
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// 获取GFC排序后的面集合
        /// </summary>
        /// <param name="solids">体集合</param>
        /// <param name="faces">返回面集合</param>
        /// <returns>true:获取成功。false:获取失败</returns>
        public static bool GetSortedFaces(List<Solid> solids, ref List<PlanarFace> faces)
        {
            // Faces are appended to the caller's list without clearing it, and an early false
            // return leaves any faces already added in place.
            bool bRet = true;
            foreach (Solid solid in solids)
            {
                if (null == solid)
                {
                    // Null entries in the solid list are skipped, not treated as errors.
                    continue;
                }
                foreach (Face face in solid.Faces)
                {
                    PlanarFace planeFace = face as PlanarFace;
                    if (null == planeFace)
                    {
                        // Every face of every solid must be planar; a single curved face rejects
                        // the whole element.
                        return false;
                    }
                    CurveArray curves = new CurveArray();
                    bool bIsFace = GeometryUtil.GetFaceCurves(planeFace, ref curves);
                    // A true result from GetFaceCurves is treated as a rejection, the same sense
                    // the sump check below gives it.
                    if (bIsFace)
                    {
                        return false;
                    }
                    faces.Add(planeFace);
                }
            }
            // The sort puts faces from top to bottom by mid-height. ParseSolid relies on this
            // order to find the side faces lying between two horizontal faces by index.
            faces.Sort(CompareFace);
            return bRet;
        }

        /// <summary>
        /// 判断两个面是否重叠
        /// </summary>
        /// <param name="refUpWidth"></param>
        /// <param name="refUpLength"></param>
        /// <param name="refDownWidth"></param>
        /// <param name="refDownLength"></param>
        /// <param name="upWidth"></param>
        /// <param name="upLength"></param>
        /// <param name="downWidth"></param>
        /// <param name="downLength"></param>
        /// <returns></returns>
        public static bool IsRectOverlap(double refUpWidth, double refUpLength, double refDownWidth, double refDownLength, double upWidth, double upLength, double downWidth, double downLength)
        {
            bool bRet = true;
            // Each rim is matched with its width and length in either orientation, so a 2 x 3
            // reference accepts 2 x 3 or 3 x 2. Both the upper and the lower rims must match.
            if ((MathUtil.CompareValue(upWidth, refUpWidth) == 0 && MathUtil.CompareValue(upLength, refUpLength) == 0) || (MathUtil.CompareValue(upWidth, refUpLength) == 0 && MathUtil.CompareValue(upLength, refUpWidth) == 0))
            {
                if ((MathUtil.CompareValue(downWidth, refDownWidth) == 0 && MathUtil.CompareValue(downLength, refDownLength) == 0) || (MathUtil.CompareValue(downWidth, refDownLength) == 0 && MathUtil.CompareValue(downLength, refDownWidth) == 0))
                {
                    bRet = true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// 获取面中心点
        /// </summary>
        /// <param name="face">面</param>
        /// <returns></returns>
        public static XYZ GetFaceCenter(PlanarFace face)
        {
            CurveArray curves = new CurveArray();
            // Only the first edge loop is examined here; for faces with holes this is taken to be
            // the outer boundary.
            foreach (Curve curve in face.GetEdgesAsCurveLoops().First())
            {
                curves.Append(curve);
            }
            double r = 0;
            // For a circular outline, the center of the first arc found is returned directly. If
            // no arc is present, the code falls through to the corner method.
            if (GeometryUtil.IsCircle(curves, ref r))
            {
                foreach(var curve in curves)
                {
                    if (curve is Arc)
                    {
                        return (curve as Arc).Center;
                    }
                }
            }
            XYZ point1 = null;
            double length = 0;
            // The corner method reads only the line edges of the outer loop.
            EdgeArray faceLoop = GeometryUtil.GetOutLoop(face, ref length);
            XYZ startPoint = null;
            XYZ endPoint = null;
            XYZ pointTemp = null;
            if (null != faceLoop)
            {
                foreach (Edge edgeTemp in faceLoop)
                {
                    Curve curve = edgeTemp.AsCurve();
                    if (null != curve && (curve is Line))
                    {
                        Line line = curve as Line;
                        // The first line fixes a corner A (its start) and a neighbor B (its end).
                        if (null == startPoint)
                        {
                            startPoint = line.GetEndPoint(0);
                            endPoint = line.GetEndPoint(1);
                        }
                        else
                        {
                            // Searches for another line touching corner A at either end, with a
                            // 0.001 tolerance, and takes its far end D. For a rectangle A-B-C-D, B
                            // and D are diagonal, so their midpoint is the center.
                            if (line.GetEndPoint(0).IsAlmostEqualTo(startPoint,0.001))
                            {
                                pointTemp = line.GetEndPoint(1);
                                break;
                            }
                            else if(line.GetEndPoint(1).IsAlmostEqualTo(startPoint, 0.001))
                            {
                                pointTemp = line.GetEndPoint(0);
                                break;
                            }
                        }
                    }
                }
            }
            if (null != startPoint && null != endPoint && null != pointTemp)
            {
                point1 = GeometryUtil.MidPoint(endPoint, pointTemp);
            }
            // If the face has no outer loop, or no two lines meet at the first corner, the face's
            // Origin is used instead.
            if (null == point1)
            {
                return face.Origin;
            }
            return point1;
        }

        /// <summary>
        /// 获取GFC水平面的信息
        /// </summary>
        /// <param name="faces">GFC面集合</param>
        /// <param name="horFaceIndexs">返回需要计算的面</param>
        /// <param name="horFaceOrigins">返回水平面的原点集合</param>
        public static void GetPlanesInfo(List<PlanarFace> faces, ref List<int> horFaceIndexs, ref List<XYZ> horFaceOrigins)
        {
            XYZ upFirstPoint = null;
            for (int i = 0; i < faces.Count; i++)
            {
                PlanarFace face = faces.ElementAt(i);
                //水平面角度小于3°
                bool bRet = GeometryUtil.IsParallel(face.GetPlanceFaceNormal(), XYZ.BasisZ, 3.0 * System.Math.PI / 180.0);
                if (bRet)
                {
                    // The first horizontal face in sort order is the top one. Its center becomes
                    // the reference that every lower level is projected from.
                    if (null == upFirstPoint)
                    {
                        XYZ pointTemp = GetFaceCenter(face);
                        if (null != pointTemp)
                        {
                            upFirstPoint = pointTemp;

                            horFaceOrigins.Add(pointTemp);
                            // The index lists and point lists are appended in step, so
                            // horFaceIndexs[k] always pairs with horFaceOrigins[k]. Indexes are
                            // ascending because faces are scanned in sorted order.
                            horFaceIndexs.Add(i);
                        }
                    }
                    else
                    {

                        // Projecting the top center straight onto each lower level gives the
                        // points that IsSameOrigin tests for a vertical alignment.
                        IntersectionResult projectPoint = face.Project(upFirstPoint);
                        if (null != projectPoint)
                        {
                            horFaceOrigins.Add(projectPoint.XYZPoint);
                            horFaceIndexs.Add(i);
                        }
                        else
                        {
                            // When the projection yields nothing, GetProjectInsertPt supplies the
                            // point instead. If that also fails, the face is left out of both
                            // lists.
                            XYZ pointTemp = GeometryUtil.GetProjectInsertPt(face, upFirstPoint);
                            if (null != pointTemp)
                            {
                                horFaceOrigins.Add(pointTemp);
                                horFaceIndexs.Add(i);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// 解析体参数
        /// </summary>
        /// <param name="solids">要解析的体</param>
        /// <param name="info">解析出来的信息</param>
        /// <param name="type">返回类型(0:正常。1:类型1)</param>
        /// <returns>true:解析成功。false:异常</returns>
        public static bool ParseSolid(List<Solid> solids, ref List<List<double>> info, ref int type)
        {
            bool bRet = true;
            // info is replaced with a new list at the start, so the caller's previous contents are
            // dropped even when parsing fails.
            info = new List<List<double>>();
            List<PlanarFace> faces = new List<PlanarFace>();
            //获取需要的面
            bool bResult = GetSortedFaces(solids, ref faces);
            if (!bResult)
            {
                return false;
            }
            List<int> horFaceIndexs = new List<int>();
            List<XYZ> horFaceOrigins = new List<XYZ>();
            //获取翻好的水平面信息
            GetPlanesInfo(faces, ref horFaceIndexs, ref horFaceOrigins);
            //判断原点是否共线
            bool bIsSame = IsSameOrigin(horFaceOrigins);
            if (!bIsSame)
            {
                return false;
            }

            // Exactly two horizontal faces means a top face and a bottom face, with every other
            // face lying between them in the sorted list.
            int iCount = horFaceIndexs.Count;
            //GFC拉伸面只有两个面
            if (iCount == 2)
            {
                int iRefIndex = horFaceIndexs[0];
                int iCurIndex = horFaceIndexs[1];
                //判断翻好的面是否为矩形
                CurveArray temp = new CurveArray();
                // Both horizontal faces must be rectangles; their sizes serve as the reference
                // rims for the fit below.
                GeometryUtil.GetFaceCurves(faces.ElementAt(iRefIndex), ref temp);
                double dRefUpWidth = 0;
                double dRefUpLength = 0;
                bool bRefUp = GeometryUtil.IsPlaneRect(temp, ref dRefUpWidth, ref dRefUpLength);
                if (!bRefUp)
                {
                    return false;
                }
                temp.Clear();
                GeometryUtil.GetFaceCurves(faces.ElementAt(iCurIndex), ref temp);
                double dRefDownWidth = 0;
                double dRefDownLength = 0;
                bool bRefDown = GeometryUtil.IsPlaneRect(temp, ref dRefDownWidth, ref dRefDownLength);
                if (!bRefDown)
                {
                    return false;
                }
                List<PlanarFace> upFaces = new List<PlanarFace>();
                List<PlanarFace> downFaces = new List<PlanarFace>();
                // The first four faces below the top are taken as the sloped frustum sides, and
                // any further faces as a vertical base. For example, 8 faces between the levels
                // give 4 and 4.
                for (int i = iRefIndex + 1; i < iCurIndex; i++)
                {
                    if (upFaces.Count < 4)
                    {
                        upFaces.Add(faces.ElementAt(i));
                    }
                    else
                    {
                        downFaces.Add(faces.ElementAt(i));
                    }
                }
                if (upFaces.Count != 4)//不满足拉伸类型。不处理
                {
                    return false;
                }
                //判断翻好的面方向是否朝下
                int iDirection = FaceDirection(upFaces);
                // The upper four faces must all be non-vertical (code 1), as a frustum's sides
                // are.
                if (1 != iDirection)
                {
                    return false;
                }
                // The lower group is checked only when it has exactly four faces, and those must
                // then all be vertical walls (code 0).
                if (downFaces.Count == 4)
                {
                    //判断翻好的面方向是否朝上
                    iDirection = FaceDirection(downFaces);
                    if (iDirection != 0)
                    {
                        return false;
                    }
                }
                //解析典型拉伸类型的面
                double fCurWidth = 0, fCurLength = 0, fRefWidth = 0, fRefLength = 0, fDiff = 0;
                bool bIsRect = AnalysisFaces(faces.ElementAt(iRefIndex), faces.ElementAt(iCurIndex), upFaces, ref fCurWidth, ref fCurLength, ref fRefWidth, ref fRefLength, ref fDiff);
                if (!bIsRect)
                {
                    return false;
                }
                //原面和修改的面参数相同
                bIsRect = IsRectOverlap(dRefUpWidth, dRefUpLength, dRefDownWidth, dRefDownLength, fCurWidth, fCurLength, fRefWidth, fRefLength);
                if (!bIsRect)
                {
                    return false;
                }
                // The widths and lengths are swapped when stored, and fitted lower-rim values come
                // first. For example, a lower rim of width 2 and length 3 gives fUpWidth 3 and
                // fUpLength 2.
                double fUpWidth = fRefLength, fUpLength = fRefWidth, fHigherWidth = fCurLength, fHighLength = fCurWidth, fHeight = 0, fBaseLength = 0;
                XYZ pointRef = GetFaceCenter(faces.ElementAt(iRefIndex));
                XYZ pointCur = GetFaceCenter(faces.ElementAt(iCurIndex));
                // The height is first the full span between the centers of the top and bottom
                // faces.
                fHeight = pointRef.Z - pointCur.Z;
                fBaseLength = 0;
                double fLower = pointCur.Z;
                if (downFaces.Count == 4)
                {
                    double fTempUpWidth = 0, fTempUpLength = 0, fTempHigherWidth = 0, fTempHighLength = 0;
                    fDiff = 0;
                    bIsRect = AnalysisFaces(faces.ElementAt(iRefIndex), faces.ElementAt(iCurIndex), downFaces, ref fTempUpWidth, ref fTempUpLength, ref fTempHigherWidth, ref fTempHighLength, ref fDiff);
                    if (!bIsRect)
                    {
                        return false;
                    }
                    // The vertical base must have the bottom rectangle at both its rims, which
                    // makes it a straight prism.
                    bIsRect = IsRectOverlap(dRefDownWidth, dRefDownLength, dRefDownWidth, dRefDownLength, fTempUpWidth, fTempUpLength, fTempHigherWidth, fTempHighLength);
                    if (!bIsRect)
                    {
                        return false;
                    }
                    // The prism height becomes the base length and is taken off the total. For
                    // example, a total of 1.0 with a 0.4 prism gives fBaseLength 0.4 and fHeight
                    // 0.6.
                    fBaseLength = fDiff;
                    fHeight -= fDiff;
                }
                // Layout of the seven values: lower-rim length and width, upper-rim length and
                // width, base length, frustum height, and the Z of the bottom face center.
                List<double> item = new List<double>();
                item.Add(fUpWidth);
                item.Add(fUpLength);
                item.Add(fHigherWidth);
                item.Add(fHighLength);
                item.Add(fBaseLength);
                item.Add(fHeight);
                item.Add(fLower);
                info.Add(item);
                type = 1;
            }
            else
            {
                // iPreIndex works as a flag: the value 5 records that two horizontal faces next to
                // each other in sort order had different areas.
                int iPreIndex = -1;
                List<bool> bTemp = new List<bool>();

                // Consecutive horizontal faces are paired, (0,1), (1,2) and so on, so each inner
                // level closes one layer and opens the next.
                for (int i = 0; i < horFaceIndexs.Count; i++)
                {
                    if (i + 1 < horFaceIndexs.Count)
                    {
                        int cur = horFaceIndexs[i];
                        int next = horFaceIndexs[i + 1];
                        // Two horizontal faces with no faces between them are adjacent levels,
                        // such as a ledge. The pair is widened so that cur becomes the second face
                        // and next the following level.
                        if (next == cur + 1)//是否连续面
                        {
                            double fCurArea = faces.ElementAt(cur).Area;
                            double fNextArea = faces.ElementAt(next).Area;
                            if (MathUtil.CompareValue(fCurArea, fNextArea) != 0)//判断连续面的面积是否相同
                            {
                                iPreIndex = 5;
                            }
                            cur = next;
                            if (i + 2 < horFaceIndexs.Count)//是否还有面
                            {
                                next = horFaceIndexs[i + 2];
                                // Skipping ahead consumes one extra index, so the widened pair is
                                // not processed again.
                                i++;
                            }
                            else//面皆跳出循环
                            {
                                // With no level left after the adjacent pair, the continue ends
                                // the loop because i + 1 then reaches the count.
                                continue;
                            }
                        }
                        //cur对应是下底面。next对应为上底面（GFC面的方向）
                        //判断面是否为矩形
                        CurveArray temp = new CurveArray();
                        double downTempWidth = 0;
                        // The outer loop of the cur face gives one reference rectangle; the inner
                        // loop of the next face gives the other.
                        EdgeArray downEdgeArray = GeometryUtil.GetOutLoop(faces.ElementAt(cur), ref downTempWidth);
                        if (null != downEdgeArray)
                        {
                            foreach (Edge edge in downEdgeArray)
                            {
                                Curve curve = edge.AsCurve();
                                if (null != curve)
                                {
                                    temp.Append(curve);
                                }
                            }
                        }
                        double fRefWidth = 0;
                        double fRefLength = 0;
                        bool bIsRect = GeometryUtil.IsPlaneRect(temp, ref fRefWidth, ref fRefLength);
                        if (!bIsRect)
                        {
                            return false;
                        }
                        temp.Clear();
                        double downTempInWidth = 0;
                        EdgeArray downEdgeArrayIn = GeometryUtil.GetInLoop(faces.ElementAt(next), ref downTempInWidth);
                        if (null != downEdgeArrayIn)
                        {
                            foreach (Edge edge in downEdgeArrayIn)
                            {
                                Curve curve = edge.AsCurve();
                                if (null != curve)
                                {
                                    temp.Append(curve);
                                }
                            }
                        }
                        double fCurWidth = 0;
                        double fCurLength = 0;
                        bIsRect = GeometryUtil.IsPlaneRect(temp, ref fCurWidth, ref fCurLength);
                        if (!bIsRect)
                        {
                            return false;
                        }
                        List<PlanarFace> refFaces = new List<PlanarFace>();
                        // Faces strictly between the two levels in sort order are this layer's
                        // sides, and there must be exactly four of them.
                        for (int i1 = cur + 1; i1 < next; i1++)
                        {
                            refFaces.Add(faces.ElementAt(i1));
                        }
                        if (refFaces.Count != 4)
                        {
                            return false;
                        }
                        double fUpWidth = 0, fUpLength = 0, fDownWidth = 0, fDownLength = 0, fHeight = 0;
                        bool bAnalysis = AnalysisFaces(faces.ElementAt(cur), faces.ElementAt(next), refFaces, ref fUpWidth, ref fUpLength, ref fDownWidth, ref fDownLength, ref fHeight);
                        if (!bAnalysis)
                        {
                            // A failed fit of the side faces here means the shape cannot be
                            // parsed.
                            return false;
                        }
                        // The fitted upper and lower rims must match the two reference rectangles
                        // in either orientation; a mismatch rejects the whole element.
                        bool bOverLap = IsRectOverlap(fRefWidth, fRefLength, fCurWidth, fCurLength, fUpWidth, fUpLength, fDownWidth, fDownLength);
                        if (bOverLap)
                        {
                            int item = FaceDirection(refFaces);
                            XYZ pointRef = GetFaceCenter(faces.ElementAt(cur));
                            XYZ pointCur = GetFaceCenter(faces.ElementAt(next));
                            // Code 0 means vertical walls, which form a prism layer.
                            if (item == 0)//为顶面
                            {
                                // When the layer just before was a frustum (false in bTemp), this
                                // prism is merged into that frustum's 7-value entry instead of
                                // getting its own entry.
                                if (bTemp.Count > 0 && !bTemp.Last())
                                {
                                    if (info.Count > 0 && info.Last().Count == 7)
                                    {
                                        // Slot 4, the base length, gets this prism's height, and
                                        // slot 6 gets the lower level's Z.
                                        info.Last()[4] = fHeight;
                                        info.Last()[6] = pointCur.Z;
                                        if (iPreIndex == 5)
                                        {
                                            // When iPreIndex is 5, two values are added at the
                                            // front in the order length then width, because each
                                            // Insert at 0 pushes earlier values back. The entry
                                            // grows to 9 values.
                                            info.Last().Insert(0, fDownWidth);
                                            info.Last().Insert(0, fDownLength);
                                        }
                                    }
                                    bTemp.Add(true);
                                }
                                else
                                {
                                    // A standalone prism layer stores 4 values: reference length,
                                    // reference width, center-to-center height, and bottom Z.
                                    List<double> temp1 = new List<double>();
                                    temp1.Add(fRefLength);
                                    temp1.Add(fRefWidth);
                                    temp1.Add(pointRef.Z - pointCur.Z);
                                    temp1.Add(pointCur.Z);
                                    info.Add(temp1);
                                    bTemp.Add(true);
                                }
                            }
                            else if (1 == item)
                            {
                                double fTempUpWidth = fDownLength;
                                double fTempUpLength = fDownWidth;
                                double fTempHigherWidth = fUpLength;
                                double fTempHighLength = fUpWidth;
                                double fTempHeight = pointRef.Z - pointCur.Z;
                                double fTempBaseLength = 0;
                                double fLower = pointCur.Z;
                                List<double> dTemp = new List<double>();
                                dTemp.Add(fTempUpWidth);
                                dTemp.Add(fTempUpLength);
                                dTemp.Add(fTempHigherWidth);
                                dTemp.Add(fTempHighLength);
                                dTemp.Add(fTempBaseLength);
                                dTemp.Add(fTempHeight);
                                dTemp.Add(fLower);
                                info.Add(dTemp);
                                bTemp.Add(false);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // At least two recognised layers are required in this branch.
                if (bTemp.Count < 2)
                {
                    return false;
                }
                // A leading frustum must be followed by exactly one prism. For example, bTemp
                // [false, true] gives type 1, or type 5 when an area change was seen. Anything
                // longer, or a second frustum, is rejected.
                if (!bTemp.First())//去掉不处理的面，判断类型
                {
                    bTemp.RemoveAt(0);
                    if (bTemp.Count == 1 && !bTemp.Contains(false))
                    {
                        if (iPreIndex == 5)
                        {
                            type = 5;
                        }
                        else
                        {
                            type = 1;
                        }

                    }
                    else
                    {
                        return false;
                    }
                }
                else if (!bTemp.Contains(false))//只有类型1
                {
                    type = 0;
                }
                else
                {
                    return false;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 判断是否为GFC拉伸体
        /// </summary>
        /// <param name="element">图元</param>
        /// <param name="info">返回信息</param>
        /// <param name="type">返回类型</param>
        /// <returns>true：不正常。false：正常</returns>
        public static bool IsAbnormality(Element element, ref List<List<double>> info, ref int type)
        {
            bool bRet = false;
            List<Solid> solids = new List<Solid>();
            List<Autodesk.Revit.DB.Mesh> meshs = new List<Mesh>();
            // The final argument is passed as false; this method only uses the solids, not the
            // meshes.
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
            if (solids.Count == 0)
            {
                return true;
            }
            bool bIsAbnormal = ParseSolid(solids, ref info, ref type);
            // A failed parse is reported as abnormal. info and type may still hold whatever
            // ParseSolid wrote before it failed.
            if (!bIsAbnormal)
            {
                return true;
            }
            return bRet;
        }

        /// <summary>
        /// 获取条形基础的测面
        /// </summary>
        /// <param name="element"></param>
        /// <param name="edoProperty"></param>
        /// <param name="listFace"></param>
        /// <param name="listHeight"></param>
        /// <returns></returns>
        public static bool IsStripFDAbnormality(Element element, LineEdoProperty edoProperty, ref List<PlanarFace> listFace, ref List<double> listHeight)
        {
            try
            {
                // Both output lists are replaced at the start. On success they hold one entry per
                // solid, in the order of the sorted solids, with listFace[k] matching
                // listHeight[k].
                listFace = new List<PlanarFace>();
                listHeight = new List<double>();
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
                if (solids.Count == 0)
                {
                    return true;
                }
                List<List<Face>> faces = new List<List<Autodesk.Revit.DB.Face>>();
                foreach (Solid solid in solids)
                {
                    List<Autodesk.Revit.DB.Face> temp = new List<Face>();
                    temp.AddRange(solid.Faces.Cast<Autodesk.Revit.DB.Face>());
                    // The cast to PlanarFace below depends on this check that every face of every
                    // solid is planar.
                    if (temp.Any(face => null == (face as PlanarFace)))
                    {
                        return true;
                    }
                    faces.Add(temp);
                }
                // Sorting by bottom elevation processes the lowest solid first. This matters
                // because the first solid found may set ActualCurve, which then steers side-face
                // selection for the rest.
                solids.Sort(CompareSolid);
                // downFace is the lowest face of the whole element, and each solid's height is
                // measured from it.
                PlanarFace downFace = FaceUtils.GetMinBottomFace(FaceUtils.GetElementFaces(element)) as PlanarFace;
                //取得面信息。体的左右两个侧面。高度设置：上李+软件配置。同时判断上下面是否为矩形
                foreach (Solid solid in solids)
                {
                    List<PlanarFace> facces = solid.Faces.Cast<PlanarFace>().ToList();
                    List<PlanarFace> sideFaces = GetStripFDSideFace(facces, edoProperty.ActualCurve);
                    // A strip segment must have exactly two side faces of equal area (within 1e-6)
                    // whose normals are parallel within 3 degrees.
                    if (sideFaces.Count != 2 || !MathUtil.IsAlmostEqual(sideFaces[0].Area, sideFaces[1].Area, 1e-6))
                    {
                        return true;
                    }
                    if (!GeometryUtil.IsParallel(sideFaces[0].GetPlanceFaceNormal(), sideFaces[1].GetPlanceFaceNormal(), 3.0 * System.Math.PI / 180.0))
                    {
                        return true;
                    }
                    PlanarFace bottmFace = FaceUtils.GetMinBottomFace(solid.Faces.Cast<Face>()) as PlanarFace;
                    if (null == bottmFace || null == downFace)
                    {
                        return true;
                    }
                    // The stored height is how far this solid's bottom sits above the element's
                    // lowest face.
                    listHeight.Add(bottmFace.Origin.Z - downFace.Origin.Z);
                    listFace.Add(sideFaces[0]);
                    XYZ side1Center = GeometryUtil.GetBottomEdgeCenter(sideFaces[0]);
                    XYZ side2Center = GeometryUtil.GetBottomEdgeCenter(sideFaces[1]);
                    // When no axis curve was given, one is built between the bottom-edge centers
                    // of the two side faces. This writes back into edoProperty, so later solids
                    // and the caller see it.
                    if(null!= side1Center &&null!= side2Center && null == edoProperty.ActualCurve)
                    {
                        Line actuallCurv = Line.CreateBound(side1Center, side2Center);
                        edoProperty.ActualCurve = actuallCurv;
                    }
                }
                return false;
            }
            catch (System.Exception)
            {
                // Any exception during the geometry checks, including a failed line creation, is
                // reported as abnormal.
                return true;
            }
        }

        /// <summary>
        /// 获取条形基础侧面
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="actualCurve"></param>
        /// <returns></returns>
        private static List<PlanarFace> GetStripFDSideFace(List<PlanarFace> faces,Curve actualCurve)
        {
            // Only faces with a horizontal normal (Z within 1e-6 of zero) are kept, which are the
            // vertical faces.
            faces = faces.Where(face => MathUtil.IsAlmostEqual(face.GetPlanceFaceNormal().Z, 0, 1e-6)).ToList();
            // Non-rectangular vertical faces are taken as the side faces first, as with the
            // trapezoidal or stepped profile of a strip footing.
            List<PlanarFace> sideFaces = faces.Where(face => !GeometryUtil.IsRect(face)).ToList();
            if (sideFaces.Count == 0)
            {
                //两个面积小的面
                //方向根据估计线的方向去确定
                if (null == actualCurve)
                {
                    // With no axis curve available, the vertical faces sharing the smallest area
                    // (within 1e-6) are taken, as these are the two short end faces of a
                    // rectangular strip. An empty input leaves min null and returns no faces.
                    double minArea = double.MaxValue;
                    Face min = null;
                    foreach (Face face in faces)
                    {
                        if (face.Area < minArea)
                        {
                            minArea = face.Area;
                            min = face;
                        }
                    }
                    sideFaces = faces.Where(face => null != min && MathUtil.IsAlmostEqual(face.Area, min.Area, 1e-6)).ToList();
                }
                else
                {
                    Curve curve = actualCurve;
                    // With an axis curve, faces whose normal is within 3 degrees of the curve's
                    // direction are chosen, which are the faces at the ends of the strip.
                    XYZ curveDir = curve.GetEndPoint(0) - curve.GetEndPoint(1);
                    foreach (PlanarFace item in faces)
                    {
                        bool bIsPar = GeometryUtil.IsParallel(item.GetPlanceFaceNormal(), curveDir, 3.0 * System.Math.PI / 180.0);
                        if (bIsPar)
                        {
                            sideFaces.Add(item);
                        }
                    }
                }
                
            }
            return sideFaces ;
        }

        /// <summary>
        /// Orders solids by the Z of their lowest face, lowest first; at an equal height the larger
        /// volume comes first. If either solid has no planar bottom face, the exception path
        /// returns 0 and the pair is treated as equal.
        /// </summary>
        public static int CompareSolid(Solid x, Solid y)
        {
            try
            {
                double xPoint = ((FaceUtils.GetMinBottomFace((x.Faces.Cast<Autodesk.Revit.DB.Face>())) as PlanarFace)).Origin.Z;
                double yPoint = ((FaceUtils.GetMinBottomFace(y.Faces.Cast<Autodesk.Revit.DB.Face>()) as PlanarFace)).Origin.Z;
                if (MathUtil.CompareValue(yPoint, xPoint) == 0)
                {
                    return MathUtil.CompareValue(y.Volume, x.Volume);
                }
                return MathUtil.CompareValue(xPoint, yPoint);
            }
            catch (System.Exception)
            {
                return 0;
            }

        }

        /// <summary>
        /// 判断集水坑基础异常
        /// </summary>
        /// <param name="element"></param>
        /// <param name="sumpParam"></param>
        /// <returns></returns>
        public static bool IsSumpAbnormality(Element element, ref SumpParam sumpParam)
        {
            try
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
                // A sump must be exactly one solid.
                if (solids.Count != 1)//体数量必须为1
                {
                    return true;
                }
                List<Autodesk.Revit.DB.Face> faces = solids[0].Faces.Cast<Autodesk.Revit.DB.Face>().ToList();
                List<PlanarFace> planeFaces = faces.Where(face => { return face is PlanarFace; }).Cast<PlanarFace>().ToList();
                //水平平面
                planeFaces = planeFaces.Where(face => { return GeometryUtil.IsParallel(face.GetPlanceFaceNormal(), XYZ.BasisZ, 3.0 * System.Math.PI / 180.0); }).ToList();
                // A sump must have three horizontal levels: the top slab surface with the pit
                // opening, the pit floor, and the underside of the base.
                if (planeFaces.Count != 3)
                {
                    return true;
                }
                //最高面为上平面
                PlanarFace topFace = FaceUtils.GetMaxTopFace(planeFaces) as PlanarFace;
                //最低面为下平面
                PlanarFace bottomFace = FaceUtils.GetMinBottomFace(planeFaces) as PlanarFace;
                PlanarFace yixiaFace = null;
                // The middle face is whichever horizontal face is neither the top nor the bottom.
                // With exactly three faces, there is one such face.
                foreach (PlanarFace face in planeFaces.Where(face => { return !face.Equals(topFace) && !face.Equals(bottomFace); }))
                {
                    yixiaFace = face;
                }
                if (null == topFace || null == bottomFace || null == yixiaFace)
                {
                    return true;
                }
                //下平面和异形平面都必须是矩形
                if (!(GeometryUtil.IsRect(bottomFace) && GeometryUtil.IsRect(yixiaFace)))
                {
                    return true;
                }
                //上平面必须有两个CurveLoop ，且有两个矩形Curve
                IList<CurveLoop> topLoops = topFace.GetEdgesAsCurveLoops();
                // The top face must have exactly two loops, the outer edge and the pit opening.
                // GetTopLoops relies on there being two loops to index.
                if (2 != topLoops.Count)
                {
                    return true;
                }
                CurveArray topOutCurves = new CurveArray();
                CurveArray topInCurves = new CurveArray();
                GetTopLoops(topLoops, ref topOutCurves, ref topInCurves);
                //上部平面外沿和内沿必须为矩形
                if (!GeometryUtil.IsRect(topOutCurves) || !GeometryUtil.IsRect(topInCurves))
                {
                    return true;
                }
                //下部平面和异性平面必须为矩形
                CurveArray bottomFaceCurves = new CurveArray();
                CurveArray yixiaFaceCurves = new CurveArray();
                // As in GetSortedFaces, a true result from GetFaceCurves counts as a rejection.
                if (GeometryUtil.GetFaceCurves(bottomFace, ref bottomFaceCurves))
                {
                    return true;
                }
                if (GeometryUtil.GetFaceCurves(yixiaFace, ref yixiaFaceCurves))
                {
                    return true;
                }
                //计算四个边的距离
                List<double> listOutsides = new List<double>();
                // The Outside values pair each opening edge with a same-direction edge of the
                // bottom face and measure their plan offset, giving four values.
                if (CalcOutside(topInCurves, bottomFaceCurves, ref listOutsides, true))
                {
                    return true;
                }
                // The slab thickness is the Z gap between the middle face and the bottom face,
                // each read from its first edge's start point.
                double bottomSlabThick = yixiaFaceCurves[0].GetEndPoint(0).Z - bottomFaceCurves[0].GetEndPoint(0).Z;
                double slabTopElev = yixiaFaceCurves[0].GetEndPoint(0).Z;
                //计算下底面四个Curve距离
                List<double> listBottomWides = new List<double>();
                // The BottomWide values measure the top rim between the opening and the outer
                // edge, pairing edges of opposite direction.
                if (CalcOutside(topInCurves, topOutCurves, ref listBottomWides))
                {
                    return true;
                }
                Transform transform = Transform.Identity;
                if (element is FamilyInstance)
                {
                    // For a family instance, the inverse of its total transform maps the opening's
                    // edges from model coordinates into the family's own coordinates.
                    transform = (element as FamilyInstance).GetTotalTransform().Inverse;
                }
                CurveArray sSumpSection = new CurveArray();
                foreach (Curve curve in topInCurves)
                {
                    sSumpSection.Append(curve.CreateTransformed(transform));
                }
                sumpParam = new SumpParam();
                sumpParam.BottomSlabThick = bottomSlabThick;
                sumpParam.BottomWide = listBottomWides;
                sumpParam.Outside = listOutsides;
                sumpParam.SlabTopElev = slabTopElev;
                sumpParam.SumpSection = sSumpSection;
                sumpParam.InsertPt = GetSumpInsertPt(yixiaFace);
                return false;
            }
            catch (System.Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// 得到顶部面的矩形--修复顶部面为动态转换为曲线集合错误的问题
        /// </summary>
        /// <param name="topLoops"></param>
        /// <param name="topOutCurves"></param>
        /// <param name="topInCurves"></param>
        public static void GetTopLoops(IList<CurveLoop> topLoops, ref CurveArray topOutCurves, ref CurveArray topInCurves)
        {
            // Each loop's perimeter decides which loop is outer: the longer one. For example,
            // perimeters 12 and 8 send loop 0 to the outer list. If the perimeters are equal,
            // neither test holds and both loops go to the inner list.
            double CurveLoopL=topLoops[0].Sum(curve => { return curve.Length; });
            double CurveLoopR = topLoops[1].Sum(curve => { return curve.Length; });
            foreach (Curve edge in topLoops[0])
            {
                if (CurveLoopL>CurveLoopR)
                {
                    topOutCurves.Append(edge);
                }
                else
                {
                    topInCurves.Append(edge);
                }
            }
            foreach (Curve edge in topLoops[1])
            {
                if (CurveLoopL < CurveLoopR)
                {
                    topOutCurves.Append(edge);
                }
                else
                {
                    topInCurves.Append(edge);
                }
            }
        }

        /// <summary>
        /// 计算Outside的值
        /// </summary>
        /// <param name="topInCurves"></param>
        /// <param name="outCurves"></param>
        /// <param name="listOutsides"></param>
        /// <param name="bBottom"></param>
        public static bool CalcOutside(CurveArray topInCurves, CurveArray outCurves, ref List<double> listOutsides, bool bBottom = false)
        {
            // For each opening edge, the outer edges parallel to it are considered. bBottom
            // selects those running the same way, and otherwise those running the opposite way.
            foreach (Curve value in topInCurves)
            {
                double distance = 0;
                foreach (Curve curve in outCurves)
                {
                    if (GeometryUtil.IsParallel(value, curve, null, null, null))
                    {
                        if (bBottom)
                        {
                            if (!GeometryUtil.IsDirectionSame(value, curve))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (GeometryUtil.IsDirectionSame(value, curve))
                            {
                                continue;
                            }
                        }
                        Curve cloneCurve = curve.Clone();
                        // The clone is made unbounded so that the projection lands on the outer
                        // edge's full line even beyond its ends, and the original curve is left
                        // unchanged.
                        cloneCurve.MakeUnbound();
                        IntersectionResult result = cloneCurve.Project(value.GetEndPoint(0));
                        if (null == result)
                        {
                            return true;
                        }
                        // Z is dropped before measuring, so the distance is purely in plan. If
                        // several edges qualify, the last one wins; if none does, 0 is stored.
                        distance = new XYZ(result.XYZPoint.X, result.XYZPoint.Y, 0).DistanceTo(new XYZ(value.GetEndPoint(0).X, value.GetEndPoint(0).Y, 0));
                    }
                }
                // The distance is scaled by LinearScale and converted to an integer.
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbor (for example, 2.5 becomes 2).
                listOutsides.Add(System.Convert.ToInt32(distance * MathUtil.LinearScale));
            }
            // One value is added per opening edge, so only a four-edge opening passes. The method
            // returns true on failure and false on success.
            if (listOutsides.Count != 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断顶部面是否为边坡
        /// </summary>
        /// <param name="listOutsides"></param>
        /// <param name="listBottomWides"></param>
        /// <returns></returns>
        public static bool IsEdgeSump(List<double> listOutsides, List<double> listBottomWides)
        {
            // Reports true when any value differs from the first value of its own list by more
            // than 1e-6. Empty lists never reach an index, so they report false.
            foreach (double item in listOutsides)
            {
                double value = (double)item;
                if (!MathUtil.IsAlmostEqual(value, listOutsides[0], 1e-6))
                {
                    return true;
                }
            }
            foreach (double item in listBottomWides)
            {
                double value = (double)item;
                if (!MathUtil.IsAlmostEqual(value, listBottomWides[0], 1e-6))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取集合基础草图上的偏移值
        /// </summary>
        /// <param name="pitFace"></param>
        /// <returns></returns>
        public static XYZ GetSumpInsertPt(PlanarFace pitFace)
        {
            //获取下平面的四个面的的缓和中心
            IList<XYZ> vertices = pitFace.Triangulate().Vertices;
            // Averages the triangulation vertices of the middle face. This is a vertex mean, not
            // an area centroid; a rectangle triangulated to its four corners (0,0), (2,0), (2,1)
            // and (0,1) gives (1, 0.5).
            XYZ temp = new XYZ();
            foreach (XYZ xyz in vertices)
            {
                temp += xyz;
            }
            temp /= vertices.Count;
            return temp;
        }
    }
}
