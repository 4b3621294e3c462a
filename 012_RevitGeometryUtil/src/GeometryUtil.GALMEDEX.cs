/*
 * Classifies the cross-section of a Revit solid and runs shape tests on Revit curves, faces and
 * vectors. IdentifySection finds the solid's two cap faces along a given normal, checks that the
 * side faces are planar or cylindrical, and returns a circle, an axis-aligned rectangle, a polygon
 * or an "other" section. Lengths go into sections in millimetres as rounded integers. The
 * perpendicular and parallel helpers underpin the rectangle tests, and the rectangle, circle and
 * solid predicates take Revit curve arrays, faces or elements. Each method is static and keeps no
 * shared state.
 */
using AcGe = Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitGeometryUtil
{
    public class GeometryUtil
    {
        /// <summary>
        /// Returns an ElementSection for pSolid seen along pNormal1. The steps are: sort faces into
        /// caps and sides, pair the caps, test for a circle, order the cap loop, shift points by
        /// the insertion point, then test for a rectangle before falling back to a polygon. Any
        /// rejection returns an "other" section when bCanInc is true. When bCanInc is false it
        /// returns a default-constructed section with no type set.
        /// </summary>
        public static ElementSection IdentifySection(Solid pSolid, XYZ pNormal1, Autodesk.Revit.DB.Transform trans, ref XYZ ptInsert, bool bCanInc)
        {
            XYZ pNormal2 = pNormal1.Negate();
            IList<PlanarFace> capFaces = new List<PlanarFace>();
            IList<Face> sideFaces = new List<Face>();
            bool isValid = true;
            // Planar faces whose unit normal equals ±pNormal1 become caps. Any other planar face
            // must be perpendicular to pNormal1 or the whole solid is rejected. Non-planar faces
            // are added to the sides here without any check.
            foreach (Face face in pSolid.Faces)
            {
                if (face is PlanarFace planarFace)
                {
                    XYZ faceNormal = MultiVersionFunctions.GetPlanceFaceNormal(planarFace).Normalize();
                    if (faceNormal.IsAlmostEqualTo(pNormal1) || faceNormal.IsAlmostEqualTo(pNormal2))
                    {
                        capFaces.Add(planarFace);
                        continue;
                    }

                    if (!MathUtil.IsAlmostZero(MultiVersionFunctions.GetPlanceFaceNormal(planarFace).Normalize().DotProduct(pNormal1)))
                    {
                        isValid = false;
                        break;
                    }
                }

                sideFaces.Add(face);
            }

            // A prism-like solid needs exactly two caps and at least one side face. A solid with
            // three parallel faces along the normal fails here.
            if (!isValid || capFaces.Count != 2 || sideFaces.Count == 0)
            {
                ElementSection otherSection = new ElementSection();
                if (bCanInc)
                {
                    otherSection = new ElementSection();
                    otherSection.SetSectionType(SectionType.CstOther);
                }

                return otherSection;
            }

            isValid = true;
            // Only planar and cylindrical side faces can bound a prism whose section is a straight
            // or circular profile.
            foreach (Face sideFace in sideFaces)
            {
                if (!(sideFace is PlanarFace) && !(sideFace is CylindricalFace))
                {
                    isValid = false;
                    break;
                }
            }

            if (!isValid)
            {
                ElementSection otherSection = new ElementSection();
                if (bCanInc)
                {
                    otherSection = new ElementSection();
                    otherSection.SetSectionType(SectionType.CstOther);
                }

                return otherSection;
            }

            PlanarFace firstCap = capFaces[0];
            PlanarFace secondCap = capFaces[1];
            PlanarFace normalFace = null;
            PlanarFace oppositeFace = null;
            // One cap must face along +pNormal1 and the other along -pNormal1. If both face the
            // same way, one slot stays null and the check below rejects the solid.
            if (MultiVersionFunctions.GetPlanceFaceNormal(firstCap).Normalize()
                .IsAlmostEqualTo(pNormal1))
            {
                normalFace = firstCap;
            }
            else if (MultiVersionFunctions.GetPlanceFaceNormal(firstCap).Normalize()
                .IsAlmostEqualTo(pNormal2))
            {
                oppositeFace = firstCap;
            }

            if (MultiVersionFunctions.GetPlanceFaceNormal(secondCap).Normalize()
                .IsAlmostEqualTo(pNormal1))
            {
                normalFace = secondCap;
            }
            else if (MultiVersionFunctions.GetPlanceFaceNormal(secondCap).Normalize()
                .IsAlmostEqualTo(pNormal2))
            {
                oppositeFace = secondCap;
            }

            // Each cap needs a single edge loop, which rules out holes. Equal areas stand in for
            // the two ends having the same profile.
            if (normalFace == null || oppositeFace == null || normalFace.EdgeLoops.Size != 1 || oppositeFace.EdgeLoops.Size != 1 || !MathUtil.IsAlmostEqual(normalFace.Area, oppositeFace.Area))
            {
                ElementSection otherSection = new ElementSection();
                if (bCanInc)
                {
                    otherSection = new ElementSection();
                    otherSection.SetSectionType(SectionType.CstOther);
                }

                return otherSection;
            }

            bool isCircle = true;
            // A circle is tried only when the first side face is cylindrical. Any non-cylindrical
            // side later in the list drops back to the polygon path.
            CylindricalFace firstCylinder = sideFaces[0] as CylindricalFace;
            if (firstCylinder == null)
            {
                isCircle = false;
            }

            if (isCircle)
            {
                // get_Radius(0) returns a radius vector, so its length is the radius. It is
                // computed by hand here and with GetLength below; both give the same value.
                double radius = Math.Sqrt(firstCylinder.get_Radius(0).X * firstCylinder.get_Radius(0).X + firstCylinder.get_Radius(0).Y * firstCylinder.get_Radius(0).Y + firstCylinder.get_Radius(0).Z * firstCylinder.get_Radius(0).Z);
                for (int i = 1; i < sideFaces.Count(); i++)
                {
                    if (!(sideFaces[i] is CylindricalFace cylinder))
                    {
                        isCircle = false;
                        break;
                    }

                    if (!MathUtil.IsAlmostEqual(radius, cylinder.get_Radius(0).GetLength()))
                    {
                        isCircle = false;
                        break;
                    }
                }

                if (isCircle)
                {
                    ElementSection circleSection = new ElementSection();
                    circleSection.SetSectionType(SectionType.CstCircle);
                    // The radius is multiplied by 304.8 and rounded. For example, 0.5 gives 152.4,
                    // which is stored as 152.
                    circleSection.SetWidth((int)Math.Round(Math.Abs(radius) * 304.8));
                    return circleSection;
                }
            }

            List<XYZ> loopPoints = new List<XYZ>();
            // SearchLoopByOrder fills loopPoints from the opposite cap's single edge loop. If it
            // reports failure, the section is rejected like the other invalid cases.
            if (!SearchLoopByOrder(oppositeFace.EdgeLoops[0], oppositeFace, loopPoints))
            {
                ElementSection otherSection = new ElementSection();
                if (bCanInc)
                {
                    otherSection = new ElementSection();
                    otherSection.SetSectionType(SectionType.CstOther);
                }

                return otherSection;
            }

            List<XYZ> points = new List<XYZ>();
            // With an insertion point, a transform and bCanInc set, ptInsert is mapped through the
            // inverse transform before it is subtracted. This puts the loop points relative to it
            // in the solid's own frame.
            if (ptInsert != null && trans != null && bCanInc)
            {
                XYZ insertPoint = trans.Inverse.OfPoint(ptInsert);
                foreach (XYZ point in loopPoints)
                {
                    points.Add(point.Subtract(insertPoint));
                }
            }
            else if (!bCanInc)
            {
                foreach (XYZ point in loopPoints)
                {
                    if (trans != null)
                    {
                        XYZ offset = point.Subtract(ptInsert);
                        points.Add(trans.OfVector(offset));
                    }
                    else
                    {
                        points.Add(point.Subtract(ptInsert));
                    }
                }
            }
            else
            {
                foreach (XYZ point in loopPoints)
                {
                    points.Add(point);
                }
            }

            // A rectangle is only recognised for four points on a section whose normal is ±Z, so
            // the profile lies in the XY plane.
            if (points.Count == 4 && (pNormal1.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisZ) || pNormal1.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisZ.Negate())))
            {
                XYZ pt0 = points[0];
                XYZ pt1 = points[1];
                XYZ pt2 = points[2];
                XYZ pt3 = points[3];
                // firstDir and secondDir both start at pt1, and thirdDir starts at pt2. So angle1
                // is the corner at pt1 and angle2 is the corner at pt2.
                XYZ firstDir = pt0.Subtract(pt1).Normalize();
                XYZ secondDir = pt2.Subtract(pt1).Normalize();
                pt1.Subtract(pt2).Normalize();
                XYZ thirdDir = pt3.Subtract(pt2).Normalize();
                double angle1 = Math.Abs(secondDir.AngleTo(firstDir));
                double angle2 = Math.Abs(thirdDir.AngleTo(secondDir));
                bool isAxisAligned = false;
                double width = 0.0;
                double height = 0.0;
                // Worked example: pt0 (0,2,0), pt1 (0,0,0), pt2 (3,0,0), pt3 (3,2,0). Then
                // firstDir is +Y and secondDir is +X, so width is 3 and height is 2. Both corners
                // are π/2, so the result is a rectangle of 914 by 610 (914.4 and 609.6 rounded).
                if ((firstDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY) || firstDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY.Negate())) && (secondDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX) || secondDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX.Negate())))
                {
                    width = Math.Abs(pt1.DistanceTo(pt2));
                    height = Math.Abs(pt0.DistanceTo(pt1));
                    isAxisAligned = true;
                }
                else if ((firstDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX) || firstDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX.Negate())) && (secondDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY) || secondDir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY.Negate())))
                {
                    width = Math.Abs(pt0.DistanceTo(pt1));
                    height = Math.Abs(pt1.DistanceTo(pt2));
                    isAxisAligned = true;
                }

                // Matching corner angles at pt1 and pt2 plus axis-aligned edges are taken as a
                // rectangle. A rotated rectangle therefore falls through to the polygon case.
                if (isAxisAligned && MathUtil.IsAlmostEqual(angle1, angle2))
                {
                    ElementSection rectSection = new ElementSection();
                    rectSection.SetSectionType(SectionType.CstRect);
                    rectSection.SetWidth((int)Math.Round(width * 304.8));
                    rectSection.SetHeight((int)Math.Round(height * 304.8));
                    return rectSection;
                }
            }

            // The polygon keeps the shifted points as its boundary, with its insert at the origin.
            ElementSection polySection = new ElementSection();
            polySection.SetSectionType(SectionType.CstPoly);
            ConvertCurves2D(points, polySection.Boundary);
            polySection.Boundary.SetInsert(new Pt3D(0.0, 0.0, 0.0));
            return polySection;
        }

        /// <summary>
        /// Two lines count as perpendicular when the dot product of their unit directions is near
        /// zero. A null line gives false.
        /// </summary>
        public static bool IsPerpendicular(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2)
        {
            if (line1 == null || line2 == null)
            {
                return false;
            }

            XYZ dir1 = line1.Direction.Normalize();
            XYZ dir2 = line2.Direction.Normalize();
            if (MathUtil.IsAlmostEqual(dir1.DotProduct(dir2), 0.0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test as the line overload, applied to two raw vectors. Either vector being null
        /// gives false.
        /// </summary>
        public static bool IsPerpendicular(XYZ xyz1, XYZ xyz2)
        {
            if (xyz1 == null || xyz2 == null)
            {
                return false;
            }

            XYZ dir1 = xyz1.Normalize();
            XYZ dir2 = xyz2.Normalize();
            if (MathUtil.IsAlmostEqual(dir1.DotProduct(dir2), 0.0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The default tolerance is π/60 radians, which is 3 degrees. Angles above π/2 are folded
        /// to π minus the angle, so opposite vectors also count. For example, 178° folds to 2°,
        /// which is under 3°, so the result is true.
        /// </summary>
        public static bool IsParallel(XYZ xyz1, XYZ xyz2, double telerance = 0.05235987755982988)
        {
            if (xyz1 == null || xyz2 == null)
            {
                return false;
            }

            XYZ dir1 = xyz1.Normalize();
            XYZ dir2 = xyz2.Normalize();
            double angle = dir1.AngleTo(dir2);
            if (angle > 1.5707963267948966)
            {
                angle = Math.PI - angle;
            }

            if (angle < telerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defers to the AutoCAD geometry parallel test after conversion. The same value is used as
        /// both the point and the vector tolerance.
        /// </summary>
        public static bool IsVecParallel(XYZ xyz1, XYZ xyz2, double telerance = 1.0E-06)
        {
            if (xyz1 == null || xyz2 == null)
            {
                return false;
            }

            AcGe.Vector3d vec1 = GeometryConverter.ToCadVector3d(xyz1);
            AcGe.Vector3d vec2 = GeometryConverter.ToCadVector3d(xyz2);
            AcGe.Tolerance tol = new AcGe.Tolerance(telerance, telerance);
            return vec1.IsParallelTo(vec2, tol);
        }

        /// <summary>
        /// Both curves must have exactly the same runtime type. Lines go to the line overload
        /// together with their transforms. Arcs go to the arc overload with axis only, so trans1
        /// and trans2 are not used for arcs. Every other curve type gives false.
        /// </summary>
        public static bool IsParallel(Autodesk.Revit.DB.Curve cv1, Autodesk.Revit.DB.Curve cv2, XYZ axis = null, Autodesk.Revit.DB.Transform trans1 = null, Autodesk.Revit.DB.Transform trans2 = null)
        {
            if (null == cv1 || null == cv2)
            {
                return false;
            }

            if (cv1.GetType() != cv2.GetType())
            {
                return false;
            }

            if (cv1.GetType() == typeof(Autodesk.Revit.DB.Line))
            {
                Autodesk.Revit.DB.Line line = cv1 as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line2 = cv2 as Autodesk.Revit.DB.Line;
                return IsParallel(line, line2, trans1, trans2);
            }

            if (cv1.GetType() == typeof(Arc))
            {
                Arc arc = cv1 as Arc;
                Arc arc2 = cv2 as Arc;
                return IsParallel(arc, arc2, axis);
            }

            return false;
        }

        /// <summary>
        /// Each direction is normalised and then, if a transform is given, mapped through it as a
        /// vector. The directions match if they are equal or opposite within 0.001.
        /// </summary>
        public static bool IsParallel(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2, Autodesk.Revit.DB.Transform trans1 = null, Autodesk.Revit.DB.Transform trans2 = null)
        {
            if (line1 == null || line2 == null)
            {
                return false;
            }

            XYZ dir1 = null;
            XYZ dir2 = null;
            if (trans1 == null)
            {
                dir1 = line1.Direction.Normalize();
            }
            else
            {
                dir1 = trans1.OfVector(line1.Direction.Normalize());
            }

            if (trans2 == null)
            {
                dir2 = line2.Direction.Normalize();
            }
            else
            {
                dir2 = trans2.OfVector(line2.Direction.Normalize());
            }

            if (dir1.IsAlmostEqualTo(dir2, 0.001) || dir1.IsAlmostEqualTo(dir2.Negate(), 0.001))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Arcs count as parallel when their centres coincide, or when the line between the centres
        /// lies within 3 degrees of axis. With axis null the vector test returns false, so only
        /// coincident centres pass.
        /// </summary>
        public static bool IsParallel(Arc arc1, Arc arc2, XYZ axis = null, Autodesk.Revit.DB.Transform trans1 = null, Autodesk.Revit.DB.Transform trans2 = null)
        {
            if (null == arc1 || null == arc2)
            {
                return false;
            }

            XYZ center = arc1.Center;
            XYZ center2 = arc2.Center;
            if (center.IsAlmostEqualTo(center2))
            {
                return true;
            }

            if (IsParallel(center.Subtract(center2), axis, 0.05235987755982988))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs four lines. Only the adjacent pairs 0-1, 1-2 and 2-3 are checked for
        /// perpendicularity; the pair formed by the last and first lines is not checked.
        /// </summary>
        public static bool IsRect(Autodesk.Revit.DB.CurveArray cvAry)
        {
            if (cvAry.Size != 4)
            {
                return false;
            }

            foreach (var curve in cvAry)
            {
                if (!(curve is Autodesk.Revit.DB.Line))
                {
                    return false;
                }
            }

            for (int i = 1; i < cvAry.Size; i++)
            {
                Autodesk.Revit.DB.Line line = cvAry[i - 1] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line loc = cvAry[i] as Autodesk.Revit.DB.Line;
                if (!IsPerpendicular(line, loc))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each adjacent pair, a perpendicular pair sets the outputs. If the earlier line runs
        /// within 3 degrees of Y, it gives width and the later line gives length; otherwise the
        /// roles swap. A non-perpendicular pair is accepted only if the lines are parallel and of
        /// equal length. The outputs end up holding the last perpendicular pair's values.
        /// </summary>
        public static bool IsPlaneRect(Autodesk.Revit.DB.CurveArray cvAry, ref double width, ref double length)
        {
            if (cvAry.Size != 4)
            {
                return false;
            }

            foreach (object curve in cvAry)
            {
                if (!(curve is Autodesk.Revit.DB.Line))
                {
                    return false;
                }
            }

            for (int i = 1; i < cvAry.Size; i++)
            {
                Autodesk.Revit.DB.Line line = cvAry[i - 1] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line loc = cvAry[i] as Autodesk.Revit.DB.Line;
                if (IsPerpendicular(line, loc))
                {
                    XYZ lineDir = GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0)).Normalize();
                    GetEndPoint(loc, 1).Subtract(GetEndPoint(loc, 0))
                        .Normalize();
                    if (IsParallel(lineDir, XYZ.BasisY))
                    {
                        width = line.Length;
                        length = loc.Length;
                    }
                    else
                    {
                        length = line.Length;
                        width = loc.Length;
                    }
                }
                else if (!IsParallel(line, loc) || MathUtil.CompareValue(line.Length, loc.Length) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsRect(Autodesk.Revit.DB.CurveArray cvAry, ref int nWidth, ref int nHeight)
        {
            if (cvAry.Size != 4)
            {
                return false;
            }

            foreach (object curve in cvAry)
            {
                if (!(curve is Autodesk.Revit.DB.Line))
                {
                    return false;
                }
            }

            // First pass looks for a vertical rectangle: two edges along ±Z set nHeight and two
            // edges perpendicular to Z set nWidth. The outputs are written as lines match, so they
            // can hold values even when false is returned.
            int firstCount = 0;
            int secondCount = 0;
            foreach (object curve in cvAry)
            {
                Autodesk.Revit.DB.Line line = curve as Autodesk.Revit.DB.Line;
                XYZ dir = GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0)).Normalize();
                // The same direction is converted to an AutoCAD vector so that its
                // perpendicularity test with its default tolerance can be used.
                AcGe.Vector3d vectorUtil = GeometryConverter.ToCadVector3d(dir);
                if (dir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisZ) || dir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisZ.Negate()))
                {
                    nHeight = (int)Math.Round(line.Length * 304.8);
                    firstCount++;
                }
                else if (vectorUtil.IsPerpendicularTo(AcGe.Vector3d.ZAxis))
                {
                    nWidth = (int)Math.Round(line.Length * 304.8);
                    secondCount++;
                }
            }

            if (firstCount == 2 && secondCount == 2)
            {
                return true;
            }

            // Second pass looks for an axis-aligned plan rectangle: two edges along ±X set nHeight
            // and two along ±Y set nWidth. Counts are reset so the first pass does not leak into
            // this one.
            firstCount = 0;
            secondCount = 0;
            foreach (object curve in cvAry)
            {
                Autodesk.Revit.DB.Line line2 = curve as Autodesk.Revit.DB.Line;
                XYZ dir2 = GetEndPoint(line2, 1).Subtract(GetEndPoint(line2, 0)).Normalize();
                if (dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX) || dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX.Negate()))
                {
                    nHeight = (int)Math.Round(line2.Length * 304.8);
                    secondCount++;
                }
                else if (dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY) || dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY.Negate()))
                {
                    nWidth = (int)Math.Round(line2.Length * 304.8);
                    firstCount++;
                }
            }

            if (firstCount == 2 && secondCount == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when line's direction, taken from its end back to its start, lies within
        /// π/4 of loc's direction line. Angles above π/2 (with a 1e-6 margin) are folded to π minus
        /// the angle. For example, 150° folds to 30°, which gives true. A null loc is not checked
        /// here.
        /// </summary>
        public static bool IsRectLongEdge(Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.Line loc)
        {
            if (line == null)
            {
                return false;
            }

            XYZ dir = GetEndPoint(line, 0).Subtract(GetEndPoint(line, 1));
            double angle = dir.AngleTo(loc.Direction);
            if (angle - 1.5707963267948966 > 1E-06)
            {
                angle = Math.PI - angle;
            }

            if (angle < 0.78539816339744828)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks four points against two vertical-rectangle layouts. In the first, p0 and p1 share
        /// X and Y, as do p2 and p3, while p0/p3 and p1/p2 share Z. The second uses the same tests
        /// with the point pairs rotated by one.
        /// </summary>
        public static bool IsRect(List<Pt3D> loop)
        {
            if (loop.Count() != 4)
            {
                return false;
            }

            Pt3D p0 = loop[0];
            Pt3D p1 = loop[1];
            Pt3D p2 = loop[2];
            Pt3D p3 = loop[3];
            if (MathUtil.IsAlmostEqual(p0.X, p1.X) && MathUtil.IsAlmostEqual(p0.Y, p1.Y) && MathUtil.IsAlmostEqual(p0.Z, p3.Z) && MathUtil.IsAlmostEqual(p1.Z, p2.Z) && MathUtil.IsAlmostEqual(p2.X, p3.X) && MathUtil.IsAlmostEqual(p2.Y, p3.Y))
            {
                return true;
            }

            if (MathUtil.IsAlmostEqual(p0.X, p3.X) && MathUtil.IsAlmostEqual(p0.Y, p3.Y) && MathUtil.IsAlmostEqual(p0.Z, p1.Z) && MathUtil.IsAlmostEqual(p2.Z, p3.Z) && MathUtil.IsAlmostEqual(p1.X, p2.X) && MathUtil.IsAlmostEqual(p1.Y, p2.Y))
            {
                return true;
            }

            return false;
        }

        public static bool IsStrictRect(Autodesk.Revit.DB.CurveArray curves, ref double width, ref double height)
        {
            try
            {
                if (curves == null)
                {
                    return false;
                }

                // CombainLoop processes the curves before counting, so the four-edge test applies
                // to its result rather than the raw input.
                curves = CombainLoop(curves);
                if (curves.Size != 4)
                {
                    return false;
                }

                List<Autodesk.Revit.DB.Line> lines = new List<Autodesk.Revit.DB.Line>();
                foreach (Autodesk.Revit.DB.Curve curve in curves)
                {
                    if (curve is Autodesk.Revit.DB.Line)
                    {
                        lines.Add(curve as Autodesk.Revit.DB.Line);
                    }
                    else
                    {
                        return false;
                    }
                }

                List<Autodesk.Revit.DB.Line> horizontalLines = new List<Autodesk.Revit.DB.Line>();
                List<Autodesk.Revit.DB.Line> verticalLines = new List<Autodesk.Revit.DB.Line>();
                foreach (Autodesk.Revit.DB.Line line in lines)
                {
                    // A line is horizontal when its direction has almost no Z component. It is
                    // vertical when its cross product with Z is near zero. A sloped line is in
                    // neither list and causes rejection below.
                    if (Math.Abs(line.Direction.DotProduct(XYZ.BasisZ)) < 0.0001)
                    {
                        horizontalLines.Add(line);
                    }
                    else if (line.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                    {
                        verticalLines.Add(line);
                    }
                }

                if (horizontalLines.Count != 2 || verticalLines.Count != 2)
                {
                    return false;
                }

                // Width and height are taken from the first line in each group. Equal lengths of
                // opposite sides are not compared.
                width = horizontalLines.First().Length;
                height = verticalLines.First().Length;
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Only faces with one edge loop are tested. Edges whose AsCurve returns null are skipped
        /// before the four-perpendicular-lines check.
        /// </summary>
        public static bool IsRect(PlanarFace face)
        {
            EdgeArrayArray edgeLoops = face.EdgeLoops;
            if (edgeLoops.Size != 1)
            {
                return false;
            }

            EdgeArray edgeArray = edgeLoops[0];
            Autodesk.Revit.DB.CurveArray curveArray = new Autodesk.Revit.DB.CurveArray();
            foreach (object edge in edgeArray)
            {
                Autodesk.Revit.DB.Curve curve = ((Edge)edge).AsCurve();
                if (null != curve)
                {
                    curveArray.Append(curve);
                }
            }

            return IsRect(curveArray);
        }

        /// <summary>
        /// Gathers the face's single loop into curves the same way as the one-argument overload. It
        /// then applies the same two-pass vertical or plan rectangle test, with integer width and
        /// height rounded after multiplying by 304.8.
        /// </summary>
        public static bool IsRect(PlanarFace face, ref int nWidth, ref int nHeight)
        {
            if (face == null)
            {
                return false;
            }

            EdgeArrayArray edgeLoops = face.EdgeLoops;
            if (edgeLoops.Size != 1)
            {
                return false;
            }

            EdgeArray edgeArray = edgeLoops[0];
            Autodesk.Revit.DB.CurveArray curveArray = new Autodesk.Revit.DB.CurveArray();
            foreach (object edge in edgeArray)
            {
                Autodesk.Revit.DB.Curve curve = ((Edge)edge).AsCurve();
                if (null != curve)
                {
                    curveArray.Append(curve);
                }
            }

            if (curveArray.Size != 4)
            {
                return false;
            }

            foreach (var curv in curveArray)
            {
                if (!(curv is Autodesk.Revit.DB.Line))
                {
                    return false;
                }
            }

            int firstCount = 0;
            int secondCount = 0;
            foreach (var curv2 in curveArray)
            {
                Autodesk.Revit.DB.Line line = curv2 as Autodesk.Revit.DB.Line;
                XYZ dir = GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0)).Normalize();
                AcGe.Vector3d vectorUtil = GeometryConverter.ToCadVector3d(dir);
                if (dir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisZ) || dir.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisZ.Negate()))
                {
                    nHeight = (int)Math.Round(line.Length * 304.8);
                    firstCount++;
                }
                else if (vectorUtil.IsPerpendicularTo(AcGe.Vector3d.ZAxis))
                {
                    nWidth = (int)Math.Round(line.Length * 304.8);
                    secondCount++;
                }
            }

            if (firstCount == 2 && secondCount == 2)
            {
                return true;
            }

            firstCount = 0;
            secondCount = 0;
            foreach (var curv3 in curveArray)
            {
                Autodesk.Revit.DB.Line line2 = curv3 as Autodesk.Revit.DB.Line;
                XYZ dir2 = GetEndPoint(line2, 1).Subtract(GetEndPoint(line2, 0)).Normalize();
                if (dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX) || dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisX.Negate()))
                {
                    nHeight = (int)Math.Round(line2.Length * 304.8);
                    secondCount++;
                }
                else if (dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY) || dir2.IsAlmostEqualTo(Autodesk.Revit.DB.XYZ.BasisY.Negate()))
                {
                    nWidth = (int)Math.Round(line2.Length * 304.8);
                    firstCount++;
                }
            }

            if (firstCount == 2 && secondCount == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A box is taken as a solid with six faces, each planar and each passing the face
        /// rectangle test. A null face array from GetSolidFaces gives false.
        /// </summary>
        public static bool IsRectSolid(Autodesk.Revit.DB.Element elem, Autodesk.Revit.DB.Options op)
        {
            FaceArray solidFaces = GetSolidFaces(elem, op);
            if (solidFaces == null)
            {
                return false;
            }

            if (solidFaces.Size != 6)
            {
                return false;
            }

            foreach (object solidFace in solidFaces)
            {
                PlanarFace face = solidFace as PlanarFace;
                if (face == null)
                {
                    return false;
                }

                if (!IsRect(face))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every curve must be an arc sharing the first arc's centre, radius and normal, so split
        /// arcs of one circle pass. An empty array gives false. The radius is returned after
        /// conversion by UnitConverter with "Millimeters".
        /// </summary>
        public static bool IsCircle(Autodesk.Revit.DB.CurveArray curves, ref double radius)
        {
            if (curves.Size == 0)
            {
                return false;
            }

            foreach (object curve in curves)
            {
                if (!(curve is Arc))
                {
                    return false;
                }
            }

            Arc arc = curves[0] as Arc;
            if (arc == null)
            {
                return false;
            }

            for (int i = 1; i < curves.Size; i++)
            {
                Arc arc2 = curves[i] as Arc;
                if (!arc2.Center.IsAlmostEqualTo(arc.Center))
                {
                    return false;
                }

                if (!MathUtil.IsAlmostEqual(arc2.Radius, arc.Radius))
                {
                    return false;
                }

                if (!arc2.Normal.IsAlmostEqualTo(arc.Normal))
                {
                    return false;
                }
            }

            radius = UnitConverter.CovertFromAPI(arc.Radius, "Millimeters");
            return true;
        }
    }
}
