/*
 * Geometry helpers for Revit planar faces and curve loops: point-in-box tests, ray-casting
 * point-in-polygon tests, projecting a point onto a plane, dropping collinear vertices, merging
 * adjoining curves, polygon area, and reading a face's edge loops into point lists. Each
 * IsPtInLoop overload first rejects points outside the loop's bounding box through IsPtCutBox. It
 * then projects onto the coordinate plane most nearly parallel to the loop and counts how many
 * edges a ray crosses. GetFaceLoops reads each edge loop through SearchLoopByOrder and wraps it in
 * LoopWithArea. It then sorts and splits the loops by the sign of their area and writes points,
 * through AddPointToLoops and then CombinSameDirPoint, into lists the caller must have allocated
 * beforehand. CombainLoop walks a curve sequence and joins neighbours through CombainCurve, which
 * first asks CanCombain; nothing here keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Array = System.Array;

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// 判断点是否在box内部
        /// </summary>
        /// <param name="pt">Revit点</param>
        /// <param name="box">BoundingBoxXYZ</param>
        /// <returns></returns>
        public static bool IsPtCutBox(XYZ pt, BoundingBoxXYZ box)
        {
            // Inclusive test on all three axes: the point passes when box.Min ≤ coordinate ≤
            // box.Max for X, Y and Z, using MathUtil's comparisons. For example, with Min (0,0,0)
            // and Max (1,1,1), the point (1, 0.5, 0) lies on two faces and counts as inside.
            return MathUtil.IsLessAndEqual(box.Min.X, pt.X) && MathUtil.IsGraterAndEqual(box.Max.X, pt.X)
                                                            && MathUtil.IsLessAndEqual(box.Min.Y, pt.Y) &&
                                                            MathUtil.IsGraterAndEqual(box.Max.Y, pt.Y)
                                                            && MathUtil.IsLessAndEqual(box.Min.Z, pt.Z) &&
                                                            MathUtil.IsGraterAndEqual(box.Max.Z, pt.Z);
        }

        
        
        /// <summary>
        /// 判断点是否在box内部
        /// </summary>
        /// <param name="pt">Revit点</param>
        /// <param name="box">BoundingBoxXYZ</param>
        /// <returns></returns>
        public static bool IsPtCutBox(Pt3D pt, BoundingBoxXYZ box)
        {
            // Same inclusive per-axis test as the XYZ overload, but it reads the coordinates from
            // a Pt3D; the Pt3D IsPtInLoop overload uses it with a box built from its own loop.
            return MathUtil.IsLessAndEqual(box.Min.X, pt.X) && MathUtil.IsGraterAndEqual(box.Max.X, pt.X) && MathUtil.IsLessAndEqual(box.Min.Y, pt.Y) &&
                MathUtil.IsGraterAndEqual(box.Max.Y, pt.Y) && MathUtil.IsLessAndEqual(box.Min.Z, pt.Z) && MathUtil.IsGraterAndEqual(box.Max.Z, pt.Z);
        }

        /// <summary>
        /// pt是否在这个面上
        /// </summary>
        /// <param name="face"></param>
        /// <param name="pt">Revit点</param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static bool IsPtInLoop(PlanarFace face, XYZ pt, List<XYZ> loop)
        {
            // The loop's box is used twice: it rejects distant points cheaply, and its Max values
            // place the ray end beyond every vertex in the branches below.
            BoundingBoxXYZ box = GetLoopBox3D(loop);
            // A point outside the loop's box cannot be inside the loop, so the edge walk is
            // skipped.
            if (!IsPtCutBox(pt, box))
            {
                return false;
            }            

            // Only the face's normal is taken from face; the polygon itself comes from loop, so
            // the two must describe the same plane.
            XYZ pFNormal = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();

            // Projection drops the axis along which the normal is largest, so the projected
            // polygon keeps the most area. Ties go to X, then Y. For example, normal (0.6, 0.8, 0)
            // fails this test (0.6 < 0.8) and takes the Y branch, which works in the XZ plane;
            // normal (0,0,1) takes the last branch, which works in XY.
            if (Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Y) && Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Z))
            {     
                double coeff = Math.Abs(pFNormal.X);
                // Count holds the number of edges the ray crosses; by the even-odd rule, an odd
                // total means pt is inside.
                int Count = 0;
                //射线重复：重复点做一个小位移
                Pt3D ptRayEnd = new Pt3D(0, box.Max.Y + 50, pt.Z);
                //遍历所有的线段
                //判定该线段和射线是否相交
                for (int nIndex = 0; nIndex < loop.Count; nIndex++)
                {
                    // The modulo closes the polygon by pairing the last vertex with the first, so
                    // the loop must not repeat its first point at the end.
                    XYZ ptBegin = loop[nIndex];
                    XYZ ptEnd = loop[(nIndex + 1) % loop.Count];

                    //判断线段与射线的位置关系。
                    int compBeginZ = MathUtil.CompareValue(ptBegin.Z, ptRayEnd.Z);
                    // ptRayEnd.Z equals pt.Z, so both comparisons measure each endpoint against
                    // the height of a ray that leaves pt toward +Y in the YZ plane and ends 50
                    // units past the box.
                    int compEndZ = MathUtil.CompareValue(ptEnd.Z, ptRayEnd.Z);
                    // Boundary cases come first: a vertex or a flat edge lying exactly on the
                    // ray's line can put pt on the outline.
                    if (compBeginZ == 0)
                    {
                        int compBeginY = MathUtil.CompareValue(ptBegin.Y, pt.Y);
                        // The begin vertex matches pt in both Y and Z, so pt sits on a vertex and
                        // counts as inside.
                        if (compBeginY == 0)
                        {
                            return true;
                        }
                        else if (compEndZ == 0)
                        {
                            int compEndY = MathUtil.CompareValue(ptEnd.Y, pt.Y);
                            // With both endpoints at ray height, the edge lies along the ray's
                            // line. pt is on the edge when it matches the end vertex, or when the
                            // two Y comparisons have opposite signs. For example, begin.Y 0, end.Y
                            // 4 and pt.Y 2 give a negative product and return true.
                            if (compEndY == 0 || compBeginY * compEndY < 0)
                            {
                                return true;
                            }
                        }
                    }
                    else if (compEndZ == 0)
                    {
                        // Only the end vertex is at ray height; a match in Y means pt coincides
                        // with it.
                        if (MathUtil.CompareValue(ptEnd.Y, pt.Y) == 0)
                        {
                            return true;
                        }
                    }


                    //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                    if ((compBeginZ ^ compEndZ) < 0)
                    {
                        //射线向量
                        Pt2D vecRay = new Pt2D(ptEnd.Y - ptBegin.Y, ptEnd.Z - ptBegin.Z);
                        // This block runs only when exactly one of the two comparisons is
                        // negative, because the XOR of two ints is negative only when their sign
                        // bits differ. That covers edges with one end below the ray height and the
                        // other at or above it, so a vertex touching the ray is counted through
                        // just one of its two edges. Normalizing the edge direction makes the
                        // cross product below scale with pt's offset from the edge line instead of
                        // with edge length.
                        vecRay.NormalSelf();

                        //指向当前点向量
                        Pt2D vecBegin = new Pt2D(pt.Y - ptBegin.Y, pt.Z - ptBegin.Z);

                        //叉积
                        double ret = CrossProduct2D(vecRay, vecBegin);

                        // A near-zero cross product puts pt on the line through this straddling
                        // edge; the method returns false immediately, without looking at the
                        // remaining edges.
                        if (MathUtil.IsAlmostZero(ret))
                        {
                            //点在线段上：
                            return false;
                        }

                        // When pt.Y is no greater than either endpoint's Y, the whole edge lies on
                        // the ray's side of pt, so the crossing is on the ray and is counted
                        // without a side test. For example, pt.Y 1 against an edge running from Y
                        // 3 to Y 5.
                        if (pt.Y <= ptBegin.Y && pt.Y <= ptEnd.Y)
                        {
                            Count++;
                        }
                        else
                        {
                            //指向线段终点向量
                            Pt2D vecEnd = new Pt2D(ptRayEnd.Y - ptBegin.Y, ptRayEnd.Z - ptBegin.Z);

                            // Otherwise the edge is crossed only if pt and the ray end lie on
                            // opposite sides of the edge's line, which shows up as ret and retEnd
                            // having opposite signs; a zero retEnd is not counted.
                            double retEnd = CrossProduct2D(vecRay, vecEnd);
                            if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                            {
                                Count++;
                            }
                        }
                    }


                }

                // Odd parity: the ray left the polygon one more time than it entered it.
                if (Count % 2 == 1)
                {
                    //奇数 返回真
                    return true;
                }

                return false;
            }
            else if (Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.X) && Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.Z))
            {     
                double coeff = Math.Abs(pFNormal.Y);
                // Y-dominant normal: the loop is tested in the XZ plane, with a ray from pt toward
                // +X at height pt.Z that ends 50 units past box.Max.X; the steps mirror the
                // X-dominant branch with Y replaced by X.
                int Count = 0;
                //射线重复：重复点做一个小位移
                Pt3D ptRayEnd = new Pt3D(box.Max.X + 50, 0, pt.Z);
                //遍历所有的线段
                //判定该线段和射线是否相交
                for (int nIndex = 0; nIndex < loop.Count; nIndex++)
                {
                    // Consecutive vertices form edges, and the modulo closes the loop back to
                    // vertex 0.
                    XYZ ptBegin = loop[nIndex];
                    XYZ ptEnd = loop[(nIndex + 1) % loop.Count];

                    //判断线段与射线的位置关系。
                    int compBeginZ = MathUtil.CompareValue(ptBegin.Z, ptRayEnd.Z);
                    // Endpoint heights are compared against pt.Z, the ray's height in this plane.
                    int compEndZ = MathUtil.CompareValue(ptEnd.Z, ptRayEnd.Z);
                    if (compBeginZ == 0)
                    {
                        // Despite its name, compBeginY compares X coordinates here, because X runs
                        // along the ray in this branch.
                        int compBeginY = MathUtil.CompareValue(ptBegin.X, pt.X);
                        if (compBeginY == 0)
                        {
                            return true;
                        }
                        else if (compEndZ == 0)
                        {
                            int compEndY = MathUtil.CompareValue(ptEnd.X, pt.X);
                            // A flat edge at ray height contains pt when the end vertex matches or
                            // when pt.X lies strictly between the endpoint X values.
                            if (compEndY == 0 || compBeginY * compEndY < 0)
                            {
                                return true;
                            }
                        }
                    }
                    else if (compEndZ == 0)
                    {
                        // The end vertex alone is at ray height; a match in X means pt is on that
                        // vertex.
                        if (MathUtil.CompareValue(ptEnd.X, pt.X) == 0)
                        {
                            return true;
                        }
                    }


                    //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                    if ((compBeginZ ^ compEndZ) < 0)
                    {
                        //射线向量
                        Pt2D vecRay = new Pt2D(ptEnd.X - ptBegin.X, ptEnd.Z - ptBegin.Z);
                        // Same half-open straddle rule as the first branch: exactly one endpoint
                        // has a negative height comparison. The direction is normalized before the
                        // cross product.
                        vecRay.NormalSelf();

                        //指向当前点向量
                        Pt2D vecBegin = new Pt2D(pt.X - ptBegin.X, pt.Z - ptBegin.Z);

                        //叉积
                        double ret = CrossProduct2D(vecRay, vecBegin);

                        // pt lies on the straddling edge's line, and the method returns false at
                        // once.
                        if (MathUtil.IsAlmostZero(ret))
                        {
                            //点在线段上：
                            return false;
                        }

                        // Both endpoints at or beyond pt along +X: the crossing lies on the ray.
                        if (pt.X <= ptBegin.X && pt.X <= ptEnd.X)
                        {
                            Count++;
                        }
                        else
                        {
                            //指向线段终点向量
                            Pt2D vecEnd = new Pt2D(ptRayEnd.X - ptBegin.X, ptRayEnd.Z - ptBegin.Z);

                            // Side test against the ray end, which sits past the box, so opposite
                            // signs mean the segment from pt to the ray end cuts the edge.
                            double retEnd = CrossProduct2D(vecRay, vecEnd);
                            if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                            {
                                Count++;
                            }
                        }
                    }


                }

                // An odd crossing count means inside.
                if (Count % 2 == 1)
                {//奇数 返回真
                    return true;
                }

                return false;
            }
            else
            {
                double coeff = Math.Abs(pFNormal.Z);
                // Z-dominant normal: the loop is tested in the XY plane, with a ray toward +X at
                // height pt.Y; this is the case for floors and other horizontal faces.
                int Count = 0;
                //射线重复：重复点做一个小位移
                Pt3D ptRayEnd = new Pt3D(box.Max.X + 50, pt.Y, 0);
                //遍历所有的线段
                //判定该线段和射线是否相交
                for (int nIndex = 0; nIndex < loop.Count; nIndex++)
                {
                    // Edges run from each vertex to the next, and the last edge wraps to vertex 0.
                    XYZ ptBegin = loop[nIndex];
                    XYZ ptEnd = loop[(nIndex + 1) % loop.Count];

                    //判断线段与射线的位置关系。
                    int compBeginY = MathUtil.CompareValue(ptBegin.Y, ptRayEnd.Y);
                    // ptRayEnd.Y equals pt.Y, so each endpoint is compared against pt's own Y.
                    int compEndY = MathUtil.CompareValue(ptEnd.Y, ptRayEnd.Y);
                    if (compBeginY == 0)
                    {
                        // A begin vertex matching pt in both X and Y means pt sits on the outline.
                        int compBeginX = MathUtil.CompareValue(ptBegin.X, pt.X);
                        if (compBeginX == 0)
                        {
                            return true;
                        }
                        else if (compEndY == 0)
                        {
                            int compEndX = MathUtil.CompareValue(ptEnd.X, pt.X);
                            // A horizontal edge on the ray's line contains pt when the end matches
                            // or when the two X comparisons have opposite signs, e.g. X 0 and 4
                            // around pt.X 2.
                            if (compEndX == 0 || compBeginX * compEndX < 0)
                            {
                                return true;
                            }
                        }
                    }
                    else if (compEndY == 0)
                    {
                        // Only the end vertex lies on the ray's line; matching X puts pt on it.
                        if (MathUtil.CompareValue(ptEnd.X, pt.X) == 0)
                        {
                            return true;
                        }
                    }


                    //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                    if ((compBeginY ^ compEndY) < 0)
                    {
                        //射线向量
                        Pt2D vecRay = new Pt2D(ptEnd.X - ptBegin.X, ptEnd.Y - ptBegin.Y);
                        // Straddling edge: one endpoint strictly below pt.Y, the other at or above
                        // it. The unit direction keeps the cross product proportional to pt's
                        // distance from the edge line.
                        vecRay.NormalSelf();

                        //指向当前点向量
                        Pt2D vecBegin = new Pt2D(pt.X - ptBegin.X, pt.Y - ptBegin.Y);

                        //叉积
                        double ret = CrossProduct2D(vecRay, vecBegin);

                        // pt collinear with this straddling edge ends the test with false.
                        if (MathUtil.IsAlmostZero(ret))
                        {
                            //点在线段上：
                            return false;
                        }

                        // The edge lies wholly at X ≥ pt.X, so the ray toward +X must meet it.
                        if (pt.X <= ptBegin.X && pt.X <= ptEnd.X)
                        {
                            Count++;
                        }
                        else
                        {
                            //指向线段终点向量
                            Pt2D vecEnd = new Pt2D(ptRayEnd.X - ptBegin.X, ptRayEnd.Y - ptBegin.Y);

                            // The ray end's X is box.Max.X + 50, beyond every vertex, so a sign
                            // change between ret and retEnd places the crossing on the ray.
                            double retEnd = CrossProduct2D(vecRay, vecEnd);
                            if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                            {
                                Count++;
                            }
                        }
                    }
                }

                // Even-odd rule: an odd count is inside, an even count is outside.
                if (Count % 2 == 1)
                {
                    //奇数 返回真
                    return true;
                }

                return false;
            }
        }

        //pFNormal是单位矢量
        //pt是要求的点
        //判断点 是否在多边形内（Revit版）
        public static bool IsPtInLoop(Pt3D pFNormal, Pt3D pt, List<Pt3D> loop)
        {
            // Same algorithm as the PlanarFace overload, but the normal is passed in directly and
            // the points are Pt3D.
            BoundingBoxXYZ box = GetLoopBox3D(loop);
            // Quick rejection against the loop's inclusive bounding box.
            if (!IsPtCutBox(pt, box))
            {
                return false;
            }


            // Only magnitudes of the normal components are compared, so any nonzero multiple of
            // the normal picks the same branch. An all-zero normal passes this first test and is
            // treated as X-dominant.
            if (Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Y) && Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Z))
            {
                double coeff = Math.Abs(pFNormal.X);
                // Crossing counter for the YZ-plane test, with the ray toward +Y at height pt.Z.
                int Count = 0;
                //射线重复：重复点做一个小位移
                Pt3D ptRayEnd = new Pt3D(0, box.Max.Y + 50, pt.Z);
                //遍历所有的线段
                //判定该线段和射线是否相交
                for (int nIndex = 0; nIndex < loop.Count; nIndex++)
                {
                    Pt3D ptBegin = loop[nIndex];
                    // The wrap-around index makes the last vertex connect back to the first.
                    Pt3D ptEnd = loop[(nIndex + 1) % loop.Count];

                    //判断线段与射线的位置关系。
                    int compBeginZ = MathUtil.CompareValue(ptBegin.Z, ptRayEnd.Z);
                    // Heights are measured against pt.Z, since ptRayEnd shares pt's Z.
                    int compEndZ = MathUtil.CompareValue(ptEnd.Z, ptRayEnd.Z);
                    if (compBeginZ == 0)
                    {
                        // Boundary checks in Y along the ray's line; a vertex match returns true.
                        int compBeginY = MathUtil.CompareValue(ptBegin.Y, pt.Y);
                        if (compBeginY == 0)
                        {
                            return true;
                        }
                        else if (compEndZ == 0)
                        {
                            int compEndY = MathUtil.CompareValue(ptEnd.Y, pt.Y);
                            // The edge lies on the ray's line; pt is on it if it matches the end
                            // or lies strictly between the endpoints in Y.
                            if (compEndY == 0 || compBeginY * compEndY < 0)
                            {
                                return true;
                            }
                        }
                    }
                    else if (compEndZ == 0)
                    {
                        // pt coincides with the end vertex on the ray's line.
                        if (MathUtil.CompareValue(ptEnd.Y, pt.Y) == 0)
                        {
                            return true;
                        }
                    }


                    //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                    if ((compBeginZ ^ compEndZ) < 0)
                    {
                        //射线向量
                        Pt2D vecRay = new Pt2D(ptEnd.Y - ptBegin.Y, ptEnd.Z - ptBegin.Z);
                        // Entered only when exactly one endpoint is below pt.Z, which counts each
                        // vertex touching the ray for a single edge.
                        vecRay.NormalSelf();

                        //指向当前点向量
                        Pt2D vecBegin = new Pt2D(pt.Y - ptBegin.Y, pt.Z - ptBegin.Z);

                        //叉积
                        double ret = CrossProduct2D(vecRay, vecBegin);

                        // pt lies on the straddling edge's line; the result is false.
                        if (MathUtil.IsAlmostZero(ret))
                        {
                            //点在线段上：
                            return false;
                        }

                        // The edge is entirely at Y ≥ pt.Y, so the crossing is on the +Y ray.
                        if (pt.Y <= ptBegin.Y && pt.Y <= ptEnd.Y)
                        {
                            Count++;
                        }
                        else
                        {
                            //指向线段终点向量
                            Pt2D vecEnd = new Pt2D(ptRayEnd.Y - ptBegin.Y, ptRayEnd.Z - ptBegin.Z);

                            // Opposite signs of the two cross products mean pt and the far ray end
                            // straddle the edge's line.
                            double retEnd = CrossProduct2D(vecRay, vecEnd);
                            if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                            {
                                Count++;
                            }
                        }
                    }
                }

                // An odd count means pt is inside the projected polygon.
                if (Count % 2 == 1)
                {
                    //奇数 返回真
                    return true;
                }

                return false;
            }
            else if (Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.X) && Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.Z))
            {
                double coeff = Math.Abs(pFNormal.Y);
                // XZ-plane test for a Y-dominant normal, with the ray toward +X at height pt.Z.
                int Count = 0;
                //射线重复：重复点做一个小位移
                Pt3D ptRayEnd = new Pt3D(box.Max.X + 50, 0, pt.Z);
                //遍历所有的线段
                //判定该线段和射线是否相交
                for (int nIndex = 0; nIndex < loop.Count; nIndex++)
                {
                    Pt3D ptBegin = loop[nIndex];
                    // Closing edge from the last vertex back to the first.
                    Pt3D ptEnd = loop[(nIndex + 1) % loop.Count];

                    //判断线段与射线的位置关系。
                    int compBeginZ = MathUtil.CompareValue(ptBegin.Z, ptRayEnd.Z);
                    int compEndZ = MathUtil.CompareValue(ptEnd.Z, ptRayEnd.Z);
                    if (compBeginZ == 0)
                    {
                        // compBeginY here holds a comparison of X coordinates, which run along the
                        // ray.
                        int compBeginY = MathUtil.CompareValue(ptBegin.X, pt.X);
                        if (compBeginY == 0)
                        {
                            return true;
                        }
                        else if (compEndZ == 0)
                        {
                            int compEndY = MathUtil.CompareValue(ptEnd.X, pt.X);
                            // A flat edge at ray height covers pt when the end matches or when
                            // pt.X lies strictly between its ends.
                            if (compEndY == 0 || compBeginY * compEndY < 0)
                            {
                                return true;
                            }
                        }
                    }
                    else if (compEndZ == 0)
                    {
                        // The end vertex on the ray's line matching pt.X puts pt on the outline.
                        if (MathUtil.CompareValue(ptEnd.X, pt.X) == 0)
                        {
                            return true;
                        }
                    }


                    //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                    if ((compBeginZ ^ compEndZ) < 0)
                    {
                        //射线向量
                        Pt2D vecRay = new Pt2D(ptEnd.X - ptBegin.X, ptEnd.Z - ptBegin.Z);
                        
                        // Unit direction so the cross product below behaves as a distance from the
                        // edge line.
                        vecRay.NormalSelf();

                        //指向当前点向量
                        Pt2D vecBegin = new Pt2D(pt.X - ptBegin.X, pt.Z - ptBegin.Z);

                        //叉积
                        double ret = CrossProduct2D(vecRay, vecBegin);

                        // A collinear pt makes the method return false.
                        if (MathUtil.IsAlmostZero(ret))
                        {
                            //点在线段上：
                            return false;
                        }

                        // Both endpoints at X ≥ pt.X: the crossing is counted directly.
                        if (pt.X <= ptBegin.X && pt.X <= ptEnd.X)
                        {
                            Count++;
                        }
                        else
                        {
                            //指向线段终点向量
                            Pt2D vecEnd = new Pt2D(ptRayEnd.X - ptBegin.X, ptRayEnd.Z - ptBegin.Z);

                            // Side-of-line comparison between pt and the ray end.
                            double retEnd = CrossProduct2D(vecRay, vecEnd);
                            if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                            {
                                Count++;
                            }
                        }
                    }
                }

                // Odd parity gives inside.
                if (Count % 2 == 1)
                {
                    //奇数 返回真
                    return true;
                }

                return false;
            }
            else
            {
                double coeff = Math.Abs(pFNormal.Z);
                // XY-plane test for a Z-dominant normal, with the ray toward +X at height pt.Y,
                // ending past box.Max.X.
                int Count = 0;
                //射线重复：重复点做一个小位移
                
                Pt3D ptRayEnd = new Pt3D(box.Max.X + 50, pt.Y, 0);
                //遍历所有的线段
                //判定该线段和射线是否相交
                for (int nIndex = 0; nIndex < loop.Count; nIndex++)
                {
                    Pt3D ptBegin = loop[nIndex];
                    // Edge from vertex nIndex to the next one, wrapping at the end.
                    Pt3D ptEnd = loop[(nIndex + 1) % loop.Count];

                    //判断线段与射线的位置关系。
                    int compBeginY = MathUtil.CompareValue(ptBegin.Y, ptRayEnd.Y);
                    // Endpoint Y values are compared against pt.Y, the ray's height.
                    int compEndY = MathUtil.CompareValue(ptEnd.Y, ptRayEnd.Y);
                    if (compBeginY == 0)
                    {
                        int compBeginX = MathUtil.CompareValue(ptBegin.X, pt.X);
                        // pt equal to the begin vertex in X and Y lies on the outline.
                        if (compBeginX == 0)
                        {
                            return true;
                        }
                        else if (compEndY == 0)
                        {
                            int compEndX = MathUtil.CompareValue(ptEnd.X, pt.X);
                            // A horizontal edge on the ray's line contains pt if the end matches
                            // or if the two X comparisons differ in sign.
                            if (compEndX == 0 || compBeginX * compEndX < 0)
                            {
                                return true;
                            }
                        }
                    }
                    else if (compEndY == 0)
                    {
                        // pt equals the end vertex lying on the ray's line.
                        if (MathUtil.CompareValue(ptEnd.X, pt.X) == 0)
                        {
                            return true;
                        }
                    }


                    //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                    if ((compBeginY ^ compEndY) < 0)
                    {
                        //射线向量
                        Pt2D vecRay = new Pt2D(ptEnd.X - ptBegin.X, ptEnd.Y - ptBegin.Y); 
                        // Half-open straddle: exactly one comparison is negative. The direction is
                        // normalized before the cross product.
                        vecRay.NormalSelf();

                        //指向当前点向量
                        Pt2D vecBegin = new Pt2D(pt.X - ptBegin.X, pt.Y - ptBegin.Y);

                        //叉积
                        double ret = CrossProduct2D(vecRay, vecBegin);       

                        // pt on the straddling edge's line yields false.
                        if (MathUtil.IsAlmostZero(ret))
                        {
                            //点在线段上：
                            return false;
                        }

                        // The edge lies at or beyond pt along +X, so the ray meets it.
                        if (pt.X <= ptBegin.X && pt.X <= ptEnd.X)
                        {
                            Count++;
                        }
                        else
                        {
                            //指向线段终点向量
                            Pt2D vecEnd = new Pt2D(ptRayEnd.X - ptBegin.X, ptRayEnd.Y - ptBegin.Y);

                            // The ray end past the box max guarantees that a sign change here is a
                            // crossing on the ray.
                            double retEnd = CrossProduct2D(vecRay, vecEnd);
                            if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                            {
                                Count++;
                            }
                        }
                    }
                }

                // An odd number of crossings means inside.
                if (Count % 2 == 1)
                {
                    //奇数 返回真
                    return true;
                }

                return false;
            }
        }

        //求点在平面上的投影
        public static void GetProjectionPt(Pt3D normal, Pt3D ptOnPlane, Pt3D pt, ref Pt3D ptProj)
        {
            // Writes the plane as n·x + d = 0, with d chosen so that ptOnPlane satisfies the
            // equation.
            double d = -(normal.X * ptOnPlane.X + normal.Y * ptOnPlane.Y + normal.Z * ptOnPlane.Z);
            // t is the signed offset of pt from the plane, divided by |n|², so normal need not be
            // a unit vector; a zero normal divides by zero. For example, normal (0,0,2), ptOnPlane
            // (0,0,1) and pt (3,4,5) give d −2 and t (10−2)/4 = 2.
            double t = ((normal.X * pt.X + normal.Y * pt.Y + normal.Z * pt.Z + d)
                        / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z));

            // Stepping back by t along the normal lands on the plane; the example above gives (3,
            // 4, 5 − 4) = (3,4,1). The result goes into ptProj's fields.
            ptProj.X = pt.X - normal.X * t;
            ptProj.Y = pt.Y - normal.Y * t;
            ptProj.Z = pt.Z - normal.Z * t;
        }



        //判断点 是否在多边形内
        /// <summary>
        /// 判断点 是否在多边形内
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static bool IsPtInLoop2D(Pt2D pt, List<Pt3D> loop)
        {
            //获取最大x
            var yMax = loop[0].X;
            // Despite its name, yMax collects the largest X of the loop; it sets where the ray
            // ends. An empty loop fails at loop[0] with an index exception.
            for (int i = 1; i < loop.Count; i++)
            {
                if (loop[i].X > yMax)
                {
                    yMax = loop[i].X;
                }
            }

            // The ray leaves pt toward +X at height pt.Y and stops 50 past the largest X. Only X
            // and Y of the loop points are read, so their Z values are ignored.
            int Count = 0;
            //射线重复：重复点做一个小位移
            Pt3D ptRayEnd = new Pt3D(yMax + 50, pt.Y, 0);
            //遍历所有的线段
            //判定该线段和射线是否相交
            
            //这里是取每个点及其后面的点形成的线段去做判断
            for (int nIndex = 0; nIndex < loop.Count; nIndex++)
            {
                Pt3D ptBegin = loop[nIndex];
                // Each point is joined to the next, and the last is joined back to the first.
                Pt3D ptEnd = loop[(nIndex + 1) % loop.Count];

                //判断线段与射线的位置关系。
                int compBeginY = MathUtil.CompareValue(ptBegin.Y, ptRayEnd.Y);
                // Each endpoint's Y is compared against the ray's height, pt.Y.
                int compEndY = MathUtil.CompareValue(ptEnd.Y, ptRayEnd.Y);
                if (compBeginY == 0)
                {
                    int compBeginX = MathUtil.CompareValue(ptBegin.X, pt.X);
                    // pt coinciding with a vertex on the ray's line counts as inside.
                    if (compBeginX == 0)
                    {
                        return true;
                    }
                    else if (compEndY == 0)
                    {
                        int compEndX = MathUtil.CompareValue(ptEnd.X, pt.X);
                        // A horizontal edge on the ray's line contains pt when the end matches or
                        // when pt.X lies strictly between the endpoints' X values.
                        if (compEndX == 0 || compBeginX * compEndX < 0)
                        {
                            return true;
                        }
                    }
                }
                else if (compEndY == 0)
                {
                    // pt coincides with the end vertex lying on the ray's line.
                    if (MathUtil.CompareValue(ptEnd.X, pt.X) == 0)
                    {
                        return true;
                    }
                }


                //叉积之后异或：如果结果是两个非零数(异号)，那么线段是跨越射线。
                if ((compBeginY ^ compEndY) < 0)
                {
                    //射线向量
                    Pt2D vecRay = new Pt2D(ptEnd.X - ptBegin.X, ptEnd.Y - ptBegin.Y);
                    // Reached when exactly one endpoint is below pt.Y. The edge direction is
                    // normalized so the cross product tracks pt's distance from the edge line.
                    vecRay.NormalSelf();

                    //指向当前点向量
                    Pt2D vecBegin = new Pt2D(pt.X - ptBegin.X, pt.Y - ptBegin.Y);

                    //叉积
                    double ret = CrossProduct2D(vecRay, vecBegin);

                    // pt collinear with a straddling edge returns false immediately.
                    if (MathUtil.IsAlmostZero(ret))
                    {
                        //点在线段上：
                        return false;
                    }

                    // Both endpoints at X ≥ pt.X: the crossing is on the +X ray.
                    if (pt.X <= ptBegin.X && pt.X <= ptEnd.X)
                    {
                        Count++;
                    }
                    else
                    {
                        //指向线段终点向量
                        Pt2D vecEnd = new Pt2D(ptRayEnd.X - ptBegin.X, ptRayEnd.Y - ptBegin.Y);

                        // Opposite signs mean pt and the ray end lie on different sides of the
                        // edge's line, so the ray crosses the edge.
                        double retEnd = CrossProduct2D(vecRay, vecEnd);
                        if ((ret > 0 && retEnd < 0) || (ret < 0 && retEnd > 0))
                        {
                            Count++;
                        }
                    }
                }
            }

            // Even-odd rule on the crossing count.
            if (Count % 2 == 1)
            {
                //奇数 返回真
                return true;
            }

            return false;
        }


        //平面面积轮廓求解
        public static void GetFaceLoops(PlanarFace face, List<List<Pt3D>> loops, bool needReverse = false)
        {
            // With a null transform, AddPointToLoops stores the points in the face's own
            // coordinates.
            Transform trans = null;
            GetFaceLoops(face, loops, trans, needReverse);
        }

        public static void AddPointToLoops(List<Pt3D> loopRes, XYZ pt, Transform trans, bool needReverse)
        {
            // The point is mapped through trans when one is given; otherwise it is copied as is
            // into a Pt3D.
            XYZ ptTrans = pt;
            if (trans != null)
            {
                ptTrans = trans.OfPoint(pt);
            }

            Pt3D pt3D = new Pt3D(ptTrans.X, ptTrans.Y, ptTrans.Z);
            if (needReverse)
            {
                // Inserting at the front means that a run of calls leaves loopRes in the reverse
                // of the order the points were supplied.
                loopRes.Insert(0, pt3D);
            }
            else
            {
                loopRes.Add(pt3D);
            }
        }

        public static void CombinSameDirPoint(List<Pt3D> loop)
        {
            // Points to drop are collected first, so every vertex is judged against its original
            // neighbours rather than a list already shrunk.
            List<Pt3D> combinList = new List<Pt3D>();
            for (int i = 0; i < loop.Count; ++i)
            {
                // The previous index wraps to the last point for i == 0, and the next index wraps
                // to 0 through the modulo, treating the list as closed.
                int frontIndex = i - 1;
                if (i == 0)
                {
                    frontIndex = loop.Count - 1;
                }

                int backIndex = (i + 1) % loop.Count;


                var ptFront = loop[frontIndex];
                var ptCur = loop[i];
                var ptBack = loop[backIndex];


                // frontVec points from the current vertex back to the previous one, and backVec
                // points from the next vertex to the current one. For a straight run, prev
                // (0,0,0), cur (1,0,0) and next (2,0,0), both are (−1,0,0), so cur is dropped; a
                // turn gives different vectors, and the vertex stays.
                XYZ frontVec = new XYZ(ptFront.X - ptCur.X, ptFront.Y - ptCur.Y, ptFront.Z - ptCur.Z).Normalize();
                XYZ backVec = new XYZ(ptCur.X - ptBack.X, ptCur.Y - ptBack.Y, ptCur.Z - ptBack.Z).Normalize();

                if (frontVec.IsAlmostEqualTo(backVec))
                {
                    combinList.Add(loop[i]);
                }
            }


            foreach (var combin in combinList)
            {
                // List.Remove deletes the first element equal to each collected point.
                loop.Remove(combin);
            }
        }

        public static IList<Curve> CombainLoop(IEnumerable<Curve> curves)
        {

            // The curves are copied into a CurveArray so the CurveArray overload does the merging;
            // the result is copied back into a List.
            CurveArray curveArray = new CurveArray();
            foreach (var curve in curves)
            {
                curveArray.Append(curve);
            }

            var combainedCurves = CombainLoop(curveArray);
            List<Curve> res = new List<Curve>();
            foreach (Curve combainedCurve in combainedCurves)
            {
                res.Add(combainedCurve);
            }

            return res;
        }

        public static CurveArray CombainLoop(CurveArray curves)
        {
            // Curves are merged only with their immediate successor, in array order; the last
            // curve is never merged with the first. Fewer than two curves make the while condition
            // false at once and return an empty array.
            CurveArray loopCombainedCurveArray = new CurveArray();
            int i = 0;
            while (i < curves.Size - 1)
            {
                Curve prevCurve = null;
                for (; i < curves.Size - 1; i++)
                {
                    if (prevCurve == null)
                    {
                        // A fresh run starts from the curve at index i, which is the curve that
                        // failed to merge in the previous run.
                        prevCurve = curves[i];
                    }

                    var curCurve = curves[i + 1];
                    // CombainCurve returns null when the two curves are of different kinds, are
                    // not parallel or concentric, or share no endpoint.
                    var combainedCurve = CombainCurve(prevCurve, curCurve);
                    if (combainedCurve != null)
                    {
                        prevCurve = combainedCurve;
                        // The merge reached the final curve, so the accumulated run is emitted and
                        // i moves past the end to stop the outer loop.
                        if (i == curves.Size - 2)
                        {
                            loopCombainedCurveArray.Append(prevCurve);

                            i++;
                            break;
                        }

                        continue;
                    }

                    // The merge failed: the run so far is emitted, and if curCurve is the last
                    // curve it is emitted alone. For example, A, B and C where only A and B merge
                    // give [AB, C].
                    loopCombainedCurveArray.Append(prevCurve);
                    if (i == curves.Size - 2)
                    {
                        loopCombainedCurveArray.Append(curCurve);
                    }

                    // i now points at curCurve, which the outer loop uses as the start of the next
                    // run.
                    i++;
                    break;
                }
            }

            return loopCombainedCurveArray;
        }

        public static bool IsHorizontalArc(Arc arc)
        {
            if (arc == null)
            {
                return false;
            }

            var vec = arc.Normal;
            // An arc whose normal has almost no X or Y component (dot products under 0.001) has a
            // normal along Z, so the arc lies in a horizontal plane; a null arc gives false.
            if (Math.Abs(vec.DotProduct(XYZ.BasisX)) < 0.001
                && Math.Abs(vec.DotProduct(XYZ.BasisY)) < 0.001)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 计算多边形面积
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static double CalPolygonArea(CurveArray loop)
        {
            // Fewer than three curves cannot enclose an area, so 0 is returned.
            if (loop.Size < 3)
            {
                return 0;
            }

            IList<XYZ> pts = new List<XYZ>();
            // Each curve's start point becomes one polygon vertex, so an arc counts only as its
            // chord and the curves must be in loop order.
            foreach (Curve curve in loop)
            {
                pts.Add(curve.GetEndPoint(0));
            }

            var vertex0 = pts[0];
            double area = 0;
            XYZ areaVec = XYZ.Zero;
            // This is a fan from vertex0. Each step adds the cross product v1×v2, whose length
            // |v1||v2|sinθ is twice the triangle area; opposite orientations cancel, and the
            // length of the sum is halved. Example: for the unit square (0,0),(1,0),(1,1),(0,1)
            // both triangles give 1, so the sum is 2 and the area is 1.
            for (int i = 1; i < pts.Count - 1; i++)
            {
                var vec1 = vertex0 - pts[i];
                var vec2 = vertex0 - pts[i + 1];
                // Triangles whose two edge vectors are equal or opposite are collinear, contribute
                // no area, and are skipped.
                if (vec1.IsAlmostEqualTo(vec2) || vec1.IsAlmostEqualTo(vec2.Negate()))
                {
                    continue;
                }
                double theta = vec1.DotProduct(vec2) / (vec1.GetLength() * vec2.GetLength());
                double sinTheta = Math.Sqrt(1 - theta * theta < 0 ? 0 : 1 - theta * theta);
                areaVec += vec1.CrossProduct(vec2);
            }
            area = areaVec.GetLength() * 0.5;
            return Math.Abs(area);
        }


        /// <summary>
        /// 能否对两条曲线进行合并
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool CanCombain(Curve left, Curve right)
        {
            // Only curves of the same runtime type can merge, so a Line never merges with an Arc.
            if (left.GetType() != right.GetType())
            {
                return false;
            }

            if (left is Line)
            {
                var leftLine = left as Line;
                var rightLine = right as Line;
                // A zero cross product of the directions means the lines are parallel, in the same
                // or the opposite direction. CombainCurve also requires a shared endpoint, and two
                // parallel lines that share a point lie on one line.
                if (leftLine.Direction.CrossProduct(rightLine.Direction).IsAlmostEqualTo(XYZ.Zero))
                {
                    return true;
                }
            }
            else if (left is Arc)
            {
                var leftArc = left as Arc;
                var rightArc = right as Arc;

                // Arcs reported as cyclic are never merged.
                if (left.IsCyclic || rightArc.IsCyclic)
                {
                    return false;
                }

                // Two arcs qualify when they share a center and their radii differ by less than
                // 0.001.
                if (leftArc.Center.IsAlmostEqualTo(rightArc.Center) &&
                    (Math.Abs(leftArc.Radius - rightArc.Radius) < 0.001))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 合并曲线
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Curve CombainCurve(Curve left, Curve right)
        {
            // CanCombain screens the curve kinds and geometry; what remains is to find a shared
            // endpoint.
            if (CanCombain(left, right) == false)
            {
                return null;
            }

            var curLeft = left;
            var lleft = curLeft.GetEndPoint(0);
            var rleft = curLeft.GetEndPoint(1);

            var curRright = right;
            var lright = curRright.GetEndPoint(0);
            var rright = curRright.GetEndPoint(1);

            XYZ ptLeft = null;
            XYZ ptRight = null;
            XYZ ptCommon = null;
            // All four endpoint pairings are tried. When more than one matches, the last matching
            // check wins, because each one overwrites the earlier result.
            if (lleft.IsAlmostEqualTo(lright))
            {
                ptCommon = lleft;
                ptLeft = rleft;
                ptRight = rright;
            }

            if (lleft.IsAlmostEqualTo(rright))
            {
                ptCommon = lleft;
                ptLeft = rleft;
                ptRight = lright;
            }

            if (rleft.IsAlmostEqualTo(lright))
            {
                ptCommon = rleft;
                ptLeft = lleft;
                ptRight = rright;
            }

            if (rleft.IsAlmostEqualTo(rright))
            {
                ptCommon = rleft;
                ptLeft = lleft;
                ptRight = lright;
            }

            // Compatible curves that do not touch cannot be joined.
            if (ptCommon == null)
            {
                return null;
            }

            if (left is Arc)
            {
                // The shared point is passed as the point on the arc, so the new arc runs from one
                // free end through the joint to the other.
                return Autodesk.Revit.DB.Arc.Create(ptLeft, ptRight, ptCommon);
            }

            if (left is Line)
            {
                // Collinear lines are replaced by one line between the two free ends.
                return Line.CreateBound(ptLeft, ptRight);
            }

            return null;
        }

        public static void GetFaceLoops(PlanarFace face, List<List<Pt3D>> loopRes, Transform trans,
            bool needReverse = false)
        {
            if (face == null)
            {
                return;
            }

            // The face normal is handed to each LoopWithArea, and the sign that GetArea later
            // reports decides how each loop is classified.
            XYZ faceNormal = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();

            //获取edge
            List<LoopWithArea> faceLoops = new List<LoopWithArea>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                List<XYZ> loop = new List<XYZ>();
                // SearchLoopByOrder fills loop with ordered points; loops it rejects, and loops
                // with two points or fewer, are skipped.
                if (!SearchLoopByOrder(edgeArray, face, loop))
                {
                    continue;
                }

                if (loop.Count <= 2)
                {
                    continue;
                }

                LoopWithArea curArea = new LoopWithArea();
                curArea.SetLoop(faceNormal, loop);

                faceLoops.Add(curArea);
            }

            List<int> outLoop = new List<int>(); //out loop
            List<int> inLoop = new List<int>();

            // Single-loop case: the caller must supply loopRes with at least one list, since
            // loopRes[0] is written without a check.
            if (faceLoops.Count == 1)
            {
                var curArea = faceLoops[0].GetArea();
                var curLoop = faceLoops[0].GetLoop();
                // A negative area adds the points in reverse order; a positive one keeps the
                // stored order.
                if (curArea < 0)
                {
                    for (int i = curLoop.Count - 1; i >= 0; i--)
                    {
                        AddPointToLoops(loopRes[0], curLoop[i], trans, needReverse);
                    }
                }
                else
                {
                    foreach (var loopCur in curLoop)
                    {
                        AddPointToLoops(loopRes[0], loopCur, trans, needReverse);
                    }
                }

                // Collinear points are removed after the whole loop is written, since the test
                // needs both neighbours.
                CombinSameDirPoint(loopRes[0]);
                return;
            }
            else
            {
                // With no usable loops, nothing is written.
                if (faceLoops.Count > 0)
                {
                    var comparer = new LoopWithAreaComparer();
                    // After sorting, the sign of the last loop's area sets reverseInOut, which
                    // decides both the classification below and whether points are added in
                    // reverse.
                    faceLoops.Sort(0, faceLoops.Count, comparer);
                    var outPolyArea = faceLoops[faceLoops.Count - 1].GetArea();
                    bool reverseInOut = outPolyArea < 0;
                    for (int i = 0; i < faceLoops.Count; i++)
                    {
                        //数据排序的时候外环在最后面，内环在最前面
                        if (reverseInOut)
                        {
                            // Loops whose sign is opposite to the last loop's go into outLoop;
                            // loops sharing its sign, the last one included, go into inLoop.
                            if (faceLoops[i].GetArea() > 0)
                            {
                                outLoop.Add(i);
                            }
                            else
                            {
                                inLoop.Add(i);
                            }
                        }
                        else
                        {
                            if (faceLoops[i].GetArea() < 0)
                            {
                                outLoop.Add(i);
                            }
                            else
                            {
                                inLoop.Add(i);
                            }
                        }
                    }
                    // Output happens only when exactly one loop shares the last loop's sign. That
                    // loop goes to loopRes[0], and the others go to loopRes[1], loopRes[2] and so
                    // on; otherwise loopRes is left unchanged.
                    if (inLoop.Count == 1)//修改程序2024-8-11 开孔个数只能有1个
                    {
                        var curLoop = faceLoops[inLoop[0]].GetLoop();
                        // The same reversal is applied to both groups, so their orientations stay
                        // opposite to each other in the output.
                        if (reverseInOut)
                        {
                            for (int i = curLoop.Count - 1; i >= 0; i--)
                            {
                                AddPointToLoops(loopRes[0], curLoop[i], trans, needReverse);
                            }
                        }
                        else
                        {
                            foreach (var loopCur in curLoop)
                            {
                                AddPointToLoops(loopRes[0], loopCur, trans, needReverse);
                            }
                        }

                        CombinSameDirPoint(loopRes[0]);
                        for (int i = 0; i < outLoop.Count; i++)
                        {
                            var curLoopOut = faceLoops[outLoop[i]].GetLoop();
                            if (reverseInOut)
                            {
                                for (int j = curLoopOut.Count - 1; j >= 0; j--)
                                {
                                    // Loops beyond the lists the caller allocated are silently
                                    // dropped.
                                    if (loopRes.Count > i + 1)
                                    {
                                        AddPointToLoops(loopRes[i + 1], curLoopOut[j], trans, needReverse);
                                    }
                                }
                            }
                            else
                            {
                                foreach (var loopCur in curLoopOut)
                                {
                                    if (loopRes.Count > i + 1)
                                    {
                                        AddPointToLoops(loopRes[i + 1], loopCur, trans, needReverse);
                                    }
                                }
                            }

                            // Collinear points are cleaned only in the lists that actually
                            // received points.
                            if (loopRes.Count > i + 1)
                            {
                                CombinSameDirPoint(loopRes[i + 1]);
                            }
                        }
                    }
                }
            }
        }


        public static void GetFaceLoops(PlanarFace face, List<CurveRecord> loopRecords, Transform trans,
            List<List<Curve>> m_loopCvs, bool needReverse = false)
        {
            if (face == null)
            {
                return;
            }

            // Same procedure as the list-of-lists overload, but the output goes into
            // CurveRecord.Pts, with NPos recording where each loop came from.
            XYZ faceNormal = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();

            //获取edge
            List<LoopWithArea> faceLoops = new List<LoopWithArea>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                List<XYZ> loop = new List<XYZ>();
                if (!SearchLoopByOrder(edgeArray, face, loop))
                {
                    continue;
                }

                if (loop.Count <= 2)
                {
                    continue;
                }

                LoopWithArea curArea = new LoopWithArea();
                curArea.SetLoop(faceNormal, loop);
                faceLoops.Add(curArea);
                // The position is set right after the add, so it equals the loop's index before
                // sorting and therefore its index in m_loopCvs.
                curArea.SetPos(faceLoops.Count - 1);
                List<Curve> curCvs = new List<Curve>();
                // The edge curves are appended to m_loopCvs in the same step, and only for
                // accepted loops, which keeps m_loopCvs aligned with the positions stored by
                // SetPos.
                foreach (Edge edge in edgeArray)
                {
                    // AsCurveFollowingFace returns each edge's curve oriented to follow the face.
                    curCvs.Add(edge.AsCurveFollowingFace(face));
                }

                m_loopCvs.Add(curCvs);
            }

            List<int> outLoop = new List<int>(); //out loop
            List<int> inLoop = new List<int>();

            if (faceLoops.Count == 1)
            {
                var curArea = faceLoops[0].GetArea();
                var curLines2D = faceLoops[0].GetLoop();
                // A negative area adds the points in reverse order; loopRecords must hold at least
                // one record.
                if (curArea < 0)
                {
                    for (int i = curLines2D.Count - 1; i >= 0; i--)
                    {
                        AddPointToLoops(loopRecords[0].Pts, curLines2D[i], trans, needReverse);
                    }
                }
                else
                {
                    foreach (var loopCur in curLines2D)
                    {
                        AddPointToLoops(loopRecords[0].Pts, loopCur, trans, needReverse);
                    }
                }

                // NPos ties the written record back to its curve list in m_loopCvs.
                loopRecords[0].NPos = faceLoops[0].GetPos();
                CombinSameDirPoint(loopRecords[0].Pts);
                return;
            }
            else
            {
                // No usable loops: return with loopRecords untouched.
                if (faceLoops.Count == 0)
                {
                    return;
                }

                var comparer = new LoopWithAreaComparer();
                faceLoops.Sort(0, faceLoops.Count, comparer);
                var outPolyArea = faceLoops[faceLoops.Count - 1].GetArea();
                // The last sorted loop's area sign drives both the split below and the reversal of
                // point order.
                bool reverseInOut = outPolyArea < 0;

                for (int i = 0; i < faceLoops.Count; i++)
                {
                    //数据排序的时候外环在最后面，内环在最前面
                    if (reverseInOut)
                    {
                        // Loops with the opposite sign to the last loop become outLoop entries;
                        // those with the same sign become inLoop entries.
                        if (faceLoops[i].GetArea() > 0)
                        {
                            outLoop.Add(i);
                        }
                        else
                        {
                            inLoop.Add(i);
                        }
                    }
                    else
                    {
                        if (faceLoops[i].GetArea() < 0)
                        {
                            outLoop.Add(i);
                        }
                        else
                        {
                            inLoop.Add(i);
                        }
                    }
                }
                // Records are filled only when exactly one loop shares the last loop's sign.
                if (inLoop.Count == 1)//修改程序2024-8-11 开孔个数只能有1个
                {
                    var curLines2D = faceLoops[inLoop[0]].GetLoop();
                    // Enumerable.Reverse yields a reversed sequence without changing the loop
                    // stored in LoopWithArea.
                    foreach (var loopCur in reverseInOut ? Enumerable.Reverse(curLines2D) : curLines2D)
                    {
                        AddPointToLoops(loopRecords[0].Pts, loopCur, trans, needReverse);
                    }

                    // The record keeps the loop's pre-sort index, so the caller can find its
                    // curves in m_loopCvs.
                    loopRecords[0].NPos = faceLoops[inLoop[0]].GetPos();
                    CombinSameDirPoint(loopRecords[0].Pts);

                    for (int i = 0; i < outLoop.Count; i++)
                    {
                        var curLines2DOut = faceLoops[outLoop[i]].GetLoop();
                        foreach (var loopCur in reverseInOut ? Enumerable.Reverse(curLines2DOut) : curLines2DOut)
                        {
                            // Loops beyond the number of supplied records are skipped.
                            if (loopRecords.Count > i + 1)
                            {
                                AddPointToLoops(loopRecords[i + 1].Pts, loopCur, trans, needReverse);
                            }
                        }

                        if (loopRecords.Count > i + 1)
                        {
                            // Each extra record receives its loop's pre-sort index, then has its
                            // collinear points removed.
                            loopRecords[i + 1].NPos = faceLoops[outLoop[i]].GetPos();
                            CombinSameDirPoint(loopRecords[i + 1].Pts);
                        }
                    }
                }
            }
        }
    }
}
