/*
 * Geometry helpers on Revit elements: overlap tests between axis-aligned boxes and between planar
 * faces along a direction, lookup of a host's single top and bottom face, Z and XY extents of
 * point loops, and extraction of profile curves and a placement transform from the one sweep or
 * extrusion inside a family. The family helpers open the family document with EditFamily, read its
 * forms, and close it without saving in a finally block, after cloning curves into caller-owned
 * arrays. GetSweepValues and GetExtrusionValues build their transforms with GetTransformToZ.
 * SplitLoopByRanges cuts a loop at successive heights through SplitLoopByZValue. All methods are
 * static except one private instance rotation helper.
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
        /// <summary>
        /// 判断两个BoundingBoxXYZ包围体是否相交或者相切
        /// 包围体已和坐标系方向保持一致
        /// 
        /// 通过X轴方向判断包围体是否相交或者相切。如果child的最大点在parent最小点左面，或者child的最小点在parent的最大点右边则不相交。
        /// 这样来判断三个方向
        /// </summary>
        public static bool IsParentEdo(BoundingBoxXYZ child, BoundingBoxXYZ parent)
        {
            // A null box on either side counts as no overlap rather than throwing.
            if (child == null || parent == null)
            {
                return false;
            }

            // Each axis is rejected only on a strict gap, so touching boxes pass. Example: parent
            // X 0..5 and child X 5..8 give neither 5 < 5 nor 8 < 0, so the test moves on to Y. The
            // test is symmetric in child and parent despite the names.
            if (parent.Max.X < child.Min.X || child.Max.X < parent.Min.X)
            {
                return false;
            }
            if (parent.Max.Y < child.Min.Y || child.Max.Y < parent.Min.Y)
            {
                return false;
            }
            if (parent.Max.Z < child.Min.Z || child.Max.Z < parent.Min.Z)
            {
                return false;
            }
            // Overlap on all three axes, including zero-width contact, gives true.
            return true;
        }

        /// <summary>
        /// 判断两个BoundingBoxXYZ包围体是否相交，或者相切
        /// 包围体已和坐标系方向保持一致
        /// </summary>
        public static bool IsParentEdo2(BoundingBoxXYZ child, BoundingBoxXYZ parent, XYZ dir)
        {
            // bMin is child max minus parent min, and bMax is child min minus parent max. The
            // result depends only on whether IsPerpendicular accepts either difference against
            // dir. There is no null check, so a null child or parent throws when Max or Min is
            // read.
            XYZ bMin = child.Max.Subtract(parent.Min);
            XYZ bMax = child.Min.Subtract(parent.Max);           
            if (IsPerpendicular(bMin, dir) || IsPerpendicular(bMax, dir))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 通过相交平面来判断两个实体是否相交
        /// </summary>
        public static bool IsParentEdoByIntersectFace(FaceArray faceCArrays, FaceArray facePArrays, XYZ dir)
        {
            // Scans child faces in the outer loop and parent faces in the inner one, returning at
            // the first pair accepted by IsIncluded. The work grows as child faces times parent
            // faces.
            foreach (var cf in faceCArrays)
            {
                PlanarFace cpf = cf as PlanarFace;
                // Curved faces are skipped, so solids with no planar faces along dir return false.
                if (cpf == null)
                {
                    continue;
                }
                // The child face must pass IsParallel against dir with this tolerance constant.
                // The same constant is used for the parent face, so both sides are filtered alike.
                if (!IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(cpf), dir, 0.05235987755982988))
                {
                    continue;
                }

                foreach (var pf in facePArrays)
                {
                    PlanarFace ppf = pf as PlanarFace;
                    if (ppf == null)
                    {
                        continue;
                    }
                    if (!IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(ppf), dir, 0.05235987755982988))
                    {
                        continue;
                    }
                    // IsIncluded is called with the child face first and the parent face second.
                    if (IsIncluded(cpf, ppf))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 通过相交平面来判断两个实体是否相交
        /// </summary>
        public static bool IsParentEdoByIntersectFace(FaceArray faceCArrays, List<Face> facePArrays, XYZ dir)
        {
            // Same search as the FaceArray overload, for a parent given as a List<Face>. Keep the
            // two bodies in step when changing the filter or tolerance.
            foreach (var cf in faceCArrays)
            {
                PlanarFace cpf = cf as PlanarFace;
                if (cpf == null)
                {
                    continue;
                }
                if (!IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(cpf), dir, 0.05235987755982988))
                {
                    continue;
                }

                foreach (var pf in facePArrays)
                {
                    PlanarFace ppf = pf as PlanarFace;
                    if (ppf == null)
                    {
                        continue;
                    }
                    if (!IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(ppf), dir, 0.05235987755982988))
                    {
                        continue;
                    }
                    if (IsIncluded(cpf, ppf))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
         
        /// <summary>
        /// 获取实体的顶面或者底面
        /// </summary>
        public static PlanarFace GetSolidBottomOrTopFace(HostObject elem, bool top)
        {
            // Both reference lists come from HostObjectUtils. Faces are resolved only when the
            // counts match; otherwise both lists stay empty and null is returned.
            var bfRefs = HostObjectUtils.GetBottomFaces(elem);
            var topFaces = HostObjectUtils.GetTopFaces(elem);
            List<PlanarFace> bFaces = new List<PlanarFace>();
            List<PlanarFace> topfs = new List<PlanarFace>();
            if (topFaces.Count == bfRefs.Count)
            {
                foreach (var faceReference in bfRefs)
                {
                    // References that do not resolve to a PlanarFace are dropped, which can leave
                    // unequal lists and fall through to null.
                    PlanarFace bf = elem.GetGeometryObjectFromReference(faceReference) as PlanarFace;
                    if (bf != null)
                    {
                        bFaces.Add(bf);
                    }
                }

                foreach (var faceReference in topFaces)
                {
                    PlanarFace bf = elem.GetGeometryObjectFromReference(faceReference) as PlanarFace;
                    if (bf != null)
                    {
                        topfs.Add(bf);
                    }
                }
            }
            
            //柱子
            if ((bFaces.Count == 1) && (topfs.Count == 1))
            {
                // Normals are normalized and compared for equal or opposite direction with
                // IsAlmostEqualTo, so a top and bottom that are parallel in either orientation are
                // accepted. Tilted pairs yield null.
                if (MultiVersionFunctions.GetPlanceFaceNormal(bFaces[0]).Normalize().IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(topfs[0]).Normalize())
                    || MultiVersionFunctions.GetPlanceFaceNormal(bFaces[0]).Normalize().IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(topfs[0]).Normalize().Negate()))
                {
                    // top selects the single top face; otherwise the single bottom face is
                    // returned.
                    return top ? topfs[0] : bFaces[0];
                }
            }

            return null;
        }

        /// <summary>
        /// 获取实体的顶面或者底面
        /// </summary>
        public static PlanarFace GetSolidBottomOrTopFace(Element elem, bool top)
        {
            List<PlanarFace> bFaces = new List<PlanarFace>();
            List<PlanarFace> topfs = new List<PlanarFace>();
            // GetSolidTopAndBottomFaces takes the top list first and the bottom list second;
            // swapping the arguments here would swap what the top flag returns.
            GetSolidTopAndBottomFaces(topfs, bFaces, elem);
            

            //柱子
            if ((bFaces.Count == 1) && (topfs.Count == 1))
            {
                // Same single-face and parallel-normal check as the HostObject overload.
                if (MultiVersionFunctions.GetPlanceFaceNormal(bFaces[0]).Normalize().IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(topfs[0]).Normalize())
                    || MultiVersionFunctions.GetPlanceFaceNormal(bFaces[0]).Normalize().IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(topfs[0]).Normalize().Negate()))
                {
                    return top ? topfs[0] : bFaces[0];
                }
            }

            return null;
        }

        /// <summary>
        /// 通过顶高程和底高程比较两个区域范围
        /// </summary>
        public static FloorRange GetRangeFromLoop(List<Pt3D> loop)
        {
            // Reads loop[0] without a guard, so an empty list throws ArgumentOutOfRangeException.
            Pt3D f = loop[0];
            double low = f.Z;
            double high = f.Z;
            // One pass tracks the lowest and highest Z. The else-if holds because low never
            // exceeds high, so one point cannot both raise high and lower low. Example: Z values
            // 3, 7, 1 give low 1 and high 7.
            for (int i = 1; i < loop.Count; i++)
            {
                Pt3D pt = loop[i];
                if (pt.Z > high)
                {
                    high = pt.Z;
                }
                else if (pt.Z < low)
                {
                    low = pt.Z;
                }
            }
            // The first constructor argument is -1 and both trailing flags are true as passed
            // here; their meaning is set by FloorRange.
            return new FloorRange(-1, low, high, true, true);
        }

        /// <summary>
        /// 转化环里面的点
        /// </summary>
        public static void GetXYLineFromLoop(List<Pt3D> loop, XYZ normal, ref Pt2D ptS, ref Pt2D ptE)
        {
            // Also requires a non-empty loop. Only X and Y are read; Z is ignored.
            Pt3D f = loop[0];
            double xMin = f.X;
            double xMax = f.X;
            double yMin = f.Y;
            double yMax = f.Y;          
            for (int i = 1; i < loop.Count; i++)
            {
                Pt3D pt = loop[i];
                if (pt.X > xMax)
                {
                    xMax = pt.X;
                }
                if (pt.X < xMin)
                {
                    xMin = pt.X;
                }
                if (pt.Y > yMax)
                {
                    yMax = pt.Y;
                }
                if (pt.Y < yMin)
                {
                    yMin = pt.Y;
                }
            }
            // dir is the normalized diagonal of the XY bounding box, pointing from (xMin, yMin) to
            // (xMax, yMax).
            XYZ dir = (new XYZ(xMax - xMin, yMax - yMin, 0)).Normalize();
            // If that diagonal lies along normal or its negation, the rising diagonal is returned;
            // otherwise the falling one is. Example: X 0..4 and Y 0..3 give dir (0.8, 0.6, 0).
            // With normal (0.8, 0.6, 0), ptS is (0, 0) and ptE is (4, 3); with any other normal,
            // ptS is (0, 3) and ptE is (4, 0).
            if (dir.IsAlmostEqualTo(normal) || dir.IsAlmostEqualTo(normal.Negate()))
            {
                ptS.X = xMin;
                ptS.Y = yMin;
                ptE.X = xMax;
                ptE.Y = yMax;
            }  
            else
            {
                ptS.X = xMin;
                ptS.Y = yMax;
                ptE.X = xMax;
                ptE.Y = yMin;
            }         
        }


        /// <summary>
        /// 通过墙获取分层逻辑
        /// </summary>
        public static IList<CompoundStructureLayer> GetLayserFromWall(Element elem)
        {
            // Non-wall elements return null instead of an empty list, so callers must check for
            // null.
            Wall wall = elem as Wall;
            if (wall == null)
            {
                return null;
            }

            // Null is also returned when the wall type's GetCompoundStructure gives null.
            CompoundStructure structure = wall.WallType.GetCompoundStructure();
            if (structure == null)
            {
                return null;
            }
            else
            {
                return structure.GetLayers();
            }
        }

        /// <summary>
        /// Opens the family document of the instance's type and reports the first of Blend,
        /// Extrusion, Sweep, SweptBlend and Revolution that occurs exactly once, storing that
        /// element in solid. solid is left untouched on OtherType. Example: a family with two
        /// extrusions and one sweep yields SweepType, because the extrusion count is not one.
        /// </summary>
        public static SolidType GetSolidTypeFromFamily(FamilyInstance pInc, ref Element solid)
        {
            if (pInc == null)
                return SolidType.OtherType;

            FamilySymbol pSymbol = pInc.Symbol;
            if (pSymbol == null)
                return SolidType.OtherType;

            Family tFamily = pSymbol.Family;
            if (tFamily == null)
                return SolidType.OtherType;

            // Unlike the other family helpers, this call sits outside any try block, so an
            // exception from EditFamily propagates to the caller.
            Document famDoc = tFamily.Document.EditFamily(tFamily);
            if (famDoc == null)
                return SolidType.OtherType;

            // Each form type gets its own collector. The order of these checks decides the result
            // when several types occur exactly once.
            FilteredElementCollector fec = new FilteredElementCollector(famDoc);
            fec.WherePasses(new ElementClassFilter(typeof(Blend)));
            IList<Element> blends = fec.ToElements();
            if (blends.Count == 1)
            {
                solid = blends[0] as Blend;
                return SolidType.BlendType;
            }

            FilteredElementCollector fec1 = new FilteredElementCollector(famDoc);
            fec1.WherePasses(new ElementClassFilter(typeof(Extrusion)));
            IList<Element> els1 = fec1.ToElements();
            if (els1.Count == 1)
            {
                solid = els1[0] as Extrusion;
                return SolidType.ExtrusionType;
            }

            FilteredElementCollector fec2 = new FilteredElementCollector(famDoc);
            fec2.WherePasses(new ElementClassFilter(typeof(Sweep)));
            IList<Element> swps = fec2.ToElements();
            if (swps.Count == 1)
            {
                solid = swps[0] as Sweep;
                return SolidType.SweepType;
            }

            FilteredElementCollector fec3 = new FilteredElementCollector(famDoc);
            fec3.WherePasses(new ElementClassFilter(typeof(SweptBlend)));
            IList<Element> sblends = fec3.ToElements();
            if (sblends.Count == 1)
            {
                solid = sblends[0] as SweptBlend;
                return SolidType.SweptBlendType;
            }

            FilteredElementCollector fec4 = new FilteredElementCollector(famDoc);
            fec4.WherePasses(new ElementClassFilter(typeof(Revolution)));
            IList<Element> revs = fec4.ToElements();
            if (revs.Count == 1)
            {
                solid = revs[0] as Revolution;
                return SolidType.RevolutionType;
            }
            return SolidType.OtherType;
        }


        /// <summary>
        /// Returns a rotation about the origin that takes direction v onto +Z. The axis is v × Z,
        /// and turning v by the angle between them about that axis brings it to Z. Example: v =
        /// BasisX gives angle π/2 about -Y, and X rotated that way lands on Z.
        /// </summary>
        public static Transform GetTransformToZ(XYZ v)
        {
            Transform ret = null;
            double angle = XYZ.BasisZ.AngleTo(v);
            // An already aligned vector gets the identity transform.
            if (MathUtil.IsAlmostZero(angle))
            {
                ret = Transform.Identity;
            }
            else
            {
                // When v points almost straight down, the cross product vanishes, so the fixed X
                // axis is used instead; turning -Z by π about X gives +Z.
                bool equal = MathUtil.IsAlmostEqual(angle, Math.PI, 1e-06);
                ret = Transform.CreateRotationAtPoint((equal ? XYZ.BasisX : v.CrossProduct(XYZ.BasisZ)), angle, XYZ.Zero);
            }
            return ret;
        }

        /// <summary>
        /// Same construction aimed at +X: the axis is v × X, with Z as the fallback axis when v is
        /// nearly -X.
        /// </summary>
        public static Transform GetTransformToX(XYZ v)
        {
            Transform ret = null;
            double angle = XYZ.BasisX.AngleTo(v);
            if (MathUtil.IsAlmostZero(angle))
            {
                ret = Transform.Identity;
            }
            else
            {
                bool equal = MathUtil.IsAlmostEqual(angle, Math.PI, 1e-06);
                ret = Transform.CreateRotationAtPoint((equal ? XYZ.BasisZ : v.CrossProduct(XYZ.BasisX)), angle, XYZ.Zero);
            }
            return ret;
        }

        /// <summary>
        /// Same construction aimed at +Y, with X as the fallback axis when v is nearly -Y.
        /// </summary>
        public static Transform GetTransformToY(XYZ v)
        {
            Transform ret = null;
            double angle = XYZ.BasisY.AngleTo(v);
            if (MathUtil.IsAlmostZero(angle))
            {
                ret = Transform.Identity;
            }
            else
            {
                bool equal = MathUtil.IsAlmostEqual(angle, Math.PI, 1e-06);
                ret = Transform.CreateRotationAtPoint((equal ? XYZ.BasisX : v.CrossProduct(XYZ.BasisY)), angle, XYZ.Zero);
            }
            return ret;
        }

         
        /// <summary>
        /// True when the family document of the instance's type holds at least one GeomCombination.
        /// A null instance, symbol or family, or any exception, gives false.
        /// </summary>
        public static bool IsFamilyGeomCombination(FamilyInstance pInc)
        {
            if (pInc != null)
            {
                FamilySymbol pSymbol = pInc.Symbol;
                if (pSymbol != null)
                {
                    Family tFamily = pSymbol.Family;
                    if (tFamily != null)
                    {
                        Document famDoc = null;
                        try
                        {
                            famDoc = tFamily.Document.EditFamily(tFamily);
                            if (famDoc != null)
                            {
                                FilteredElementCollector fec = new FilteredElementCollector(famDoc);
                                fec.WherePasses(new ElementClassFilter(typeof(GeomCombination)));
                                if (fec.ToElements().Count > 0)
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
                            // The finally block closes the family document without saving on every
                            // path, including the early returns inside try.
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


        /// <summary>
        /// 获取扫掠的参数属性，主要有两种方式：（1）存在地上机电室里面的方式；（2）单族扫掠方式
        /// </summary>
        public static bool IsFamilySweep(FamilyInstance pInc, CurveArrArray profile, CurveArrArray path, ref Transform transf)
        {
            // Succeeds in two cases. Either the family holds exactly one Sweep, or it holds
            // several sweeps of which all but one have a start-cap value string containing the
            // text 装饰, in which case the remaining one is used. Profile and path curves are
            // appended as clones to the caller's arrays, and transf receives the transform from
            // GetSweepValues.
            if (pInc != null)
            {
                FamilySymbol pSymbol = pInc.Symbol;
                if (pSymbol != null)
                {
                    Family tFamily = pSymbol.Family;
                    if (tFamily != null)
                    {
                        Document famDoc = null;
                        try
                        {
                            famDoc = tFamily.Document.EditFamily(tFamily);
                            if (famDoc != null)
                            {
                                FilteredElementCollector fec = new FilteredElementCollector(famDoc);
                                fec.WherePasses(new ElementClassFilter(typeof(Sweep)));
                                IList<Element> elems = fec.ToElements();
                                if (elems.Count == 1)
                                {
                                    CurveArrArray pro = null;
                                    CurveArrArray pth = null;
                                    GetSweepValues(elems[0] as Sweep, ref pro, ref pth, ref transf);
                                    // A sweep that yields no profile leaves pro null and counts as
                                    // failure; nothing has been appended to the caller's arrays at
                                    // that point.
                                    if (pro == null)
                                    {
                                        return false;
                                    }
                                    AppendCurves(pro, profile);
                                    AppendCurves(pth, path);
                                    return true;
                                }
                                else if (elems.Count > 1)
                                {
                                    int deNum = 0;
                                    Sweep sweep = null;
                                    foreach (var elem in elems)
                                    {
                                        // Every sweep either increments deNum or becomes the
                                        // candidate. So deNum == Count - 1 means exactly one sweep
                                        // lacked the cap text. With several such sweeps, the last
                                        // one seen is kept but the count test fails.
                                        bool sw1 = false;
                                        var parameter = elem.get_Parameter(BuiltInParameter.SWEEP_START_CAP);
                                        if (parameter != null && parameter.HasValue && parameter.AsValueString().Contains("装饰"))
                                        {
                                            sw1 = true;
                                            deNum++;
                                        }

                                        if (!sw1)
                                        {
                                            sweep = elem as Sweep;
                                        }
                                    }
                                    if (deNum == elems.Count - 1 && sweep != null)
                                    {
                                        CurveArrArray pro = null;
                                        CurveArrArray pth = null;
                                        GetSweepValues(sweep, ref pro, ref pth, ref transf);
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
                            // Any exception, including one from EditFamily, returns false; the
                            // finally block still closes the document.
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

        /// <summary>
        /// 从族中获取拉升的参数
        /// </summary>
        public static bool IsFamilyExtrusion(FamilyInstance pInc, CurveArrArray profile, ref Transform transf)
        {
            // Succeeds only when the family holds exactly one Extrusion; none or several give
            // false. Its profile curves are cloned into profile, and transf comes from
            // GetExtrusionValues.
            if (pInc != null)
            {
                FamilySymbol pSymbol = pInc.Symbol;
                if (pSymbol != null)
                {
                    Family tFamily = pSymbol.Family;
                    if (tFamily != null)
                    {
                        Document famDoc = null;
                        try
                        {
                            famDoc = tFamily.Document.EditFamily(tFamily);
                            if (famDoc != null)
                            {
                                FilteredElementCollector fec = new FilteredElementCollector(famDoc);
                                fec.WherePasses(new ElementClassFilter(typeof(Extrusion)));
                                IList<Element> elems = fec.ToElements();
                                if (elems.Count == 1)
                                {
                                    CurveArrArray pro = null;
                                    GetExtrusionValues(elems[0] as Extrusion, ref pro, ref transf);
                                    if (pro == null)
                                    {
                                        return false;
                                    }
                                    AppendCurves(pro, profile);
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

        /// <summary>
        /// 通过Sweep获取属性
        /// Sweep
        /// </summary>
        public static bool IsSweep(Element elem, CurveArrArray profile, CurveArrArray path, Transform transf)
        {
            // Works on a Sweep element directly, without opening a family document. It returns
            // true for any Sweep, even when GetSweepValues found no profile or path, since
            // AppendCurves ignores null sources.
            Sweep sweep = elem as Sweep;
            if (sweep != null)
            {
                CurveArrArray pro = null;
                CurveArrArray pth = null;
                Transform tf = null;
                GetSweepValues(sweep, ref pro, ref pth, ref tf);
                AppendCurves(pro, profile);
                AppendCurves(pth, path);
                // transf is not passed by ref, so the result is copied into the caller's existing
                // Transform field by field. A null transf, or a sweep that produced no transform,
                // leaves nothing copied.
                if (tf != null && transf != null)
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
        /// Each inner array is rebuilt from cloned curves, so dst holds its own curve objects
        /// rather than the source sketch's. A null src or dst does nothing.
        /// </summary>
        private static void AppendCurves(CurveArrArray src, CurveArrArray dst)
        {
            if (src == null || dst == null)
            {
                return;
            }
            foreach (CurveArray ca in src)
            {
                CurveArray copy = new CurveArray();
                foreach (Curve cv in ca)
                {
                    copy.Append(cv.Clone());
                }
                dst.Append(copy);
            }
        }

        /// <summary>
        /// profile, path and transf are only assigned on the paths that reach them; a null sweep or
        /// path sketch returns with all three unchanged.
        /// </summary>
        public static void GetSweepValues(Sweep sweep, ref CurveArrArray profile, ref CurveArrArray path, ref Transform transf)
        {
            if (sweep == null)
            {
                return;
            }
            Sketch pathSk = sweep.PathSketch;
            if (pathSk == null)
            {
                return;
            }
            
            path = pathSk.Profile;
            Sketch proSk = sweep.ProfileSketch;
            if (proSk != null)
            {
                profile = proSk.Profile;
                // The profile transform is built in three steps, where A * B applies B first.
                // First the sketch normal's negation is rotated onto +Z, then the result is
                // translated by the negated sketch origin, then rotated about Z by π/2 minus the
                // angle between normal and X. Example: normal BasisX adds a quarter turn about Z,
                // while normal BasisY adds none.
                Plane plane = proSk.SketchPlane.GetPlane();
                XYZ org = plane.Origin;
                XYZ normal = plane.Normal;
                transf = GetTransformToZ(normal.Negate());
                XYZ newOrg = new XYZ(-org.X, -org.Y, -org.Z);
                transf = Transform.CreateTranslation(newOrg) * transf;
                //按Y轴反方向垂直看截面，取偏移角度。
                double angle = normal.AngleTo(XYZ.BasisX);
                transf = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2 - angle, XYZ.Zero) * transf;
            }
            else
            {
                // Without a profile sketch, the profile is taken from the solid's faces. The path
                // curves are flattened, and only the first one is checked.
                List<Curve> cvs = new List<Curve>();
                foreach (CurveArray seg in path)
                {
                    foreach (Curve cv in seg)
                    {
                        cvs.Add(cv);
                    }
                }
                if (cvs.Count == 0)
                {
                    return;
                }
                // A first path curve that is not a Line leaves profile and transf unset, although
                // path is already assigned.
                Line line = cvs[0] as Line;
                if (null == line)
                {
                    return;
                }
                Options opts = new Options();
                var solidFaces = GetSolidFaces(sweep, opts);
                foreach (var f in solidFaces)
                {
                    PlanarFace pFace = f as PlanarFace;
                    if (null == pFace)
                    {
                        continue;
                    }
                    // The first planar face whose normal points along the path line becomes the
                    // profile. Its edge loops are converted with Convert, and the same three-step
                    // transform is built from the face origin and normal.
                    if (MultiVersionFunctions.GetPlanceFaceNormal(pFace).Normalize().IsAlmostEqualTo(line.Direction.Normalize()))
                    {
                        profile = Convert((pFace as Face).EdgeLoops);
                        XYZ org = pFace.Origin;
                        XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(pFace);
                        transf = GetTransformToZ(normal.Negate());
                        transf = Transform.CreateTranslation(new XYZ(-org.X, -org.Y, -org.Z)) * transf;
                        //按Y轴反方向垂直看截面，取偏移角度。
                        double angle = normal.AngleTo(XYZ.BasisX);
                        transf = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2 - angle, XYZ.Zero) * transf;
                        transf = Transform.CreateRotationAtPoint(XYZ.BasisY, Math.PI, XYZ.Zero) * transf;//扫描路径是向下，需要改成向上。
                        // Only the first matching face is used. If none matches, profile and
                        // transf stay unset.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the sketch-plane transform of GetSweepValues to an extrusion's sketch, with the
        /// same order of steps. A null extrusion or sketch leaves profile and transf unchanged.
        /// </summary>
        public static void GetExtrusionValues(Extrusion extrusion, ref CurveArrArray profile, ref Transform transf)
        {
            if (extrusion == null)
            {
                return;
            }
            Sketch sketch = extrusion.Sketch;
            if (sketch == null)
            {
                return;
            }
            profile = sketch.Profile;
            Plane plane = sketch.SketchPlane.GetPlane();
            XYZ org = plane.Origin;
            XYZ normal = plane.Normal;
            transf = GetTransformToZ(normal.Negate());
            transf = Transform.CreateTranslation(new XYZ(-org.X, -org.Y, -org.Z)) * transf;
            //按Y轴反方向垂直看截面，取偏移角度。
            double angle = normal.AngleTo(XYZ.BasisX);
            transf = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2 - angle, XYZ.Zero) * transf;
        }

        



        /// <summary>
        /// Rotates pt counterclockwise about the Z axis through the origin, working in polar form.
        /// The XY radius is kept, angle is added to its Atan2 angle, and Z is copied through; null
        /// gives null.
        /// </summary>
        private XYZ CreateRotationByBasisZ(XYZ pt, double angle)
        {
            if (pt == null)
            {
                return null;
            }
            XYZ p = new XYZ(pt.X, pt.Y, 0);
            //求与X轴之间夹角
            double ang = Math.Atan2(p.Y, p.X);
            return new XYZ(p.GetLength() * Math.Cos(ang + angle), p.GetLength() * Math.Sin(ang + angle), pt.Z);
        }

        /// <summary>
        /// Same polar rotation with angle subtracted, so positive angles turn clockwise as seen
        /// from +Z. Example: (1, 0, 5) with angle π/2 gives about (0, -1, 5).
        /// </summary>
        public static XYZ CreateRotationClockwise(XYZ pt, double angle)
        {
            if (pt == null)
            {
                return null;
            }
            XYZ p = new XYZ(pt.X, pt.Y, 0);
            //求与X轴之间夹角
            double ang = Math.Atan2(p.Y, p.X);
            return new XYZ(p.GetLength() * Math.Cos(ang - angle), p.GetLength() * Math.Sin(ang - angle), pt.Z);
        }


        /// <summary>
        /// 通过RG分割Loop成为n份CvS
        /// </summary>
        public static bool SplitLoopByRanges(List<FloorRange> ranges, List<Pt3D> loop, List<List<List<Pt3D>>> cvSetSet)
        {
            // Only ranges with LockLow set contribute a cut height, taken in list order and scaled
            // by 1000/304.8. Example: a Low() of 3 becomes about 9.843.
            List<double> atLowValues = new List<double>();
            for (int i = 0; i < ranges.Count; i++)
            {
                if (ranges[i].LockLow())
                {
                    atLowValues.Add(ranges[i].Low() * 1000 / 304.8);
                }
            }

            // With no cut height, the whole loop is returned as a single set in one entry.
            if (atLowValues.Count == 0)
            {
                List<List<Pt3D>> cvSet = new List<List<Pt3D>>();
                cvSet.Add(loop);
                cvSetSet.Add(cvSet);
                return true;
            }

            List<List<Pt3D>> upCvSet = new List<List<Pt3D>>();
            upCvSet.Add(loop);

            // Each pass splits every current upper piece at one height. The lower pieces are
            // appended at once, and the upper pieces feed the next pass. With n heights, cvSetSet
            // gains n + 1 entries, the last being the pieces above the final cut.
            for (int i = 0; i < atLowValues.Count; i++)
            {
                List<List<Pt3D>> temNowUpCvSet = new List<List<Pt3D>>();
                List<List<Pt3D>> downCvSet = new List<List<Pt3D>>();
                if (!SplitLoopByZValue(upCvSet, atLowValues[i], temNowUpCvSet, downCvSet))
                {
                    // A failed split returns false, but entries added for earlier heights remain
                    // in cvSetSet.
                    return false;
                }
                cvSetSet.Add(downCvSet);

                if (i == atLowValues.Count - 1)
                {
                    cvSetSet.Add(temNowUpCvSet);
                }

                upCvSet = temNowUpCvSet;
            }

            return true;
        }


    }
}
