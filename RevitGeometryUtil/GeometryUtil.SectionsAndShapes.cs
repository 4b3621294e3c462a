/*
 * Recognises simple shapes in Revit geometry. It finds the base face and height of an element
 * extruded along Z, and sorts a solid's cross-section into circle, axis-aligned rectangle, polygon
 * or other. It also offers tolerance-based tests for perpendicular and parallel vectors, lines and
 * arcs, and for rectangular curve loops and point loops. IdentifySection splits a solid's faces
 * into two caps and side faces, orders the vertices of one cap with SearchLoopByOrder, and shifts
 * them relative to an insertion point before reporting a rectangle or passing them to
 * ConvertCurves2D. Every method is static and shares no state. Integer lengths are internal
 * lengths multiplied by MathUtil.LinearScale and rounded.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using System.Linq;

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// Returns the base face of the element's first solid when that solid is extruded along
        /// world Z, and writes the extrusion length, scaled by MathUtil.LinearScale, into dHeight.
        /// Returns null when no solid is collected, when the first solid fails
        /// IsDirectionZExtrusion, or when the analyzer gives no base. Solids after the first are
        /// ignored, and a non-planar base also gives null through the final cast.
        /// </summary>
        public static PlanarFace GetExtrusionBaseXY(Options op, Element elem, ref double dHeight)
        {
            IList<Solid> solids = new List<Solid>();
            IList<Mesh> meshes = new List<Mesh>();
            IList<GeometryElement> instgeoCol = new List<GeometryElement>();
            FamilyInstance fi = elem as FamilyInstance;

            if (fi != null)
            {
                // A family instance is read through its original geometry, taken before joins,
                // cuts and similar post-processing; other elements use their geometry as it
                // stands.
                GeometryElement geoElem = fi.GetOriginalGeometry(op);
                CollectSolidMeshGeometry(geoElem, solids, meshes, instgeoCol, false, true);
            }
            else
            {
                GeometryElement geoElem = elem.get_Geometry(op);
                CollectSolidMeshGeometry(geoElem, solids, meshes, instgeoCol, false, true);
            }

            if (solids.Count == 0)
            {
                return null;
            }

            if (!IsDirectionZExtrusion(solids[0], elem))
            {
                return null;
            }

            // The analyzer projects onto the world XY plane through the origin and sweeps along
            // +Z, so its start and end parameters are measured along Z; a solid spanning 3
            // internal units in Z gives a raw difference of 3 before scaling.
            Plane pl = new Plane(XYZ.BasisX, XYZ.BasisY, XYZ.Zero);
            ExtrusionAnalyzer analyzer = ExtrusionAnalyzer.Create(solids[0], pl, XYZ.BasisZ);
            // dHeight is assigned before the base face is checked, so the caller receives a height
            // even when null is returned because no base was found.
            dHeight = (analyzer.EndParameter - analyzer.StartParameter) * MathUtil.LinearScale;
            Face faceBase = analyzer.GetExtrusionBase();
            if (null == faceBase)
            {
                return null;
            }

            return faceBase as PlanarFace;
        }

        /// <summary>
        /// Classifies the cross-section of a prism whose two caps face pNormal1 and its opposite.
        /// Each rejection returns a bare ElementSection, or one typed CstOther when bCanInc is
        /// true. An accepted shape becomes CstCircle, CstRect (only a four-vertex loop on a
        /// Z-facing cap with edges along X and Y) or CstPoly. CstRect and CstPoly are built from
        /// the ordered outer loop of the cap facing -pNormal1, positioned relative to ptInsert as
        /// described below.
        /// </summary>
        public static ElementSection IdentifySection(Solid pSolid, XYZ pNormal1, Transform trans, ref XYZ ptInsert, bool bCanInc)
        {
            XYZ pNormal2 = pNormal1.Negate();
            IList<PlanarFace> planars = new List<PlanarFace>();
            IList<Autodesk.Revit.DB.Face> others = new List<Autodesk.Revit.DB.Face>();
            bool allplane = true;
            FaceArray faces = pSolid.Faces;
            // Planar faces facing along either sense of pNormal1 are kept as caps. Any other
            // planar face must be perpendicular to pNormal1, that is, a side wall, or the scan
            // stops and the solid is rejected. Non-planar faces go to the side list unchecked and
            // are filtered by surface type in the next loop.
            foreach (Autodesk.Revit.DB.Face f in faces)
            {
                PlanarFace pf = f as PlanarFace;
                if (null != pf)
                {
                    XYZ vecTemp = MultiVersionFunctions.GetPlanceFaceNormal(pf).Normalize();
                    if (vecTemp.IsAlmostEqualTo(pNormal1)
                        || vecTemp.IsAlmostEqualTo(pNormal2))
                    {
                        planars.Add(pf);
                        continue;
                    }
                    else
                    {
                        if (!MathUtil.IsAlmostZero(MultiVersionFunctions.GetPlanceFaceNormal(pf).Normalize().DotProduct(pNormal1)))
                        {
                            allplane = false;
                            break;
                        }
                    }
                }
                others.Add(f);
            }

            // A prism needs exactly two caps and at least one side; a box along pNormal1 gives 2
            // caps and 4 sides, while a solid with a sloped planar face fails through allplane.
            if (!allplane || planars.Count != 2 || others.Count == 0)
            {
                ElementSection section = new ElementSection();
                if (bCanInc)
                {
                    section = new ElementSection();
                    section.SetSectionType(SectionType.CstOther);
                }

                return section;
            }

            allplane = true;
            // Side faces may only be planar or cylindrical; any other surface type sends the solid
            // to the fallback section.
            foreach (Autodesk.Revit.DB.Face f in others)
            {
                if (f is PlanarFace || f is CylindricalFace)
                {
                    continue;
                }
                allplane = false;
                break;
            }

            if (!allplane)
            {
                ElementSection section = new ElementSection();
                if (bCanInc)
                {
                    section = new ElementSection();
                    section.SetSectionType(SectionType.CstOther);
                }

                return section;
            }

            // The two caps are matched to +pNormal1 and -pNormal1; if both face the same way, one
            // slot stays null and the check below rejects the solid.
            PlanarFace face1 = planars[0];
            PlanarFace face2 = planars[1];
            PlanarFace pfTopOrBottom = null;
            PlanarFace pfAnother = null;
            if (MultiVersionFunctions.GetPlanceFaceNormal(face1).Normalize().IsAlmostEqualTo(pNormal1))
            {
                pfTopOrBottom = face1;
            }
            else if (MultiVersionFunctions.GetPlanceFaceNormal(face1).Normalize().IsAlmostEqualTo(pNormal2))
            {
                pfAnother = face1;
            }
            if (MultiVersionFunctions.GetPlanceFaceNormal(face2).Normalize().IsAlmostEqualTo(pNormal1))
            {
                pfTopOrBottom = face2;
            }
            else if (MultiVersionFunctions.GetPlanceFaceNormal(face2).Normalize().IsAlmostEqualTo(pNormal2))
            {
                pfAnother = face2;
            }

            // Each cap must be a single loop without holes, and both caps must have the same area,
            // which separates a straight prism from a tapered or hollow one.
            if (null == pfTopOrBottom || null == pfAnother
                || pfTopOrBottom.EdgeLoops.Size != 1
                || pfAnother.EdgeLoops.Size != 1
                || !MathUtil.IsAlmostEqual(pfTopOrBottom.Area, pfAnother.Area))
            {
                ElementSection section = new ElementSection();
                if (bCanInc)
                {
                    section = new ElementSection();
                    section.SetSectionType(SectionType.CstOther);
                }

                return section;
            }

            bool allCircle = true;

            // A circle needs every side face to be cylindrical with the same radius as the first;
            // a single planar side, as on a half-cylinder, sends the solid on to the polygon path.
            CylindricalFace cyFirst = others[0] as CylindricalFace;
            if (null == cyFirst)
            {
                allCircle = false;
            }

            if (allCircle)
            {
                // get_Radius returns a vector whose length is the radius; its length is computed
                // by hand here and with GetLength in the loop.
                double dRadius = Math.Sqrt(cyFirst.get_Radius(0).X * cyFirst.get_Radius(0).X + cyFirst.get_Radius(0).Y * cyFirst.get_Radius(0).Y + cyFirst.get_Radius(0).Z * cyFirst.get_Radius(0).Z);
                for (int i = 1; i < others.Count(); i++)
                {
                    CylindricalFace cy = others[i] as CylindricalFace;
                    if (null == cy)
                    {
                        allCircle = false;
                        break;
                    }

                    if (!MathUtil.IsAlmostEqual(dRadius, cy.get_Radius(0).GetLength()))
                    {
                        allCircle = false;
                        break;
                    }
                }

                if (allCircle)
                {
                    ElementSection section = new ElementSection();
                    section.SetSectionType(SectionType.CstCircle);
                    // The radius, not the diameter, is stored as the width: a radius r gives
                    // SetWidth(round(r * LinearScale)).
                    section.SetWidth((int)Math.Round(Math.Abs(dRadius) * MathUtil.LinearScale));
                    return section;
                }
            }

            IList<XYZ> loop2D = new List<XYZ>();
            // Vertices are read in order from the outer loop of the cap facing -pNormal1; if
            // SearchLoopByOrder cannot order them, the fallback section is returned.
            if (!SearchLoopByOrder(pfAnother.EdgeLoops[0], pfAnother, loop2D))
            {
                ElementSection section = new ElementSection();
                if (bCanInc)
                {
                    section = new ElementSection();
                    section.SetSectionType(SectionType.CstOther);
                }

                return section;
            }

            IList<XYZ> polygon2D = new List<XYZ>();
            // When a transform and an insertion point are both given and bCanInc is true, ptInsert
            // is brought into the solid's frame through trans.Inverse and subtracted. Each vertex
            // then becomes an offset from the insertion point in the solid's own coordinates.
            if (null != ptInsert && null != trans && false != bCanInc)
            {
                XYZ o = trans.Inverse.OfPoint(ptInsert);
                foreach (XYZ ptTemp in loop2D)
                {
                    polygon2D.Add(ptTemp.Subtract(o));
                }
            }
            else if (!bCanInc)
            {
                // When bCanInc is false, ptInsert is subtracted first, and the offset is then
                // mapped with trans.OfVector when a transform exists, which applies no
                // translation. ptInsert is required on this path.
                foreach (XYZ ptTemp in loop2D)
                {
                    if (null != trans)
                    {
                        XYZ vecTemp = ptTemp.Subtract(ptInsert);
                        polygon2D.Add(trans.OfVector(vecTemp));
                    }
                    else
                    {
                        polygon2D.Add(ptTemp.Subtract(ptInsert));
                    }
                }
            }
            else
            {
                // When bCanInc is true but the transform or the insertion point is missing, the
                // ordered loop points are used unchanged.
                foreach (XYZ ptTemp in loop2D)
                {
                    polygon2D.Add(ptTemp);
                }
            }

            // Only a four-vertex loop on a cap whose normal is world Z, in either sense, is tested
            // as a rectangle; rotated or non-horizontal quadrilaterals become polygons.
            if (polygon2D.Count == 4)
            {
                if (pNormal1.IsAlmostEqualTo(XYZ.BasisZ)
                    || pNormal1.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                {
                    XYZ p1 = polygon2D[0];
                    XYZ p2 = polygon2D[1];
                    XYZ p3 = polygon2D[2];
                    XYZ p4 = polygon2D[3];
                    // v12 and v32 are the two edges meeting at p2, and v43 is the edge leaving p3;
                    // the axis tests decide which edge gives the width (along X) and which gives
                    // the height (along Y).
                    XYZ v12 = p1.Subtract(p2).Normalize();
                    XYZ v32 = p3.Subtract(p2).Normalize();
                    XYZ v43 = p4.Subtract(p3).Normalize();

                    double angle123 = Math.Abs(v32.AngleTo(v12));
                    double angle234 = Math.Abs(v43.AngleTo(v32));
                    bool isRect = false;
                    double width = 0;
                    double height = 0;

                    // Example: p1=(0,0), p2=(0,2), p3=(3,2), p4=(3,0) gives v12 along -Y and v32
                    // along +X, so width = |p2p3| = 3 and height = |p1p2| = 2. Both angles are 90
                    // degrees, so the loop is accepted.
                    if (v12.IsAlmostEqualTo(XYZ.BasisY) || v12.IsAlmostEqualTo(XYZ.BasisY.Negate()))
                    {
                        if ((v32.IsAlmostEqualTo(XYZ.BasisX) || v32.IsAlmostEqualTo(XYZ.BasisX.Negate())))
                            {
                            width = Math.Abs(p2.DistanceTo(p3));
                            height = Math.Abs(p1.DistanceTo(p2));
                            isRect = true;
                        }
                    }
                    else if (v12.IsAlmostEqualTo(XYZ.BasisX) || v12.IsAlmostEqualTo(XYZ.BasisX.Negate()))
                    {
                        if (v32.IsAlmostEqualTo(XYZ.BasisY) || v32.IsAlmostEqualTo(XYZ.BasisY.Negate()))
                        {
                            width = Math.Abs(p1.DistanceTo(p2));
                            height = Math.Abs(p2.DistanceTo(p3));
                            isRect = true;
                        }
                    }

                    // Comparing the angle at p2 with the angle at p3 also checks the third edge,
                    // which the axis tests leave unconstrained.
                    if (isRect && MathUtil.IsAlmostEqual(angle123, angle234))
                    {
                        ElementSection section = new ElementSection();
                        section.SetSectionType(SectionType.CstRect);
                        section.SetWidth((int)Math.Round(width * MathUtil.LinearScale));
                        section.SetHeight((int)Math.Round(height * MathUtil.LinearScale));
                        return section;
                    }
                }
            }

            {
                // Every loop not recognised above, including rectangles not aligned with X and Y,
                // is stored as a polygon whose boundary insert point is the origin, because the
                // vertices were already shifted where an insertion point applied.
                ElementSection section = new ElementSection();
                section.SetSectionType(SectionType.CstPoly);
                ConvertCurves2D(polygon2D, section.Boundary);
                section.Boundary.SetInsert(new Pt3D(0,0,0));
                return section;
            }
        }

        /// <summary>
        /// True when the normalised directions have a dot product within MathUtil's tolerance of
        /// zero; a null line gives false.
        /// </summary>
        public static bool IsPerpendicular(Line line1, Line line2)
        {
            if (null == line1 || null == line2)
            {
                return false;
            }

            XYZ direction1 = line1.Direction.Normalize();
            XYZ direction2 = line2.Direction.Normalize();
            return MathUtil.IsAlmostEqual(direction1.DotProduct(direction2), 0.0);
        }

        public static bool IsPerpendicular(XYZ xyz1, XYZ xyz2)
        {
            if (null == xyz1 || null == xyz2)
            {
                return false;
            }

            XYZ direction1 = xyz1.Normalize();
            XYZ direction2 = xyz2.Normalize();
            return MathUtil.IsAlmostEqual(direction1.DotProduct(direction2), 0.0);
        }

        /// <summary>
        /// The angle between the normalised vectors is folded into 0..π/2 so that opposite
        /// directions count, then compared in radians with a tolerance of π/60 (3 degrees) by
        /// default; vectors 178 degrees apart fold to 2 degrees and pass.
        /// </summary>
        public static bool IsParallel(XYZ xyz1, XYZ xyz2, double telerance = Math.PI/60.0)
        {
            if (null == xyz1 || null == xyz2)
            {
                return false;
            }

            XYZ direction1 = xyz1.Normalize();
            XYZ direction2 = xyz2.Normalize();
            double angle = direction1.AngleTo(direction2);
            if (angle > Math.PI / 2.0)
            {
                angle = Math.PI - angle;
            }

            return angle < telerance;
        }

        /// <summary>
        /// Tests the unnormalised cross product against zero with an absolute tolerance, so the
        /// allowed angle shrinks as the vectors grow longer. For unit vectors the cross length is
        /// the sine of the angle, so 1e-6 allows roughly 1e-6 radians. A zero vector gives a zero
        /// cross product and passes with any other vector.
        /// </summary>
        public static bool IsVecParallel(XYZ xyz1, XYZ xyz2, double telerance = 1e-6)
        {
            if (null == xyz1 || null == xyz2)
            {
                return false;
            }

            return xyz1.CrossProduct(xyz2).IsAlmostEqualTo(XYZ.Zero, telerance);
        }
        
        /// <summary>
        /// Dispatches on exact runtime type: both curves must be the same class. Lines go to the
        /// line test along with both transforms, arcs go to the arc test along with the axis, and
        /// any other curve type gives false.
        /// </summary>
        public static bool IsParallel(Curve cv1, Curve cv2, XYZ axis = null, Transform trans1 = null, Transform trans2 = null)
        {
            if (null == cv1 || null == cv2)
            {
                return false;
            }

            if (cv1.GetType() != cv2.GetType())
            {
                return false;
            }

            if (cv1.GetType() == typeof(Line))
            {
                Line l1 = cv1 as Line;
                Line l2 = cv2 as Line;
                return IsParallel(l1, l2, trans1, trans2);
            }
            else if (cv1.GetType() == typeof(Arc))
            {
                Arc arc1 = cv1 as Arc;
                Arc arc2 = cv2 as Arc;
                return IsParallel(arc1, arc2, axis);
            }

            return false;
        }

        public static bool IsParallel(Line line1, Line line2, Transform trans1 = null, Transform trans2 = null)
        {
            if (null == line1 || null == line2)
            {
                return false;
            }

            XYZ vec1 = null;
            XYZ vec2 = null;
            if (null == trans1)
            {
                vec1 = line1.Direction.Normalize();
            }
            else
            {
                vec1 = trans1.OfVector(line1.Direction.Normalize());
            }

            if (null == trans2)
            {
                vec2 = line2.Direction.Normalize();
            }
            else
            {
                vec2 = trans2.OfVector(line2.Direction.Normalize());
            }

            // The optionally transformed unit directions are compared with a 0.001 tolerance, both
            // directly and with one reversed, so lines pointing in opposite directions count as
            // parallel.
            return vec1.IsAlmostEqualTo(vec2, 0.001) || vec1.IsAlmostEqualTo(vec2.Negate(), 0.001);
        }

        /// <summary>
        /// Two arcs count as parallel when their centres coincide, or when the offset between
        /// centres lies within 3 degrees of axis, as for arcs stacked along a shared axis. With a
        /// null axis, only coinciding centres pass, because the vector test returns false for null.
        /// </summary>
        public static bool IsParallel(Arc arc1, Arc arc2, XYZ axis = null, Transform trans1 = null, Transform trans2 = null)
        {
            if (null == arc1 || null == arc2)
            {
                return false;
            }

            XYZ dir1 = arc1.Center;
            XYZ dir2 = arc2.Center;
            if (dir1.IsAlmostEqualTo(dir2))
            {
                return true;
            }

            XYZ vtemp = dir1.Subtract(dir2);
            if (IsParallel(vtemp, axis))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires four curves, all of them lines, and each of the three neighbouring pairs in
        /// array order must pass IsPerpendicular.
        /// </summary>
        public static bool IsRect(CurveArray cvAry)
        {
            if (cvAry.Size != 4)
            {
                return false;
            }

            foreach (Curve cv in cvAry)
            {
                if (!(cv is Line))
                {
                    return false;
                }
            }

            for (int i = 1; i < cvAry.Size; i++)
            {
                Line line1 = cvAry[i - 1] as Line;
                Line line2 = cvAry[i] as Line;
                if (!IsPerpendicular(line1, line2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts four lines in which each neighbouring pair is either perpendicular, or parallel
        /// within 3 degrees with equal lengths. Later pairs overwrite earlier results, so the last
        /// perpendicular pair sets width and length, and these may already be written when false is
        /// returned.
        /// </summary>
        public static bool IsPlaneRect(CurveArray cvAry, ref double width, ref double length)
        {
            if (cvAry.Size != 4)
            {
                return false;
            }

            foreach (Curve cv in cvAry)
            {
                if (!(cv is Line))
                {
                    return false;
                }
            }

            for (int i = 1; i < cvAry.Size; i++)
            {
                Line line1 = cvAry[i - 1] as Line;
                Line line2 = cvAry[i] as Line;
                // Example: a 5-long line along X followed by a 2-long line along Y sets length = 5
                // and width = 2; taking them in the reverse order gives the same result through
                // the BasisY branch.
                if (IsPerpendicular(line1, line2))
                {
                    XYZ vec1 = (GetEndPoint(line1, 1).Subtract(GetEndPoint(line1, 0))).Normalize();
                    if (IsParallel(vec1, XYZ.BasisY))
                    {
                        width = line1.Length;
                        length = line2.Length;
                        continue;
                    }

                    length = line1.Length;
                    width = line2.Length;
                }
                else if (!IsParallel(line1, line2) || MathUtil.CompareValue(line1.Length, line2.Length) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rectangle test returning integer sizes in two passes over four lines, with lengths
        /// scaled by MathUtil.LinearScale and rounded. The first pass accepts an upright rectangle:
        /// two lines along Z give nHeight, and two lines with a Z component below 0.001 give
        /// nWidth.
        /// </summary>
        public static bool IsRect(CurveArray cvAry, ref int nWidth, ref int nHeight)
        {
            if (cvAry.Size != 4)
            {
                return false;
            }

            foreach (Curve cv in cvAry)
            {
                if (!(cv is Line))
                {
                    return false;
                }
            }

            int iHeight = 0;
            int iWidth = 0;
            foreach (Curve cv in cvAry)
            {
                Line line = cv as Line;
                XYZ vec = (GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0))).Normalize();
                if (vec.IsAlmostEqualTo(XYZ.BasisZ)
                    || vec.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                {
                    nHeight = (int)Math.Round(line.Length * MathUtil.LinearScale);
                    iHeight++;
                }
                else if ( Math.Abs(vec.DotProduct(XYZ.BasisZ)) < 0.001)
                {
                    nWidth = (int)Math.Round(line.Length * MathUtil.LinearScale);
                    iWidth++;
                }
            }
            if (iHeight == 2 && iWidth == 2)
            {
                return true;
            }

            // The second pass covers a rectangle lying in plan, whose four lines all count as
            // horizontal in the first pass. Lines along X set nHeight and are counted in iWidth,
            // and lines along Y set nWidth and are counted in iHeight; both counts must be 2. A
            // plan rectangle with 3 along X and 2 along Y gives nHeight = round(3*scale) and
            // nWidth = round(2*scale).
            iHeight = 0;
            iWidth = 0;
            foreach (Curve cv in cvAry)
            {
                Line line = cv as Line;
                XYZ vec = (GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0))).Normalize();
                if (vec.IsAlmostEqualTo(XYZ.BasisX)
                    || vec.IsAlmostEqualTo(XYZ.BasisX.Negate()))
                {
                    nHeight = (int)Math.Round(line.Length * MathUtil.LinearScale);
                    iWidth++;
                }
                else if (vec.IsAlmostEqualTo(XYZ.BasisY) || vec.IsAlmostEqualTo(XYZ.BasisY.Negate()))
                {
                    nWidth = (int)Math.Round(line.Length * MathUtil.LinearScale);
                    iHeight++;
                }
            }

            if (iHeight != 2)
            {
                return false;
            }

            return iWidth == 2 ? true : false;
        }

        /// <summary>
        /// True when line, taken in either sense, lies within 45 degrees of loc's direction. The
        /// angle, which runs from 0 to π, is folded into 0..π/2 before the comparison, and a null
        /// line gives false.
        /// </summary>
        public static bool IsRectLongEdge(Line line, Line loc)
        {
            if (null == line)
            {
                return false;
            }

            XYZ direction = (GetEndPoint(line, 0).Subtract(GetEndPoint(line, 1)));
            double anglebg = direction.AngleTo(loc.Direction);
            if ((anglebg - Math.PI / 2.0) > 1e-6)
            {
                anglebg = Math.PI - anglebg;
            }

            if (anglebg < Math.PI / 4.0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Recognises an upright rectangle from four corners: two opposite edges must be vertical
        /// (same X and Y) and the other two level (same Z). The first pattern has vertical edges
        /// 1-2 and 3-4, and the second has 4-1 and 2-3. For example,
        /// (0,0,0),(0,0,3),(4,0,3),(4,0,0) matches the first, while a flat rectangle in plan
        /// matches neither.
        /// </summary>
        public static bool IsRect(List<Pt3D> loop)
        {
            if (loop.Count() != 4)
            {
                return false;
            }

            Pt3D pt1 = loop[0];
            Pt3D pt2 = loop[1];
            Pt3D pt3 = loop[2];
            Pt3D pt4 = loop[3];

            if ((MathUtil.IsAlmostEqual(pt1.X, pt2.X)
                && MathUtil.IsAlmostEqual(pt1.Y, pt2.Y)
                && MathUtil.IsAlmostEqual(pt1.Z, pt4.Z)
                && MathUtil.IsAlmostEqual(pt2.Z, pt3.Z)
                && MathUtil.IsAlmostEqual(pt3.X, pt4.X)
                && MathUtil.IsAlmostEqual(pt3.Y, pt4.Y))
             || (MathUtil.IsAlmostEqual(pt1.X, pt4.X)
                && MathUtil.IsAlmostEqual(pt1.Y, pt4.Y)
                && MathUtil.IsAlmostEqual(pt1.Z, pt2.Z)
                && MathUtil.IsAlmostEqual(pt3.Z, pt4.Z)
                && MathUtil.IsAlmostEqual(pt2.X, pt3.X)
                && MathUtil.IsAlmostEqual(pt2.Y, pt3.Y)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Upright rectangle test on the loop returned by CombainLoop, which must consist of four
        /// lines: two level (Z component of direction below 0.0001) and two parallel to Z. Lines
        /// that are neither are dropped, so the counts then fail. width and height are the lengths
        /// of the first level line and the first vertical line, in internal units without
        /// LinearScale. Any exception gives false.
        /// </summary>
        public static bool IsStrictRect(CurveArray curves, ref double width, ref double height)
        {
            try
            {
                if (null == curves)
                {
                    return false;
                }

                // The argument is replaced by the combined loop, so the count of four applies
                // after CombainLoop.
                curves = CombainLoop(curves);
                if (curves.Size != 4)
                {
                    return false;
                }

                List<Line> lines = new List<Line>();
                foreach (Curve cv in curves)
                {
                    if (cv is Line)
                    {
                        lines.Add(cv as Line);
                    }
                    else
                    {
                        return false;
                    }
                }

                List<Line> widthLines = new List<Line>();
                List<Line> heightLines = new List<Line>();
                foreach (Line line in lines)
                {
                    if (Math.Abs(line.Direction.DotProduct(XYZ.BasisZ)) < 0.0001)
                    {
                        widthLines.Add(line);
                    }
                    else
                    {
                        if (line.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                        {
                            heightLines.Add(line);
                        }
                    }
                }
                if (widthLines.Count != 2 || heightLines.Count != 2)
                {
                    return false;
                }

                width = widthLines.First().Length;
                height = heightLines.First().Length;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects a face with more than one edge loop, such as a face with an opening, then turns
        /// the edges into curves in loop order and applies the four-line perpendicular test. Edges
        /// whose curve is null are skipped, which can leave fewer than four curves.
        /// </summary>
        public static bool IsRect(PlanarFace face)
        {
            EdgeArrayArray eaa = face.EdgeLoops;
            if (eaa.Size != 1)
            {
                return false;
            }
            EdgeArray ea = eaa[0];
            CurveArray curves = new CurveArray();
            foreach (Edge edge in ea)
            {
                Curve cv = edge.AsCurve();
                if (null != cv)
                {
                    curves.Append(cv);
                }
            }

            return IsRect(curves);
        }
    }
}
