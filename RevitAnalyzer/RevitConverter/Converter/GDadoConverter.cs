/*
 * Turns a Revit element used as a wall finish (a wall sweep, an ordinary wall or a face wall) into
 * GDado objects, one for each host wall segment it lies against. convert<T> first looks up the
 * host walls among the brick, force and section wall objects, then dispatches by element type. If
 * no host is found or the type is not handled, it falls back to a plain GDrawObject holding the
 * raw geometry. Each branch pairs the element's solids with hosts and offsets the host's location
 * curve by half its thickness toward the finish to get the dado's location. It keeps the host's
 * direction and records height, bottom points, axis offset, parent id and interior flag.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCOperation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// For wall sweeps, hosts are read from GDatabase, so host walls must be converted and stored
    /// there before a sweep is processed; otherwise the sweep falls back to raw geometry.
    /// </summary>
    class GDadoConverter : GWallDecorateConverter
    {
        /// <summary>
        /// For a WallSweep, every host id is matched against the stored objects of the requested
        /// types by integer element id and document id, since element ids only identify an element
        /// within one document; every match is added, so a host matched by several objects yields
        /// several parents. Other elements use the base lookup.
        /// </summary>
        protected override IList<GDrawObject> queryParent(GCacheObject obj, params GElementType[] elementTypes)
        {
            List<GDrawObject> ret = new List<GDrawObject>();
            if (obj.RvtEle is WallSweep)
            {
                var sweep = obj.RvtEle as WallSweep;
                var ids = sweep.GetHostIds();
                var lst = GDatabase.Instance().Query(elementTypes);
                foreach (var id in ids)
                {
                    ret.AddRange(lst.Where(e => e.Origin.RvtEle.Id.IntegerValue == id.IntegerValue && e.Origin.DocId == obj.DocId));
                }
            }
            else
            {
                ret.AddRange(base.queryParent(obj, elementTypes));
            }
            return ret;
        }
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            // Uses plain GDado; callers needing a derived dado type can call convert<T> directly.
            return convert<GDado>(obj);
        }
        protected List<GDrawObject> convert<T>(GCacheObject obj) where T : GDado, new()
        {
            List<GDrawObject> objs = new List<GDrawObject>();
            // Only these six wall kinds are accepted as hosts of a dado.
            IList<GDrawObject> parents = queryParent(obj, GElementType.BrickWall, GElementType.ForceWall, GElementType.Normal_BrickWall, GElementType.Normal_ForceWall, GElementType.Section_BrickWall, GElementType.Section_ForceWall);
            // With no host the element is still kept, as a plain drawing object with its own
            // geometry.
            if (parents.Count < 1)
            {
                objs.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return objs;
            }
            if (obj.RvtEle is WallSweep)
            {
                objs.AddRange(convertWallSweep<T>(obj, parents));
            }
            else if (obj.RvtEle is Wall)
            {
                objs.AddRange(convertWall<T>(obj, parents));
            }
            else if (obj.RvtEle is FaceWall)
            {
                objs.AddRange(convertFaceWall<T>(obj, parents));
            }
            else
            {
                objs.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return objs;
            }
            return objs;
        }
        /// <summary>
        /// wall sweep的范围应该完全小于承载构件，所以wall sweep被切分后的比例应该是一样的
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="parents"></param>
        /// <returns></returns>
        private List<GDrawObject> convertWallSweep<T>(GCacheObject obj, IList<GDrawObject> parents) where T:GDado,new()
        {
            List<GDrawObject> objs = new List<GDrawObject>();
            // Repeats the caller's checks so the method also falls back to raw geometry when
            // called on its own.
            if (parents.Count < 1 || !(obj.RvtEle is WallSweep))
            {
                objs.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return objs;
            }
            var sweep = obj.RvtEle as WallSweep;
            sweep.GetWallSweepInfo();
            // Every sweep dado gets this fixed thickness; it is not taken from the sweep or from
            // the host.
            double th = 0.4986876640419947;
            // For each host, the sweep solid nearest to the host's location curve is picked, so
            // each host yields at most one dado; the same solid may be picked for several hosts.
            foreach (var p in parents)
            {
                Curve cv = null;
                double thick = 0;
                bool Interior = true;
                if (p is GWall)
                {
                    var wall = p as GWall;
                    cv = wall.Location;
                    thick = wall.Thickness;
                    Interior = wall.Interior;
                }
                else if (p is GSectionWall)
                {
                    var wall = p as GSectionWall;
                    cv = wall.Location;
                    thick = wall.SectionWidth();
                }
                else
                {
                    objs.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                    return objs;
                }
                Solid tmp = null;
                double prj = Double.MaxValue;
                foreach (GeometryObject go in obj.GetGeometryObjects())
                {
                    if (go is Solid)
                    {
                        var sld = go as Solid;
                        var bnd = sld.GetBoundingBox();
                        // Bounding box centre in model coordinates, moved to the height of the
                        // curve's start so Project measures a horizontal gap; a centre at (10,2,5)
                        // on a wall at Z=0 is projected as (10,2,0).
                        var source = (bnd.Transform.OfPoint(bnd.Min) + bnd.Transform.OfPoint(bnd.Max)) / 2;
                        source = new XYZ(source.X, source.Y, cv.GetEndPoint(0).Z);
                        var inter = cv.Project(source);
                        // Solids that the curve cannot project onto are ignored.
                        if (inter != null)
                        {
                            var distance = cv.Project(source).Distance;
                            if (distance < prj)
                            {
                                prj = distance;
                                tmp = sld;
                            }
                        }
                    }
                }
                // When no solid qualifies, this host gets no dado.
                if (null != tmp && cv != null)
                {
                    // The direction points from the host axis toward the side where the solid
                    // lies, so shifting by thick/2 puts the dado location on that face of the
                    // host.
                    var dir = GetMoveDirection(cv, tmp);
                    var bnd = tmp.GetBoundingBox();
                    var out1 = new Outline(bnd.Transform.OfPoint(bnd.Min), bnd.Transform.OfPoint(bnd.Max));
                    var maxz = out1.MaximumPoint.Z;
                    var minz = out1.MinimumPoint.Z;
                    var cv1 = WallOperation.TransformCurve(cv, dir, thick / 2);
                    // Keeps the dado curve running the same way as the host curve, so its start
                    // and end points and the left test below are measured in the host's direction.
                    if (!GeometryUtil.IsDirectionSame(cv1, cv))
                    {
                        cv1 = MultiVersionFunctions.ReverseCurve(cv1);
                    }
                    IList<GeometryObject> geoms = new List<GeometryObject>();
                    geoms.Add(tmp);
                    T dado = new T();
                    dado.SetOrigin(obj);
                    dado.Geometries.AddRange(geoms);
                    // Height comes from the chosen solid's bounding box alone.
                    dado.Height = out1.MaximumPoint.Z - out1.MinimumPoint.Z;
                    var stPt = cv1.GetEndPoint(0);
                    var edPt = cv1.GetEndPoint(1);
                    dado.Thickness = th;
                    dado.StartBottomPt = new XYZ(stPt.X, stPt.Y, out1.MinimumPoint.Z);
                    dado.EndBottomPt = new XYZ(edPt.X, edPt.Y, out1.MinimumPoint.Z);
                    dado.Location = cv1;
                    // AxisOffset equals the thickness when the shifted curve lies left of the host
                    // curve, else 0; for a host running along +X with the sweep on the +Y side,
                    // the curve is on the left and AxisOffset is th.
                    dado.AxisOffset = GeometryUtil.ptOnLeft(cv1, cv) ? dado.Thickness : 0;
                    dado.Parent = p.UniqueId;

                    // An interior host forces Interior true; on an exterior host only a nonzero
                    // offset sets it false, otherwise the dado keeps its default. Section walls
                    // count as interior because Interior stays true for them.
                    if (Interior)
                    {
                        dado.Interior = true;
                    }
                    else if (Math.Abs(dado.AxisOffset) > 0.001)
                    {
                        dado.Interior = false;
                    }
                    objs.Add(dado);
                }
            }
            return objs;
        }
        private List<GDrawObject> convertWall<T>(GCacheObject obj, IList<GDrawObject> parents) where T:GDado,new()
        {
            List<GDrawObject> objs = new List<GDrawObject>();
            // The finish wall's own width becomes the dado thickness.
            Wall wall = obj.RvtEle as Wall;
            double th = wall.Width;
            // The location curve is mapped by the cached object's transform so it lies in the same
            // space as its geometry and the hosts.
            Curve cv = (wall.Location as LocationCurve).Curve.CreateTransformed(obj.Transform);
            IList<GeometryObject> gos = obj.GetGeometryObjects();
            foreach (GeometryObject go in gos)
            {
                if (go is Solid)
                {
                    var sld = go as Solid;
                    var bnd = sld.GetBoundingBox();
                    var out1 = new Outline(bnd.Transform.OfPoint(bnd.Min), bnd.Transform.OfPoint(bnd.Max));
                    // Each solid is matched separately, using the curve RepairCurve derives from
                    // the wall curve and that solid's outline.
                    Curve sch = RepairCurve(cv, out1);
                    var outh = Math.Abs(out1.MaximumPoint.Z - out1.MinimumPoint.Z);
                    foreach (GDrawObject p in parents)
                    {
                        Curve cv1 = null;
                        double thick = 0;

                        bool Interior = true;
                        if (p is GWall)
                        {
                            var wall1 = p as GWall;
                            cv1 = wall1.Location;
                            thick = wall1.Thickness;
                            Interior = wall1.Interior;
                        }
                        else if (p is GSectionWall)
                        {
                            cv1 = (p as GSectionWall).Location;
                            thick = (p as GSectionWall).SectionWidth();
                        }
                        // Only curves of the same kind are compared, such as line with line or arc
                        // with arc; mixed pairs produce no dado.
                        if (sch.GetType() == cv1.GetType())
                        {
                            var pt = XYZ.Zero;
                            // Overlap returns the shared part of the two curves and fills pt,
                            // which then serves as the direction for shifting the overlap by half
                            // the host thickness; shared parts shorter than 0.001 are dropped.
                            Curve overlap = Overlap(sch, cv1, ref pt);
                            if (null != overlap && !(overlap.Length < Math.Pow(10, -3)))
                            {
                                var out2 = p.GetOutline();

                                // Vertical overlap of solid and host: the higher bottom and the
                                // lower top. A solid from 0 to 3 on a host from 1 to 4 gives 1 and
                                // 3, so h is 2. Negative h means no overlap and the host is
                                // skipped; touching ranges (h of 0) are kept.
                                var max = Math.Max(out1.MinimumPoint.Z, out2.MinimumPoint.Z);
                                var min = Math.Min(out1.MaximumPoint.Z, out2.MaximumPoint.Z);
                                var h = min - max;
                                if (h < 0)
                                {
                                    continue;
                                }
                                IList<GeometryObject> gos1 = new List<GeometryObject>();
                                gos1.Add(sld);
                                overlap = WallOperation.TransformCurve(overlap, pt, thick / 2);
                                if (!GeometryUtil.IsDirectionSame(overlap, cv1))
                                {
                                    overlap = MultiVersionFunctions.ReverseCurve(overlap);
                                }
                                T dado = new T();
                                dado.SetOrigin(obj);
                                dado.Geometries.AddRange(gos1);
                                // Unlike the face wall branch, height is the full solid height,
                                // not the shared range h.
                                dado.Height = out1.MaximumPoint.Z - out1.MinimumPoint.Z;
                                var stPt = overlap.GetEndPoint(0);
                                var edPt = overlap.GetEndPoint(1);
                                dado.Thickness = th;
                                dado.StartBottomPt = new XYZ(stPt.X, stPt.Y, out1.MinimumPoint.Z);
                                dado.EndBottomPt = new XYZ(edPt.X, edPt.Y, out1.MinimumPoint.Z);
                                dado.Location = overlap;
                                dado.AxisOffset = GeometryUtil.ptOnLeft(overlap, cv1) ? dado.Thickness : 0;
                                dado.Parent = p.UniqueId;

                                if (Interior)
                                {
                                    dado.Interior = true;
                                }
                                else if (Math.Abs(dado.AxisOffset) > 0.001)
                                {
                                    dado.Interior = false;
                                }
                                objs.Add(dado);
                            }
                        }
                    }
                }
            }
            return objs;
        }
        private List<GDrawObject> convertFaceWall<T>(GCacheObject obj, IList<GDrawObject> parents) where T : GDado,new()
        {
            List<GDrawObject> objs = new List<GDrawObject>();
            // Repeats the caller's type check so the method also works when called on its own.
            if (!(obj.RvtEle is FaceWall))
            {
                objs.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return objs;
            }
            var gos = obj.GetGeometryObjects();
            foreach (var go in gos)
            {
                if (go is Solid)
                {
                    var sld = go as Solid;
                    var bnd = sld.GetBoundingBox();
                    var out1 = new Outline(bnd.Transform.OfPoint(bnd.Min), bnd.Transform.OfPoint(bnd.Max));
                    var outh = Math.Abs(out1.MaximumPoint.Z - out1.MinimumPoint.Z);
                    foreach (var p in parents)
                    {
                        Curve cv1 = null;
                        double thick = 0;

                        if (p is GWall)
                        {
                            var wall1 = p as GWall;
                            cv1 = wall1.Location;
                            thick = wall1.Thickness;
                        }
                        else if (p is GSectionWall)
                        {
                            cv1 = (p as GSectionWall).Location;
                            thick = (p as GSectionWall).SectionWidth();
                        }
                        // Same vertical overlap test as for ordinary walls, but here h becomes the
                        // dado height and max its bottom level.
                        var out2 = p.GetOutline();

                        var max = Math.Max(out1.MinimumPoint.Z, out2.MinimumPoint.Z);
                        var min = Math.Min(out1.MaximumPoint.Z, out2.MaximumPoint.Z);
                        var h = min - max;
                        if (h < 0)
                        {
                            continue;
                        }
                        // The vector from the host box centre to the solid box centre tells which
                        // side of the host the finish is on.
                        var dir = (out1.MaximumPoint + out1.MinimumPoint) / 2 - (out2.MaximumPoint + out2.MinimumPoint) / 2;

                        // The host curve's middle point is pushed by that vector and projected
                        // back onto the curve, so the normalized difference is a unit vector from
                        // the host axis toward the finish.
                        var inter = (cv1.GetEndPoint(0) + cv1.GetEndPoint(1)) / 2;
                        // On an arc the midpoint of the two endpoints lies off the curve, so the
                        // middle point of its tessellation is used instead.
                        if (cv1 is Arc)
                        {
                            var tmp = cv1.Tessellate();
                            inter = tmp[tmp.Count / 2];
                        }
                        inter += dir;
                        var prj = cv1.Project(inter);
                        dir = (inter - prj.XYZPoint).Normalize();
                        IList<GeometryObject> gos1 = new List<GeometryObject>();
                        gos1.Add(sld);
                        var stPt = cv1.GetEndPoint(0);
                        var edPt = cv1.GetEndPoint(1);
                        T dado = new T();
                        dado.SetOrigin(obj);
                        dado.Geometries.AddRange(gos1);
                        // Thickness comes from the width of the face wall's WallType.
                        var wallty = (obj.RvtEle.Document.GetElement(obj.RvtEle.GetTypeId()) as WallType);
                        
                        dado.Thickness = wallty.Width;
                        dado.Height = h;
                        // Bottom points use the host curve's endpoints, not the shifted curve, at
                        // the bottom of the shared height range.
                        dado.StartBottomPt = new XYZ(stPt.X, stPt.Y, max);
                        dado.EndBottomPt = new XYZ(edPt.X, edPt.Y, max);
                        var overlap = WallOperation.TransformCurve(cv1, dir, thick / 2);
                        if (!GeometryUtil.IsDirectionSame(overlap, cv1))
                        {
                            overlap = MultiVersionFunctions.ReverseCurve(overlap);
                        }
                        dado.Location = overlap;
                        dado.AxisOffset = GeometryUtil.ptOnLeft(overlap, cv1) ? dado.Thickness : 0;
                        dado.Location = overlap;
                        dado.Parent = p.UniqueId;
                        objs.Add(dado);
                    }
                }
            }
            return objs;
        }
        /// <summary>
        /// Finds the side of the wall curve on which the solid lies. All edge curves of the solid
        /// are gathered. Edges parallel to the wall curve are kept, and the edge whose start point
        /// is farthest from the curve in plan decides the result: the unit horizontal vector from
        /// the curve to that point.
        /// </summary>
        private static XYZ GetMoveDirection(Curve cv, Solid solid)
        {
            IList<Curve> tmp = new List<Curve>();
            foreach (Face face in solid.Faces)
            {
                foreach (EdgeArray edgeArray in face.EdgeLoops)
                {
                    foreach (Edge edge in edgeArray)
                    {
                        tmp.Add(edge.AsCurve());
                    }
                }
            }
            var ret = XYZ.Zero;
            if (cv is Line)
            {
                var line = cv as Line;
                line = CurveUtils.GetXYPlaneCurve(line) as Line;
                // Unbounding makes the projection a perpendicular distance; a bounded line would
                // measure edges past its ends to the nearest endpoint instead.
                line.MakeUnbound();
                tmp = tmp.Where(e => e is Line && (e as Line).Direction.CrossProduct(line.Direction).IsAlmostEqualTo(XYZ.Zero)).ToList();
                var prj1 = double.MinValue;
                foreach (var item in tmp)
                {
                    var sPt = item.GetEndPoint(0);
                    // Flattened to Z=0 to match the line, which was moved to the XY plane.
                    sPt = new XYZ(sPt.X, sPt.Y, 0);
                    var prj = line.Project(sPt);
                    var prjPt = prj.XYZPoint;
                    if (prj1 < prj.Distance)
                    {
                        prj1 = prj.Distance;
                        ret = (sPt - prj.XYZPoint).Normalize();
                    }
                }
            }
            else if (cv is Arc)
            {
                var arc = cv as Arc;
                // Only arc edges whose normal is parallel to the wall arc's normal are kept; the
                // filter runs before the wall arc is moved to the XY plane.
                tmp = tmp.Where(e => e is Arc && (e as Arc).Normal.CrossProduct(arc.Normal).IsAlmostEqualTo(XYZ.Zero)).ToList();
                arc = CurveUtils.GetXYPlaneCurve(arc) as Arc;
                var dist = double.MinValue;
                foreach (var item in tmp)
                {
                    var item1 = item as Arc;
                    // An edge whose normal is opposite to the wall arc's is reversed before its
                    // start point is read.
                    if ((item1.Normal + arc.Normal).IsAlmostEqualTo(XYZ.Zero, 0.001))
                    {
                        item1 = item.CreateReversed() as Arc;
                    }
                    var sPt = item1.GetEndPoint(0);
                    sPt = new XYZ(sPt.X, sPt.Y, 0);
                    var prj = arc.Project(sPt);
                    var prjPt = prj.XYZPoint;
                    if (dist < prj.Distance)
                    {
                        dist = prj.Distance;
                        ret = (sPt - prj.XYZPoint).Normalize();
                    }
                }
            }
            // Stays the zero vector when no edge matches or the curve is neither a line nor an
            // arc.
            return ret;
        }
    }
}
