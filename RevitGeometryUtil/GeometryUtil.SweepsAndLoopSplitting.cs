/*
 * Reads sketch profiles and placement transforms from Revit extrusions and sweeps, splits closed
 * 3D point loops at horizontal Z levels, and provides small vector, arc and projection helpers.
 * IsFamilyExtrusion opens the family document of an instance, finds its single Extrusion and
 * passes it to GetExtrusionValues; IsSweep uses GetSweepValues. Both copy the resulting curves
 * into arrays the caller supplies, through AppendCurves. Loop splitting runs from
 * SplitLoopByRanges through the list overload of SplitLoopByZValue to the single-loop overload,
 * which cuts edges with SplitLineByZValue and then rejoins the open chains on each side. Split
 * results are appended to caller-owned lists, so anything already in them is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using GLDRevitAPI;
namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// FamilyInstance是拉伸体,返回拉伸剖面
        /// FamilyInstance为Profile平面放置,深度为层高
        /// </summary>
        public static bool IsFamilyExtrusion(FamilyInstance pInc, CurveArrArray profile, ref Transform transf)
        {

            // Returns true only when the instance's family holds exactly one Extrusion whose
            // sketch yields a profile. The copied curves are appended to profile, which must be
            // non-null to receive them, and transf is replaced by the extrusion's placement
            // transform.
            if (null != pInc)
            {
                FamilySymbol sym = pInc.Symbol;
                if (null != sym)
                {
                    Family family = sym.Family;
                    if (null != family)
                    {
                        Document editDoc = null;
                        try
                        {
                            // EditFamily opens a separate family document. The finally block
                            // closes it without saving on every exit path, including the early
                            // returns and the catch.
                            editDoc = family.Document.EditFamily(family);
                            if (null != editDoc)
                            {
                                FilteredElementCollector collector = new FilteredElementCollector(editDoc);
                                collector.WherePasses(new ElementClassFilter(typeof(Extrusion)));
                                IList<Element> eles = collector.ToElements();
                                // Families with zero extrusions or several fall through to the
                                // final false, so a family with more than one extrusion is never
                                // read as a single profile.
                                if (1 == eles.Count)
                                {
                                    Extrusion extrusion = eles[0] as Extrusion;
                                    //拉伸值
                                    CurveArrArray pro = null;
                                    GetExtrusionValues(extrusion, ref pro,ref transf);
                                    // pro stays null when the extrusion or its sketch is null.
                                    if (null == pro)
                                    {
                                        return false;
                                    }
                                    // The curves are cloned into the caller's array here, before
                                    // the finally block closes the family document they came from.
                                    AppendCurves(pro, profile);
                                    return true;
                                }

                            }

                        }
                        catch
                        {
                            // Any exception while opening or reading the family document is
                            // reported as false rather than passed on.
                            return false;
                        }
                        finally
                        {
                            if (null != editDoc)
                            {
                                editDoc.Close(false);
                            }
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Returns true for any Sweep, even when GetSweepValues finds no profile or path. profile
        /// and path receive clones. transf is passed by value, so it is updated in place by copying
        /// the origin and basis vectors, and the caller's object sees the result.
        /// </summary>
        public static bool IsSweep(Element elem,CurveArrArray profile, CurveArrArray path, Transform transf)
        {
            Sweep sweep = elem as Sweep;
            if(null != sweep)
            {
                CurveArrArray pro = null;
                CurveArrArray pth = null;
                Transform tf = null;
                GetSweepValues(sweep, ref pro, ref pth, ref tf);
                AppendCurves(pro, profile);
                AppendCurves(pth, path);
                // When neither a profile sketch nor a matching planar face is found, tf stays null
                // and transf is left unchanged; a null transf likewise receives nothing.
                if (null != tf && null != transf)
                {
                    transf.Origin = tf.Origin;
                    transf.BasisX = tf.BasisX;
                    transf.BasisY = tf.BasisY;
                    transf.BasisZ = tf.BasisZ;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends copies of the curves of src to dst, so the caller's arrays receive the result.
        /// </summary>
        private static void AppendCurves(CurveArrArray src, CurveArrArray dst)
        {
            // A null source, for example from a sweep without a path sketch, or a null destination
            // makes this a no-op.
            if (null == src || null == dst)
            {
                return;
            }
            foreach (CurveArray ca in src)
            {
                // Each loop gets a new CurveArray and each curve is cloned, so dst holds no
                // references to the source arrays or curves.
                CurveArray copy = new CurveArray();
                foreach (Curve cv in ca)
                {
                    copy.Append(cv.Clone());
                }
                dst.Append(copy);
            }
        }

        /// <summary>
        /// Without a path sketch it returns with all three outputs untouched. Otherwise path is
        /// always set, and profile and transf come from the profile sketch or, failing that, from a
        /// planar face of the sweep's solid.
        /// </summary>
        public static void GetSweepValues(Sweep sweep, ref CurveArrArray profile,ref CurveArrArray path, ref Transform transf)
        {
            if(null == sweep)
            {
                return;
            }
            Sketch skPath = sweep.PathSketch;
            if(null == skPath)
            {
                return ;
            }
            path = skPath.Profile;

            Sketch sketch = sweep.ProfileSketch;
            if (null != sketch)
            {
                profile = sketch.Profile;
                Plane pl = sketch.SketchPlane.GetPlane();
                XYZ origin = pl.Origin;
                XYZ normalDir = pl.Normal;
                // The transform is composed in code order by left multiplication. It starts from
                // GetTransformToZ of the reversed sketch normal, then multiplies in a translation
                // by the negated plane origin, then a rotation about Z by π/2 minus the normal's
                // angle to X. For a normal of (0,1,0) that angle is π/2, so the last rotation is
                // 0; for a normal along X the rotation is π/2.
                transf = GetTransformToZ(normalDir.Negate()); //变换2
                XYZ trans = new XYZ(-origin.X, -origin.Y, -origin.Z); //变换1
                transf = Transform.CreateTranslation(trans) * transf;
                double angle = normalDir.AngleTo(XYZ.BasisX); //变换3
                transf = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2 - angle, XYZ.Zero) * transf;
                return;
            }

            // Fallback for a sweep with no profile sketch: the profile face is found on the solid
            // instead, which requires the first path curve to be a Line.
            List<Curve> cvLines = new List<Curve>();
            //创建Revit方向相关基础值
            foreach (CurveArray cvarr in path)
            {
                foreach (Curve cv in cvarr)
                {
                    cvLines.Add(cv);
                }
            }
            if (0 == cvLines.Count)
            {
                return;
            }
            // Only the first curve of the flattened path is examined. An arc or other curve there
            // ends the method with profile and transf unset.
            Line line = cvLines[0] as Line;
            if (null == line)
            {
                return;
            }
            Options opts = new Options();
            FaceArray faces = GetSolidFaces(sweep,opts);
            foreach (Face f in faces)
            {
                PlanarFace pf = f as PlanarFace;
                if (null == pf)
                {
                    continue;
                }
                // A face matches only when its normal points the same way as the line direction; a
                // face pointing the opposite way fails IsAlmostEqualTo. The break keeps the first
                // match, and if no face matches, profile and transf stay as they were.
                if (MultiVersionFunctions.GetPlanceFaceNormal(pf).Normalize().IsAlmostEqualTo(line.Direction.Normalize()))
                {
                    // The edge loops are turned into curves with Convert, so this profile comes
                    // from the solid's face edges rather than from a sketch.
                    profile = Convert(pf.EdgeLoops);
                    XYZ origin = pf.Origin;
                    XYZ normalOri = MultiVersionFunctions.GetPlanceFaceNormal(pf);
                    transf = GetTransformToZ(normalOri.Negate()); //变换2
                    transf = Transform.CreateTranslation(new XYZ(-origin.X, -origin.Y, -origin.Z)) * transf; //变换1
                    double angle = normalOri.AngleTo(XYZ.BasisX); //变换3
                    transf = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2 - angle, XYZ.Zero) * transf;
                    // On top of the three steps used for sketch profiles, this branch multiplies
                    // in a half-turn about Y last.
                    transf = Transform.CreateRotationAtPoint(XYZ.BasisY, Math.PI, XYZ.Zero) * transf;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets profile from the extrusion sketch and transf from its sketch plane. A null
        /// extrusion or sketch leaves both outputs untouched, and IsFamilyExtrusion detects that
        /// through a null profile.
        /// </summary>
        public static void GetExtrusionValues(Extrusion extrusion, ref CurveArrArray profile, ref Transform transf)
        {
            if (null == extrusion)
            {
                return;
            }
            Sketch sketch = extrusion.Sketch;
            if (null == sketch)
            {
                return;
            }
            profile = sketch.Profile;

            // The transform is built the same way as in the profile-sketch branch of
            // GetSweepValues, so sketched extrusions and sweeps get matching placements.
            Plane pl = sketch.SketchPlane.GetPlane();
            XYZ origin = pl.Origin;
            XYZ normalDir = pl.Normal;
            //归置朝向
            transf = GetTransformToZ(normalDir.Negate()); //变换2
            //归置位置
            XYZ trans = new XYZ(-origin.X, -origin.Y, -origin.Z); //变换1
            transf = Transform.CreateTranslation(trans) * transf;
            //归置原方向
            double angle = normalDir.AngleTo(XYZ.BasisX); //变换3
            transf = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2 - angle, XYZ.Zero) * transf;
        }

        /// <summary>
        /// Rotates pt counterclockwise about the Z axis through the origin by angle radians,
        /// keeping Z, by converting the XY part to polar form. For (1,0,5) and π/2 the polar angle
        /// becomes π/2 and the result is about (0,1,5). A point on the Z axis has length 0 and
        /// comes back with X and Y equal to 0.
        /// </summary>
        private XYZ CreateRotationByBasisZ(XYZ pt, double angle)
        {
            if (null == pt)
            {
                return null;
            }
            XYZ xyOri = new XYZ(pt.X, pt.Y, 0);
            double xAxisAngle = Math.Atan2(xyOri.Y, xyOri.X);
            return new XYZ(xyOri.GetLength() * Math.Cos(xAxisAngle + angle), xyOri.GetLength() * Math.Sin(xAxisAngle + angle), pt.Z);
        }

        /// <summary>
        /// Uses the same polar-form rotation about Z but subtracts the angle, so it turns
        /// clockwise. For (0,1,0) and π/2 the polar angle π/2 drops to 0, giving about (1,0,0).
        /// Null input returns null.
        /// </summary>
        public static XYZ CreateRotationClockwise(XYZ pt, double angle)
        {
            if (null == pt)
            {
                return null;
            }
            XYZ xyOri = new XYZ(pt.X, pt.Y, 0);
            double xAxisAngle = Math.Atan2(xyOri.Y, xyOri.X);
            return new XYZ(xyOri.GetLength() * Math.Cos(xAxisAngle - angle), xyOri.GetLength() * Math.Sin(xAxisAngle - angle), pt.Z);

        }

        /// <summary>
        /// Splits one closed loop into groups, one per band between the locked low elevations of
        /// ranges, and appends each group to cvSetSet. With no locked lows the whole loop forms a
        /// single group. With n locked lows, n+1 groups are appended; the first holds what lies
        /// below the first locked low in the order ranges lists them.
        /// </summary>
        public static bool SplitLoopByRanges(List<FloorRange> ranges, List<Pt3D> loop, List<List<List<Pt3D>>> cvSetSet)
        {
            List<double> lowVals = new List<double>();
            for (int i = 0; i < ranges.Count; i++)
            {
                if (ranges[i].LockLow())
                {
                    // Range lows are scaled by 1000 / LinearScale into the loop's units;
                    // SplitRangeByRanges applies the inverse factor.
                    lowVals.Add(ranges[i].Low() * 1000 / MathUtil.LinearScale);
                }
            }

            if (0 == lowVals.Count) //无固定层,全属于一个范围
            {
                List<List<Pt3D>> cvSet = new List<List<Pt3D>>();
                cvSet.Add(loop);
                cvSetSet.Add(cvSet);
                return true;
            }

            List<List<Pt3D>> tempset = new List<List<Pt3D>>();
            tempset.Add(loop);

            // Each pass cuts the pieces still above the previous level. The part below is output
            // as that level's group, and the part above becomes the input of the next pass. For
            // ascending lows 0 and 3000, the output is the part below 0, then between 0 and 3000,
            // then above 3000.
            for (int i = 0; i < lowVals.Count; i++)
            {
                List<List<Pt3D>> up = new List<List<Pt3D>>();
                List<List<Pt3D>> down = new List<List<Pt3D>>();
                if (!SplitLoopByZValue(tempset, lowVals[i], up, down))
                {
                    return false;
                }
                cvSetSet.Add(down);
                // Only after the last level is the remaining upper part appended, so the top band
                // is added exactly once.
                if (i == lowVals.Count - 1)
                {
                    cvSetSet.Add(up);
                    //redundancy add cvset ,ensure the last cvset is <= range 得到的最后一个子环允许小于范围,但不能大于范围
                }
                tempset = up;
            }
            return true;
        }

        /// <summary>
        /// 修改原方法,新增对首位为子范围边界的考虑
        /// </summary>
        public static bool SplitLoopByZValue(List<Pt3D> loop, double dZ, List<List<Pt3D>> up, List<List<Pt3D>> down)
        {
            // tempUp and tempDown collect open polylines above and below dZ. curveUp is the chain
            // being built, whichever side it is on. Points within 0.000001 of dZ count as lying on
            // the level.
            List<List<Pt3D>> tempUp = new List<List<Pt3D>>();
            List<List<Pt3D>> tempDown = new List<List<Pt3D>>();
            List<Pt3D> curveUp = new List<Pt3D>();
            // bboundary0 records that loop[0] lies off the level, so the chain through it was
            // split between the end and the start of the walk. b0InSubRangeUp records which side
            // that chain is on.
            bool bboundary0 = false;//边界第一个点在区域内
            bool b0InSubRangeUp = false;//第一个点是区域线时,判断区域线是否在子区域上边界,
            // Each pass handles the edge from loop[i] to the next point and wraps to loop[0] at
            // the end, so the loop is treated as closed without a repeated point.
            for (int i = 0; i < loop.Count; i++)
            {
                Pt3D pt1 = loop[i];
                Pt3D pt2 = loop[(i + 1) % loop.Count];
                bool isAlmost1 = MathUtil.IsAlmostEqual(pt1.Z, dZ, 0.000001);
                bool isAlmost2 = MathUtil.IsAlmostEqual(pt2.Z, dZ, 0.000001);
                // Edges lying on the level belong to neither side and are skipped without touching
                // the current chain.
                if (isAlmost1 && isAlmost2)
                {
                    continue;
                }
                // An edge leaving the level starts a new chain at the on-level point. Any chain
                // still open is first filed by the side pt2 is on, then replaced.
                if (isAlmost1)
                {
                    if (curveUp.Count > 0)
                    {
                        if (pt2.Z > dZ)
                        {
                            tempUp.Add(curveUp);    
                        }
                        else
                        {
                            tempDown.Add(curveUp);
                        }
                        curveUp = new List<Pt3D>();
                    }
                    curveUp.Add(pt1);
                    curveUp.Add(pt2);
                }
                else if (isAlmost2)
                {
                    // The edge ends on the level, so the chain is closed there and filed by the
                    // side pt1 is on.
                    curveUp.Add(pt2);
                    if (pt1.Z > dZ)
                    {
                        tempUp.Add(curveUp);
                    }
                    else
                    {
                        tempDown.Add(curveUp);
                    }
                    curveUp = new List<Pt3D>();
                    if (0 == i)
                    {
                        bboundary0 = true;
                        b0InSubRangeUp = pt1.Z > dZ;
                    }
                }
                else if (pt1.Z > dZ && pt2.Z < dZ)
                {
                    // Downward crossing: the intersection point closes the upper chain and opens a
                    // lower one that holds it and pt2.
                    Pt3D ptMid = new Pt3D();
                    SplitLineByZValue(pt1, pt2, dZ, ref ptMid);
                    curveUp.Add(ptMid);
                    tempUp.Add(curveUp);
                    curveUp = new List<Pt3D>();
                    curveUp.Add(ptMid);
                    curveUp.Add(pt2);
                    if (0 == i)
                    {
                        bboundary0 = true;
                        b0InSubRangeUp = true;
                    }
                }
                else if (pt1.Z < dZ && pt2.Z > dZ)
                {
                    // Upward crossing, the mirror of the case above: the lower chain closes at the
                    // intersection and an upper one starts there.
                    Pt3D ptMid = new Pt3D();
                    SplitLineByZValue(pt1, pt2, dZ, ref ptMid);
                    curveUp.Add(ptMid);
                    tempDown.Add(curveUp);
                    curveUp = new List<Pt3D>();
                    curveUp.Add(ptMid);
                    curveUp.Add(pt2);
                    if (0 == i)
                    {
                        bboundary0 = true;
                        b0InSubRangeUp = false;
                    }
                }
                else
                {
                    // Both ends lie strictly on one side, so only pt2 is added; loop[0] joins a
                    // chain when the closing edge reaches it.
                    curveUp.Add(pt2);
                    if (0 == i)
                    {
                        bboundary0 = true;
                        b0InSubRangeUp = pt2.Z > dZ;
                    }
                }
                // After the closing edge, a chain that does not end on the level is still open. It
                // is filed by the side of its last point, loop[0].
                if(!isAlmost2 && (loop.Count -1== i))
                {
                    //如果线段尾点不在范围线上
                    if (pt2.Z > dZ)
                    {
                        tempUp.Add(curveUp);
                    }
                    else
                    {
                        tempDown.Add(curveUp);
                    }  
                }
            }
            // When loop[0] sat inside a chain, that chain was cut into the first and the last
            // entry on its side. Appending the first to the last rejoins them at loop[0], and the
            // first entry is then dropped. With a single chain on that side, nothing is merged.
            if (bboundary0)
            {
                if (b0InSubRangeUp && tempUp.Count > 1)
                {
                    List<Pt3D> first = tempUp[0];
                    List<Pt3D> last = tempUp[tempUp.Count - 1];
                    int i = 0;
                    for (i = 0; i < first.Count; i++)
                    {
                        last.Add(first[i]);
                    }
                    tempUp.Remove(tempUp[0]);
                }
                else if (!b0InSubRangeUp && tempDown.Count > 1)
                {
                    List<Pt3D> first = tempDown[0];
                    List<Pt3D> last = tempDown[tempDown.Count - 1];
                    int i = 0;
                    for (i = 0; i < first.Count; i++)
                    {
                        last.Add(first[i]);
                    }
                    tempDown.Remove(tempDown[0]);
                }
            }

            // vec is the XY direction from loop[0] to the first later point with a different X or
            // Y, and it is passed to every EndPointWidthLoop so the chain ends can be ordered.
            // Indexing loop[1] needs at least two points. If all points share X and Y, ptA stays
            // loop[1].
            Pt3D pt = loop[0];
            Pt3D ptA = loop[1];
            for (int i = 1; i < loop.Count; i++)
            {
                Pt3D temp = loop[i];
                if (!MathUtil.IsAlmostEqual(temp.X, pt.X, 0.000001) || !MathUtil.IsAlmostEqual(temp.Y, pt.Y, 0.000001))
                {
                    ptA = temp;
                    break;
                }
            }
            Pt2D vec = new Pt2D(ptA.X - pt.X, ptA.Y - pt.Y);
            vec.NormalSelf();
            // A single chain above the level is output as it is; several chains are paired by
            // their end points and joined.
            if (1 == tempUp.Count)
            {
                up.Add(tempUp[0]);
            }
            else if (tempUp.Count > 1)
            {
                // Each chain adds two entries, with parameter 0 and parameter 1 for its two ends.
                // The merge cases below treat 0 as the chain's first point and 1 as its last.
                List<EndPointWidthLoop> endpts = new List<EndPointWidthLoop>();
                for (int i = 0; i < tempUp.Count; i++)
                {
                    EndPointWidthLoop loop1 = new EndPointWidthLoop(tempUp, vec, i, 0);
                    EndPointWidthLoop loop2 = new EndPointWidthLoop(tempUp, vec, i, 1);
                    endpts.Add(loop1);
                    endpts.Add(loop2);
                }
                EndPointWidthLoopComparer comparer = new EndPointWidthLoopComparer();
                endpts.Sort(comparer);

                // Sorted entries are taken in consecutive pairs: (0,1), (2,3) and so on. If both
                // ends of a pair belong to the same chain, that chain is complete and is output.
                // Otherwise the two chains are joined so the paired ends become adjacent.
                for (int i = 1; i < endpts.Count; i += 2)
                {
                    EndPointWidthLoop pt1 = endpts[i - 1];
                    EndPointWidthLoop pt2 = endpts[i];
                    if (pt1.nIndex == pt2.nIndex)
                    {
                        up.Add(tempUp[pt1.nIndex]);
                    }
                    else
                    {
                        List<Pt3D> loop1 = tempUp[pt1.nIndex];
                        List<Pt3D> loop2 = tempUp[pt2.nIndex];
                        // Both paired ends are first points. Inserting each point of loop2 at
                        // index 0 puts loop2, reversed, in front of loop1; for example, [a,b] and
                        // [c,d] give [d,c,a,b].
                        if (0 == pt1.nParam && 0 == pt2.nParam)
                        {
                            //combien two loop,loop2 insert into loop1                       
                            for (int j = 0; j < loop2.Count; j++)
                            {
                                loop1.Insert(0, loop2[j]);
                            }
                            // The later entry that still names the absorbed chain is redirected to
                            // the surviving index, so the joined chain is the one output when that
                            // end is paired.
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt2.nIndex)
                                {
                                    pt3.nIndex = pt1.nIndex;
                                    break;
                                }
                            }
                        }
                        else if (0 == pt1.nParam && 1 == pt2.nParam)
                        {
                            // loop1's first point meets loop2's last, so loop1 is appended to
                            // loop2 and loop2 survives. The redirect below therefore points
                            // loop1's remaining end at loop2.
                            for (int j = 0; j < loop1.Count; j++)
                            {
                                loop2.Add(loop1[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt1.nIndex)
                                {
                                    pt3.nIndex = pt2.nIndex;
                                    break;
                                }
                            }
                        }
                        else if (1 == pt1.nParam && 0 == pt2.nParam)
                        {
                            // loop1's last point meets loop2's first, so loop2 is appended in
                            // order and loop1 survives.
                            for (int j = 0; j < loop2.Count; j++)
                            {
                                loop1.Add(loop2[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt2.nIndex)
                                {
                                    pt3.nIndex = pt1.nIndex;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Both paired ends are last points, so loop2 is appended in reverse to
                            // keep the path continuous.
                            for (int j = loop2.Count-1; j >= 0; j--)
                            {
                                loop1.Add(loop2[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt2.nIndex)
                                {
                                    pt3.nIndex = pt1.nIndex;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Chains below the level are paired and joined exactly like those above, using the
            // same vec.
            if (1 == tempDown.Count)
            {
                down.Add(tempDown[0]);
            }
            else if (1 < tempDown.Count)
            {
                List<EndPointWidthLoop> endpts = new List<EndPointWidthLoop>();
                for (int i = 0; i < tempDown.Count; i++)
                {
                    EndPointWidthLoop loop1 = new EndPointWidthLoop(tempDown, vec, i, 0);
                    EndPointWidthLoop loop2 = new EndPointWidthLoop(tempDown, vec, i, 1);
                    endpts.Add(loop1);
                    endpts.Add(loop2);
                }
                EndPointWidthLoopComparer comparer = new EndPointWidthLoopComparer();
                endpts.Sort(comparer);

                for (int i = 1; i < endpts.Count; i += 2)
                {
                    EndPointWidthLoop pt1 = endpts[i - 1];
                    EndPointWidthLoop pt2 = endpts[i];
                    if (pt1.nIndex == pt2.nIndex)
                    {
                        down.Add(tempDown[pt1.nIndex]);
                    }
                    else
                    {
                        List<Pt3D> loop1 = tempDown[pt1.nIndex];
                        List<Pt3D> loop2 = tempDown[pt2.nIndex];
                        if (0 == pt1.nParam && 0 == pt2.nParam)
                        {
                            //combien two loop,loop2 insert into loop1                       
                            for (int j = 0; j < loop2.Count; j++)
                            {
                                loop1.Insert(0, loop2[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt2.nIndex)
                                {
                                    pt3.nIndex = pt1.nIndex;
                                    break;
                                }
                            }
                        }
                        else if (0 == pt1.nParam && 1 == pt2.nParam)
                        {
                            //combien two loop,loop1 insert into loop2                   
                            for (int j = 0; j < loop1.Count; j++)
                            {
                                loop2.Add(loop1[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt1.nIndex)
                                {
                                    pt3.nIndex = pt2.nIndex;
                                    break;
                                }
                            }
                        }
                        else if (1 == pt1.nParam && 0 == pt2.nParam)
                        {
                            for (int j = 0; j < loop2.Count; j++)
                            {
                                loop1.Add(loop2[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt2.nIndex)
                                {
                                    pt3.nIndex = pt1.nIndex;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int j = loop2.Count - 1; j >= 0; j--)
                            {
                                loop1.Add(loop2[j]);
                            }
                            for (int j = i + 1; j < endpts.Count; j++)
                            {
                                EndPointWidthLoop pt3 = endpts[j];
                                if (pt3.nIndex == pt2.nIndex)
                                {
                                    pt3.nIndex = pt1.nIndex;
                                    break;
                                }
                            }
                        }
                    }
                }

            }

            // The result is always true. Empty output lists mean no chain formed on that side, as
            // happens for a loop lying entirely on the level.
            return true;
        }

        /// <summary>
        /// 二维平面上,求与dZ平行的线与两点线段的交点
        /// </summary>
        public static void SplitLineByZValue(Pt3D pt1, Pt3D pt2, double dZ, ref Pt3D ptMid)
        {
            // Linear interpolation along the segment at parameter (dZ - pt1.Z) / (pt2.Z - pt1.Z).
            // For pt1 (0,0,0), pt2 (10,20,4) and dZ 1 the parameter is 0.25, giving (2.5,5,1).
            // pt1.Z and pt2.Z must differ; the loop splitter calls this only for edges that
            // strictly cross dZ.
            ptMid.X = (dZ - pt1.Z) * (pt2.X - pt1.X) / (pt2.Z - pt1.Z) + pt1.X;
            ptMid.Y = (dZ - pt1.Z) * (pt2.Y - pt1.Y) / (pt2.Z - pt1.Z) + pt1.Y;
            ptMid.Z = dZ;
        }

        /// <summary>
        /// Splits each loop at dZ and appends every upper piece to up and every lower piece to
        /// down, so pieces from different loops share the two lists.
        /// </summary>
        public static bool SplitLoopByZValue(List<List<Pt3D>> loop, double dZ, List<List<Pt3D>> up, List<List<Pt3D>> down)
        {
            for (int i = 0; i < loop.Count; i++)
            {
                List<Pt3D> cv = loop[i];
                SplitLoopByZValue(cv, dZ, up, down);
            }
            return true;
        }

        /// <summary>
        /// Builds one FloorRange per entry of ranges. The first entry takes range's low, the last
        /// takes range's up, a single entry takes both, and middle entries are added as the same
        /// objects. range's bounds are scaled by LinearScale / 1000. An empty ranges list adds
        /// nothing, and the result is always true.
        /// </summary>
        public static bool SplitRangeByRanges(List<FloorRange> ranges, FloorRange range, List<FloorRange> splitRanges)
        {
            double low = range.Low() * MathUtil.LinearScale / 1000;
            double up = range.Up() * MathUtil.LinearScale / 1000;
            for (int i = 0; i < ranges.Count; i++)
            {
                FloorRange temp = ranges[i];
                if (0 == i && 1 == ranges.Count)
                {
                    splitRanges.Add(new FloorRange(temp.FloorID(), low, up, true, true));
                }
                else if (0 == i)
                {
                    splitRanges.Add(new FloorRange(temp.FloorID(), low, temp.Up(), true, true));
                }
                else if (i == ranges.Count - 1)
                {
                    splitRanges.Add(new FloorRange(temp.FloorID(), temp.Low(), up, true, true));
                }
                else
                {
                    splitRanges.Add(temp);
                }
            }
            return true;
        }

        /// <summary>
        /// Formats the line's end points as (x1,y1,x2,y2,0,ltline), dropping Z; numbers use
        /// double.ToString with the current culture. A null line gives an empty string.
        /// </summary>
        public static string GetLineInfo(Line line)
        {
            string sLine = "";
            if (line == null)
            {
                return sLine;
            }
            XYZ pt1 = new XYZ();
            XYZ pt2 = new XYZ();
            GetLineEndPoints(line, ref pt1, ref pt2);
            sLine = sLine + "(" + pt1.X.ToString() + "," + pt1.Y.ToString() + "," + pt2.X.ToString() + "," + pt2.Y.ToString() + ",0,ltline)";
            return sLine;
        }

        /// <summary>
        /// Moves pt by dLen along dir using direction cosines. The cosines of the angles to the
        /// three axes are the components of dir normalized, so the result is pt plus dLen times
        /// that unit vector. For dir (1,1,0) the angles are π/4, π/4 and π/2, giving offsets of
        /// about 0.707·dLen, 0.707·dLen and 0.
        /// </summary>
        public static XYZ MovePoint(XYZ pt, XYZ dir, double dLen)
        {
            double anX = dir.AngleTo(XYZ.BasisX);
            double anY = dir.AngleTo(XYZ.BasisY);
            double anZ = dir.AngleTo(XYZ.BasisZ);
            double diffX = dLen * Math.Cos(anX);
            double diffY = dLen * Math.Cos(anY);
            double diffZ = dLen * Math.Cos(anZ);
            return new XYZ(pt.X + diffX, pt.Y + diffY, pt.Z + diffZ);
        }
        /// <summary>
        /// 0代表先求dir方向上src的投影(绝对值),再乘上放单位向量dir
        /// 1代表先求dir方向上的src的投影(正负相关)
        /// </summary>
        public static XYZ GetProjectionVector(XYZ src, XYZ dir, int nType = 1)
        {
            // Projects src onto dir: len is the signed length |src|·cos(angle), and the result is
            // the normalized dir scaled by len. For src (3,4,0) and dir (-1,0,0), cos is -0.6 and
            // len is -3, so the default gives (3,0,0), while nType 0 takes |len| and gives
            // (-3,0,0). Any nType other than 0 behaves like 1.
            if (null == src || null == dir)
            {
                return null;
            }
            double angle = src.AngleTo(dir);
            double len = 0;
            switch (nType)
            {
                case 0:
                    {
                        len = Math.Abs(src.GetLength() * Math.Cos(angle));
                        return dir.Normalize().Multiply(len);
                    }
                default:
                    {
                        len = src.GetLength() * Math.Cos(angle);
                        return dir.Normalize().Multiply(len);
                    }
            }
        }

        /// <summary>
        /// Returns the smallest Z among the tessellated points of all edge loops, with the first
        /// point seeding the minimum. A face with no edges returns 0, as a null face does.
        /// </summary>
        public static double GetFaceLowestValue(Face face)
        {
            if (null == face)
            {
                return 0;
            }
            double lowest = 0;
            bool bSetFirst = true;
            EdgeArrayArray faceLoops = face.EdgeLoops;
            foreach (EdgeArray faceLoop in faceLoops)
            {
                foreach (Edge faceEdge in faceLoop)
                {
                    Curve curve = faceEdge.AsCurve();
                    IList<XYZ> polygonPoints = curve.Tessellate();

                    foreach (XYZ temp in polygonPoints)
                    {
                        if (bSetFirst)
                        {
                            lowest = temp.Z;
                            bSetFirst = false;
                        }
                        else if (lowest > temp.Z)
                        {
                            lowest = temp.Z;
                        }
                    }
                }
            }
            return lowest;
        }

        /// <summary>
        /// Tells whether pt, projected onto the arc, lies strictly inside it, by comparing angles
        /// at the centre. AngleTo is at most π, so angleArc is the smaller angle between the end
        /// directions. For an arc shorter than π, a point on it splits that angle exactly; for a
        /// longer arc, a point on it does not.
        /// </summary>
        public static bool IsWithinScopeOf(XYZ pt, Arc arc)
        {
            XYZ newPt = arc.Project(pt).XYZPoint;
            XYZ ptVec = newPt.Subtract(arc.Center).Normalize();
            XYZ end1Vec = GetEndPoint(arc, 0).Subtract(arc.Center).Normalize();
            XYZ end2Vec = GetEndPoint(arc, 1).Subtract(arc.Center).Normalize();
            double angle0 = end1Vec.AngleTo(ptVec);
            double angle1 = end2Vec.AngleTo(ptVec);
            double angleArc = end1Vec.AngleTo(end2Vec);
            // If the angle from either end to the point equals the angle between the ends, the
            // point coincides with the other end and is rejected.
            if (MathUtil.IsAlmostEqual(angle1, angleArc, 0.000001) || MathUtil.IsAlmostEqual(angle0, angleArc, 0.000001))
            {
                return false;//排除点是端点的情况
            }
            // Length over radius is the arc's sweep angle. Example: a quarter arc from (1,0) to
            // (0,1) about the origin with a point at 45° gives angle0 and angle1 of π/4, whose sum
            // π/2 equals angleArc, so the result is true.
            if (arc.ApproximateLength / arc.Radius < Math.PI)
            {
                if (MathUtil.IsAlmostEqual(angle0 + angle1, angleArc, 0.000001))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else//大弧,加和应大于arcAngle,而不等于.
            {
                if (!MathUtil.IsAlmostEqual(angle0 + angle1, angleArc, 0.000001))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the polar angle of the normalized vector in (-π, π], like Atan2(Y, X). Asin
        /// gives a value in [-π/2, π/2], and a negative X reflects it into the left half-plane.
        /// (-1,1,0) gives π/4, then π - π/4 = 3π/4; (-1,-1,0) gives -3π/4. Z takes part in the
        /// normalization, so (0,1,1) yields π/4, not π/2.
        /// </summary>
        public static double GetAngle(XYZ pt)
        {
            pt = pt.Normalize();
            double sinValue = Math.Asin(pt.Y);
            if (pt.X < 0)
            {
                if (sinValue >= 0)
                {
                    sinValue = Math.PI - sinValue;
                }
                else
                {
                    sinValue = -sinValue - Math.PI;
                }
            }
            return sinValue;
        }
        /// <summary>
        /// 转换EdgeArrayArray为CurveArrArray,无法判断是Curve 还是Line
        /// </summary>
        public static CurveArrArray Convert(EdgeArrayArray edgeloops)
        {
            // Each edge loop becomes one CurveArray, in the same order. Edges whose AsCurve
            // returns null are skipped, but a loop is still appended even if it ends up empty.
            CurveArrArray retArrs = new CurveArrArray();
            foreach (EdgeArray ea in edgeloops)
            {
                CurveArray arr = new CurveArray();
                foreach (Edge ed in ea)
                {
                    Curve cv = ed.AsCurve();
                    if (null != cv)
                    {
                        arr.Append(cv);
                    }
                }
                retArrs.Append(arr);
            }
            return retArrs;
        }



    }
}
