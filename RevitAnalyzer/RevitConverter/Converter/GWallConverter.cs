/*
 * Turns cached Revit walls and wall-like elements into drawing objects: GWall, GSectionWall,
 * GOpening, finish and insulation layers, or plain GDrawObject wrappers that hold the element's
 * raw geometry when a shape does not fit a structured wall. convert sends Wall instances to
 * AnalysisFace and every other element to AnalysisBody. AnalysisFace handles walls in three
 * stages. It reads one side face of each solid in a frame aligned to the wall's location line. It
 * then drops inner loops cut by inserted walls through queryOtherProfile and RepairLoop, merges
 * overlapping profiles and passes each profile to GenerateObjects. Finally it adds layer objects
 * from the compound structure; linked walls are first tried with convertLinkWall. AnalysisBody
 * pairs equal-area vertical faces of a single solid to build either a tilted GWall or section
 * walls with a 2D profile.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using RevitGeometryUtil;
using Revit2GFCOperation;
using K = GLDRevitAPI.MultiVersionFunctions;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// Supplies the convert override for GConverter; the other members are static, so they can be
    /// called without an instance.
    /// </summary>
    internal class GWallConverter : GConverter
    {
        /// <summary>
        /// Dispatch uses the runtime test `is Wall`. Results of either analysis are copied into a
        /// fresh list, and an empty list means the element produced nothing drawable.
        /// </summary>
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            var results = new List<GDrawObject>();
            if (obj.RvtEle is Wall)
            {
                results.AddRange(AnalysisFace(obj));
            }
            else
            {
                results.AddRange(AnalysisBody(obj));
            }

            return results;
        }

        /// <summary>
        /// Builds draw objects from one side profile. The shapes list starts with profile.Current
        /// and, when overlapping profiles were merged into Children, also holds their solids; such
        /// a merged profile becomes a single generic GDrawObject. Otherwise the first edge loop is
        /// the outline and each later loop is an opening. The split flag only reaches
        /// CreateNormalWall in the segmented path; the normal-profile path always passes true.
        /// </summary>
        public static List<GDrawObject> GenerateObjects(GWallProfile profile, bool split = true)
        {
            var results = new List<GDrawObject>();
            var shapes = new List<GeometryObject>();
            shapes.Add(profile.Current);
            if (profile.Children.Count > 0)
            {
                shapes.AddRange(profile.Children.Select(e => e.Current));
                GDrawObject wall = new GDrawObject(profile.Origin, shapes);
                results.Add(wall);
                return results;
            }
            else
            {
                // EdgeLoops[0] is taken as the outline because AnalysisFace sorts loops outermost
                // first, and RepairLoop keeps the outer loop at index 0 for non-linked documents.
                // Its curves pass through CombainLoop before NormalProfile tests the shape.
                var loops = GeometryUtil.CombainLoop(CurveUtils.ToCurves(profile.EdgeLoops.First()));
                if (GWallConverterHelper.NormalProfile(loops))
                {
                    // An accepted outline becomes exactly one GWall, and every opening below is
                    // parented to it.
                    var wall = GWallConverterHelper.CreateNormalWall<GWall>(loops, profile.Origin, shapes, true);
                    results.Add(wall);
                    // Index 0 is skipped because it is the outline itself; each remaining loop
                    // becomes one opening.
                    for (int j = 1; j < profile.EdgeLoops.Count; j++)
                    {
                        var loop = profile.EdgeLoops[j];
                        GSectionProfile gs = new GSectionProfile();
                        gs.InsertPt = GOpeningConverter.GetInsertPt(loop);
                        // The opening frame copies the basis of profile.Transform but replaces its
                        // origin with the insert point. Each edge is therefore rotated into the
                        // side-face frame and shifted by InsertPt instead of by the profile's
                        // existing translation.
                        var trans = new Transform(profile.Transform);
                        trans.Origin = gs.InsertPt;
                        foreach (Curve loop_e in loop)
                        {
                            gs.Edges.Add(loop_e.CreateTransformed(trans));
                        }
                        var gOpening = new GOpening(profile.Origin, new List<GeometryObject>());
                        gOpening.Profile = gs;
                        gOpening.Location = gs.InsertPt;
                        gOpening.ElementType = GElementType.Normal_Opening;
                        gOpening.Parent = wall.UniqueId;
                        results.Add(gOpening);
                    }
                    return results;
                }
                else
                {
                    // PolygonSplit only receives Line objects, so any arc or other curve in the
                    // outline sends the whole profile to a generic object, and its openings are
                    // not emitted.
                    if (loops.Any(e => e.GetType() != typeof(Line)))
                    {
                        GDrawObject wall = new GDrawObject(profile.Origin, shapes);
                        results.Add(wall);
                        return results;
                    }
                    //分段 并生成开洞
                    IList<Line> tlines = new List<Line>();
                    foreach (var line in loops)
                    {
                        // profile.Transform maps world points into the wall-local frame, where the
                        // side face lies in a plane of constant local Z; the outline is moved
                        // there before splitting.
                        tlines.Add(line.CreateTransformed(profile.Transform) as Line);
                    }
                    PolygonSplit split_polygon = new PolygonSplit();
                    var splited_curves = split_polygon.Split(tlines);
                    // Keys are the IList instances held in splitedCurves, compared by reference.
                    // Lookups succeed because target_curves is always one of those same instances.
                    Dictionary<IList<Curve>, IList<GOpening>> keyValuePairs = new Dictionary<IList<Curve>, IList<GOpening>>();
                    IList<IList<Curve>> splitedCurves = new List<IList<Curve>>();
                    foreach (var splited_curve_loop in splited_curves)
                    {
                        splitedCurves.Add(CurveUtils.ToCurves(splited_curve_loop));
                    }
                    //根据面积计算开洞最恰当的段墙  
                    for (int j = 1; j < profile.EdgeLoops.Count; j++)
                    {
                        var loop = profile.EdgeLoops[j];
                        IList<Curve> tloop = new List<Curve>();
                        foreach (Curve line in loop)
                        {
                            tloop.Add(line.CreateTransformed(profile.Transform));
                        }
                        // Each opening goes to the piece with the largest positive overlap area;
                        // on a tie the earlier piece wins because the test is strictly greater.
                        // Example: overlaps of 0.5 with piece A and 2.0 with piece B put the
                        // opening on B. If every overlap is 0, target_curves stays null and the
                        // opening is dropped.
                        double max_inter_area = 0;
                        IList<Curve> target_curves = null;
                        foreach (var item in splitedCurves)
                        {
                            var area = GWallConverterHelper.Intersect(item, tloop);
                            if (area > max_inter_area)
                            {
                                target_curves = item;
                                max_inter_area = area;
                            }
                        }
                        if (target_curves != null)
                        {
                            // The opening geometry is built from the untransformed loop exactly as
                            // in the normal-profile branch. Parent stays unset until the owning
                            // piece creates its wall.
                            GSectionProfile gs = new GSectionProfile();
                            gs.InsertPt = GOpeningConverter.GetInsertPt(loop);
                            var trans = new Transform(profile.Transform);
                            trans.Origin = gs.InsertPt;
                            foreach (Curve loop_e in loop)
                            {
                                gs.Edges.Add(loop_e.CreateTransformed(trans));
                            }
                            var gOpening = new GOpening(profile.Origin, new List<GeometryObject>());
                            gOpening.Profile = gs;
                            gOpening.ElementType = GElementType.Normal_Opening;
                            gOpening.Location = gs.InsertPt;
                            if (keyValuePairs.ContainsKey(target_curves))
                            {
                                keyValuePairs[target_curves].Add(gOpening);
                            }
                            else
                            {
                                var olist = new List<GOpening>();
                                olist.Add(gOpening);
                                keyValuePairs[target_curves] = olist;
                            }
                        }
                    }
                    // Pieces are taken back to world coordinates with the inverse transform before
                    // their wall is built. Each piece's openings are added to results ahead of its
                    // wall.
                    foreach (var item in splitedCurves)
                    {
                        IList<Curve> tlist = new List<Curve>();
                        foreach (var line in item)
                        {
                            tlist.Add(line.CreateTransformed(profile.Transform.Inverse));
                        }
                        // A piece is kept only if at least one of its lines is vertical, meaning
                        // its direction is parallel to world Z. Pieces without such a line are
                        // skipped, and any openings assigned to them never reach results.
                        if (!tlist.Any(e => e is Line && ((e as Line).Direction.CrossProduct(XYZ.BasisZ)).IsAlmostEqualTo(XYZ.Zero)))
                        {
                            continue;
                        }
                        var wall = GWallConverterHelper.CreateNormalWall<GWall>(tlist, profile.Origin, shapes, split);
                        if (keyValuePairs.ContainsKey(item))
                        {
                            var openings = keyValuePairs[item];
                            foreach (var opening in openings)
                            {
                                opening.Parent = wall.UniqueId;
                                results.Add(opening);
                            }
                        }
                        results.Add(wall);
                    }
                    return results;
                }
            }
        }

        /// <summary>
        /// Removes inner loops that coincide with geometry cut by other walls. Each candidate loop
        /// is tessellated and its points are intersected with innerPts using SplitXYZComparer; more
        /// than two shared points counts as a match, and the loop is dropped. For a non-linked
        /// document index 0 is the outer loop: it is never tested and is reinserted at the front.
        /// Example: [outer, A, B] where A shares four points gives [outer, B]. For a linked
        /// document every loop is tested, and a match on loop 0 stops the scan with nothing kept.
        /// </summary>
        public static List<CurveArray> RepairLoop(List<CurveArray> inputs, IEnumerable<XYZ> innerPts, bool linked = false)
        {
            // With fewer than two loops there is no inner loop to test, and the input list itself
            // is returned.
            if (!linked && inputs.Count < 2)
            {
                return inputs;
            }
            var results = new List<CurveArray>();
            int count = inputs.Count;
            for (int j = 0; j < count; j++)
            {
                if (!linked && j == 0)
                {
                    continue;
                }
                var inner = inputs[j];
                var inner_edge = CurveUtils.ToCurves(inner);
                HashSet<XYZ> xyzs = new HashSet<XYZ>(SplitXYZComparer.Comparer);
                foreach (var xyz_s in inner_edge.Select(e => e.Tessellate()).ToList())
                {
                    xyzs.UnionWith(xyz_s);
                }
                xyzs.IntersectWith(innerPts);
                if (xyzs.Count > 2)
                {
                    if (linked && j == 0)
                    {
                        break;
                    }
                    continue;
                }
                else
                {
                    results.Add(inner);
                }
            }
            if (!linked)
            {
                results.Insert(0, inputs[0]);
            }
            return results;
        }

        /// <summary>
        /// Face-based analysis for Revit walls. It returns an empty list when the element is not
        /// exactly a Wall, has no solids, or has solids whose total volume is below 0.001. For a
        /// linked document convertLinkWall runs first, and any result it gives is final. Straight
        /// walls go through side-profile extraction and GenerateObjects. Curved walls get one GWall
        /// per solid when the outer loop of the first side face passes NormalProfile. Layer objects
        /// are appended at the end.
        /// </summary>
        public static List<GDrawObject> AnalysisFace(GCacheObject obj)
        {
            var results = new List<GDrawObject>();
            if (obj.RvtEle.GetType() != typeof(Wall))
            {
                return results;
            }
            if (obj == null || obj.RvtEle == null)
            {
                return results;
            }
            var geometrys = obj.GetGeometryObjects();
            List<Solid> solids = new List<Solid>();
            solids.AddRange(geometrys.Where(e => e is Solid).OfType<Solid>());
            if (solids.Count < 1)
            {
                return results;
            }
            if (solids.Sum(e => e.Volume) < 0.001)
            {
                return results;
            }

            var wall = obj.RvtEle as Wall;
            var type = wall.WallType;
            var document = wall.Document;
            if (document.IsLinked)
            {
                results.AddRange(convertLinkWall(obj));
            }
            // Only linked walls can have results at this point. Curtain walls, and walls whose
            // type has sweeps or reveals, come back finished and skip face analysis.
            if (results.Count > 0)
            {
                return results;
            }
            // interio1 is true when the type's function parameter is 0 or 5. It is copied onto
            // each GWall produced below and later decides the Interior flag of finish layers.
            var interio1 = false;
            var wallFunctionValue = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
            if (wallFunctionValue == 0 || wallFunctionValue == 5)
            {
                interio1 = true;
            }
            var location = wall.Location as LocationCurve;
            // The location curve is moved by obj.Transform so it shares the solids' coordinates
            // before side faces are searched.
            var curve = location.Curve.CreateTransformed(obj.Transform);
            if (curve is Line)
            {
                // Builds a frame with X along the location line, Y along world Z, and Z = X × Y,
                // perpendicular to both. Inverting it gives a map from world space into that
                // frame, where the side face lies in a plane of constant local Z and its loops can
                // be sorted and compared in 2D.
                var transform = new Transform(Transform.Identity);
                transform.Origin = (curve as Line).Origin;
                transform.BasisX = (curve as Line).Direction;
                transform.BasisY = XYZ.BasisZ;
                transform.BasisZ = transform.BasisX.CrossProduct(transform.BasisY);
                transform = transform.Inverse;
                HashSet<XYZ> innerPts = new HashSet<XYZ>(SplitXYZComparer.Comparer);
                // Points from faces generated by inserted walls arrive in the wall's own
                // coordinates. They get obj.Transform first and then the local frame, so they
                // match the loops they are compared with in RepairLoop.
                innerPts.UnionWith(queryOtherProfile(wall).Select(e => transform.OfPoint(obj.Transform.OfPoint(e))));
                List<GWallProfile> wallProfiles = new List<GWallProfile>();
                foreach (var solid in solids)
                {
                    // The wall orientation is transformed into the same space as the curve. A
                    // solid with fewer than two side faces is emitted as a plain draw object.
                    var baifaces = GWallConverterHelper.GetSideFaces(solid, curve, obj.Transform.OfVector(wall.Orientation));
                    if (baifaces.Count < 2)
                    {
                        List<Autodesk.Revit.DB.GeometryObject> shapes = new List<Autodesk.Revit.DB.GeometryObject>();
                        shapes.Add(solid);
                        results.Add(new GDrawObject(obj, shapes));
                        continue;
                    }
                    // Only the first side face is used. Its loops are mapped into the local frame
                    // so the sort and RepairLoop work on planar coordinates.
                    var baiface = baifaces.First() as PlanarFace;
                    var bais = new List<CurveArray>();
                    for (int j = 0; j < baiface.EdgeLoops.Size; j++)
                    {
                        var curveloop_i = baiface.EdgeLoops[j];
                        var curvearray = new CurveArray();
                        foreach (Edge item in curveloop_i)
                        {
                            curvearray.Append(item.AsCurve().CreateTransformed(transform));
                        }
                        bais.Add(curvearray);
                    }
                    //对墙打断的曲面排序，以最外圈为第一个Loop
                    bais.Sort(GWallConverterHelper.CurveArrayComparison);
                    if (innerPts.Count > 0)
                    {
                        // RepairLoop runs only when inserted-wall points exist; for linked
                        // documents it also tests the first loop.
                        bais = RepairLoop(bais, innerPts, document.IsLinked);
                    }
                    // An empty loop list keeps the solid as a plain draw object. This is what
                    // RepairLoop returns for a linked wall whose first loop matches inserted-wall
                    // points.
                    if (bais.Count > 0)
                    {
                        var gpro = new GWallProfile();
                        gpro.Origin = obj;
                        gpro.Current = solid;
                        gpro.Transform = transform;
                        foreach (var bai in bais)
                        {
                            var curves = new CurveArray();
                            foreach (Curve bai_i in bai)
                            {
                                // Loops are stored back in world coordinates. gpro.Transform keeps
                                // the world-to-local map so GenerateObjects can move them into the
                                // frame again.
                                curves.Append(bai_i.CreateTransformed(transform.Inverse));
                            }
                            gpro.EdgeLoops.Add(curves);
                        }
                        wallProfiles.Add(gpro);
                    }
                    else
                    {
                        List<Autodesk.Revit.DB.GeometryObject> shapes = new List<Autodesk.Revit.DB.GeometryObject>();
                        shapes.Add(solid);
                        results.Add(new GDrawObject(obj, shapes));
                        continue;
                    }
                }

                if (wallProfiles.Count < 1)
                {
                    return results;
                }

                if (wallProfiles.Count > 1)
                {
                    // CompareProfile sets the order in which the merge loop below pairs profiles.
                    wallProfiles.Sort(GWallProfile.CompareProfile);
                }

                // Walk from the end of the sorted list. Removing a merged profile at index j,
                // which is always below i, shifts the current profile down by one, so i follows it.
                for (int i = wallProfiles.Count - 1; i > -1; i--)
                {
                    var profile = wallProfiles[i];
                    // Each later profile absorbs every earlier profile it overlaps (Intersect > 0)
                    // as a child. Overlapping solids therefore end up in one profile, which
                    // GenerateObjects emits as one generic object.
                    for (int j = i - 1; j > -1; j--)
                    {
                        var profile_j = wallProfiles[j];
                        if (profile.Intersect(profile_j) > 0)
                        {
                            profile.Children.Add(profile_j);
                            wallProfiles.RemoveAt(j);
                            i--;
                        }
                    }
                }

                foreach (var profile in wallProfiles)
                {
                    // Every profile is generated with split set to true. Afterwards only GWall
                    // items receive the interior flag; openings and generic objects are left
                    // unchanged.
                    var walls = GWallConverter.GenerateObjects(profile, true);
                    foreach (var wall_gd in walls)
                    {
                        if (wall_gd is GWall)
                        {
                            (wall_gd as GWall).Interior = interio1;
                        }
                    }
                    results.AddRange(walls);
                }
            }
            else
            {
                // Non-line location curves skip openings and merging: each solid is tested on its
                // own.
                foreach (var solid in solids)
                {
                    var shapes = new List<Autodesk.Revit.DB.GeometryObject>();
                    shapes.Add(solid);
                    var baifaces = GWallConverterHelper.GetSideFaces(solid, curve, obj.Transform.OfVector(wall.Orientation));
                    if (baifaces.Count < 2)
                    {
                        results.Add(new GDrawObject(obj, shapes));
                        continue;
                    }
                    var bai = baifaces.FirstOrDefault();
                    // EdgeLoops[0] is used as the outline here without the sorting applied in the
                    // straight-wall branch.
                    var bai_loop = bai.EdgeLoops[0];
                    var curveloop = GeometryUtil.CombainLoop(CurveUtils.ToCurves(bai_loop));
                    if (GWallConverterHelper.NormalProfile(curveloop))
                    {
                        var gwall = GWallConverterHelper.CreateNormalWall<GWall>(curveloop, obj, shapes, true);
                        gwall.Interior = interio1;
                        results.Add(gwall);
                    }
                    else
                    {
                        results.Add(new GDrawObject(obj, shapes));
                    }
                }
            }

            // Layer objects go into a separate list because results is being enumerated, and they
            // are appended once after all walls. Each GWall yields one object per Finish or
            // Insulation layer, and other layer styles yield nothing. Example: two GWall pieces
            // and a type with one finish and one insulation layer add four objects.
            var result = new List<GDrawObject>();
            IList<GCompoundLayer> layers = GWallConverterHelper.GetCompoundLayers(wall);
            foreach (var item in results)
            {
                if (item is GWall)
                {
                    var curtainLayer = item as GWall;
                    foreach (var layer in layers)
                    {
                        switch (layer.Style)
                        {
                            case GCompoundLayer.LayerType.Finish:
                                result.Add(createWallFinish(curtainLayer, layer));
                                break;
                            case GCompoundLayer.LayerType.Insulation:
                                result.Add(createInsulatingLayer(curtainLayer, layer));
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            results.AddRange(result);
            return results;
        }

        /// <summary>
        /// Builds an insulation layer that copies the wall's geometry, corner points and arc data,
        /// and links to the wall through Parent. Its location comes from TransformSurfaceCurve,
        /// which shifts the wall location by half the wall thickness along the transformed
        /// orientation and is given layer.Interior. AxisOffset is the layer thickness when
        /// GeometryUtil.ptOnLeft returns true for that location against the wall location, and 0
        /// otherwise.
        /// </summary>
        protected static GInsulatingLayer createInsulatingLayer(GWall wall, GCompoundLayer layer)
        {
            var gwallLayer = new GInsulatingLayer(wall.Origin, wall.Geometries);
            gwallLayer.Name = layer.Name;
            gwallLayer.Thickness = layer.Thickness;
            gwallLayer.StartTopPt = wall.StartTopPt;
            gwallLayer.StartBottomPt = wall.StartBottomPt;
            gwallLayer.EndBottomPt = wall.EndBottomPt;
            gwallLayer.EndTopPt = wall.EndTopPt;
            gwallLayer.ArcInfo = wall.ArcInfo;
            gwallLayer.Parent = wall.UniqueId;
            gwallLayer.Location = WallOperation.TransformSurfaceCurve(wall.Location,
                wall.Origin.Transform.OfVector((wall.Origin.RvtEle as Wall).Orientation), wall.Thickness / 2,
                layer.Interior);
            gwallLayer.AxisOffset = GeometryUtil.ptOnLeft(gwallLayer.Location, wall.Location)
                ? gwallLayer.Thickness
                : 0;
            return gwallLayer;
        }

        /// <summary>
        /// Built the same way as createInsulatingLayer, plus the Interior flag. An interior wall
        /// gives an interior finish; otherwise an AxisOffset above 0.001 sets Interior to false,
        /// and a zero offset leaves Interior unassigned.
        /// </summary>
        protected static GWallFinish createWallFinish(GWall wall, GCompoundLayer layer)
        {
            var gwallFinish = new GWallFinish(wall.Origin, wall.Geometries);
            gwallFinish.Name = layer.Name;
            gwallFinish.Thickness = layer.Thickness;
            gwallFinish.StartTopPt = wall.StartTopPt;
            gwallFinish.StartBottomPt = wall.StartBottomPt;
            gwallFinish.EndBottomPt = wall.EndBottomPt;
            gwallFinish.EndTopPt = wall.EndTopPt;
            gwallFinish.ArcInfo = wall.ArcInfo;
            gwallFinish.Parent = wall.UniqueId;
            gwallFinish.Location = WallOperation.TransformSurfaceCurve(wall.Location,
                wall.Origin.Transform.OfVector((wall.Origin.RvtEle as Wall).Orientation), wall.Thickness / 2,
                layer.Interior);
            gwallFinish.AxisOffset = GeometryUtil.ptOnLeft(gwallFinish.Location, wall.Location)
                ? gwallFinish.Thickness
                : 0;

            if (wall.Interior)
            {
                gwallFinish.Interior = true;
            }
            else if (Math.Abs(gwallFinish.AxisOffset) > 0.001)
            {
                gwallFinish.Interior = false;
            }
            return gwallFinish;
        }

        /// <summary>
        /// Collects tessellated edge points of the wall's solid faces that were generated by
        /// elements inserted in it. FindInserts is called with all four flags set. In a host
        /// document only inserts that are walls are kept, while in a linked document the list is
        /// used unfiltered. Solids with no faces or with a volume under 0.001 are ignored. The
        /// points stay in the wall's own geometry coordinates, and the caller transforms them.
        /// </summary>
        public static HashSet<XYZ> queryOtherProfile(Wall wall)
        {
            HashSet<XYZ> results = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            var geometrys = wall.get_Geometry(opt);
            HashSet<int> ids = new HashSet<int>();
            var inserts = wall.FindInserts(true, true, true, true);
            var doc = wall.Document;
            if (!doc.IsLinked)
            {
                var insert_count = inserts.Count;
                // Iterating backwards lets RemoveAt drop non-wall inserts without shifting entries
                // not yet visited.
                for (int i2 = insert_count - 1; i2 > -1; i2--)
                {
                    var insert2 = doc.GetElement(inserts[i2]);
                    if (!(insert2 is Wall))
                    {
                        inserts.RemoveAt(i2);
                    }
                }
            }
            // With no remaining inserts the empty set is returned before any geometry is read.
            if (inserts.Count < 1)
            {
                return results;
            }
            ids.UnionWith(inserts.Select(e => e.IntegerValue));
            foreach (var geometry in geometrys)
            {
                if (geometry == null)
                {
                    continue;
                }
                if (!(geometry is Solid))
                {
                    continue;
                }

                var solid = geometry as Solid;
                if (solid.Faces.Size < 1)
                {
                    continue;
                }
                else if (solid.Volume < 0.001)
                {
                    continue;
                }
                foreach (Face face in solid.Faces)
                {
                    // A face contributes when any element that generated it is one of the kept
                    // inserts. A face matched by several ids adds the same points again, which the
                    // set ignores.
                    var elems = wall.GetGeneratingElementIds(face);
                    foreach (var elem in elems)
                    {
                        if (ids.Contains(elem.IntegerValue))
                        {
                            var ccls = face.GetEdgesAsCurveLoops();
                            foreach (var ccl in ccls)
                            {
                                foreach (var curve in ccl)
                                {
                                    results.UnionWith(curve.Tessellate());
                                }
                            }
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Body analysis for elements that are not Walls. It needs exactly one solid, top and
        /// bottom faces with one loop each, and at least two vertical planar faces. Null input and
        /// the volume test return an empty list; a CurtainWall element type and each other failed
        /// test produce one GDrawObject carrying all of the element's geometry. A chosen pair of
        /// equal-area vertical faces serves as the two sides: a tilted body becomes a GWall, and
        /// anything else becomes one GSectionWall per bottom edge.
        /// </summary>
        public static List<GDrawObject> AnalysisBody(GCacheObject obj)
        {
            var results = new List<GDrawObject>();
            if (obj == null || obj.RvtEle == null)
            {
                return results;
            }
            var geometrys = obj.GetGeometryObjects();
            List<Solid> solids = new List<Solid>();
            solids.AddRange(geometrys.Where(e => e is Solid).OfType<Solid>());
            if (solids.Sum(e => e.Volume) < 0.001)
            {
                return results;
            }
            if (solids.Count != 1 || obj.ElementType == GElementType.CurtainWall)
            {
                results.Add(new GDrawObject(obj, geometrys));
                return results;
            }
            var solid = solids.First();
            var faces = solid.Faces.Cast<Face>().ToList();
            var topFace = FaceUtils.GetMaxTopFace(faces);
            var bottomFace = FaceUtils.GetMinBottomFace(faces);
            if (topFace == null || bottomFace == null || topFace.EdgeLoops.Size > 1 || bottomFace.EdgeLoops.Size > 1)
            {
                results.Add(new GDrawObject(obj, geometrys));
                return results;
            }
            // Triangulation vertices of the top and bottom faces are kept in sets using
            // SplitXYZComparer, so side faces can be matched against them by shared points.
            HashSet<XYZ> topLines = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            topLines.UnionWith(topFace.Triangulate().Vertices);
            HashSet<XYZ> bottomLines = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            bottomLines.UnionWith(bottomFace.Triangulate().Vertices);
            var verticalFaces = new List<PlanarFace>();
            foreach (var face in faces)
            {
                if (face is PlanarFace)
                {
                    var pface = face as PlanarFace;
                    // A planar face counts as vertical when the absolute Z component of its normal
                    // is below 0.001.
                    if (Math.Abs(K.GetPlanceFaceNormal(pface).DotProduct(XYZ.BasisZ)) < 0.001)
                    {
                        verticalFaces.Add(pface);
                    }
                }
            }
            if (verticalFaces.Count < 2)
            {
                results.Add(new GDrawObject(obj, geometrys));
            }
            else
            {
                Dictionary<PlanarFace, PlanarFace> surfacePairs = new Dictionary<PlanarFace, PlanarFace>();

                // Faces are paired when their areas match within 0.001, and each face is tested
                // only against later faces. When face1 matches several, the dictionary keeps the
                // last match. Example: side faces with areas 10.0, 10.0 and 3.0 give one pair,
                // made from the first two.
                for (int i = 0; i < verticalFaces.Count; i++)
                {
                    var face1 = verticalFaces[i];
                    var f1a = face1.Area;
                    var normal = K.GetPlanceFaceNormal(face1);
                    for (int j = i + 1; j < verticalFaces.Count; j++)
                    {
                        var face2 = verticalFaces[j];
                        var normal2 = K.GetPlanceFaceNormal(face2);
                        if (Math.Abs(normal.DotProduct(XYZ.BasisZ)) < 0.001 && Math.Abs(normal2.DotProduct(XYZ.BasisZ)) < 0.001 && Math.Abs(face2.Area - f1a) < 0.001)
                        {
                            surfacePairs[face1] = face2;
                        }
                    }
                }

                List<KeyValuePair<PlanarFace, PlanarFace>> surfacePair = new List<KeyValuePair<PlanarFace, PlanarFace>>();
                foreach (var sf in surfacePairs)
                {
                    // The key face must share at least two triangulation vertices with the top
                    // face for its pair to be kept.
                    HashSet<XYZ> innerPoints = new HashSet<XYZ>(SplitXYZComparer.Comparer);
                    innerPoints.UnionWith(sf.Key.Triangulate().Vertices);
                    innerPoints.IntersectWith(topLines);
                    if (innerPoints.Count > 1)
                    {
                        innerPoints.Clear();
                        innerPoints.UnionWith(bottomLines);
                        if (innerPoints.Count > 1)
                        {
                            surfacePair.Add(sf);
                        }
                    }
                }

                if (surfacePair.Count < 1)
                {
                    results.Add(new GDrawObject(obj, geometrys));
                    return results;
                }
                List<PlanarFace> pfs = new List<PlanarFace>();
                // With several pairs, the pair whose key face has the smallest area is chosen, the
                // first one on ties within 0.001. Example: key areas of 12.0 and 4.5 select the
                // 4.5 pair.
                if (surfacePair.Count > 1)
                {
                    var area = surfacePair.Min(e => e.Key.Area);
                    var item = surfacePair.Where(e => Math.Abs(e.Key.Area - area) < 0.001).FirstOrDefault();
                    pfs.Add(item.Key);
                    pfs.Add(item.Value);
                }
                else
                {
                    pfs.Add(surfacePair.First().Key);
                    pfs.Add(surfacePair.First().Value);
                }
                // GetActualCurves reads edges of the top and bottom faces against the chosen pair.
                // The bottom edges supply the location, so without them the element stays generic.
                List<Curve> topEdges = WallOperation.GetActualCurves(topFace, pfs[0], pfs[1], true);
                List<Curve> bottomEdges = WallOperation.GetActualCurves(bottomFace, pfs[0], pfs[1], false);
                if (bottomEdges.Count == 0)
                {
                    results.Add(new GDrawObject(obj, geometrys));
                    return results;
                }
                if (WallOperation.IsTiltWall(faces, topEdges, bottomEdges, pfs[0]))
                {
                    // For a tilted body the first bottom edge is the location. Thickness and tilt
                    // come from the centres of the first top and bottom edges, measured against
                    // the first chosen face.
                    GWall wall = new GWall(obj, geometrys);
                    wall.Location = bottomEdges[0];
                    XYZ topC = CurveUtils.GetCurveCenter(topEdges[0]);
                    XYZ bottomC = CurveUtils.GetCurveCenter(bottomEdges[0]);
                    wall.Thickness = WallOperation.GetTiltWallThickness(topC, bottomC, pfs[0]);
                    wall.Tilt = WallOperation.GetTiltWallTilt(topC, bottomC, wall.Location);
                    wall.StartBottomPt = bottomEdges[0].GetEndPoint(0);
                    wall.StartTopPt = topEdges[0].GetEndPoint(0);
                    wall.EndBottomPt = bottomEdges[0].GetEndPoint(1);
                    wall.EndTopPt = topEdges[0].GetEndPoint(1);
                    results.Add(wall);
                }
                else
                {
                    var profile = bottomEdges.First();
                    IList<Curve> profileCurves = new List<Curve>();
                    // The section profile is read from the first chosen side face, in a frame at
                    // that face's origin with Y along world Z and Z along the face normal.
                    var bottomFace1 = pfs.First();
                    var faceOri = bottomFace1.Origin;
                    var faceNor = K.GetPlanceFaceNormal(bottomFace1).Normalize();
                    var direction = profile.ComputeDerivatives(profile.GetEndParameter(0), false).BasisX;
                    // The normal is flipped when its dot product with the start direction of the
                    // location curve is positive, so the local Z points against the curve's run.
                    if (direction.DotProduct(faceNor) > direction.DotProduct(-faceNor))
                    {
                        faceNor = -faceNor;
                    }
                    var transform = new Transform(Transform.Identity);
                    transform.Origin = faceOri;
                    transform.BasisY = XYZ.BasisZ;
                    transform.BasisZ = faceNor;
                    // X = Z_world × normal completes the frame. After inversion every edge of the
                    // face lands in local XY, so only X and Y of each point are kept.
                    transform.BasisX = XYZ.BasisZ.CrossProduct(faceNor);
                    transform = transform.Inverse;
                    foreach (EdgeArray edgeLoop in bottomFace1.EdgeLoops)
                    {
                        foreach (Edge baiEdge in edgeLoop)
                        {
                            profileCurves.Add(baiEdge.AsCurve().CreateTransformed(transform));
                        }
                    }

                    var axis_offset = 0.0;
                    //计算偏心向量相对中轴线的偏心距离
                    var points = new List<UV>();
                    foreach (var baiCurve_i in profileCurves)
                    {
                        var points_i = baiCurve_i.Tessellate();
                        foreach (var point in points_i)
                        {
                            points.Add(new UV(point.X, point.Y));
                        }
                    }
                    // minxv and maxxv track the smallest and largest local X over all tessellated
                    // points, giving the section's extent along X.
                    double minxv = 0, maxxv = 0;
                    for (int i = 0; i < points.Count; i++)
                    {
                        UV pt = points[i];
                        if (i == 0)
                        {
                            minxv = pt.U;
                            maxxv = pt.U;
                        }
                        else
                        {
                            if (MathUtil.CompareValue(minxv, pt.U) == 1)
                            {
                                minxv = pt.U;
                            }

                            if (MathUtil.CompareValue(maxxv, pt.U) == -1)
                            {
                                maxxv = pt.U;
                            }
                        }
                    }
                    // The location curve's start point, mapped into the same frame, gives the
                    // eccentricity. Its X distance from minxv, converted with the millimetre
                    // display unit, becomes the axis offset.
                    XYZ eccentricity = transform.OfPoint(profile.GetEndPoint(0));
                    UV start = new UV(eccentricity.X, eccentricity.Y);
                    axis_offset = UnitConverter.CovertFromAPI(start.U - minxv, DisplayUnitType.DUT_MILLIMETERS);
                    var maxxv22 = UnitConverter.CovertFromAPI(maxxv - minxv, DisplayUnitType.DUT_MILLIMETERS);
                    //偏心值非法时将中轴线设置为中心与墙的几何中心一致
                    if (axis_offset < 0 || axis_offset > maxxv22)
                    {
                        // Example: with a converted width of 200 and a start 250 from minxv, the
                        // start lies outside 0..200, so the offset becomes 100; a start at 40
                        // stays 40.
                        axis_offset = maxxv22 / 2;
                    }

                    profileCurves = CurveUtils.ConnectLoop(profileCurves);
                    //统一为逆时针
                    if (ClockWise(profileCurves) > 0)
                    {
                        profileCurves = profileCurves.Reverse().ToList();
                    }
                    // Each bottom edge becomes its own GSectionWall sharing the same profile
                    // curves and axis offset. Top corner points are not set on these walls.
                    foreach (var line in bottomEdges)
                    {
                        GSectionWall gwall = new GSectionWall(obj, geometrys);
                        gwall.Location = line;
                        gwall.Profile = new GSectionProfile();
                        gwall.Profile.Edges.AddRange(profileCurves);
                        gwall.StartBottomPt = line.GetEndPoint(0);
                        gwall.EndBottomPt = line.GetEndPoint(1);
                        gwall.AxisOffset = axis_offset;
                        results.Add(gwall);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Projects the loop onto the XY plane by tessellating every curve and dropping Z, then
        /// defers to GeometryUtil.ClockWise. Points shared by adjacent curves appear twice in the
        /// list. AnalysisBody reverses the curve order when the result is positive.
        /// </summary>
        public static int ClockWise(IList<Curve> loop)
        {
            List<UV> points = new List<UV>();
            foreach (var l in loop)
            {
                var pts = l.Tessellate();
                foreach (var pt in pts)
                {
                    points.Add(new UV(pt.X, pt.Y));
                }
            }
            return GeometryUtil.ClockWise(points);
        }

        /// <summary>
        /// Special handling for walls in linked documents; an empty list lets the wall go on to
        /// face analysis. For a curtain wall the result is a generic GDrawObject when any cell edge
        /// fails the checks below. Failing edges are curves other than lines or arcs, lines neither
        /// vertical nor horizontal, and arcs lying in a vertical plane. A curtain wall that passes
        /// becomes a thin GWall along the transformed location curve. A non-curtain wall is kept
        /// generic when its type has sweeps or reveals.
        /// </summary>
        public static List<GDrawObject> convertLinkWall(GCacheObject obj)
        {
            var results = new List<GDrawObject>();
            if (obj.RvtEle.GetType() != typeof(Wall))
            {
                return results;
            }
            var geometrys = obj.GetGeometryObjects();
            var wall = obj.RvtEle as Wall;
            var type = wall.WallType;
            if (type.Kind == WallKind.Curtain)
            {
                IList<Curve> curves = new List<Curve>();
                var grid = wall.CurtainGrid;
                var cells = grid.GetCurtainCells();
                // Cells whose CurveLoops throw are skipped by the catch, so the checks below use
                // only the readable cells.
                foreach (var cell in cells)
                {
                    try
                    {
                        foreach (CurveArray array in cell.CurveLoops)
                        {
                            foreach (Curve curve in array)
                            {
                                curves.Add(curve);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                if (curves.Any(e => e.GetType() != typeof(Arc) && e.GetType() != typeof(Line)))
                {
                    results.Add(new GDrawObject(obj, geometrys));
                    return results;
                }
                foreach (var curve in curves)
                {
                    if (curve is Line)
                    {
                        var l = curve as Line;
                        // A line passes when it is vertical (cross product with Z near zero) or
                        // horizontal (direction Z component at most 0.001). Any other slope makes
                        // the whole wall generic.
                        if (!(l.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero, 0.001)) && Math.Abs(l.Direction.DotProduct(XYZ.BasisZ)) > 0.001)
                        {
                            results.Add(new GDrawObject(obj, geometrys));
                            return results;
                        }
                    }
                    else if (curve is Arc)
                    {
                        var arc = curve as Arc;
                        // An arc whose normal is horizontal lies in a vertical plane, and the
                        // whole wall then stays generic.
                        if (Math.Abs(arc.Normal.DotProduct(XYZ.BasisZ)) < 0.001)
                        {
                            results.Add(new GDrawObject(obj, geometrys));
                            return results;
                        }
                    }
                }
                var outline = obj.GetOutline();

                var location = wall.Location as LocationCurve;
                var curve_ = location.Curve.CreateTransformed(obj.Transform);
                GWall gWall = new GWall(obj, geometrys);
                // The thickness is a fixed value, not read from the wall type.
                gWall.Thickness = 0.03280839895013123;
                var start = curve_.GetEndPoint(0);
                var end = curve_.GetEndPoint(1);
                gWall.Location = curve_;
                // Corner points keep the location curve's plan positions and take their heights
                // from the minimum and maximum Z of the element outline.
                gWall.StartBottomPt = new XYZ(start.X, start.Y, outline.MinimumPoint.Z);
                gWall.EndBottomPt = new XYZ(end.X, end.Y, outline.MinimumPoint.Z);
                gWall.StartTopPt = new XYZ(start.X, start.Y, outline.MaximumPoint.Z);
                gWall.EndTopPt = new XYZ(end.X, end.Y, outline.MaximumPoint.Z);
                results.Add(gWall);
                return results;
            }
            // A null compound structure, or one without sweeps or reveals, yields an empty list,
            // so AnalysisFace continues with face analysis.
            var structure = type.GetCompoundStructure();
            if (structure != null)
            {
                var sweeps = structure.GetWallSweepsInfo(WallSweepType.Sweep);
                var rveals = structure.GetWallSweepsInfo(WallSweepType.Reveal);
                if (sweeps.Count > 0 || rveals.Count > 0)
                {
                    results.Add(new GDrawObject(obj, geometrys));
                    return results;
                }
            }
            return results;
        }
    }
}
