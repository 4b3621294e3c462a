/*
 * Turns Revit slab elements into GFC export data. It maps slab categories to GFC slab types and
 * builds cone and arch face descriptions from precomputed extra info or from the element's own
 * arcs and faces. Those builders scale lengths by ExportUtils.MMSCALE and return the entity id
 * from writer.WriteEntity, or -1 when input is missing or a step throws. Shape predicates inspect
 * edges, faces and parameters to classify slabs, and the coordinate helpers build a local frame
 * from a planar face's triangulation. GetFloorSurfaceInfo sums compound-structure layer widths
 * outside the core into finish, roof or ceiling surface entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using Revit2GFCOperation;
using Revit2GFCWriter;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state and can run in any order.
    /// </summary>
    public class SlabOperation
    {
        /// <summary>
        /// The plain and the Normal_ variant of each slab kind map to the same GFC type, and any
        /// element type not listed yields NOTDEFINED.
        /// </summary>
        public static NGfc2SlabType GetGfcSlabType(GElementType elementType)
        {
            NGfc2SlabType gfcSlabType = NGfc2SlabType.NOTDEFINED;
            switch (elementType)
            {
                case GElementType.BeamSlab:
                case GElementType.Normal_BeamSlab:
                    gfcSlabType = NGfc2SlabType.kBeam;
                    break;
                case GElementType.NoBeamSlab:
                case GElementType.Normal_NoBeamSlab:
                    gfcSlabType = NGfc2SlabType.kNoBeam;
                    break;
                case GElementType.FlatSlab:
                case GElementType.Normal_FlatSlab:
                    gfcSlabType = NGfc2SlabType.kFlat;
                    break;
                case GElementType.ArchSlab:
                case GElementType.Normal_ArchSlab:
                    gfcSlabType = NGfc2SlabType.kArch;
                    break;
                case GElementType.CantileverSlab:
                case GElementType.Normal_CantileverSlab:
                    gfcSlabType = NGfc2SlabType.kCantilever;
                    break;
                case GElementType.AirSlab:
                case GElementType.Normal_AirSlab:
                    gfcSlabType = NGfc2SlabType.kAirCondition;
                    break;
            }

            return gfcSlabType;
        }

        /// <summary>
        /// Builds a cone face from precomputed info: the height comes from extraInfo.Height, the
        /// chord field is set to the top arc's radius, and the arc center is projected to 2D
        /// through transform. A null extraInfo, or any step that throws, returns -1.
        /// </summary>
        public static int GetFaceConeInfo(GfcWriter writer, GConeSlabExtraInfo extraInfo, Transform transform)
        {
            if (extraInfo == null)
            {
                return -1;
            }

            try
            {
                var archinfo = new NGfc2FaceConeInfo();

                var arc = extraInfo.TopArc;
                archinfo.setHeight(extraInfo.Height * ExportUtils.MMSCALE);
                archinfo.setChord(arc.Radius * ExportUtils.MMSCALE);
                archinfo.setCenterPoint(GfcGeometryExporter.ExportVector2d(writer, arc.Center, transform));
                return writer.WriteEntity(archinfo);
            }
            catch (Exception e)
            {
            }

            return -1;
        }

        /// <summary>
        /// Builds the cone face from the element's geometry instead of precomputed info, using the
        /// bounding-box Z extent as the height and signing it by where the cone faces start.
        /// </summary>
        public static int GetFaceConeInfo(GfcWriter writer, Element elem, Arc arc, Transform transform)
        {
            if (arc == null)
            {
                return -1;
            }

            try
            {
                var archinfo = new NGfc2FaceConeInfo();
                var bbox = elem.get_BoundingBox(null);
                var height = (bbox.Max.Z - bbox.Min.Z) * ExportUtils.MMSCALE;
                var faceList = Revit2GFCOperation.FaceUtils.GetElementFaces(elem);
                var conicalFaces = faceList.Where(face => face is ConicalFace).Cast<ConicalFace>().ToList();
                // Min throws when the element has no conical faces, and the catch then returns -1.
                var conicalMin = conicalFaces.Select(face => face.Origin.Z).Min();
                // The height is negated when the lowest conical-face origin lies at the box
                // bottom. For example, a box from Z 0 to Z 2 with a cone origin at 0 gives a
                // height of -2 times MMSCALE.
                if (conicalMin.IsAlmostEqual(bbox.Min.Z))
                {
                    height = -height;
                }

                archinfo.setHeight(height);
                archinfo.setChord(arc.Radius * ExportUtils.MMSCALE);
                archinfo.setCenterPoint(GfcGeometryExporter.ExportVector2d(writer, arc.Center, transform));
                return writer.WriteEntity(archinfo);
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        /// <summary>
        /// Copies arc radius, arch height and chord length from precomputed info, scaling each by
        /// MMSCALE, and exports BaseLine as the 2D axial line. Both flags are set to false,
        /// matching GetFaceArchInfo.
        /// </summary>
        public static int GetFaceArcInfo(GfcWriter writer, GArcSlabExtraInfo extraInfo, Transform transform)
        {
            if (extraInfo == null)
            {
                return -1;
            }

            try
            {
                var archinfo = new NGfc2FaceArchInfo();

                var radius = extraInfo.ArcRadius;
                var height = extraInfo.ArcHeight;
                var chord = extraInfo.ChordLength;

                archinfo.setAxialLine(GfcGeometryExporter.ExportCurve2d(writer, extraInfo.BaseLine, transform));
                archinfo.setChord(chord * ExportUtils.MMSCALE);
                archinfo.setRadius(radius * ExportUtils.MMSCALE);
                archinfo.setHeight(height * ExportUtils.MMSCALE);
                archinfo.setDefineByRadius(false);
                archinfo.setCheckInnerChord(false);

                return writer.WriteEntity(archinfo);
            }
            catch (Exception e)
            {
            }

            return -1;
        }

        /// <summary>
        /// Builds an arch face from the first loop only. The axial line joins the centers of that
        /// loop's first two arcs, and the height and chord come from its first arc.
        /// </summary>
        public static int GetFaceArchInfo(GfcWriter writer, Element elem, List<CurveLoop> listLoops,
            Transform transform)
        {
            var archinfo = new NGfc2FaceArchInfo();

            // listLoops must hold at least one loop, because First() here runs outside the try, so
            // an empty list throws to the caller.
            var arc = listLoops.First().OfType<Arc>().FirstOrDefault();
            if (arc == null)
            {
                return -1;
            }

            try
            {
                // ElementAt(1) throws when the first loop holds fewer than two arcs, and the catch
                // turns that into -1.
                var baseLine = Line.CreateBound(listLoops.First().OfType<Arc>()
                    .Select(curve => curve.Center).ElementAt(0), listLoops.First().OfType<Arc>()
                    .Select(curve => curve.Center).ElementAt(1));
                var radius = arc.Radius;
                var height = GetArchHeight(arc);
                var chord = GetArchChord(arc, height);
                // A downward arc flips the radius sign, and a negative radius then flips the
                // height, so both values are written with the same sign.
                if (IsDownSlab(arc))
                {
                    radius = -radius;
                }

                if (radius < 0)
                {
                    height = -height;
                }

                archinfo.setAxialLine(GfcGeometryExporter.ExportCurve2d(writer, baseLine, transform));
                archinfo.setChord(chord * ExportUtils.MMSCALE);
                archinfo.setRadius(radius * ExportUtils.MMSCALE);
                archinfo.setHeight(height * ExportUtils.MMSCALE);
                archinfo.setDefineByRadius(false);
                archinfo.setCheckInnerChord(false);

                return writer.WriteEntity(archinfo);
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        /// <summary>
        /// Takes the vertical extent of the tessellated points. For example, an upright half circle
        /// of radius 5 whose ends lie at center level gives points spanning Z over 5, so the height
        /// is 5.
        /// </summary>
        public static double GetArchHeight(Arc arc)
        {
            var zMax = arc.Tessellate().Max(xyz => xyz.Z);
            var zMin = arc.Tessellate().Min(xyz => xyz.Z);
            return zMax - zMin;
        }

        /// <summary>
        /// Gets the chord from radius R and height h as 2·sqrt(R² − (R − h)²). For example, R = 5
        /// and h = 2 give sqrt(25 − 9) = 4, so the chord is 8, and h = R gives the full diameter.
        /// </summary>
        public static double GetArchChord(Arc arc, double dHeight)
        {
            var halfChord = Math.Sqrt(arc.Radius * arc.Radius - Math.Abs(arc.Radius - dHeight) * Math.Abs(arc.Radius - dHeight));
            return halfChord * 2;
        }

        /// <summary>
        /// The arc counts as downward when the point from CurveUtils.GetCurveCenter lies below the
        /// arc's circle center. A null arc or any exception yields false.
        /// </summary>
        public static bool IsDownSlab(Arc arc)
        {
            try
            {
                if (arc == null)
                {
                    return false;
                }

                var curveCenter = CurveUtils.GetCurveCenter(arc);
                if (curveCenter.Z < arc.Center.Z)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns new loops in which each arc is replaced by a straight segment between its
        /// endpoints, while other curves are appended unchanged and in order.
        /// </summary>
        public static List<CurveLoop> GetCurveLoop(List<CurveLoop> listLoops)
        {
            var newListCurveLoops = new List<CurveLoop>();
            foreach (var curveLoop in listLoops)
            {
                var tempCurveLoop = new CurveLoop();
                foreach (var curve in curveLoop)
                {
                    Curve tempCurve;
                    tempCurve = curve;
                    if (curve is Arc)
                    {
                        // The segment keeps the arc's start and end points, so consecutive curves
                        // still meet and the new loop stays connected.
                        tempCurve = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    }

                    tempCurveLoop.Append(tempCurve);
                }

                newListCurveLoops.Add(tempCurveLoop);
            }

            return newListCurveLoops;
        }

        /// <summary>
        /// A planar face is oblique when its normal is not parallel to Z. For example, a normal of
        /// (0, 0.6, 0.8) has |Z| = 0.8 and returns true, while any non-planar face returns false.
        /// </summary>
        public static bool IsObliqueSlab(Face face)
        {
            XYZ normal = null;
            if (face is PlanarFace)
            {
                normal = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(face as PlanarFace);
            }
            else
            {
                return false;
            }

            if (!Math.Abs(normal.Z).IsAlmostEqual(1.0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Puts the first arc of every loop on every top face into one shared CurveLoop, so the
        /// returned list always holds exactly one loop.
        /// </summary>
        public static List<CurveLoop> GetConicalLoop(Element element)
        {
            var curveLoops = new List<CurveLoop>();
            var curveLoop = new CurveLoop();
            var planarFaces = Revit2GFCOperation.FaceUtils.GetTopFaces(element, false);
            foreach (var face in planarFaces)
            {
                var loopbyFace = Revit2GFCOperation.FaceUtils.GetLoopsbyFace(face, element, Transform.Identity, true);
                foreach (var loop in loopbyFace)
                {
                    // A face loop with no arc makes First throw, and nothing here catches it.
                    curveLoop.Append(loop.First(curve => curve.GetType() == typeof(Arc)));
                }
            }

            curveLoops.Add(curveLoop);
            return curveLoops;
        }

        /// <summary>
        /// Builds a frame from the first three triangulation vertices after applying curTransform,
        /// writes it as a 3D coordinate system with its origin scaled by MMSCALE, and returns the
        /// written entity's id.
        /// </summary>
        public static int GetCoordinates3D(GfcWriter writer, PlanarFace face, Transform curTransform)
        {
            var point0 = curTransform.OfPoint(face.Triangulate().Vertices[0]);
            var point1 = curTransform.OfPoint(face.Triangulate().Vertices[1]);
            var point2 = curTransform.OfPoint(face.Triangulate().Vertices[2]);
            var surfaceTransform = Revit2GFCOperation.FaceUtils.CreateTransformByXyzs(point0, point1, point2);
            // If any basis vector comes out zero, the frame is rebuilt with the fourth vertex
            // instead of the third when one exists. Otherwise the zero-basis frame is kept.
            if (surfaceTransform.BasisX.IsAlmostEqualTo(XYZ.Zero) || surfaceTransform.BasisY.IsAlmostEqualTo(XYZ.Zero) ||
                surfaceTransform.BasisZ.IsAlmostEqualTo(XYZ.Zero))
            {
                if (face.Triangulate().Vertices.Count > 3)
                {
                    var point3 = curTransform.OfPoint(face.Triangulate().Vertices[3]);
                    surfaceTransform = Revit2GFCOperation.FaceUtils.CreateTransformByXyzs(point0, point1, point3);
                }
            }

            var nCoords = GfcGeometryExporter.ExportCoordinates3d(writer, surfaceTransform.BasisX,
                surfaceTransform.BasisY, surfaceTransform.BasisZ, surfaceTransform.Origin * ExportUtils.MMSCALE);
            return nCoords;
        }

        /// <summary>
        /// Uses the same frame construction as GetCoordinates3D but returns the Transform itself,
        /// with its origin left unscaled, and writes nothing.
        /// </summary>
        public static Transform GetCoordinates3DtTransform(GfcWriter writer, PlanarFace face, Transform curTransform)
        {
            var point0 = curTransform.OfPoint(face.Triangulate().Vertices[0]);
            var point1 = curTransform.OfPoint(face.Triangulate().Vertices[1]);
            var point2 = curTransform.OfPoint(face.Triangulate().Vertices[2]);
            var surfaceTransform = Revit2GFCOperation.FaceUtils.CreateTransformByXyzs(point0, point1, point2);
            if (surfaceTransform.BasisX.IsAlmostEqualTo(XYZ.Zero) || surfaceTransform.BasisY.IsAlmostEqualTo(XYZ.Zero) ||
                surfaceTransform.BasisZ.IsAlmostEqualTo(XYZ.Zero))
            {
                if (face.Triangulate().Vertices.Count > 3)
                {
                    var point3 = curTransform.OfPoint(face.Triangulate().Vertices[3]);
                    surfaceTransform = Revit2GFCOperation.FaceUtils.CreateTransformByXyzs(point0, point1, point3);
                }
            }

            return surfaceTransform;
        }

        /// <summary>
        /// Checks run in a fixed order. A Hermite spline edge returns true at once, a recognized
        /// arch or cone slab then returns false, and any other slab is true only when
        /// FaceUtils.IsEqualThick fails.
        /// </summary>
        public static bool IsAbnormitySolid(Element element)
        {
            var solids = new List<Solid>();
            var meshes = new List<Mesh>();
            RevitGeometryUtil.GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);
            if (solids.SelectMany(solid => solid.Edges.Cast<Edge>())
                .Any(edge => edge.AsCurve() is HermiteSpline))
            {
                return true;
            }

            if (IsArchSlab(element))
            {
                return false;
            }

            if (IsConeSlab(element))
            {
                return false;
            }

            if (!Revit2GFCOperation.FaceUtils.IsEqualThick(element))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Recognizes an arch slab by its exact face counts and horizontal cylinder axes whose
        /// absolute X and Y components match, so the axes are parallel or opposite. Any exception
        /// yields false.
        /// </summary>
        private static bool IsArchSlab(Element element)
        {
            try
            {
                // The roof slope is read first, and the floor base offset only when the element
                // has no slope parameter. An exactly zero value, or no parameter at all, rejects
                // the element.
                var param = element.get_Parameter(BuiltInParameter.ROOF_FOOTPRINT_SLOPE) ??
                            element.get_Parameter(BuiltInParameter.FLOOR_BASE_LEVEL_OFFSET_PARAM);
                if (param == null || param.AsDouble().Equals(0))
                {
                    return false;
                }

                var cylindricalFaces = Revit2GFCOperation.FaceUtils.GetElementFaces(element).Where(face => face is CylindricalFace).ToList();
                var planarFaces = Revit2GFCOperation.FaceUtils.GetElementFaces(element).Where(face => face is PlanarFace)
                    .ToList();
                if (cylindricalFaces.Count != 2 || planarFaces.Count != 4)
                {
                    return false;
                }

                var axisA = (cylindricalFaces[0] as CylindricalFace).Axis;
                var axisB = (cylindricalFaces[1] as CylindricalFace).Axis;
                if (!axisA.Z.IsAlmostEqual(0) || !axisB.Z.IsAlmostEqual(0) ||
                    !Math.Abs(axisA.X).IsAlmostEqual(Math.Abs(axisB.X)) ||
                    !Math.Abs(axisA.Y).IsAlmostEqual(Math.Abs(axisB.Y)))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Recognizes a cone slab as exactly six faces, four conical and two cylindrical, all
        /// sharing one XY origin, with both cylinder axes pointing straight up or down. It applies
        /// the same non-zero parameter gate as IsArchSlab, and any exception yields false.
        /// </summary>
        private static bool IsConeSlab(Element element)
        {
            try
            {
                var param = element.get_Parameter(BuiltInParameter.ROOF_FOOTPRINT_SLOPE) ??
                            element.get_Parameter(BuiltInParameter.FLOOR_BASE_LEVEL_OFFSET_PARAM);
                if (param == null || param.AsDouble().Equals(0))
                {
                    return false;
                }

                var allFaces = Revit2GFCOperation.FaceUtils.GetElementFaces(element);
                var conicalFaces = allFaces.Where(face => face is ConicalFace).Cast<ConicalFace>().ToList();
                var cylindricalFaces = allFaces.Where(face => face is CylindricalFace).Cast<CylindricalFace>().ToList();
                if (conicalFaces.Count != 4 || cylindricalFaces.Count != 2 || allFaces.Count != 6)
                {
                    return false;
                }

                // The first conical face's origin is the reference XY that every conical and
                // cylindrical face must match within tolerance.
                var dOriginX = conicalFaces[0].Origin.X;
                var dOriginY = conicalFaces[0].Origin.Y;
                if (conicalFaces.Any(conicalFace =>
                    !conicalFace.Origin.X.IsAlmostEqual(dOriginX) || !conicalFace.Origin.Y.IsAlmostEqual(dOriginY)))
                {
                    return false;
                }

                if (cylindricalFaces.Any(cylindricalFace =>
                    !cylindricalFace.Origin.X.IsAlmostEqual(dOriginX) ||
                    !cylindricalFace.Origin.Y.IsAlmostEqual(dOriginY)))
                {
                    return false;
                }

                foreach (var cylindricalFace in cylindricalFaces)
                {
                    if (!cylindricalFace.Axis.IsAlmostEqualTo(new XYZ(0, 0, 1)) &&
                        !cylindricalFace.Axis.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns an empty list when elem is neither a Floor nor a RoofBase or has no compound
        /// structure. For a Floor, si0 is styled floor finish; for a RoofBase, it is styled roof;
        /// si1 is always ceiling. bInterior chooses which side's non-core layers are summed.
        /// </summary>
        public static List<SurfaceInfo> GetFloorSurfaceInfo(Element elem, bool bInterior = false)
        {
            CompoundStructure cs = null;
            var si0 = new SurfaceInfo();
            var si1 = new SurfaceInfo();
            si1.Style = SurfaceType.eCeiling;
            if (elem is Floor)
            {
                si0.Style = SurfaceType.eFloorFinish;
                cs = (elem as Floor).FloorType.GetCompoundStructure();
            }

            if (elem is RoofBase)
            {
                si0.Style = SurfaceType.Roof;
                cs = (elem as RoofBase).RoofType.GetCompoundStructure();
            }

            var result = new List<SurfaceInfo>();
            if (cs == null)
            {
                return result;
            }

            var layers = cs.GetLayers();

            if (bInterior)
            {
                var iEnd = cs.GetLastCoreLayerIndex();
                var iBeg = layers.Count - 1;
                // Walks down from the last layer to just past the last core layer. For example, 6
                // layers with last core index 3 visit layers 5 and 4.
                for (var i = iBeg; i > iEnd; --i)
                {
                    var layer = layers[i];
                    si1.Thickness += layer.Width;
                    // The name comes from the first visited layer whose material id is valid and
                    // resolves to an element, and later layers only add their width.
                    if (string.IsNullOrEmpty(si1.Name))
                    {
                        var materialId = layer.MaterialId;
                        if (materialId != ElementId.InvalidElementId)
                        {
                            var mat = elem.Document.GetElement(materialId);
                            if (mat != null)
                            {
                                si1.Name = mat.Name;
                            }
                        }
                    }
                }
            }
            else
            {
                var iEnd = cs.GetFirstCoreLayerIndex();
                // Sums the layers before the first core layer. For example, a first core index of
                // 2 adds layers 0 and 1.
                for (var i = 0; i < iEnd; ++i)
                {
                    var layer = layers[i];
                    si0.Thickness += layer.Width;
                    if (string.IsNullOrEmpty(si0.Name))
                    {
                        var materialId = layer.MaterialId;
                        if (materialId != ElementId.InvalidElementId)
                        {
                            var mat = elem.Document.GetElement(materialId);
                            if (mat != null)
                            {
                                si0.Name = mat.Name;
                            }
                        }
                    }
                }
            }

            // Each entry is added only when HasThickness() holds for it. An entry with no name gets a
            // fixed placeholder name.
            if (si0.HasThickness() || si1.HasThickness())
            {
                if (si0.HasThickness())
                {
                    if (string.IsNullOrEmpty(si0.Name))
                    {
                        si0.Name = "空";
                    }

                    result.Add(si0);
                }

                if (si1.HasThickness())
                {
                    if (string.IsNullOrEmpty(si1.Name))
                    {
                        si1.Name = "空";
                    }

                    result.Add(si1);
                }
            }

            return result;
        }
    }
}
