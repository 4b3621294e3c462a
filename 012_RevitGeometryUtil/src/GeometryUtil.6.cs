/*
 * Geometry helpers for Revit work. They cut 3D point loops at a height, rescale floor ranges, move
 * and project vectors, test arcs and angles, collect faces and outlines from elements, and regroup
 * mesh triangles into planar polygons. SplitLoopByZValue is the longest path: it walks a loop's
 * edges into open runs above and below the plane, calling SplitLineByZValue at each crossing, then
 * pairs the run ends through sorted EndPointWidthLoop records to rebuild loops, appending them to
 * lists the caller owns. GetFacets and ConvertTrianglesToPlanarFacets share one algorithm: bucket
 * triangles by plane in a PlanarInfo dictionary, then grow polygons from edge-adjacent triangles.
 * Every method is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;


namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        //Z平面切割环
        public static bool SplitLoopByZValue(List<Pt3D> loop, double dZ, List<List<Pt3D>> up, List<List<Pt3D>> down)
        {
            // Runs on each side are first gathered here as open polylines whose ends lie on the
            // plane; they reach up and down only after the end-pairing pass below. Worked case
            // with dZ 5 and loop A(z0), B(z0), C(z10), D(z10): the walk gives down runs [B,P1] and
            // [P2,A] and up run [P1,C,D,P2], where P1 and P2 are the crossings on BC and DA; the
            // wrap merge then turns down into [P2,A,B,P1].
            List<List<Pt3D>> tmpUp = new List<List<Pt3D>>();
            List<List<Pt3D>> tmpDown = new List<List<Pt3D>>();

            // sLine is the run being built; each edge appends only its end point pn, so a run's
            // first vertex comes from the edge that opened it (a crossing point or an on-plane
            // start).
            List<Pt3D> sLine = new List<Pt3D>();

            // bIsChange marks that the first edge continued a run with no on-plane start, so that
            // run really began near the end of the loop; bRecordUp keeps its side so the two
            // pieces can be joined after the walk.
            bool bIsChange = false;//是否变化了轮廓点方向
            bool bRecordUp = false;

            Pt3D p3dA;
            Pt3D p3dB;

            // Each index visits edge (loop[i], loop[i+1]), and the modulo makes the last edge
            // close back to loop[0]. loop[0] and loop[1] are read after the walk, so the loop
            // needs at least two points.
            for (int i = 0; i < loop.Count; i++)
            {
                //遍历
                Pt3D p = loop[i];
                Pt3D pn = loop[(i + 1) % loop.Count];

                // Points within 1e-06 of dZ count as on the plane; an edge lying wholly in the
                // plane adds nothing to any run.
                bool bOnPlaneA = MathUtil.IsAlmostEqual(p.Z, dZ, 1e-06);
                bool bOnPlaneB = MathUtil.IsAlmostEqual(pn.Z, dZ, 1e-06);

                if (bOnPlaneA && bOnPlaneB)
                {
                    //两点都在平面上
                    continue;
                }
                else if (bOnPlaneA)
                {
                    // An on-plane start ends any pending run and opens a new one from p; the
                    // pending run is filed by the side of pn, the next point off the plane.
                    if (sLine.Count > 0)
                    {
                        if (pn.Z > dZ)
                        {
                            tmpUp.Add(sLine);
                        }
                        else
                        {
                            tmpDown.Add(sLine);
                        }

                        sLine = new List<Pt3D>();
                    }
                    sLine.Add(p);
                    sLine.Add(pn);
                }
                else if (bOnPlaneB)
                {
                    // Reaching the plane closes the run on p's side, with the on-plane point as
                    // its last vertex.
                    sLine.Add(pn);

                    if (p.Z > dZ)
                    {
                        tmpUp.Add(sLine);
                    }
                    else
                    {
                        tmpDown.Add(sLine);
                    }
                    // A fresh list is created instead of clearing, because the finished run object
                    // is now held by tmpUp or tmpDown.
                    sLine = new List<Pt3D>();


                    // When the very first edge closes a run, that run lacks the points leading up
                    // to it from the end of the loop, so it is flagged for the wrap merge.
                    if (i == 0)
                    {
                        bIsChange = true;
                        bRecordUp = p.Z > dZ;
                    }
                }
                else if (p.Z > dZ && pn.Z < dZ)
                {
                    //在Z面的两侧：
                    Pt3D pt3d = new Pt3D();
                    // p is above and pn below, so the crossing point closes the current run as an
                    // up run and also opens the next down run; the Z difference is nonzero here,
                    // as SplitLineByZValue needs.
                    SplitLineByZValue(p, pn, dZ, ref pt3d);

                    sLine.Add(pt3d);
                    tmpUp.Add(sLine);

                    sLine = new List<Pt3D>();
                    sLine.Add(pt3d);
                    sLine.Add(pn);

                    if (i == 0)
                    {
                        bIsChange = true;
                        bRecordUp = true;
                    }
                }
                else if (p.Z < dZ && pn.Z > dZ)
                {
                    //在Z面的两侧：
                    Pt3D pt3d = new Pt3D();
                    // Mirror of the branch above: the crossing closes a down run and opens an up
                    // run.
                    SplitLineByZValue(p, pn, dZ, ref pt3d);

                    sLine.Add(pt3d);
                    tmpDown.Add(sLine);

                    sLine = new List<Pt3D>();
                    sLine.Add(pt3d);
                    sLine.Add(pn);

                    if (i == 0)
                    {
                        bIsChange = true;
                        bRecordUp = false;
                    }
                }
                else
                {
                    //都不在Z面，并且都在一侧，只要加入点就OK了
                    sLine.Add(pn);

                    // Both points are on the same side, so pn just extends the run. On the first
                    // edge this means loop[0] belongs to a run that started near the end of the
                    // loop, so its side is recorded for the wrap merge.
                    if (i == 0)
                    {
                        bIsChange = true;
                        bRecordUp = pn.Z > dZ;
                    }
                }


                //加入最后一团数据
                if (!bOnPlaneB && i == loop.Count - 1)
                {
                    // After the closing edge, the run still open ends at loop[0] and is filed by
                    // loop[0]'s side; if loop[0] lies on the plane, the on-plane branch has
                    // already closed it.
                    if (pn.Z > dZ)
                    {
                        tmpUp.Add(sLine);
                    }
                    else
                    {
                        tmpDown.Add(sLine);
                    }
                }

            }

            //收尾相连
            if (bIsChange)
            {

                // The last run ends at loop[0] and the first run continues from there, so the
                // first run's points are appended to the last and the first entry is removed. With
                // a single run on that side there is nothing to join.
                if (bRecordUp && tmpUp.Count > 1)
                {
                    List<Pt3D> pBegin = tmpUp[0];
                    List<Pt3D> pEnd = tmpUp[tmpUp.Count - 1];

                    for (int i = 0; i < pBegin.Count; i++)
                    {
                        pEnd.Add(pBegin[i]);
                    }

                    tmpUp.Remove(tmpUp[0]);
                }
                else if (!bRecordUp && tmpDown.Count > 1)
                {
                    List<Pt3D> pBegin = tmpDown[0];
                    List<Pt3D> pEnd = tmpDown[tmpDown.Count - 1];

                    for (int i = 0; i < pBegin.Count; i++)
                    {
                        pEnd.Add(pBegin[i]);
                    }

                    tmpDown.Remove(tmpDown[0]);
                }
            }


            //根据点的顺序排区间
            
            p3dA = loop[0];
            // p2dN is the XY direction from loop[0] to the first later point whose X or Y differs
            // by more than 1e-06; if none differs, p3dB stays loop[1].
            p3dB = loop[1];
            //找到不同的一个点用于计算法向量，如果有3个顶点一直的情况可以解决，但是4个在一起的就解决不了了
            for (int i = 1; i < loop.Count; i++)
            {
                Pt3D temp = loop[i];

                if (!MathUtil.IsAlmostEqual(temp.X, p3dA.X, 1e-06) || !MathUtil.IsAlmostEqual(temp.Y, p3dA.Y, 1e-06))
                {
                    p3dB = temp;
                    break;
                }
            }
            // The same normalized direction is handed to every EndPointWidthLoop record on both
            // sides, so up and down run ends are ordered against one reference.
            Pt2D p2dN = new Pt2D(p3dB.X - p3dA.X, p3dB.Y - p3dA.Y);
            p2dN.NormalSelf();

            //转成轮廓数组
            if (tmpUp.Count == 1)
            {
                // A single up run needs no pairing and is emitted as it is.
                up.Add(tmpUp[0]);
            }
            else if (tmpUp.Count > 1)
            {
                // Each run contributes a BEGIN and an END record, so the list holds 2 ×
                // tmpUp.Count entries; after sorting with EndPointWidthLoopComparer, records at
                // positions (0,1), (2,3) and so on are taken as ends that meet.
                List<EndPointWidthLoop> endPointWidthLoop = new List<EndPointWidthLoop>();

                for (int i = 0; i < tmpUp.Count; i++)
                {
                    EndPointWidthLoop epw1 = new EndPointWidthLoop(tmpUp, p2dN, i, RevitGeometryUtil.EndPointWidthLoop.PointType.BEGIN);
                    EndPointWidthLoop epw2 = new EndPointWidthLoop(tmpUp, p2dN, i, RevitGeometryUtil.EndPointWidthLoop.PointType.END);

                    endPointWidthLoop.Add(epw1);
                    endPointWidthLoop.Add(epw2);
                }

                EndPointWidthLoopComparer epwComparer = new EndPointWidthLoopComparer();
                endPointWidthLoop.Sort(epwComparer);


                // Stepping by two reads disjoint pairs. A pair whose records name the same run
                // means that run, possibly grown by earlier merges, now closes on itself and is
                // output.
                for (int i = 1; i < endPointWidthLoop.Count; i += 2)
                {
                    EndPointWidthLoop pEPW0 = endPointWidthLoop[i - 1];
                    EndPointWidthLoop pEPW1 = endPointWidthLoop[i];

                    if (pEPW0.nIndex == pEPW1.nIndex)
                    {
                        //同一个点
                        up.Add(tmpUp[pEPW0.nIndex]);
                    }
                    else
                    {
                        List<Pt3D> p0 = tmpUp[pEPW0.nIndex];
                        List<Pt3D> p1 = tmpUp[pEPW1.nIndex];

                        // Two nParam 0 ends meet: inserting each p1 point at the front reverses p1
                        // ahead of p0, e.g. p0 [a,b] and p1 [c,d] give [d,c,a,b].
                        if (pEPW0.nParam == 0 && pEPW1.nParam == 0)
                        {
                            for (int j = 0; j < p1.Count; j++)
                            {
                                p0.Insert(0, p1[j]);
                            }

                            // p1 now lives inside p0, so the first later record still naming p1
                            // (its other end) is redirected to p0; when that record is paired, it
                            // joins or closes the merged list instead of the absorbed one.
                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW1.nIndex)
                                {
                                    temp.nIndex = pEPW0.nIndex;
                                    break;
                                }
                            }

                        }
                        else if (pEPW0.nParam == 0 && pEPW1.nParam == 1)
                        {
                            // nParam 0 meets nParam 1: p0 is appended after p1 and p1 survives, so
                            // redirection runs the other way, from p0's index to p1's.
                            for (int j = 0; j < p0.Count; j++)
                            {
                                p1.Add(p0[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW0.nIndex)
                                {
                                    temp.nIndex = pEPW1.nIndex;
                                    break;
                                }
                            }
                        }
                        else if (pEPW0.nParam == 1 && pEPW1.nParam == 0)
                        {
                            // nParam 1 meets nParam 0: p1 is appended after p0 in its own order,
                            // and p1's later record moves to p0.
                            for (int j = 0; j < p1.Count; j++)
                            {
                                p0.Add(p1[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW1.nIndex)
                                {
                                    temp.nIndex = pEPW0.nIndex;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Both ends are nParam 1: p1 is appended in reverse, e.g. p0 [a,b] and
                            // p1 [c,d] give [a,b,d,c].
                            for (int j = p1.Count - 1; j >= 0; j--)
                            {
                                p0.Add(p1[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW1.nIndex)
                                {
                                    temp.nIndex = pEPW0.nIndex;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Down runs go through the same pairing as the up runs above, with the same direction
            // p2dN and the same four join cases.
            if (tmpDown.Count == 1)
            {
                down.Add(tmpDown[0]);
            }
            else if (tmpDown.Count > 1)
            {
                List<EndPointWidthLoop> endPointWidthLoop = new List<EndPointWidthLoop>();

                for (int i = 0; i < tmpDown.Count; i++)
                {
                    EndPointWidthLoop epw1 = new EndPointWidthLoop(tmpDown, p2dN, i, RevitGeometryUtil.EndPointWidthLoop.PointType.BEGIN);
                    EndPointWidthLoop epw2 = new EndPointWidthLoop(tmpDown, p2dN, i, RevitGeometryUtil.EndPointWidthLoop.PointType.END);

                    endPointWidthLoop.Add(epw1);
                    endPointWidthLoop.Add(epw2);
                }

                EndPointWidthLoopComparer epwComparer = new EndPointWidthLoopComparer();
                endPointWidthLoop.Sort(epwComparer);


                // As on the up side, matching indices emit a run, and differing indices merge two
                // lists and forward the absorbed run's later record.
                for (int i = 1; i < endPointWidthLoop.Count; i += 2)
                {
                    EndPointWidthLoop pEPW0 = endPointWidthLoop[i - 1];
                    EndPointWidthLoop pEPW1 = endPointWidthLoop[i];

                    if (pEPW0.nIndex == pEPW1.nIndex)
                    {
                        //同一个点
                        down.Add(tmpDown[pEPW0.nIndex]);
                    }
                    else
                    {
                        List<Pt3D> p0 = tmpDown[pEPW0.nIndex];
                        List<Pt3D> p1 = tmpDown[pEPW1.nIndex];

                        if (pEPW0.nParam == 0 && pEPW1.nParam == 0)
                        {
                            for (int j = 0; j < p1.Count; j++)
                            {
                                p0.Insert(0, p1[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW1.nIndex)
                                {
                                    temp.nIndex = pEPW0.nIndex;
                                    break;
                                }
                            }

                        }
                        else if (pEPW0.nParam == 0 && pEPW1.nParam == 1)
                        {
                            for (int j = 0; j < p0.Count; j++)
                            {
                                p1.Add(p0[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW0.nIndex)
                                {
                                    temp.nIndex = pEPW1.nIndex;
                                    break;
                                }
                            }
                        }
                        else if (pEPW0.nParam == 1 && pEPW1.nParam == 0)
                        {
                            for (int j = 0; j < p1.Count; j++)
                            {
                                p0.Add(p1[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW1.nIndex)
                                {
                                    temp.nIndex = pEPW0.nIndex;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int j = p1.Count - 1; j >= 0; j--)
                            {
                                p0.Add(p1[j]);
                            }

                            for (int j = i + 1; j < endPointWidthLoop.Count; j++)
                            {
                                EndPointWidthLoop temp = endPointWidthLoop[j];
                                if (temp.nIndex == pEPW1.nIndex)
                                {
                                    temp.nIndex = pEPW0.nIndex;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Always true; callers learn the outcome only from what was appended to up and down,
            // which are not cleared first.
            return true;
        }

        /// <summary>
        /// Linear interpolation of the point at height dZ on segment pt1–pt2, written into ptMid.
        /// Example: pt1 (0,0,0), pt2 (20,10,10) and dZ 5 give t 0.5 and ptMid (10,5,5). pt2.Z must
        /// differ from pt1.Z; the loop splitter calls it only for edges whose ends lie on opposite
        /// sides of dZ.
        /// </summary>
        public static void SplitLineByZValue(Pt3D pt1, Pt3D pt2, double dZ, ref Pt3D ptMid)
        {
            ptMid.X = (dZ - pt1.Z) * (pt2.X - pt1.X) / (pt2.Z - pt1.Z) + pt1.X;
            ptMid.Y = (dZ - pt1.Z) * (pt2.Y - pt1.Y) / (pt2.Z - pt1.Z) + pt1.Y;
            ptMid.Z = dZ;
        }

        /// <summary>
        /// Splits each loop in turn into the same up and down lists, so results from all loops are
        /// mixed in input order; each inner result is ignored and true is always returned.
        /// </summary>
        public static bool SplitLoopByZValue(List<List<Pt3D>> loop, double dZ, List<List<Pt3D>> up, List<List<Pt3D>> down)
        {
            for (int i = 0; i < loop.Count; ++i)
            {
                SplitLoopByZValue(loop[i], dZ, up, down);
            }

            return true;
        }

        //楼层区间 与 楼层区间之间，楼层区间 与 基面 之间的关系
        public static bool SplitRangeByRanges(List<FloorRange> ranges, FloorRange range, List<FloorRange> splitRanges)
        {
            // Both bounds of range are scaled by 304.8 / 1000 (0.3048), e.g. 10 becomes 3.048.
            // Only the first and last output ranges use these scaled values; bounds taken from
            // ranges pass through unscaled.
            double  dHei = range.Low() * 304.8 / 1000;
            double dEndHei = range.Up() * 304.8 / 1000;

            //拆分范围值
            for (int i = 0; i < ranges.Count; ++i)
            {
                FloorRange rangeCur = ranges[i];

                // One output per input floor. A lone floor spans range's scaled low to scaled up.
                // With several floors, the first runs from the scaled low to its own top, the last
                // from its own bottom to the scaled up, and middle floors are added unchanged. An
                // empty ranges list adds nothing.
                if (i == 0 && ranges.Count == 1)
                {
                    //单楼层
                    splitRanges.Add(new FloorRange(rangeCur.FloorID(), dHei, dEndHei, true, true));
                }
                else if (i == 0)
                {
                    //多楼层头一个
                    splitRanges.Add(new FloorRange(rangeCur.FloorID(), dHei, rangeCur.Up(), true, true));
                }
                else if (i == ranges.Count - 1)
                {
                    //多楼层
                    splitRanges.Add(new FloorRange(rangeCur.FloorID(), rangeCur.Low(), dEndHei, true, true));
                }
                else
                {
                    //中间楼层
                    splitRanges.Add(rangeCur);
                }
            }
            return true;
        }

        /// <summary>
        /// Formats a line as (startX,startY,endX,endY,0,ltline), dropping Z; a null line yields an
        /// empty string.
        /// </summary>
        public static String GetLineInfo(Line line)
        {
            string strInfo = "";

            if (line == null)
            {
                return strInfo;
            }

            XYZ startPoint = new XYZ();
            XYZ endPoint = new XYZ();
            GetLineEndPoints(line, ref startPoint, ref endPoint);

            strInfo += "(";
            strInfo += startPoint.X.ToString();
            strInfo += ",";
            strInfo += startPoint.Y.ToString();
            strInfo += ",";
            strInfo += endPoint.X.ToString();
            strInfo += ",";
            strInfo += endPoint.Y.ToString();
            strInfo += ",0,";
            strInfo += "ltline)";

            return strInfo;
        }

        /// <summary>
        /// Moves pt by dLen along dir. The cosine of dir's angle to each basis axis equals that
        /// axis's component of the unit direction, so dir need not be normalized: dir (0,3,4) gives
        /// cosines 0, 0.6 and 0.8, and with dLen 10 a shift of (0,6,8). A negative dLen moves the
        /// other way.
        /// </summary>
        public static XYZ MovePoint(XYZ pt, XYZ dir, double dLen)
        {
            double dx = dir.AngleTo(XYZ.BasisX);
            double dy = dir.AngleTo(XYZ.BasisY);
            double dz = dir.AngleTo(XYZ.BasisZ);


            double mx = dLen * System.Math.Cos(dx);
            double my = dLen * System.Math.Cos(dy);
            double mz = dLen * System.Math.Cos(dz);

            return new XYZ(pt.X + mx, pt.Y + my, pt.Z + mz);
        }




        /// <summary>
        /// Projects src onto the line of dir, with length |src|·cos(angle). nType 1, and any value
        /// other than 0, keeps the sign, so the result points against dir past 90 degrees; nType 0
        /// takes the absolute value and always points along dir. Example: src (1,-2,0), dir
        /// (0,1,0): length √5·(−2/√5) = −2, giving (0,-2,0) for type 1 and (0,2,0) for type 0. Null
        /// inputs return null.
        /// </summary>
        public static XYZ GetProjectionVector(XYZ src, XYZ dir, int nType = 1)
        {
            if (src == null || dir == null)
            {
                return null;
            }

            double dRad = src.AngleTo(dir);
            double dHei = 0;

            switch (nType)
            {
             
                case 0:
                    {
                        dHei = System.Math.Abs(src.GetLength() * System.Math.Cos(dRad));
                        return dir.Normalize().Multiply(dHei);
                    }
                   
                default:
                case 1:
                    {
                        dHei = src.GetLength() * System.Math.Cos(dRad);
                        return dir.Normalize().Multiply(dHei);
                    }
                    
            }
        }

        /// <summary>
        /// Finds the minimum Z over the tessellated points of every edge in every loop. bFirst
        /// seeds the minimum with the first point, so no sentinel is needed; a null face, or one
        /// with no edges, returns 0.
        /// </summary>
        public static double GetFaceLowestValue(Face face)
        {
            if (face == null)
            {
                return 0;
            }

            double dHei = 0; ;

            bool bFirst = true;

            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge e in edgeArray)
                {
                    Curve curve = e.AsCurve();

                    IList<XYZ> tesses = curve.Tessellate();

                    foreach (XYZ pt in tesses)
                    {
                        if (bFirst)
                        {
                            dHei = pt.Z;
                            bFirst = false;
                        }
                        else if (dHei > pt.Z)
                        {
                            dHei = pt.Z;
                        }
                    }
                }
            }

            return dHei;
        }

        //右手螺旋，点是否处在圆之内
        public static bool IsWithinScopeOf(XYZ pt, Arc arc)
        {
            // Project snaps pt onto the arc; AngleTo gives unsigned angles in 0..π, which is why
            // the tests below compare sums of angles instead of signed sweeps.
            XYZ vectorPt = arc.Project(pt).XYZPoint.Subtract(arc.Center).Normalize();
            XYZ vectorA = GetEndPoint(arc, 0).Subtract(arc.Center).Normalize();
            XYZ vectorB = GetEndPoint(arc, 1).Subtract(arc.Center).Normalize();

            double angleA = vectorA.AngleTo(vectorPt);
            double angleB = vectorB.AngleTo(vectorPt);

            double angleAB = vectorA.AngleTo(vectorB);


            // When the point's angle to either end equals the angle between the ends, as it does
            // when it sits exactly at one end (angleA 0 at A), the method returns false.
            if (MathUtil.IsAlmostEqual(angleB, angleAB, 1e-06) ||
               MathUtil.IsAlmostEqual(angleA, angleAB, 1e-06))
            {
                return false;
            }


            //弧度 / 半径 = 角度
            if (arc.ApproximateLength / arc.Radius < Math.PI)
            {
                if (MathUtil.IsAlmostEqual(angleA + angleB, angleAB, 1e-06))
                {
                    return true;
                }

                return false;

            }
            else
            {
                if (!MathUtil.IsAlmostEqual(angleA + angleB, angleAB, 1e-06))
                {
                    return true;
                }

                return false;
            }
        }
        //从-Π -- Π
        public static double GetAngle(XYZ pt)
        {
            // After normalizing, pt.Y is the sine, so Asin gives the angle for the right
            // half-plane in [-π/2, π/2]. For X < 0 it is mirrored: (-1,1) gives π/4, then π − π/4
            // = 3π/4; (-1,-1) gives −π/4, then π/4 − π = −3π/4; (-1,0) gives π. Results lie in
            // (−π, π], and Z only matters through the normalization.
            pt = pt.Normalize();

            double dSin = System.Math.Asin(pt.Y);

            if (pt.X < 0)
            {
                if (dSin >= 0)
                {
                    dSin = System.Math.PI - dSin;
                }
                else
                {
                    dSin = -dSin - System.Math.PI;
                }
            }

            return dSin;
        }

        /// <summary>
        /// Copies each edge loop into a CurveArray of its edges' curves, one array per loop and in
        /// the same order; edges whose AsCurve is null are skipped, so a loop can yield an empty
        /// array.
        /// </summary>
        public static CurveArrArray Convert(EdgeArrayArray edgeloops)
        {
            CurveArrArray loops = new CurveArrArray();

            foreach (EdgeArray edges in edgeloops)
            {
                CurveArray array = new CurveArray();
                foreach (Edge e in edges)
                {
                    Curve c = e.AsCurve();
                    if (c != null)
                    {
                        array.Append(c);
                    }
                }

                loops.Append(array);
            }

            return loops;
        }

        /// <summary>
        /// 图切分
        /// </summary>
        /// <param name="mesh"></param>
        /// <returns></returns>
        public static List<LinkedList<int>> GetFacets(Mesh mesh)
        {
            // Returns polygons as mesh vertex indices. Coplanar, edge-adjacent triangles are
            // merged into one polygon when no vertex repeats; all other triangles come out as
            // three-index facets.
            List<LinkedList<int>> selectedFacets = new List<LinkedList<int>>();

            int lenMeshInd = mesh.NumTriangles;
            // Iterate through all triangles
            List<int> problemTris = new List<int>();
            Dictionary<PlanarKey, PlanarInfo> planarDict = new Dictionary<PlanarKey, PlanarInfo>();

            for (int ind = 0; ind < lenMeshInd; ind++)
            {

                MeshTriangle tri = mesh.get_Triangle(ind);
                XYZ pTemp1 = tri.get_Vertex(0);
                XYZ pTemp2 = tri.get_Vertex(1);
                XYZ pTemp3 = tri.get_Vertex(2);

                int ind1 = (int)tri.get_Index(0);
                int ind2 = (int)tri.get_Index(1);
                int ind3 = (int)tri.get_Index(2);

                // Calculate normal direction for triangle
                XYZ tmpNormal = null;
                try
                {
                    tmpNormal = (pTemp2.Subtract(pTemp1)).Normalize().CrossProduct((pTemp3.Subtract(pTemp1)).Normalize());
                    tmpNormal = tmpNormal.Normalize();
                }
                catch
                {
                    // In rare cases the normal may be zero, which will throw an exception
                    // We store these in a special list that we handle separately
                    problemTris.Add(ind);
                    continue;
                }

                // Calculate the "distance from the origin" of the plane that contains this face
                double tmpOrigDist = tmpNormal.DotProduct(pTemp1);
                // The plane key pairs the unit normal with the foot of the perpendicular from the
                // origin, e.g. normal (0,0,1) through a point at z 3 gives (0,0,3); triangles with
                // equal keys share one PlanarInfo. Opposite-facing triangles on the same plane
                // have different normals and so different keys.
                XYZ movingOriginDist = new XYZ(tmpNormal.X * tmpOrigDist, tmpNormal.Y * tmpOrigDist, tmpNormal.Z * tmpOrigDist);
                PlanarInfo planarInfo = null;
                PlanarKey planarKey = new PlanarKey(tmpNormal, movingOriginDist);

                // Associate this triangle with its plane in our dictionary,
                // creating a new entry for the planar surface if necessary.
                if (planarDict.TryGetValue(planarKey, out planarInfo))
                {
                    planarInfo.TriangleList.Add(ind);
                }
                else
                {
                    planarInfo = new PlanarInfo();
                    planarInfo.TriangleList.Add(ind);
                    planarDict[planarKey] = planarInfo;
                }

                // Store this triangle into the vertex groupings of the PlanarInfo
                planarInfo.AddTriangleIndexToVertexGrouping(ind, ind1);
                // Registering the triangle under all three vertices is what lets the growth loop
                // below look up same-plane neighbours by vertex through TrianglesAtVertexList.
                planarInfo.AddTriangleIndexToVertexGrouping(ind, ind2);
                planarInfo.AddTriangleIndexToVertexGrouping(ind, ind3);
            }

            // Iterate over our planes, and try to combine any associated triangles
            // into larger quads and polygons

            foreach (PlanarInfo planarInfo in planarDict.Values)
            {
                // Triangles are taken as seeds in list order; solvedTris is per plane, so a
                // triangle can only join polygons of its own plane.
                List<int> triIdSet = planarInfo.TriangleList.ToList<int>();

                HashSet<int> solvedTris = new HashSet<int>();

                int coplanarFaceCount = triIdSet.Count;
                for (int coplanarFace = 0; coplanarFace < coplanarFaceCount; coplanarFace++)
                {

                    int triId = triIdSet[coplanarFace];

                    if (solvedTris.Contains(triId))
                    {
                        // This triangle is already part of a finished combined face
                        continue;
                    }


                    MeshTriangle tri = mesh.get_Triangle(triId);
                    // This snapshot lets the triangles absorbed by this one growth be recovered
                    // later as solvedTris minus solvedBefore.
                    HashSet<int> solvedBefore = new HashSet<int>(solvedTris);

                    // Create a new polygonal facet starting with the triangle we found up top.
                    // We will try to add edge-adjacent triangles to this list until we can't
                    // add any more this way.

                    HashSet<int> trisAdded = new HashSet<int>();
                    // markupPolygon holds the vertex cycle in order, and trisAdded holds the same
                    // vertex indices as a set for fast membership tests.
                    LinkedList<int> markupPolygon = new LinkedList<int>();

                    solvedTris.Add(triId);

                    // Start off the list with the triangle we found and processed
                    markupPolygon.AddLast((int)tri.get_Index(0));
                    markupPolygon.AddLast((int)tri.get_Index(1));
                    markupPolygon.AddLast((int)tri.get_Index(2));

                    // Remember all vertices that are part of this polygon so far
                    trisAdded.Add((int)tri.get_Index(0));
                    trisAdded.Add((int)tri.get_Index(1));
                    trisAdded.Add((int)tri.get_Index(2));

                    // Extend the current polygon until it can't be extended any further
                    // Extending this polygon means adding edge-adjacent triangles to the list,
                    // until the list can't be extended anymore this way
                    bool foundNewFace;
                    do
                    {
                        foundNewFace = false;

                        // Check all edges of the polygon under construction

                        foreach (int idx in markupPolygon)
                        {

                            int origPointInd = idx;

                            // The following search is potentially very slow!

                            foreach (int trisFanId in planarInfo.TrianglesAtVertexList[origPointInd])
                            {
                                // Skip all triangles we already looked at

                                if (solvedTris.Contains(trisFanId))
                                {
                                    continue;
                                }

                                MeshTriangle trisFan = mesh.get_Triangle(trisFanId);

                                // A candidate qualifies when two of its vertices are already in
                                // the polygon. B and C are picked from its winding so that C, the
                                // third vertex, goes right after B; when the neighbour winds
                                // opposite to the shared edge, as consistently oriented triangles
                                // do, this places C between the edge's two ends. -1 means no
                                // match.
                                int addIdB = -1, addIdC = -1;

                                if (trisAdded.Contains((int)trisFan.get_Index(0)))
                                {
                                    if (trisAdded.Contains((int)trisFan.get_Index(1)))
                                    {
                                        addIdB = (int)trisFan.get_Index(1);
                                        addIdC = (int)trisFan.get_Index(2);
                                    }
                                    else if (trisAdded.Contains((int)trisFan.get_Index(2)))
                                    {
                                        addIdB = (int)trisFan.get_Index(0);
                                        addIdC = (int)trisFan.get_Index(1);
                                    }
                                }
                                else if (trisAdded.Contains((int)trisFan.get_Index(1)) &&
                                    trisAdded.Contains((int)trisFan.get_Index(2)))
                                {
                                    addIdB = (int)trisFan.get_Index(2);
                                    addIdC = (int)trisFan.get_Index(0);
                                }


                                if (addIdB != -1 && addIdC != -1)
                                {
                                    // Find returns the first node holding B, and C is inserted
                                    // after it even if C is already in the list; that is how a
                                    // repeated vertex can appear and later fail the count check.
                                    LinkedListNode<int> addB = markupPolygon.Find(addIdB);

                                    markupPolygon.AddAfter(addB, addIdC);

                                    foundNewFace = true;

                                    solvedTris.Add(trisFanId);

                                    trisAdded.Add(addIdC);

                                    // Breaking at once matters: markupPolygon just changed, and
                                    // continuing the foreach over it would make the LinkedList
                                    // enumerator throw; the do-while then restarts the scan from
                                    // the head.
                                    break;
                                }

                            }

                            if (foundNewFace)
                            {
                                break;
                            }
                        }
                        // The bool foundNewFace tells us whether we added a new triangle,
                        // and hence changed the polygon we're constructing
                        // (If we verified the current markupPolygon is exhaustively explored
                        // we could also stop attempting to extend it here.)
                    } while (foundNewFace);

                    // Each insert adds a node but only a new vertex grows trisAdded, so equal
                    // counts mean no vertex repeats and the cycle is kept as one facet. Otherwise
                    // every triangle absorbed in this growth, the seed included, is emitted alone
                    // as a three-index facet.
                    if (markupPolygon.Count == trisAdded.Count)
                    {
                        // If the result is a valid polygon, add it to the selected facets list
                        selectedFacets.Add(markupPolygon);
                        continue;
                    }
                    else
                    {
                        // We did not find a valence 3 or 4 polygon
                        // Add all triangles as quads into the selected list

                        foreach (int id in solvedTris.Except(solvedBefore))
                        {
                            MeshTriangle triTemp = mesh.get_Triangle(id);
                            LinkedList<int> faceArray = new LinkedList<int>();
                            faceArray.AddLast((int)triTemp.get_Index(0));
                            faceArray.AddLast((int)triTemp.get_Index(1));
                            faceArray.AddLast((int)triTemp.get_Index(2));

                            selectedFacets.Add(faceArray);

                        }
                    }

                }
            }



            // Finally, go through all triangles that have zero normals, and add
            // them as their own facets
            foreach (int ind in problemTris)
            {
                // Degenerate triangles skip plane grouping and are appended last, each as its own
                // facet.
                MeshTriangle tri = mesh.get_Triangle(ind);

                LinkedList<int> faceArray = new LinkedList<int>();
                faceArray.AddLast((int)tri.get_Index(0));
                faceArray.AddLast((int)tri.get_Index(1));
                faceArray.AddLast((int)tri.get_Index(2));
                selectedFacets.Add(faceArray);
            }

            return selectedFacets;

        }


        /// <summary>
        /// A FamilyInstance supplies GetOriginalGeometry, its geometry before instance-level
        /// changes such as joins and cuts; other elements use get_Geometry with default Options.
        /// </summary>
        public static List<Face> GetElemFaces(Element elem)
        {
            Options options = new Options();
            GeometryElement ele = null;

            if (elem is FamilyInstance)
            {
                ele = (elem as FamilyInstance).GetOriginalGeometry(options);
            }
            else
                ele = elem.get_Geometry(options);



            IList<Solid> solids = new List<Solid>();
            IList<Mesh> meshes = new List<Mesh>();
            List<Face> faces = new List<Face>();
            IList<GeometryElement> handledGeoElems = new List<GeometryElement>();

            // The faces of every collected solid are returned, but if any mesh was collected the
            // method throws instead of returning.
            CollectSolidMeshGeometry(ele, solids, meshes, handledGeoElems, false, true);


            foreach (Solid s in solids)
            {
                foreach (Face f in s.Faces)
                {
                    faces.Add(f);
                }
            }

            if (meshes.Count != 0)
            {
                throw new Exception("网格解析失败!");
            }

            return faces;
        }

        public static List<Line> GetOutline(Element elem)
        {
            List<Line> lines = new List<Line>();

            // Only the first solid from GetElemSolids is examined, so at least one must exist.
            // Within it, the first planar face whose normal is parallel to +Z or −Z under a π/60
            // tolerance is used, and the search stops there.
            List<Solid> sol = GetElemSolids(elem).ToList();
            foreach (Face f in sol[0].Faces)
            {
                PlanarFace pf = f as PlanarFace;

                if (pf != null)
                {
                    if (IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(pf).Normalize(), XYZ.BasisZ, Math.PI / 60)
                      || IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(pf).Negate().Normalize(), XYZ.BasisZ, Math.PI / 60))
                    {
                        // Consecutive vertices of the face's triangulation are joined into lines,
                        // and j wraps the last index to 0, so n vertices give n lines closing back
                        // to the first, e.g. 4 vertices give 0-1, 1-2, 2-3, 3-0.
                        for (int i = 0; i < pf.Triangulate().Vertices.Count; i++)
                        {
                            XYZ st = pf.Triangulate().Vertices[i];
                            int j = i + 1 < pf.Triangulate().Vertices.Count ? i + 1 : (i + 1) % pf.Triangulate().Vertices.Count;

                            XYZ end = pf.Triangulate().Vertices[j];
                            lines.Add(Autodesk.Revit.DB.Line.CreateBound(st, end));
                        }
                        break;
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 面切分，参考Revit API
        /// </summary>
        /// <param name="mesh"></param>
        /// <returns></returns>
        public static IList<LinkedList<int>> ConvertTrianglesToPlanarFacets(Mesh mesh)
        {
            // Same plane grouping and polygon growth as GetFacets, with two differences: a bool
            // isAdd flags a match instead of −1 markers, and each PlanarInfo's triangle list is
            // indexed directly rather than copied.
            IList<LinkedList<int>> selectedFacets = new List<LinkedList<int>>();

            int lenMeshInd = mesh.NumTriangles;
            // Iterate through all triangles
            IList<int> problemTris = new List<int>();
            Dictionary<PlanarKey, PlanarInfo> planarDict = new Dictionary<PlanarKey, PlanarInfo>();

            for (int ind = 0; ind < lenMeshInd; ind++)
            {

                MeshTriangle tri = mesh.get_Triangle(ind);
                XYZ pTemp1 = tri.get_Vertex(0);
                XYZ pTemp2 = tri.get_Vertex(1);
                XYZ pTemp3 = tri.get_Vertex(2);

                int ind1 = (int)tri.get_Index(0);
                int ind2 = (int)tri.get_Index(1);
                int ind3 = (int)tri.get_Index(2);

                // Calculate normal direction for triangle
                XYZ tmpNormal = null;
                try
                {
                    tmpNormal = (pTemp2.Subtract(pTemp1)).Normalize().CrossProduct((pTemp3.Subtract(pTemp1)).Normalize());
                    tmpNormal = tmpNormal.Normalize();
                }
                catch
                {
                    // In rare cases the normal may be zero, which will throw an exception
                    // We store these in a special list that we handle separately
                    problemTris.Add(ind);
                    continue;
                }

                // Calculate the "distance from the origin" of the plane that contains this face
                double tmpOrigDist = tmpNormal.DotProduct(pTemp1);
                XYZ movingOriginDist = new XYZ(tmpNormal.X * tmpOrigDist, tmpNormal.Y * tmpOrigDist, tmpNormal.Z * tmpOrigDist);



                PlanarInfo planarInfo = new PlanarInfo();
                PlanarKey planarKey = new PlanarKey(tmpNormal, movingOriginDist);

                // Associate this triangle with its plane in our dictionary,
                // creating a new entry for the planar surface if necessary.
                if (planarDict.TryGetValue(planarKey, out planarInfo))
                {
                    planarInfo.TriangleList.Add(ind);
                }
                else
                {
                    planarInfo = new PlanarInfo();
                    planarInfo.TriangleList.Add(ind);
                    planarDict[planarKey] = planarInfo;
                }

                // Store this triangle into the vertex groupings of the PlanarInfo
                planarInfo.AddTriangleIndexToVertexGrouping(ind, ind1);
                planarInfo.AddTriangleIndexToVertexGrouping(ind, ind2);
                planarInfo.AddTriangleIndexToVertexGrouping(ind, ind3);
            }

            // Iterate over our planes, and try to combine any associated triangles
            // into larger quads and polygons

            foreach (PlanarInfo planarInfo in planarDict.Values)
            {
                IList<int> triIdSet = planarInfo.TriangleList;

                HashSet<int> solvedTris = new HashSet<int>();

                int coplanarFaceCount = triIdSet.Count;
                for (int coplanarFace = 0; coplanarFace < coplanarFaceCount; coplanarFace++)
                {
                    int triId = triIdSet[coplanarFace];

                    if (solvedTris.Contains(triId))
                    {
                        // This triangle is already part of a finished combined face
                        continue;
                    }

                    MeshTriangle tri = mesh.get_Triangle(triId);
                    HashSet<int> solvedBefore = new HashSet<int>(solvedTris);

                    // Create a new polygonal facet starting with the triangle we found up top.
                    // We will try to add edge-adjacent triangles to this list until we can't
                    // add any more this way.

                    HashSet<int> trisAdded = new HashSet<int>();
                    LinkedList<int> markupPolygon = new LinkedList<int>();

                    solvedTris.Add(triId);

                    // Start off the list with the triangle we found and processed
                    markupPolygon.AddLast((int)tri.get_Index(0));
                    markupPolygon.AddLast((int)tri.get_Index(1));
                    markupPolygon.AddLast((int)tri.get_Index(2));

                    // Remember all vertices that are part of this polygon so far
                    trisAdded.Add((int)tri.get_Index(0));
                    trisAdded.Add((int)tri.get_Index(1));
                    trisAdded.Add((int)tri.get_Index(2));

                    // Extend the current polygon until it can't be extended any further
                    // Extending this polygon means adding edge-adjacent triangles to the list,
                    // until the list can't be extended anymore this way
                    bool foundNewFace;
                    do
                    {
                        foundNewFace = false;

                        // Check all edges of the polygon under construction

                        foreach (int idx in markupPolygon)
                        {

                            int origPointInd = idx;

                            // The following search is potentially very slow!

                            foreach (int trisFanId in planarInfo.TrianglesAtVertexList[origPointInd])
                            {
                                // Skip all triangles we already looked at

                                if (solvedTris.Contains(trisFanId))
                                {
                                    continue;
                                }

                                MeshTriangle trisFan = mesh.get_Triangle(trisFanId);

                                // The zero defaults carry no meaning; only isAdd says whether B
                                // and C were set, since 0 is a valid vertex index.
                                int addIdB = 0, addIdC = 0;
                                bool isAdd = false;

                                if (trisAdded.Contains((int)trisFan.get_Index(0)))
                                {
                                    if (trisAdded.Contains((int)trisFan.get_Index(1)))
                                    {
                                        addIdB = (int)trisFan.get_Index(1);
                                        addIdC = (int)trisFan.get_Index(2);
                                        isAdd = true;
                                    }
                                    else if (trisAdded.Contains((int)trisFan.get_Index(2)))
                                    {
                                        addIdB = (int)trisFan.get_Index(0);
                                        addIdC = (int)trisFan.get_Index(1);
                                        isAdd = true;
                                    }
                                }
                                else if (trisAdded.Contains((int)trisFan.get_Index(1)) &&
                                    trisAdded.Contains((int)trisFan.get_Index(2)))
                                {
                                    addIdB = (int)trisFan.get_Index(2);
                                    addIdC = (int)trisFan.get_Index(0);
                                    isAdd = true;
                                }


                                if (isAdd)
                                {
                                    LinkedListNode<int> addB = markupPolygon.Find(addIdB);

                                    // As in GetFacets, C goes after the first node holding B, and
                                    // the scan breaks at once because the list being enumerated
                                    // has changed.
                                    markupPolygon.AddAfter(addB, addIdC);

                                    foundNewFace = true;

                                    solvedTris.Add(trisFanId);

                                    trisAdded.Add(addIdC);

                                    break;
                                }

                            }

                            if (foundNewFace)
                            {
                                break;
                            }
                        }
                        // The bool foundNewFace tells us whether we added a new triangle,
                        // and hence changed the polygon we're constructing
                        // (If we verified the current markupPolygon is exhaustively explored
                        // we could also stop attempting to extend it here.)
                    } while (foundNewFace);

                    // Equal counts mean no vertex was inserted twice, so the cycle is kept;
                    // otherwise the triangles absorbed since solvedBefore are returned one by one.
                    if (markupPolygon.Count == trisAdded.Count)
                    {
                        selectedFacets.Add(markupPolygon);
                        continue;
                    }
                    else
                    {
                        // We did not find a valence 3 or 4 polygon
                        // Add all triangles as quads into the selected list

                        foreach (int id in solvedTris.Except(solvedBefore))
                        {
                            MeshTriangle triTemp = mesh.get_Triangle(id);
                            LinkedList<int> faceArray = new LinkedList<int>();
                            faceArray.AddLast((int)triTemp.get_Index(0));
                            faceArray.AddLast((int)triTemp.get_Index(1));
                            faceArray.AddLast((int)triTemp.get_Index(2));

                            selectedFacets.Add(faceArray);

                        }
                    }

                }
            }



            // Finally, go through all triangles that have zero normals, and add
            // them as their own facets
            foreach (int ind in problemTris)
            {
                // Triangles whose normal could not be normalized are emitted last, one facet each.
                MeshTriangle tri = mesh.get_Triangle(ind);

                LinkedList<int> faceArray = new LinkedList<int>();
                faceArray.AddLast((int)tri.get_Index(0));
                faceArray.AddLast((int)tri.get_Index(1));
                faceArray.AddLast((int)tri.get_Index(2));
                selectedFacets.Add(faceArray);
            }

            return selectedFacets;

        }

        /// <summary>
        /// Appends every curve of every edge loop to curves, keeping what it already held, and
        /// returns true when any curve is not a Line.
        /// </summary>
        public static bool GetFaceCurves(PlanarFace face, ref CurveArray curves)
        {
            bool bHasArc = false;
            foreach (CurveLoop loop in face.GetEdgesAsCurveLoops())
            {
                foreach (Curve curve in loop)
                {
                    if (!(curve is Line))
                    {
                        bHasArc = true;
                    }
                    curves.Append(curve);
                }
            }

            return bHasArc;
        }

        //求二维多边形的逆/顺时针
        public static int ClockWise(List<UV> points)
        {
            // Counts turn directions. For each three consecutive vertices, with wraparound, the
            // cross product z of edges i→j and j→k adds 1 for a left turn and subtracts 1 for a
            // right one; collinear triples add nothing. Fewer than 3 points return 0.
            int n = points.Count;
            if (n < 3)
            {
                return 0;
            }

            int clockWise = 0; //顺逆数

            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                int k = (i + 2) % n;
                double z = (points[j].U - points[i].U) * (points[k].V - points[j].V);
                z -= (points[j].V - points[i].V) * (points[k].U - points[j].U);
                if (z < 0)
                {
                    clockWise -= 1; // 顺时针
                }
                else if (z > 0)
                {
                    clockWise += 1; //逆时针
                }
            }

            // The majority decides: more left turns return −1, more right turns 1, and a tie 0.
            // Example: square (0,0),(1,0),(1,1),(0,1) gives z = 1 at all four corners, a count of
            // 4, and so −1 for this counter-clockwise order when V points up.
            if (clockWise > 0)
            {
                return -1;
            }
            else if (clockWise < 0)
            {
                return 1;
            }

            return 0;
        }

    }
}
