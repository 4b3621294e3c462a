/*
 * Classifies Revit foundation elements by their planar geometry and extracts their dimensions. The
 * Is...Abnormality methods return true when a shape is not recognised. For isolated foundations,
 * ParseSolid sorts all faces top-down with CompareFace and finds the horizontal faces with
 * GetPlanesInfo. It requires their centres to stack vertically, then measures each group of four
 * side faces between horizontal faces with AnalysisFaces and IsRectOverlap, giving dimension rows
 * and a type code. Strip foundations are checked solid by solid, lowest first, for two matching
 * side faces. Sump caps need one solid with three horizontal faces, whose edge offsets CalcOutside
 * measures into a SumpParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using NORMERIXRevitAPI;
using Autodesk.AutoCAD.Geometry;
namespace Revit2GFCOperation
{
    /// <summary>
    /// 基础
    /// </summary>
    public class FoundationOperation
    {
        //存储基础的多边形ID及对应的详细名称
        public static Dictionary<int, string> PolyID = new Dictionary<int, string>()
        {
            {1,"四棱锥台形独立基础"},
            {2,"杯形基础"},
        };

        /// <summary>
        /// 获取面高度
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        private static double GetFacePoint(PlanarFace face)
        {
            // Collects the face's boundary curves; only straight lines are examined below, and any
            // other curve type is skipped.
            CurveArray faceLines = new CurveArray();
            GeometryUtil.GetFaceCurves(face, ref faceLines);
            double height = 0;
            for (int j = 0; j < faceLines.Size; j++)
            {
                Curve curve = faceLines[j];
                if (curve is Line)
                {
                    Line line = curve as Line;
                    if (null != line)
                    {
                        Autodesk.AutoCAD.Geometry.Vector3d direction = line.Direction.ToCadVector3d();
                        //水平线只取第一条
                        if (direction.IsPerpendicularTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis))
                        {
                            // Only the very first curve may supply a horizontal edge's height, so
                            // a face whose edges are all horizontal reports the elevation of its
                            // first edge.
                            if(0 == j)
                                height = GeometryUtil.MidPoint(line.GetEndPoint(0), line.GetEndPoint(1)).Z;
                        }
                        else
                        {
                            // The first sloped or vertical edge decides the result, and its
                            // midpoint Z is the face's mid-height. Example: a vertical rectangle
                            // spanning Z 0 to 2 starts with a bottom edge at 0, then a vertical
                            // edge whose midpoint gives 1.
                            height = GeometryUtil.MidPoint(line.GetEndPoint(0), line.GetEndPoint(1)).Z;
                            break;
                        }
                    }
                }
            }
            // With no line curves at all the result stays 0.
            return height;
        }

        /// <summary>
        /// 比较面高度
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareFace(PlanarFace x, PlanarFace y)
        {
            // Each face is reduced to the single height from GetFacePoint, so side faces sort by
            // their mid-height and horizontal faces by their own elevation.
            double height1 = GetFacePoint(x);
            double height2 = GetFacePoint(y);
            // Passing height2 first reverses the order, so higher faces come first, as
            // GetSortedFaces expects; faces at equal height are then ordered by area with x and y
            // in their normal order.
            if (MathUtil.CompareValue(height2, height1) == 0)
            {
                return MathUtil.CompareValue(x.Area, y.Area);
            }
            return MathUtil.CompareValue(height2, height1);
        }

        /// <summary>
        /// 按线起点高度由高到低比较
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareLine(Line x, Line y)
        {
            // y is passed first, so lines with a higher start point sort earlier; only the start
            // point is compared, which is enough for the horizontal lines AnalysisFaces sorts.
            return MathUtil.CompareValue(y.GetEndPoint(0).Z, x.GetEndPoint(0).Z);
        }

        /// <summary>
        /// 按高度分析面，直角四棱锥、直角四棱台
        /// </summary>
        /// <param name="curFace">当前面</param>
        /// <param name="nextFace">后一面</param>
        /// <param name="faces">所有面</param>
        /// <param name="upWidth">顶端面宽度</param>
        /// <param name="upLength">顶端面长度</param>
        /// <param name="downWidth">底端面宽度</param>
        /// <param name="downLength">底端面长度</param>
        /// <param name="height">高度</param>
        /// <returns></returns>
        private static bool AnalysisFaces(PlanarFace curFace, PlanarFace nextFace, List<PlanarFace> faces, ref double upWidth, ref double upLength, ref double downWidth, ref double downLength, ref double height)
        {
            // Every failure below returns false at once, so reaching the end means all checks
            // passed.
            bool retVal = true;
            // A tier is accepted only with exactly four side faces, one for each side of the
            // rectangle.
            if (faces.Count != 4)
            {
                return false;
            }

            //侧面水平线集合
            List<Line> lines = new List<Line>();
            foreach (PlanarFace face in faces)
            {
                CurveArray connecttedLines = new CurveArray();
                GeometryUtil.GetFaceCurves(face, ref connecttedLines);
                if (connecttedLines == null)
                {
                    return false;
                }
                // The four-curve count is taken on the CombainLoop result, not on the raw face
                // curves.
                connecttedLines = GeometryUtil.CombainLoop(connecttedLines);
                //每个侧面必须由四条边组成
                if (connecttedLines.Size != 4)
                {
                    return false;
                }

                // Each side face must consist of lines only, and any other curve rejects the tier.
                // Its horizontal lines are gathered into one list shared by all four faces.
                foreach (Curve curve in connecttedLines)
                {
                    if (curve is Line)
                    {
                        Line line = curve as Line;
                        Autodesk.AutoCAD.Geometry.Vector3d vector = line.Direction.ToCadVector3d();
                        //筛选出垂直于z轴的线
                        if (vector.IsPerpendicularTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis))
                        {
                            lines.Add(line);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //按高度由高到低排序线
            lines.Sort(CompareLine);

            // Each trapezoid or rectangular side face contributes one upper and one lower
            // horizontal edge, so exactly eight are required.
            if (lines.Count != 8)
            {
                return false;
            }

            //水平线分为上端线与下端线
            CurveArray upLine = new CurveArray();
            CurveArray downLine = new CurveArray();
            // After the descending sort the first four lines form the upper ring and the last four
            // the lower ring; this split relies on every upper edge lying above every lower edge.
            for (int j = 0; j < lines.Count; j++)
            {
                if (j < 4)
                {
                    upLine.Append(lines.ElementAt(j));//上端的水平线
                }
                else
                {
                    downLine.Append(lines.ElementAt(j));//下端的水平线
                }
            }

            if (upLine.Size > 0 && downLine.Size > 0)
            {
                // The height is taken between the first line of each ring, e.g. an upper ring at Z
                // 1.5 and a lower ring at Z 0.5 give 1.0.
                height = upLine[0].GetEndPoint(0).Z - downLine[0].GetEndPoint(0).Z;
            }

            //判断上端是否成矩形
            if (!GeometryUtil.IsPlaneRect(upLine, ref upWidth, ref upLength))
            {
                return false;
            }

            //判断下端是否成矩形
            if (!GeometryUtil.IsPlaneRect(downLine, ref downWidth, ref downLength))
            {
                return false;
            }
            return retVal;
        }

        /// <summary>
        /// 水平面原点Z值相同,且都垂直于原点的线段上
        /// </summary>
        /// <param name="horFaceOrigins">水平面的原点</param>
        /// <returns></returns>
        private static bool IsSameOrigin(List<XYZ> horFaceOrigins)
        {
            bool retVal = true;
            // With fewer than two centres no vertical stack can be confirmed, so the check fails.
            if (2 > horFaceOrigins.Count)
                return false;
            // Faces were sorted top-down, so the segment runs from the highest horizontal face
            // centre to the lowest one.
            Autodesk.AutoCAD.Geometry.LineSegment3d line = new Autodesk.AutoCAD.Geometry.LineSegment3d(horFaceOrigins.First().ToCadPoint3d(), horFaceOrigins.Last().ToCadPoint3d());
            //起始原点为线上原点
            if (!line.Direction.IsParallelTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis))
                return false;
            // Every centre between the first and the last must lie on that vertical segment, so
            // all horizontal faces share one vertical axis in plan.
            for (int i = 1; i < horFaceOrigins.Count - 1; i++)
            {
                if (!line.IsOn(horFaceOrigins[i].ToCadPoint3d()))
                    return false;
            }
            return retVal;
        }

        /// <summary>
        /// 判断收口或普通
        /// </summary>
        /// <param name="faces">面</param>
        /// <returns></returns>
        private static int FaceDirection(List<PlanarFace> faces)
        {
            //0表示普通柱帽，1表示收口柱帽，-1表示两者混合
            int result = -1;
            // numberUp counts faces whose normal is perpendicular to Z, that is vertical walls,
            // and numberDown counts every other face, that is sloped faces.
            int numberUp = 0, numberDown = 0;
            foreach (var face in faces)
            {
                if (GeometryConverter.ToCadVector3d(face.GetPlanceFaceNormal()).IsPerpendicularTo(Autodesk.AutoCAD.Geometry.Vector3d.ZAxis))
                {
                    numberUp++;
                }
                else
                {
                    numberDown++;
                }
            }
            // All vertical gives 0, all sloped gives 1, and a mix keeps -1. An empty list passes
            // both tests in turn and ends as 1.
            if (numberUp == faces.Count)
                result = 0;
            if (numberDown == faces.Count)
                result = 1;


            return result;
        }

        /// <summary>
        /// 对面进行排序
        /// 按Z高度由大到小排序
        /// </summary>
        /// <param name="solids"></param>
        /// <param name="faces">所有面</param>
        /// <returns></returns>
        public static bool GetSortedFaces(List<Solid> solids, ref List<PlanarFace> faces)
        {
            // Faces are appended to the caller's list without clearing it first.
            bool retVal = true;

            foreach (var solid in solids)
            {
                // Null solids are skipped rather than rejected.
                if (null == solid)
                {
                    continue;
                }
                foreach (Face face in solid.Faces)
                {
                    PlanarFace planarFace = face as PlanarFace;

                    // A single non-planar face anywhere makes the whole shape unsupported.
                    if (null == planarFace)
                    {
                        return false;
                    }

                    // A true return from GetFaceCurves rejects the shape, the same convention
                    // IsSumpAbnormality uses.
                    CurveArray faceLine = new CurveArray();
                    //获取面的循环，判断是否组成面洞形，面组成面洞形就是不规则形状，需要单独进行判断
                    if (GeometryUtil.GetFaceCurves(planarFace, ref faceLine))
                    {
                        return false;
                    }
                    faces.Add(planarFace);
                }
            }

            //按高度由大到小排序
            faces.Sort(CompareFace);
            // The result is always true once the loops finish, with faces then ordered top-down by
            // CompareFace.
            return retVal;
        }

        /// <summary>
        /// 比较全部面信息：选择独立基础，若独立基础有水平面有4个上面，5个下面主要是底部的长宽高是相同的，形状不相同的默认为收口相关的参数,表面有6个矩形面、4个倾斜的扇形面形如：锥台
        /// 选出选择桩承台，若桩承台有水平面有8个上面，9个下面主要是底部的长宽高是相同的，形状不相同的默认为收口相关的参数,表面有6个矩形面、4个倾斜的扇形面 形如：锥台
        /// </summary>
        /// <param name="refUpWidth">顶长</param>
        /// <param name="refUpLength">顶宽</param>
        /// <param name="refDownWidth">底长</param>
        /// <param name="refDownLength">底宽</param>
        /// <param name="upWidth"></param>
        /// <param name="upLength"></param>
        /// <param name="downWidth"></param>
        /// <param name="downLength"></param>
        /// <returns></returns>
        private static bool IsRectOverlap(double refUpWidth, double refUpLength, double refDownWidth, double refDownLength,
            double upWidth, double upLength, double downWidth, double downLength)
        {
            // Widths and lengths are compared as unordered pairs, so a measured 3 x 2 matches a
            // reference 2 x 3 through the swapped branch. Both the upper pair and the lower pair
            // must match, each within CompareValue's tolerance.
            bool retVal = true;
            //底部的长和宽，包含相反的情况，因为可能前期的长宽估计反了
            if ((MathUtil.CompareValue(upWidth, refUpWidth) == 0 && MathUtil.CompareValue(upLength, refUpLength) == 0) || (MathUtil.CompareValue(upWidth, refUpLength) == 0 && MathUtil.CompareValue(upLength, refUpWidth) == 0))
            {
                if ((MathUtil.CompareValue(downWidth, refDownWidth) == 0 && MathUtil.CompareValue(downLength, refDownLength) == 0) || (MathUtil.CompareValue(downWidth, refDownLength) == 0 && MathUtil.CompareValue(downLength, refDownWidth) == 0))
                {
                    retVal = true;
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
            return retVal;

        }

        /// <summary>
        /// 获取面中心点
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static XYZ GetFaceCenter(PlanarFace face)
        {
            // Returns null when no two line edges meeting at the first edge's start point are
            // found.
            XYZ center = null;
            double UOfRadian = 0;

            //外部的线的集合
            EdgeArray edges = GeometryUtil.GetOutLoop(face, ref UOfRadian);

            // pt1 and pt2 come from the first line edge. pt3 is the far end of the next line
            // touching pt1 within 0.001, so pt2 and pt3 are the two neighbours of corner pt1.
            XYZ pt1 = null, pt2 = null, pt3 = null;

            if (null != edges)
            {
                foreach (Edge edge in edges)
                {
                    Curve curve = edge.AsCurve();
                    if (null != curve && curve is Line)
                    {
                        Line line = curve as Line;
                        if (null == pt1)
                        {
                            pt1 = line.GetEndPoint(0);
                            pt2 = line.GetEndPoint(1);
                        }
                        else
                        {
                            if (line.GetEndPoint(0).IsAlmostEqualTo(pt1, 0.001))
                            {
                                pt3 = line.GetEndPoint(1);
                                break;
                            }
                            else if (line.GetEndPoint(1).IsAlmostEqualTo(pt1, 0.001))
                            {
                                pt3 = line.GetEndPoint(0);
                                break;
                            }
                        }
                    }
                }
            }

            if (null != pt1 && null != pt2 && null != pt3)
            {
                Line line2 = Line.CreateBound(pt2, pt3);
                // The midpoint of pt2 and pt3 is the middle of the diagonal opposite pt1, which is
                // the centre of a rectangle. Example: edges (0,0)-(4,0) and (0,2)-(0,0) give pt2
                // (4,0), pt3 (0,2) and a centre of (2,1).
                center = GeometryUtil.MidPoint(line2.GetEndPoint(0), line2.GetEndPoint(1));
            }

            return center;
        }

        /// <summary>
        /// 存储所有水平面的位置及中心点
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="horFaceIndexs"></param>
        /// <param name="horFaceOrigins"></param>
        public static void GetPlanesInfo(List<PlanarFace> faces, ref List<int> horFaceIndexs, ref List<XYZ> horFaceOrigins)
        {
            // faces must already be sorted, so the recorded indices run from the top face
            // downwards.
            for (int i = 0; i < faces.Count; ++i)
            {
                PlanarFace pcface = faces.ElementAt(i);
                //按一定的误差计算法线是否平行于竖直方向
                if (GeometryUtil.IsParallel(pcface.GetPlanceFaceNormal(), XYZ.BasisZ, 0.05235987755982988))
                {
                    // A centre is stored only when GetFaceCenter finds one, while the index is
                    // always stored, so the two lists can differ in length.
                    XYZ center = GetFaceCenter(pcface);
                    if (null != center)
                    {
                        //存储所有水平面的中心点
                        horFaceOrigins.Add(center);
                    }
                    //存储所有水平面的位置
                    horFaceIndexs.Add(i);
                }
            }
        }

        /// <summary>
        /// 解析独立基础
        /// 1 1 1 2 | 1,2
        /// 1 1 1 1 2 | 1,2
        /// 1 1 1 2 2 2 ,  | 1,2,3
        /// 1 3 3 1 2 1 2 | 1,2,3,5
        /// 1 4 4 4 1 2 1 2 | 1,2,3,4,5
        /// numberUp > numberDown
        /// numberUp > numberDown,垂直面数目小的为收口与普通的分界点
        /// </summary>
        /// <param name="solids"></param>
        /// <param name="info">尺寸信息</param>
        /// <param name="type">异常类型</param>
        /// <returns>是否解析成功</returns>
        public static bool ParseSolid(List<Solid> solids, ref List<List<double>> info, ref int type)
        {
            bool retVal = true;

            // info is replaced with a fresh list even when parsing later fails.
            info = new List<List<double>>();

            //取实体的有几个面
            List<PlanarFace> faces = new List<PlanarFace>();

            // After sorting by descending height, side faces sit in the list between the
            // horizontal faces that bound them.
            if (!GetSortedFaces(solids, ref faces))
            {
                //无规则的形状暂时默认为异常
                return false;
            }

            //存储所有水平面的位置
            List<int> horFaceIndexs = new List<int>();
            //存储所有水平面的中心点
            List<XYZ> horFaceOrigins = new List<XYZ>();
            GetPlanesInfo(faces, ref horFaceIndexs, ref horFaceOrigins);
            //筛选
            if (!IsSameOrigin(horFaceOrigins))
            {
                //异常
                return false;
            }
            // With exactly two horizontal faces the solid is handled as one sloped tier,
            // optionally above a vertical base. Any other count goes to the multi-tier branch
            // below.
            int horFacesNum = horFaceIndexs.Count;

            //独立
            if (2 == horFacesNum)
            {
                //***********************实体底部*******************************//

                int indexs1 = horFaceIndexs[0];
                // Because of the top-down sort, indexs1 is the top face and indexs2 the bottom
                // face.
                int indexs2 = horFaceIndexs[1];

                CurveArray loopLine1 = new CurveArray();
                // The top face outline must be a rectangle, and its dimensions become the
                // reference for the upper ring of the sloped tier.
                GeometryUtil.GetFaceCurves(faces.ElementAt(indexs1), ref loopLine1);
                double width1 = 0;
                double length1 = 0;
                //判断是否成矩形，存储对应的长宽
                if (!GeometryUtil.IsPlaneRect(loopLine1, ref width1, ref length1))
                {
                    return false;
                }

                loopLine1.Clear();
                // The same curve array is reused for the bottom face, whose dimensions become the
                // reference for the lower rings.
                GeometryUtil.GetFaceCurves(faces.ElementAt(indexs2), ref loopLine1);
                double width2 = 0;
                double length2 = 0;
                //判断是否成矩形，存储对应的长宽
                if (!GeometryUtil.IsPlaneRect(loopLine1, ref width2, ref length2))
                {
                    return false;
                }


                //上层侧面集合
                List<PlanarFace> upFaces = new List<PlanarFace>();
                //下层侧面集合
                List<PlanarFace> downFaces = new List<PlanarFace>();
                //按顺序遍历两个水平面之间的面
                for (int i = indexs1 + 1; i < indexs2; ++i)
                {
                    // The test < 4 keeps the first four side faces in upFaces and puts the rest
                    // into downFaces.
                    if (upFaces.Count < 4)
                    { 
                        upFaces.Add(faces.ElementAt(i));
                    }
                    else
                    {
                        downFaces.Add(faces.ElementAt(i));
                    }
                }

                //收口或正常都有四个侧面
                if(upFaces.Count != 4)
                {
                    // The sloped part must have exactly four faces.
                    return false;
                }
                //收口为上收口判断
                int directRet = FaceDirection(upFaces);
                // CompareFace ranks side faces by mid-height, so sloped faces above a vertical
                // base sort before the base walls, and the first four must therefore all be
                // sloped.
                if ( 1 != directRet)
                {
                    return false;
                }
                // The lower group is checked only when it has exactly four faces; with any other
                // count it is not inspected.
                if(4 == downFaces.Count)
                {
                    //下层必须为正常
                    directRet = FaceDirection(downFaces);
                    if (0 != directRet)
                    {
                        return false;
                    }
                }

                #region************************直角四棱锥***********************************
                double upW1 = 0;
                double upLen1 = 0;
                double downW1 = 0;
                double downLen1 = 0;
                double height1 = 0;
                // Measures the sloped tier: upW1 and upLen1 describe its upper ring, downW1 and
                // downLen1 its lower ring.
                bool ret1 = AnalysisFaces(faces.ElementAt(indexs1), faces.ElementAt(indexs2), upFaces, ref upW1, ref upLen1, ref downW1, ref downLen1, ref height1);
                if (!ret1)
                {
                    //异常
                    return false;
                }
                // The upper ring must match the top face and the lower ring the bottom face. A
                // vertical base keeps the bottom face's size, so the sloped part's lower ring
                // matches it as well.
                if (!IsRectOverlap(width1, length1, width2, length2, upW1, upLen1, downW1, downLen1))
                {
                    //异常
                    return false;
                }
                #endregion
                // The output row lists the lower ring before the upper ring, each as length then
                // width.
                double longLayer1 = downLen1;
                double widthLayer1 = downW1;
                double upWidth = upW1;
                double upLength = upLen1;

                XYZ center = GetFaceCenter(faces.ElementAt(indexs1));
                XYZ center2 = GetFaceCenter(faces.ElementAt(indexs2));
                // height2 starts as the full height between the top and bottom face centres.
                double height2 = center.Z - center2.Z;
                double downHeight = 0;
                //底面的高程
                double lastFaceHeight1 = center2.Z;
                if (downFaces.Count == 4)
                {
                    //第二层信息存储
                    double upW2 = 0;
                    double upLen2 = 0;
                    double downW2 = 0;
                    double downLen2 = 0;
                    double height3 = 0;
                    // Measures the vertical base, whose upper and lower rings must both equal the
                    // bottom face dimensions.
                    bool ret11 = AnalysisFaces(faces.ElementAt(indexs1), faces.ElementAt(indexs2), downFaces, ref upW2, ref upLen2, ref downW2, ref downLen2, ref height3);
                    if (!ret11)
                    {
                        //异常
                        return false;
                    }
                    if (!IsRectOverlap(width2, length2, width2, length2, upW2, upLen2, downW2, downLen2))
                    {
                        //异常
                        return false;
                    }

                    // Example: a total of 1.5 with a 0.5 base gives downHeight 0.5 and a sloped
                    // height2 of 1.0.
                    downHeight = height3;
                    //height2第一层高度 需要减去height3第二层的高度
                    height2 = height2 - height3;
                }

                // Row layout: lower length, lower width, upper length, upper width, base height (0
                // without a base), sloped height, bottom elevation.
                info.Add(new List<double>() { longLayer1, widthLayer1, upLength, upWidth, downHeight, height2, lastFaceHeight1 });
                type = 1;
            }
            //杯形-- 有底部和顶部两个矩形面，有四个侧面矩形侧面，四个侧面之间用有内侧和外侧，收口与正常处理时矩形的小尺寸的方向是反的
            else
            {
                //相邻水平面面积不同时标记为5
                int num = -1;

                //记录每层是否为正常层，从顶部描述下来
                List<bool> bsUp = new List<bool>();

                // Each pass pairs a horizontal face with the next horizontal face below it, and
                // the side faces between them form one tier.
                for (int i = 0; i < horFaceIndexs.Count; ++i)
                {
                    if (i + 1 < horFaceIndexs.Count)
                    {
                        int indexs1 = horFaceIndexs[i];
                        int indexs2 = horFaceIndexs[i + 1];
                        // Two horizontal faces adjacent in the sorted list have no side faces
                        // between them. Unequal areas there set num to 5, and the tier then starts
                        // from the second of the two.
                        if (indexs2 == indexs1 + 1)
                        {
                            double face1Area = faces.ElementAt(indexs1).Area;
                            double face2Area = faces.ElementAt(indexs2).Area;
                            if (MathUtil.CompareValue(face1Area, face2Area) != 0)
                            {
                                num = 5;
                            }
                            //以挨着的后一个水平面为起始面
                            indexs1 = indexs2;
                            // If that second face is the last horizontal face, no lower face
                            // remains and the pass ends.
                            if (i + 2 >= horFaceIndexs.Count)
                            {
                                continue;
                            }
                            indexs2 = horFaceIndexs[i + 2];
                            // i is advanced so the next pass does not revisit the face that was
                            // skipped.
                            ++i;
                        }
                        
                        CurveArray nextLoop1 = new CurveArray();
                        double area = 0;
                        // The outer loop of the upper face gives the tier's top rectangle.
                        EdgeArray edges = GeometryUtil.GetOutLoop(faces.ElementAt(indexs1), ref area);
                        if (null != edges)
                        {
                            foreach (Edge edge in edges)
                            {
                                Curve curve = edge.AsCurve();
                                if (null != curve)
                                {
                                    nextLoop1.Append(curve);
                                }
                            }
                        }

                        double topWidth = 0;
                        double topLength = 0;
                        if (!GeometryUtil.IsPlaneRect(nextLoop1, ref topWidth, ref topLength))
                        {
                            return false;
                        }

                        nextLoop1.Clear();
                        double curArea = 0;
                        // The loop GetInLoop returns for the lower face gives the tier's bottom
                        // rectangle.
                        EdgeArray edges2 = GeometryUtil.GetInLoop(faces.ElementAt(indexs2), ref curArea);
                        if (null != edges2)
                        {
                            foreach (Edge edge in edges2)
                            {
                                Curve curve = edge.AsCurve();
                                if (null != curve)
                                {
                                    nextLoop1.Append(curve);
                                }
                            }
                        }

                        double bottomWidth = 0;
                        double bottomLength = 0;
                        if (!GeometryUtil.IsPlaneRect(nextLoop1, ref bottomWidth, ref bottomLength))
                        {
                            return false;
                        }


                        //两个水平面之间的侧面集合
                        List<PlanarFace> faceStack = new List<PlanarFace>();
                        for (int j = indexs1 + 1; j < indexs2; ++j)
                        {
                            faceStack.Add(faces.ElementAt(j));
                        }
                        // Exactly four side faces must lie between the two horizontal faces.
                        if (faceStack.Count != 4)
                        {
                            return false;
                        }
                        //实体侧面的数据
                        double width = 0;
                        double length = 0;
                        double width1 = 0;
                        double heightReal = 0;
                        double height = 0;

                        // Argument mapping: width and length receive the upper ring, width1 the
                        // lower width, heightReal the lower length, and height the tier height.
                        retVal = AnalysisFaces(faces.ElementAt(indexs1), faces.ElementAt(indexs2), faceStack, ref width, ref length, ref width1, ref heightReal, ref height);
                        if (!retVal)
                        {
                            // When AnalysisFaces fails, the whole parse fails.
                            return false;
                        }
                        // Checks the measured rings against the two horizontal faces, accepting
                        // either width/length order.
                        if (!IsRectOverlap(topWidth, topLength, bottomWidth, bottomLength, width, length, width1, heightReal))
                        {
                            return false;
                        }

                        //收口为上收口判断
                        int directRet = FaceDirection(faceStack);
                        XYZ topCenter = GetFaceCenter(faces.ElementAt(indexs1));
                        XYZ bottomCenter = GetFaceCenter(faces.ElementAt(indexs2));
                        // Straight tier with all vertical walls. When the tier above was tapered
                        // and its row holds seven values, this tier's height and bottom elevation
                        // go into that row at positions 4 and 6 instead of a new row.
                        if (0 == directRet)
                        {
                            //上一层为收口时补充其数据
                            if (bsUp.Any() && !bsUp.ElementAt(bsUp.Count - 1))
                            {
                                //数据量足够
                                if ((info.Any() && info.ElementAt(info.Count - 1).Count == 7))
                                {
                                    //下级的高度 ，赋值
                                    info.ElementAt(info.Count - 1)[4] = height;

                                    //赋值下级底面中心Z坐标
                                    info.ElementAt(info.Count - 1)[6] = bottomCenter.Z;

                                    if (num == 5)
                                    {
                                        // With num 5 the lower width and then the lower length are
                                        // inserted at the front, giving a nine-value row that
                                        // starts with length, width.
                                        info.ElementAt(info.Count - 1).Insert(0, width1);
                                        info.ElementAt(info.Count - 1).Insert(0, heightReal);
                                    }
                                }
                                // The tier is flagged as straight either way; if the previous row
                                // does not hold seven values, nothing is written for this tier.
                                bsUp.Add(true);
                            }
                            else
                            {
                                // A straight tier with no tapered tier directly above gets a
                                // four-value row: top length, top width, tier height, bottom
                                // elevation.
                                info.Add(new List<double>() { topLength, topWidth, topCenter.Z - bottomCenter.Z, bottomCenter.Z });
                                bsUp.Add(true);
                            }
                        }
                        else if (1 == directRet)
                        {
                            // Tapered tier: the seven-value row holds the lower ring (length,
                            // width), the upper ring (length, width), a slope height of 0 that a
                            // following straight tier may overwrite, the tier height and the
                            // bottom elevation.
                            double upWidth = heightReal;
                            double upLength = width1;
                            double downWidth = length;
                            double downLength = width;
                            double downheight = topCenter.Z - bottomCenter.Z;
                            double heightOfSlope = 0;
                            double topFaceHeight = bottomCenter.Z;
                            info.Add(new List<double>() { upWidth, upLength, downWidth, downLength, heightOfSlope, downheight, topFaceHeight });
                            // false marks a tapered tier; a mixed tier (-1) adds neither a row nor
                            // a flag.
                            bsUp.Add(false);
                        }
                    }
                }

                // At least two recognised tiers are needed.
                if (2 > bsUp.Count) //两级以上才满足                        
                {
                    return false;
                }
                //针对不规则的图形，合并下
                if (!bsUp.First())
                {
                    // A tapered top tier is accepted only above exactly one straight tier: type 5
                    // when a ledge had unequal areas, otherwise type 1.
                    bsUp.RemoveAt(0);
                    //收口只有一层，其余为规则的矩形
                    if (1 == bsUp.Count && !bsUp.Contains(false))
                    {
                        if (5 == num)
                            type = 5;
                        else
                            type = 1;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (!bsUp.Contains(false))
                {
                    // An all-straight stack, e.g. flags true, true, true for three steps, is type
                    // 0; a tapered tier anywhere below the top fails.
                    type = 0;
                }
                else
                {
                    return false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 是否异常，若正常按照正常的标准构件进行处理，若不正常进行增量处理
        /// </summary>
        /// <param name="element"></param>
        /// <param name="info">尺寸信息</param>
        /// <param name="type">异常类型</param>
        /// <returns>是否异常  true -- 异常</returns>
        public static bool IsAbnormality(Element element, ref List<List<double>> info, ref int type)
        {
            // Returns true (abnormal) when the element has no solid or when ParseSolid cannot
            // recognise its shape.
            bool retVal = false;

            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);

            //没有实体不处理
            if (0 == solids.Count)
            {
                return true;
            }
            //***********************实体处理********************************//
            if (!ParseSolid(solids, ref info, ref type))
            {
                return true;
            }
            return retVal;
        }

        public static bool IsStripFDAbnormality(Element element, LineEdoProperty edoProperty, ref List<PlanarFace> listFace, ref List<double> listHeight)
        {
            try
            {
                // Outputs are reset first; when a later check fails they may be left partly
                // filled.
                listFace = new List<PlanarFace>();
                listHeight = new List<double>();
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshes = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);
                if (solids.Count == 0)
                {
                    return true;
                }

                List<List<Face>> faceses = new List<List<Face>>();
                // All solids are checked for non-planar faces before any measuring, so the later
                // Cast<PlanarFace> only sees planar faces.
                foreach (var solid in solids)
                {
                    List<Face> faces = new List<Face>();
                    faces.AddRange(solid.Faces.Cast<Face>());
                    if (faces.Any(face => null == face as PlanarFace))
                    {
                        return true;
                    }
                    faceses.Add(faces);
                }

                // Solids are processed from the lowest bottom face upwards.
                solids.Sort(CompareSolid);

                // The bottom face of the whole element is the reference that each solid's height
                // is measured from.
                PlanarFace lastMinFace = FaceUtils.GetMinBottomFace(FaceUtils.GetElementFaces(element)) as PlanarFace;
                foreach (var solid in solids)
                {
                    // The first solid processed may set edoProperty.ActualCurve below, and later
                    // solids then select their side faces by that curve.
                    var faces = GetStripFDSideFace(solid.Faces.Cast<PlanarFace>().ToList(), edoProperty.ActualCurve);
                    if (faces.Count != 2)
                    {
                        return true;
                    }

                    // The two side faces must have the same area within 1e-6 and parallel normals
                    // within the shared angular tolerance.
                    if (!MathUtil.IsAlmostEqual(faces[0].Area, faces[1].Area, 1e-6))
                    {
                        return true;
                    }

                    if (!GeometryUtil.IsParallel(faces[0].GetPlanceFaceNormal(), faces[1].GetPlanceFaceNormal(), 0.05235987755982988))
                    {
                        return true;
                    }

                    PlanarFace curMinFace = FaceUtils.GetMinBottomFace(solid.Faces.Cast<Face>()) as PlanarFace;
                    if (curMinFace == null || lastMinFace == null)
                    {
                        return true;
                    }

                    // Height of this solid's bottom above the element's reference bottom, taken
                    // from the faces' origin points.
                    listHeight.Add(curMinFace.Origin.Z - lastMinFace.Origin.Z);

                    // Only the first of the two side faces is stored.
                    listFace.Add(faces[0]);

                    XYZ center = GeometryUtil.GetBottomEdgeCenter(faces[0]);
                    XYZ center2 = GeometryUtil.GetBottomEdgeCenter(faces[1]);

                    // An axis line between the two faces' bottom-edge centres is set only when
                    // none exists yet. Line.CreateBound throws for points too close together, and
                    // the catch turns that into an abnormal result.
                    if (null != center && null != center2 && null == edoProperty.ActualCurve)
                    {
                        Line line = Line.CreateBound(center, center2);
                        edoProperty.ActualCurve = line;
                    }
                }
                return false;

            }
            catch (Exception)
            {
                // Any exception counts as abnormal.
                return true;
            }
        }

        static List<PlanarFace> GetStripFDSideFace(List<PlanarFace> faces, Curve actualCurve)
        {
            // Keeps only faces whose normal has a Z within 1e-6 of 0, that is vertical faces.
            faces = faces.Where(face => MathUtil.IsAlmostEqual(face.GetPlanceFaceNormal().Z, 0, 1e-6)).ToList();

            // Non-rectangular vertical faces are taken as the candidate pair first.
            var normalFaces = faces.Where(face => !GeometryUtil.IsRect(face)).ToList();

            if (normalFaces.Count == 0)
            {
                // If every vertical face is rectangular and no axis is known yet, all faces
                // sharing the smallest area are returned.
                if (null == actualCurve)
                {
                    double minArea = Double.MaxValue;
                    Face minFace = null;
                    foreach (var face in faces)
                    {
                        if (face.Area < minArea)
                        {
                            minArea = face.Area;
                            minFace = face;
                        }
                    }
                    normalFaces = faces.Where(face => minFace != null && MathUtil.IsAlmostEqual(face.Area, minFace.Area, 1e-6)).ToList();
                }
                else
                {
                    Curve curve = actualCurve;
                    // With a known axis, the faces whose normal is parallel to the axis direction,
                    // meaning faces lying across the axis, are returned.
                    var lineDir = curve.GetEndPoint(0) - curve.GetEndPoint(1);
                    foreach (var face in faces)
                    {
                        if (GeometryUtil.IsParallel(face.GetPlanceFaceNormal(), lineDir, 0.05235987755982988))
                        {
                            normalFaces.Add(face);
                        }
                    }
                }
            }
            return normalFaces;
        }

        public static int CompareSolid(Solid x, Solid y)
        {
            try
            {
                // Solids compare by the Z of their lowest bottom face, with lower solids first.
                double height1 = (FaceUtils.GetMinBottomFace(x.Faces.Cast<Face>()) as PlanarFace).Origin.Z;
                double height2 = (FaceUtils.GetMinBottomFace(y.Faces.Cast<Face>()) as PlanarFace).Origin.Z;
                // At equal height the larger volume comes first, since y is passed first.
                if (MathUtil.CompareValue(height2, height1) == 0)
                {
                    return MathUtil.CompareValue(y.Volume, x.Volume);
                }
                return MathUtil.CompareValue(height1, height2);
            }
            catch (Exception)
            {
                // Any exception, such as a bottom face that is not planar and so casts to null,
                // makes the two solids compare equal.
                return 0;
            }
        }

        /// <summary>
        /// 判断承台是异常
        /// </summary>
        /// <param name="element"></param>
        /// <param name="sumpParam">承台信息</param>
        /// <returns></returns>
        public static bool IsSumpAbnormality(Element element, ref SumpParam sumpParam)
        {
            try
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshes = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);

                // Exactly one solid is required.
                if (solids.Count != 1)
                {
                    return true;
                }

                var faces = solids[0].Faces.Cast<Face>().ToList().Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
                // Only horizontal planar faces are kept, and there must be exactly three: top,
                // middle ledge and bottom.
                faces = faces.Where(face => GeometryUtil.IsParallel(face.GetPlanceFaceNormal(), XYZ.BasisZ, 0.05235987755982988)).ToList();

                if (faces.Count != 3)
                {
                    return true;
                }


                PlanarFace topFace = FaceUtils.GetMaxTopFace(faces) as PlanarFace;
                PlanarFace bottomFace = FaceUtils.GetMinBottomFace(faces) as PlanarFace;

                PlanarFace midFace = null;
                // midFace is whichever horizontal face is neither the top nor the bottom.
                foreach (PlanarFace face in faces.Where(face => !face.Equals(topFace) && !face.Equals(bottomFace)))
                {
                    midFace = face;
                }

                if (topFace == null || bottomFace == null || midFace == null)
                {
                    return true;
                }

                //先判断底面和中间的面必需是矩形
                if (!GeometryUtil.IsRect(bottomFace) || !GeometryUtil.IsRect(midFace))
                {
                    return true;
                }

                //上表面轮廓线必需有两个
                IList<CurveLoop> topLoops = topFace.GetEdgesAsCurveLoops();
                // The top face must have two loops, the outer edge and the pit opening.
                if (topLoops.Count != 2)
                {
                    return true;
                }

                //获得外轮廓和内轮廓
                CurveArray topOutCurves = new CurveArray();
                CurveArray topInCurves = new CurveArray();
                GetTopLoops(topLoops, ref topOutCurves, ref topInCurves);
                //内轮廓和外轮廓线必需是矩形
                if (!GeometryUtil.IsRect(topOutCurves) || !GeometryUtil.IsRect(topInCurves))
                {
                    return true;
                }

                CurveArray bottomCurves = new CurveArray();
                CurveArray midCurves = new CurveArray();
                // A true result from GetFaceCurves is treated as abnormal, as in GetSortedFaces.
                if (GeometryUtil.GetFaceCurves(bottomFace, ref bottomCurves))
                {
                    return true;
                }
                if (GeometryUtil.GetFaceCurves(midFace, ref midCurves))
                {
                    return true;
                }

                //计算外挑距离
                List<double> listOutside = new List<double>();
                // listOutside holds, for each opening edge, its plan distance to the parallel
                // bottom-face edge running in the same direction.
                if (CalcOutside(topInCurves, bottomCurves, ref listOutside, true))
                {
                    return true;
                }

                //第一级下面向上的高度
                double bottomHeight = midCurves[0].GetEndPoint(0).Z - bottomCurves[0].GetEndPoint(0).Z;

                //第一级高度顶面高度
                double topFacesHeight = midCurves[0].GetEndPoint(0).Z;


                //计算底层四边与外边缘的距离
                List<double> listBottomWide = new List<double>();
                // listBottomWide holds the plan distance from each opening edge to the parallel
                // outer top edge running the opposite way.
                if (CalcOutside(topInCurves, topOutCurves, ref listBottomWide, false))
                {
                    return true;
                }

                // For a family instance the section is mapped back by the inverse of its total
                // transform, giving curves in the family's own coordinates; other elements keep
                // world coordinates.
                Transform invertTransform = Transform.Identity;
                if (element is FamilyInstance)
                {
                    invertTransform = (element as FamilyInstance).GetTotalTransform().Inverse;
                }

                CurveArray sumpSection = new CurveArray();
                foreach (Curve curve in topInCurves)
                {
                    sumpSection.Append(curve.CreateTransformed(invertTransform));
                }

                // Slab thickness and top elevation come from the start points of the first curves
                // of the middle and bottom faces, which works because both faces are horizontal.
                sumpParam = new SumpParam()
                {
                    BottomSlabThick = bottomHeight,
                    BottomWide = listBottomWide,
                    Outside = listOutside,
                    SlabTopElev = topFacesHeight,
                    SumpSection = sumpSection,
                    InsertPt = GetSumpInsertPt(midFace),
                };

                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// 按周长区分顶面的外轮廓和内轮廓
        /// </summary>
        /// <param name="topLoops"></param>
        /// <param name="topOutCurves"></param>
        /// <param name="topInCurves"></param>
        public static void GetTopLoops(IList<CurveLoop> topLoops, ref CurveArray topOutCurves, ref CurveArray topInCurves)
        {
            // The loop with the larger perimeter is the outer edge and the other is the opening.
            // With equal perimeters neither strict test passes, so both loops go to topInCurves
            // and topOutCurves stays empty.
            double lengthFirst = topLoops[0].Sum(curve => curve.Length);
            double lengthSecond = topLoops[1].Sum(curve => curve.Length);

            foreach (Curve curve in topLoops[0])
            {
                //比较边的长度
                if (lengthFirst > lengthSecond)
                {
                    topOutCurves.Append(curve);//承台外边缘
                }
                else
                {
                    topInCurves.Append(curve);//承台预留洞边缘
                }
            }

            foreach (Curve curve in topLoops[1])
            {
                //比较边的长度，外的在后面
                if (lengthFirst < lengthSecond)
                {
                    topOutCurves.Append(curve);//承台外边缘
                }
                else
                {
                    topInCurves.Append(curve);//承台预留洞边缘
                }
            }
        }

        /// <summary>
        /// 计算外挑
        /// </summary>
        /// <param name="topInCurves"></param>
        /// <param name="outCurves"></param>
        /// <param name="listOutsides"></param>
        /// <param name="bBottom"></param>
        /// <returns></returns>
        public static bool CalcOutside(CurveArray topInCurves, CurveArray outCurves, ref List<double> listOutsides, bool bBottom = false)
        {
            // For each opening edge, every parallel candidate is filtered by direction: bBottom
            // true keeps same-direction edges, and false keeps opposite-direction ones.
            foreach (Curve topInCurve in topInCurves)
            {
                // If no candidate passes, 0 is recorded; if several pass, the last one's distance
                // wins.
                double distance = 0;
                foreach (Curve outCurve in outCurves)
                {
                    if (GeometryUtil.IsParallel(topInCurve, outCurve))
                    {
                        if (bBottom)
                        {
                            if (!GeometryUtil.IsDirectionSame(topInCurve, outCurve))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (GeometryUtil.IsDirectionSame(topInCurve, outCurve))
                            {
                                continue;
                            }
                        }

                        // The candidate is cloned and made unbounded so the projection lands on
                        // its full line even past its ends, leaving the original curve unchanged.
                        var outCurveClone = outCurve.Clone();
                        outCurveClone.MakeUnbound();
                        var result = outCurveClone.Project(topInCurve.GetEndPoint(0));
                        if (result == null)
                        {
                            return true;
                        }
                        // Only X and Y are used, so the distance is horizontal whatever the two
                        // faces' elevations.
                        distance = new XYZ(result.XYZPoint.X, result.XYZPoint.Y, 0).DistanceTo(new XYZ(topInCurve.GetEndPoint(0).X, topInCurve.GetEndPoint(0).Y, 0));
                    }
                }
                // Revit lengths are in feet, and multiplying by 304.8 gives millimetres, rounded
                // to a whole number. Example: 1.5 ft gives 457.2, stored as 457.
                listOutsides.Add(Convert.ToInt32(distance * 304.8));
            }

            // Exactly four distances, one per opening edge, are required, and a true return
            // signals failure.
            if (listOutsides.Count != 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断是否是底边宽度是梯形的承台
        /// </summary>
        /// <param name="listOutsides"></param>
        /// <param name="listBottomWides"></param>
        /// <returns></returns>
        public static bool IsEdgeSump(List<double> listOutsides, List<double> listBottomWides)
        {
            // Returns true when any value in either list differs from that list's first value by
            // more than 1e-6. Empty lists never index [0], so they count as uniform.
            foreach (var value in listOutsides)
            {
                if (!MathUtil.IsAlmostEqual(value, listOutsides[0], 1e-6))
                {
                    return true;
                }
            }
            foreach (var value in listBottomWides)
            {
                if (!MathUtil.IsAlmostEqual(value, listBottomWides[0], 1e-6))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取放置族的点位置
        /// </summary>
        /// <param name="pitFace"></param>
        /// <returns></returns>
        public static XYZ GetSumpInsertPt(PlanarFace pitFace)
        {
            // The point is the plain average of the triangulation vertices, not an area-weighted
            // centroid. For a rectangle whose mesh holds just its four corners, e.g. (0,0), (4,0),
            // (4,2), (0,2), this gives (2,1).
            IList<XYZ> pts = pitFace.Triangulate().Vertices;
            XYZ midPt = new XYZ();
            foreach (XYZ pt in pts)
            {
                midPt += pt;
            }
            midPt = midPt / pts.Count;
            return midPt;
        }
    }
}
