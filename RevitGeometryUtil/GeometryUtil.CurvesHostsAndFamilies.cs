/*
 * Static Revit geometry helpers for the partial GeometryUtil class. They merge two parallel lines
 * or two arcs on the same circle, and order a planar face's edge loops into one outer boundary
 * followed by holes with consistent winding. Other helpers test overlap and face contact between
 * child and parent elements, pick a single top or bottom planar face, take Z ranges and XY
 * diagonals of point loops, read wall layers, build rotations that align a vector with an axis,
 * and inspect an instance's family document for its modelling element. CombainCurve calls
 * CanCombain first. The two GetFaceLoops overloads write only into output slots the caller has
 * already created, and the family probes open the family with EditFamily and filter its elements
 * by class.
 */
using GLDRevitAPI;
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        // 判断两条curve是否可以合并成一条Curve
        // 要求类型相同，方向相同
        public static bool CanCombain(Curve left, Curve right)
        {
            // Curves of different runtime types never merge, so a Line paired with an Arc gives
            // false. Only Line and Arc pairs can give true; any other type falls through to false.
            Type t1 = left.GetType();
            Type t2 = right.GetType();
            if (t1 != t2)
            {
                return false;
            }
            if (left is Line)
            {
                Line l1 = left as Line;
                Line l2 = right as Line;
                // A near-zero cross product accepts both equal and opposite directions, e.g.
                // (1,0,0) with (-1,0,0). The lines need not share a supporting line here;
                // CombainCurve then requires a shared endpoint.
                if (l1.Direction.CrossProduct(l2.Direction).IsAlmostEqualTo(XYZ.Zero))    // 方向一至
                {
                    return true;
                }
            }
            else if (left is Arc)
            {
                Arc ac1 = left as Arc;
                Arc ac2 = right as Arc;
                // A cyclic arc is rejected before the centre test, so two full circles never
                // combine.
                if (left.IsCyclic || right.IsCyclic)
                {
                    return false;
                }
                // Arcs match when their centres coincide and their radii differ by less than 0.001
                // in model units; radii 2.0 and 2.0005 pass, 2.0 and 2.002 do not.
                if (ac1.Center.IsAlmostEqualTo(ac2.Center) && Math.Abs(ac1.Radius - ac2.Radius) < 0.001)
                {
                    return true;
                }
            }
            return false;
        }


        // 合并两条曲线
        // 不能合并或不相连时返回null
        public static Curve CombainCurve(Curve left, Curve right)
        {
            if (!CanCombain(left, right))
            {
                return null;
            }
            // The four endpoint comparisons below are independent ifs, so when several end pairs
            // coincide, the last matching test decides j_pt, l_pt and r_pt.
            XYZ l_spt = left.GetEndPoint(0);
            XYZ l_ept = left.GetEndPoint(1);
            XYZ r_spt = right.GetEndPoint(0);
            XYZ r_ept = right.GetEndPoint(1);
            XYZ l_pt = null;
            XYZ r_pt = null;
            XYZ j_pt = null;

            if (l_spt.IsAlmostEqualTo(r_spt))
            {
                j_pt = l_spt;
                l_pt = l_ept;
                r_pt = r_ept;
            }
            if(l_spt.IsAlmostEqualTo(r_ept))
            {
                j_pt = l_spt;
                l_pt = l_ept;
                r_pt = r_spt;
            }
            if(l_ept.IsAlmostEqualTo(r_spt))
            {
                j_pt = l_ept;
                l_pt = l_spt;
                r_pt = r_ept;
            }
            if(l_ept.IsAlmostEqualTo(r_ept))
            {
                j_pt = l_ept;
                l_pt = l_spt;
                r_pt = r_spt;
            }
            
            // No shared endpoint means the curves do not meet end to end, so null is returned even
            // though CanCombain passed.
            if (j_pt == null)
            {
                return null;
            }
            else
            {
                if (left is Arc)
                {
                    // Arc.Create takes two ends and a point on the arc; the join point serves as
                    // that interior point. Quarter arcs of the unit circle meeting at (0,1,0),
                    // from (1,0,0) and to (-1,0,0), give one half arc through (0,1,0).
                    return Arc.Create(l_pt, r_pt, j_pt);
                }
                else if (left is Line)
                {
                    // The merged line runs from the free end of left to the free end of right and
                    // drops the join point; (0,0,0)-(1,0,0) with (1,0,0)-(3,0,0) gives
                    // (0,0,0)-(3,0,0).
                    return Line.CreateBound(l_pt, r_pt);
                }
                else
                {
                    return null;
                }
            }
        }

        // 面上点按照边界回路来排序并获得不接收两种方向的回路
        public static void GetFaceLoops(PlanarFace face, List<List<Pt3D>> loopRes, Transform trans, bool needReverse = false)
        {
            // The outer loop goes to loopRes[0] and holes to loopRes[1] onward. The caller must
            // create these lists beforehand, since this method only appends points and never adds
            // lists. Nothing is written for a null face.
            if (face == null)
            {
                return;
            }

            // Each LoopWithArea gets this normal with its points, and the sign of GetArea is then
            // read below as the loop's winding relative to the face.
            XYZ normal = face.GetPlanceFaceNormal().Normalize();
            List<LoopWithArea> lst = new List<LoopWithArea>();

            // EdgeLoops yields one EdgeArray per boundary; SearchLoopByOrder turns each into
            // ordered points, and a false result drops that loop.
            EdgeArrayArray eArrayArray = face.EdgeLoops;
            foreach (EdgeArray eArray in eArrayArray)
            {
                List<XYZ> loop = new List<XYZ>();

                // 这个函数的存在是因为找面回路不能确保按照边界回路的顺序，有时候面的EdgeArray也是无序的。
                // 该函数的原理为在边界回路的头尾点做标记，每次都往后寻找没有标记的为头点，此头点遍历的点都做标记
                if (SearchLoopByOrder(eArray, face, loop))
                { 
                    // Loops of fewer than three points enclose no area and are dropped, so lst can
                    // be shorter than EdgeLoops.
                    if (loop.Count > 2)
                    {
                        LoopWithArea element = new LoopWithArea();
                        element.SetLoop(normal, loop);
                        lst.Add(element);
                    }                    
                }
            }

            List<int> plusIndexLst = new List<int>();
            List<int> minusIndexLst = new List<int>();
            {
                // A lone loop is taken as the outer boundary and written forward, or backward when
                // its area is negative, so it is stored with the winding whose area is positive;
                // CombinSameDirPoint then runs on the finished list.
                if (lst.Count == 1)
                {
                    List<XYZ> ptLst = lst[0].GetLoop();
                    if (lst[0].GetArea() < 0)
                    {
                        // 方向相反
                        for (int i = ptLst.Count - 1; i >= 0; i--)
                        {
                            AddPointToLoops(loopRes[0], ptLst[i], trans, needReverse);
                        }
                    }
                    else
                    {
                        // 方向一致
                        foreach (XYZ pt in ptLst)
                        {
                            AddPointToLoops(loopRes[0], pt, trans, needReverse);
                        }
                    }
                    CombinSameDirPoint(loopRes[0]);
                    return;
                }
                else
                {
                    if (lst.Count > 0)
                    {
                        // 将所有回路按照面积大小排序，取面积最大的回路为顺时针
                        LoopWithAreaComparer comp = new LoopWithAreaComparer();
                        // After sorting with LoopWithAreaComparer, the last entry is taken as the
                        // reference outer loop, and its sign alone sets plus.
                        lst.Sort(0, lst.Count, comp);

                        // plus is true when the reference loop is negative; the outer loop and
                        // every hole are then written in reverse so the outer boundary ends up
                        // positive.
                        bool plus = lst[lst.Count - 1].GetArea() < 0;

                        // 将所有回路按照方向分开，存放两个分开的序列
                        for (int i = 0; i < lst.Count; i++)
                        {
                            // Loops with the reference loop's sign, or with zero area, go to
                            // plusIndexLst, and opposite-signed loops become holes in
                            // minusIndexLst. Sorted areas [4, 9, -50] give plus = true,
                            // plusIndexLst = {2} and minusIndexLst = {0, 1}.
                            if (plus)
                            {
                                if (lst[i].GetArea() > 0)
                                {
                                    minusIndexLst.Add(i);
                                }
                                else
                                {
                                    plusIndexLst.Add(i);
                                }
                            }
                            else
                            {
                                if (lst[i].GetArea() < 0)
                                {
                                    minusIndexLst.Add(i);
                                }
                                else
                                {
                                    plusIndexLst.Add(i);
                                }
                            }
                        }

                        // 将外部大轮廓放置在一起
                        if (plusIndexLst.Count == 1)
                        {
                            // Reached only when exactly one loop shares the outer sign; with two
                            // or more such loops nothing is written to loopRes at all.
                            List<XYZ> ptLst = lst[plusIndexLst[0]].GetLoop();

                            if (plus)
                            {
                                // 方向相反
                                for (int i = ptLst.Count - 1; i >= 0; i--)
                                {
                                    AddPointToLoops(loopRes[0], ptLst[i], trans, needReverse);
                                }
                            }
                            else
                            {
                                // 方向一致
                                foreach (XYZ pt in ptLst)
                                {
                                    AddPointToLoops(loopRes[0], pt, trans, needReverse);
                                }
                            }
                            CombinSameDirPoint(loopRes[0]);                            

                            // 逐个新建Loop，将内部洞口添加
                            for (int i = 0; i < minusIndexLst.Count; i++)
                            {
                                // Hole i goes to loopRes[i + 1] in minusIndexLst order and is
                                // reversed together with the outer loop, so holes keep the winding
                                // opposite to it. Holes beyond the lists the caller created are
                                // skipped without notice.
                                List<XYZ> ptLst2 = lst[minusIndexLst[i]].GetLoop();
                                if (plus)
                                {
                                    // 方向相反
                                    for (int j = ptLst2.Count - 1; j >= 0; j--)
                                    {
                                        if (loopRes.Count > i + 1)
                                        {
                                            AddPointToLoops(loopRes[i + 1], ptLst2[j], trans, needReverse);
                                        }
                                    }
                                }
                                else
                                {
                                    // 方向一致
                                    foreach (XYZ pt in ptLst2)
                                    {
                                        if (loopRes.Count > i + 1)
                                        {
                                            AddPointToLoops(loopRes[i + 1], pt, trans, needReverse);
                                        }
                                    }
                                }
                                if (loopRes.Count > i + 1)
                                {
                                    CombinSameDirPoint(loopRes[i + 1]);
                                }
                            }
                        }
                    }
                }
            }
        }

        // 和上面不同的地方是对curve的结果也做了记录
        public static void GetFaceLoops(PlanarFace face, List<CurveRecord> loopRecords, Transform trans, List<List<Curve>> m_loopCvs, bool needReverse = false)
        {
            // Same ordering as the other overload, but each record in loopRecords gets its points
            // in Pts and, in NPos, the index of its source loop. The edge curves of every kept
            // loop are appended to m_loopCvs.
            if (face == null)
            {
                return;
            }

            XYZ normal = face.GetPlanceFaceNormal().Normalize();
            List<LoopWithArea> lst = new List<LoopWithArea>();

            EdgeArrayArray eArrayArray = face.EdgeLoops;
            foreach (EdgeArray eArray in eArrayArray)
            {
                List<XYZ> loop = new List<XYZ>();

                // 这个函数的存在是因为找面回路不能确保按照边界回路的顺序，有时候面的EdgeArray也是无序的。
                // 该函数的原理为在边界回路的头尾点做标记，每次都往后寻找没有标记的为头点，此头点遍历的点都做标记
                if (SearchLoopByOrder(eArray, face, loop))
                {
                    if (loop.Count > 2)
                    {
                        LoopWithArea element = new LoopWithArea();
                        element.SetLoop(normal, loop);
                        lst.Add(element);
                        // SetPos stores the loop's index before sorting. Because the matching
                        // curve list is added to m_loopCvs in the same step, NPos indexes
                        // m_loopCvs correctly when that list starts empty.
                        element.SetPos(lst.Count - 1);

                        List<Curve> cvLst = new List<Curve>();
                        foreach (Edge edge in eArray)
                        {
                            // AsCurveFollowingFace orients each edge curve as seen from this face;
                            // curves are taken in the EdgeArray's own order, which the comment
                            // above notes may not follow the loop.
                            cvLst.Add(edge.AsCurveFollowingFace(face));
                        }
                        m_loopCvs.Add(cvLst);
                    }
                }
            }

            List<int> plusIndexLst = new List<int>();
            List<int> minusIndexLst = new List<int>();
            {
                if (lst.Count == 1)
                {
                    List<XYZ> ptLst = lst[0].GetLoop();
                    if (lst[0].GetArea() < 0)
                    {
                        // 方向相反
                        for (int i = ptLst.Count - 1; i >= 0; i--)
                        {
                            AddPointToLoops(loopRecords[0].Pts, ptLst[i], trans, needReverse);
                        }
                    }
                    else
                    {
                        // 方向一致
                        foreach (XYZ pt in ptLst)
                        {
                            AddPointToLoops(loopRecords[0].Pts, pt, trans, needReverse);
                        }
                    }
                    // NPos lets a caller find this loop's edge curves as m_loopCvs[NPos].
                    loopRecords[0].NPos = lst[0].GetPos();
                    CombinSameDirPoint(loopRecords[0].Pts);
                }
                else if (lst.Count > 0)
                {
                    // 将所有回路按照面积大小排序，取面积最大的回路为顺时针
                    LoopWithAreaComparer comp = new LoopWithAreaComparer();
                    lst.Sort(0, lst.Count, comp);

                    bool plus = lst[lst.Count - 1].GetArea() < 0;

                    // 将所有回路按照方向分开，存放两个分开的序列
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (plus)
                        {
                            if (lst[i].GetArea() > 0)
                            {
                                minusIndexLst.Add(i);
                            }
                            else
                            {
                                plusIndexLst.Add(i);
                            }
                        }
                        else
                        {
                            if (lst[i].GetArea() < 0)
                            {
                                minusIndexLst.Add(i);
                            }
                            else
                            {
                                plusIndexLst.Add(i);
                            }
                        }
                    }

                    // 将外部大轮廓放置在一起
                    if (plusIndexLst.Count == 1)
                    {
                        // Reached only when exactly one loop shares the outer sign; any other
                        // count leaves loopRecords untouched.
                        List<XYZ> ptLst = lst[plusIndexLst[0]].GetLoop();

                        // As in the overload above, loops are reversed when the outer loop is
                        // negative.
                        foreach (XYZ pt in plus ? Enumerable.Reverse(ptLst) : ptLst)
                        {
                            AddPointToLoops(loopRecords[0].Pts, pt, trans, needReverse);
                        }

                        loopRecords[0].NPos = lst[plusIndexLst[0]].GetPos();
                        CombinSameDirPoint(loopRecords[0].Pts);

                        // 逐个新建Loop，将内部洞口添加
                        for (int i = 0; i < minusIndexLst.Count; i++)
                        {
                            List<XYZ> ptLst2 = lst[minusIndexLst[i]].GetLoop();
                            // Enumerable.Reverse yields a reversed sequence without changing the
                            // stored list, matching the index-descending loops of the other
                            // overload.
                            foreach (XYZ pt in plus ? Enumerable.Reverse(ptLst2) : ptLst2)
                            {
                                if (loopRecords.Count > i + 1)
                                {
                                    AddPointToLoops(loopRecords[i + 1].Pts, pt, trans, needReverse);
                                }
                            }

                            // Records past the end of loopRecords are skipped, so extra holes lose
                            // both their points and their NPos.
                            if (loopRecords.Count > i + 1)
                            {
                                loopRecords[i + 1].NPos = lst[minusIndexLst[i]].GetPos();
                                CombinSameDirPoint(loopRecords[i + 1].Pts);
                            }
                        }
                    }
                }
            }
        }

        // 判断边界框是否相交
        // child 子元素边界框; parent 父层元素边界框
        public static bool IsParentEdo (BoundingBoxXYZ child, BoundingBoxXYZ parent)
        {
            // Null boxes count as not intersecting. The six comparisons look for a gap along X, Y
            // or Z. Because they are strict, boxes that only touch, e.g. child Min.X = 5 and
            // parent Max.X = 5, count as intersecting.
            if (child == null || parent == null)
            {
                return false;
            }

            // 相交的条件是不相交的条件相反
            if( parent.Max.X < child.Min.X ||
                child.Max.X < parent.Min.X ||
                parent.Max.Y < child.Min.Y ||
                child.Max.Y < parent.Min.Y ||
                parent.Max.Z < child.Min.Z ||
                child.Max.Z < parent.Min.Z)
            {
                return false;
            }
            return true;
        }

        // 判断child的x,y对角点是否和parent的x,y对角点连线垂直于dir方向
        public static bool IsParentEdo2(BoundingBoxXYZ child, BoundingBoxXYZ parent, XYZ dir)
        {
            // xy1 runs from parent.Min to child.Max and xy2 from parent.Max to child.Min, and
            // either being perpendicular to dir per IsPerpendicular gives true. With dir = Z,
            // child.Max = (3,3,5) and parent.Min = (0,0,5) give xy1 = (3,3,0), so the child's top
            // lies at the parent's bottom level.
            XYZ xy1 = child.Max.Subtract(parent.Min);
            XYZ xy2 = child.Min.Subtract(parent.Max);
            if (IsPerpendicular(xy1, dir)
                || IsPerpendicular(xy2, dir))
            {
                return true;
            }
            return false;
        }

        // 判断子实体的底面和父实体的顶底面是否有相交
        public static bool IsParentEdoByIntersectFace(FaceArray faceCArrays, FaceArray facePArrays, XYZ dir)
        {
            // Only planar child faces whose normal IsParallel reports parallel to dir within the
            // fixed tolerance are kept, then paired with each parent face passing the same test.
            // The first pair where IsIncluded(child, parent) holds returns true; curved faces are
            // skipped, and no qualifying pair gives false.
            foreach(Face face in faceCArrays)
            {
                PlanarFace cPFace = face as PlanarFace;
                if (cPFace == null)
                {
                    continue;
                }

                if (!IsParallel(cPFace.GetPlanceFaceNormal(), dir, 0.05235987755982988))
                {
                    continue;
                }

                foreach(Face face2 in facePArrays)
                {
                    PlanarFace pPFace = face2 as PlanarFace;
                    if (pPFace == null)
                    {
                        continue;
                    }

                    if (!IsParallel(pPFace.GetPlanceFaceNormal(), dir, 0.05235987755982988))
                    {
                        continue;
                    }

                    if(IsIncluded(cPFace, pPFace))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // 判断子实体的底面和父实体的顶底面是否有相交
        public static bool IsParentEdoByIntersectFace(FaceArray faceCArrays, List<Face> facePArrays, XYZ dir)
        {
            // Same search as the FaceArray overload, with the parent faces given as a list.
            foreach (Face face in faceCArrays)
            {
                PlanarFace cPFace = face as PlanarFace;
                if (cPFace == null)
                {
                    continue;
                }

                if (!IsParallel(cPFace.GetPlanceFaceNormal(), dir, 0.05235987755982988))
                {
                    continue;
                }

                foreach (Face face2 in facePArrays)
                {
                    PlanarFace pPFace = face2 as PlanarFace;
                    if (pPFace == null)
                    {
                        continue;
                    }

                    if (!IsParallel(pPFace.GetPlanceFaceNormal(), dir, 0.05235987755982988))
                    {
                        continue;
                    }

                    if (IsIncluded(cPFace, pPFace))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // 根据elem获取顶面或底面，返回null表示获取失败
        public static PlanarFace GetSolidBottomOrTopFace(HostObject elem, bool top)
        {
            // 获取底面取法
            IList<Reference> bottomfaces = HostObjectUtils.GetBottomFaces(elem);
            IList<Reference> topfaces = HostObjectUtils.GetTopFaces(elem);
            // 可能存在部分面性质较为相同，这里将不同的面筛选出来,并且顶面和底面一定数量相同
            List<PlanarFace> faceBs = new List<PlanarFace>();
            List<PlanarFace> faceTs = new List<PlanarFace>();
            // Faces are resolved only when the top and bottom reference counts are equal;
            // otherwise both lists stay empty and null follows. References that do not resolve to
            // a PlanarFace are dropped.
            if (topfaces.Count == bottomfaces.Count)
            {
                foreach(Reference r in bottomfaces)
                {
                    GeometryObject go = elem.GetGeometryObjectFromReference(r);
                    PlanarFace pf = go as PlanarFace;
                    if (pf != null)
                    {
                        faceBs.Add(pf);
                    }
                }
                foreach (Reference r in topfaces)
                {
                    GeometryObject go = elem.GetGeometryObjectFromReference(r);
                    PlanarFace pf = go as PlanarFace;
                    if (pf != null)
                    {
                        faceTs.Add(pf);
                    }
                }
            }
            // Exactly one planar top and one planar bottom are required; two top references, for
            // instance, give faceTs.Count 2 and null.
            if (faceBs.Count != 1 || faceTs.Count != 1)
            {
                return null;
            }
            // 四点式两个平行的平面一定是一个平面！
            if (!faceBs[0].GetPlanceFaceNormal().Normalize().IsAlmostEqualTo(faceTs[0].GetPlanceFaceNormal().Normalize())
                && !faceBs[0].GetPlanceFaceNormal().Normalize().IsAlmostEqualTo(faceTs[0].GetPlanceFaceNormal().Normalize().Negate()))
            {
                // Reached when the normalized normals are neither equal nor opposite, so the faces
                // are not parallel; opposite normals, as a top and bottom face usually have, pass.
                return null;
            }
            if (top)
            {
                return faceTs[0];
            }
            return faceBs[0];
        }

        // 根据elem获取顶面或底面，返回null表示获取失败
        public static PlanarFace GetSolidBottomOrTopFace(Element elem, bool top)
        {
            // Same selection as the HostObject overload, but the candidates come from
            // GetSolidTopAndBottomFaces, with no equal-count check beforehand.
            List<PlanarFace> faceTs = new List<PlanarFace>();
            List<PlanarFace> faceBs = new List<PlanarFace>();
            GetSolidTopAndBottomFaces(faceTs, faceBs, elem);
            if(faceBs.Count != 1 || faceTs.Count != 1)
            {
                return null;
            }
            // 四点式两个平行的平面一定是一个平面！
            if (!faceBs[0].GetPlanceFaceNormal().Normalize().IsAlmostEqualTo(faceTs[0].GetPlanceFaceNormal().Normalize())
                && !faceBs[0].GetPlanceFaceNormal().Normalize().IsAlmostEqualTo(faceTs[0].GetPlanceFaceNormal().Normalize().Negate()))
            {
                return null;
            }
            if (top)
            {
                return faceTs[0];
            }
            return faceBs[0];
        }

        // 获取loop中的z值范围
        public static FloorRange GetRangeFromLoop(List<Pt3D> loop)
        {
            // loop[0] seeds both bounds, so the loop must hold at least one point; Z values 3, 1,
            // 4 give the range 1 to 4. The other FloorRange arguments are fixed.
            Pt3D pt = loop[0];
            double mn = pt.Z;
            double mx = pt.Z;
            for (int i = 1; i < loop.Count; i++)
            {
                pt = loop[i];
                if (pt.Z > mx)
                    mx = pt.Z;
                if (pt.Z < mn)
                    mn = pt.Z;
            }
            return new FloorRange(-1, mn, mx, true, true);
        }

        // 获取loop 在XY平面上的最大矩形包围盒直线的起始点，终点
        public static void GetXYLineFromLoop(List<Pt3D> loop, XYZ normal, ref Pt2D ptS, ref Pt2D ptE)
        {
            // Seeded from loop[0] like GetRangeFromLoop, so the loop must be non-empty; Z is
            // ignored and only the XY box is built.
            Pt3D pt = loop[0];
            double mnx = pt.X;
            double mxx = pt.X;
            double mny = pt.Y;
            double mxy = pt.Y;
            for (int i = 1; i < loop.Count; i++)
            {
                pt = loop[i];
                if (pt.X > mxx)
                    mxx = pt.X;
                if (pt.X < mnx)
                    mnx = pt.X;
                if (pt.Y > mxy)
                    mxy = pt.Y;
                if (pt.Y < mny)
                    mny = pt.Y;
            }
            // 假定这个包围盒是矩形而不是别的四边形，用一个垂直于面normal的向量和看看是否和normal一样，如果是则当前用于计算的xy点顺序保持不变，否则反转一下
            XYZ tmp = new XYZ(mxx - mnx, mxy - mny, 0).Normalize();
            // The box diagonal is compared with normal in both directions. On a match the line
            // runs from the min corner to the max corner; otherwise it takes the other diagonal,
            // (mnx, mxy) to (mxx, mny). For a 0..4 by 0..3 box the diagonal is (0.8, 0.6, 0):
            // normal (0.8, 0.6, 0) gives (0,0)-(4,3), normal (0,0,1) gives (0,3)-(4,0).
            if (tmp.IsAlmostEqualTo(normal) || tmp.IsAlmostEqualTo(normal.Negate()))
            {
                ptS.X = mnx;
                ptS.Y = mny;
                ptE.X = mxx;
                ptE.Y = mxy;
            }
            else
            {
                ptS.X = mnx;
                ptS.Y = mxy;
                ptE.X = mxx;
                ptE.Y = mny;
            }
        }

        /// <summary>
        ///  获得墙类型复合结构的各层，elem不是墙或没有复合结构时返回null
        /// </summary>
        public static IList<CompoundStructureLayer> GetLayserFromWall(Element elem)
        {
            Wall wall = elem as Wall;
            if (wall == null)
            {
                return null;
            }
            WallType wt = wall.WallType;
            // A wall type whose GetCompoundStructure is null returns null, the same result as a
            // non-wall element.
            CompoundStructure cs2 = wt.GetCompoundStructure();
            if (cs2 == null)
            {
                return null;
            }
            return cs2.GetLayers();
        }

        // 根据实例信息找到对应用于建模的元素，目前只支持Family
        public static SolidType GetSolidTypeFromFamily(FamilyInstance pInc, ref Element solid)
        {
            // Any missing link from instance to symbol to family, or a null family document,
            // returns OtherType and leaves solid unchanged.
            if (pInc == null)
            {
                return SolidType.OtherType;
            }
            FamilySymbol fs = pInc.Symbol;
            if (fs == null)
            {
                return SolidType.OtherType;
            }
            Family f = fs.Family;
            if (f == null)
            {
                return SolidType.OtherType;
            }
            // EditFamily opens the family as its own document; the element put in solid belongs to
            // that document, not to the instance's document.
            Document famDoc = f.Document.EditFamily(f);
            if (famDoc == null)
            {
                return SolidType.OtherType;
            }
            FilteredElementCollector fec = new FilteredElementCollector(famDoc);
            // Classes are tried in a fixed order: Blend, Extrusion, Sweep, SweptBlend, Revolution.
            // The first class with exactly one element wins, so one blend plus one extrusion gives
            // BlendType, while two extrusions and nothing else give OtherType.
            fec.WherePasses(new ElementClassFilter(typeof(Blend)));
            IList<Element> col = fec.ToElements();
            if (col.Count == 1)
            {
                solid = col[0];
                return SolidType.BlendType;
            }
            FilteredElementCollector fec2 = new FilteredElementCollector(famDoc);
            fec2.WherePasses(new ElementClassFilter(typeof(Extrusion)));
            IList<Element> col2 = fec2.ToElements();
            if (col2.Count == 1)
            {
                solid = col2[0];
                return SolidType.ExtrusionType;
            }
            FilteredElementCollector fec3 = new FilteredElementCollector(famDoc);
            fec3.WherePasses(new ElementClassFilter(typeof(Sweep)));
            IList<Element> col3 = fec3.ToElements();
            if (col3.Count == 1)
            {
                solid = col3[0];
                return SolidType.SweepType;
            }
            FilteredElementCollector fec4 = new FilteredElementCollector(famDoc);
            fec4.WherePasses(new ElementClassFilter(typeof(SweptBlend)));
            IList<Element> col4 = fec4.ToElements();
            if (col4.Count == 1)
            {
                solid = col4[0];
                return SolidType.SweptBlendType;
            }
            FilteredElementCollector fec5 = new FilteredElementCollector(famDoc);
            fec5.WherePasses(new ElementClassFilter(typeof(Revolution)));
            IList<Element> col5 = fec5.ToElements();
            if (col5.Count == 1)
            {
                solid = col5[0];
                return SolidType.RevolutionType;
            }
            return SolidType.OtherType;
        }

        // 获取把v旋转到Z轴方向的变换
        public static Transform GetTransformToZ(XYZ v)
        {
            Transform t = null;
            // AngleTo gives 0 to π. At 0, v already points along +Z. At π the cross product with Z
            // vanishes, so X is the axis, turning -Z into +Z. Otherwise a rotation by ang about v
            // × Z swings v onto Z: v = (1,0,0) gives ang = π/2 and axis (0,-1,0), which carries X
            // to Z. The rotation is about the origin.
            double ang = XYZ.BasisZ.AngleTo(v);
            if (MathUtil.IsAlmostZero(ang))
            {
                t = Transform.Identity;
            }
            else
            {
                XYZ axis = MathUtil.IsAlmostEqual(ang, Math.PI, 1e-6) ? XYZ.BasisX : v.CrossProduct(XYZ.BasisZ);
                t = Transform.CreateRotationAtPoint(axis, ang, XYZ.Zero);
            }
            return t;
        }

        // 获取把v旋转到X轴方向的变换
        public static Transform GetTransformToX(XYZ v)
        {
            Transform t = null;
            // Same scheme as GetTransformToZ with X as the target; the half-turn case uses Z as
            // the axis, which turns -X into +X.
            double ang = XYZ.BasisX.AngleTo(v);
            if (MathUtil.IsAlmostZero(ang))
            {
                t = Transform.Identity;
            }
            else
            {
                XYZ axis = MathUtil.IsAlmostEqual(ang, Math.PI, 1e-6) ? XYZ.BasisZ : v.CrossProduct(XYZ.BasisX);
                t = Transform.CreateRotationAtPoint(axis, ang, XYZ.Zero);
            }
            return t;
        }

        // 获取把v旋转到Y轴方向的变换
        public static Transform GetTransformToY(XYZ v)
        {
            Transform t = null;
            // Same scheme with Y as the target; the half-turn case uses X as the axis, turning -Y
            // into +Y.
            double ang = XYZ.BasisY.AngleTo(v);
            if (MathUtil.IsAlmostZero(ang))
            {
                t = Transform.Identity;
            }
            else
            {
                XYZ axis = MathUtil.IsAlmostEqual(ang, Math.PI, 1e-6) ? XYZ.BasisX : v.CrossProduct(XYZ.BasisY);
                t = Transform.CreateRotationAtPoint(axis, ang, XYZ.Zero);
            }
            return t;
        }

        // 判断实例关联的族是否具有合成类型
        public static bool IsFamilyGeomCombination(FamilyInstance pInc)
        {
            // Gives true when the family document holds at least one GeomCombination. Any
            // exception while opening or filtering gives false, and finally closes the family
            // document without saving on every path, including the early return of true.
            if (pInc != null)
            {
                FamilySymbol fs = pInc.Symbol;
                if (fs != null)
                {
                    Family f = fs.Family;
                    if (f != null)
                    {
                        Document famDoc = null;
                        try
                        {
                            famDoc = f.Document.EditFamily(f);
                            if (famDoc != null)
                            {
                                FilteredElementCollector fec = new FilteredElementCollector(famDoc);
                                fec.WherePasses(new ElementClassFilter(typeof(GeomCombination)));
                                IList<Element> col = fec.ToElements();
                                if (col.Count != 0)
                                {
                                    return true;
                                }
                            }
                        }
                        catch
                        {
                            return false;
                        }
                        finally
                        {
                            if (famDoc != null)
                            {
                                famDoc.Close(false);
                            }
                        }
                    }
                }
            }
            return false;
        }

        // 判断由实例取得的族是否为sweep，如是则经proFile剖面和path轨迹返回，
        // transf 是族的变换矩阵比如双坡屋顶中的元素变换矩阵不是单位矩阵,我们需求的是原始数据
        public static bool IsFamilySweep(FamilyInstance pInc, CurveArrArray profile, CurveArrArray path, ref Transform transf)
        {
            // profile and path are caller-owned arrays that receive curves through AppendCurves
            // only on success, and transf is passed through to GetSweepValues. A missing symbol,
            // family or document, or a family with no Sweep, gives false.
            if (pInc != null)
            {
                FamilySymbol fs = pInc.Symbol;
                if (fs != null)
                {
                    Family f = fs.Family;
                    if (f != null)
                    {
                        Document famDoc = null;
                        try
                        {
                            famDoc = f.Document.EditFamily(f);
                            if (famDoc != null)
                            {
                                FilteredElementCollector fec = new FilteredElementCollector(famDoc);
                                fec.WherePasses(new ElementClassFilter(typeof(Sweep)));
                                IList<Element> col = fec.ToElements();
                                if (col.Count == 1)
                                {
                                    Sweep s = col[0] as Sweep;
                                    CurveArrArray pro = null;
                                    CurveArrArray pth = null;
                                    GetSweepValues(s, ref pro, ref pth, ref transf);
                                    // Success requires a profile from GetSweepValues. Any
                                    // exception while opening or reading the family gives false.
                                    if (pro == null)
                                    {
                                        return false;
                                    }
                                    AppendCurves(pro, profile);
                                    AppendCurves(pth, path);
                                    return true;
                                }
                                else if (col.Count > 1)
                                {
                                    // With several sweeps, each is checked by the value string of
                                    // its category parameter: those containing the marker text
                                    // raise mouldingCount, and se keeps the last unmarked one. The
                                    // family qualifies only if exactly one sweep is unmarked, so
                                    // three sweeps with two marked pass, while one or none marked
                                    // fail.
                                    int mouldingCount = 0;
                                    Sweep se = null;
                                    foreach (Element e in col)
                                    {
                                        bool isMoulding = false;
                                        Parameter par = e.get_Parameter(BuiltInParameter.ELEM_CATEGORY_PARAM);
                                        if (par != null)
                                        {
                                            if (par.HasValue)
                                            {
                                                string v = par.AsValueString();
                                                if (v.Contains("装饰"))
                                                {
                                                    isMoulding = true;
                                                    mouldingCount++;
                                                }
                                            }
                                        }
                                        if (!isMoulding)
                                        {
                                            se = e as Sweep;
                                        }
                                    }
                                    if (mouldingCount == (col.Count - 1) && se != null)
                                    {
                                        CurveArrArray pro = null;
                                        CurveArrArray pth = null;
                                        GetSweepValues(se, ref pro, ref pth, ref transf);
                                        if (pro == null)
                                        {
                                            return false;
                                        }
                                        AppendCurves(pro, profile);
                                        AppendCurves(pth, path);
                                        return true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            return false;
                        }
                        finally
                        {
                            if (famDoc != null)
                            {
                                // Close(false) discards changes to the family document; it runs
                                // after the returns above, once the curves have already been
                                // appended.
                                famDoc.Close(false);
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
