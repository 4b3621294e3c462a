/*
 * Static geometry helpers for converting Revit walls. CreateRegion turns a chain of curves into a
 * System.Drawing region in plan, and Area, Intersect and CurveArrayComparison measure areas from
 * that region's scans. NormalProfile decides whether a side-face outline has a regular shape.
 * CreateNormalWall builds a wall from such an outline, and both use the same vertical-line test: a
 * line whose direction crossed with Z is zero. GetSideFaces picks solid faces that match a curve.
 * GetCompoundLayers merges a wall type's shell layers into finish and insulation totals for each
 * side of the core. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel;

using RevitAnalyzer.RevitConverter.Entity;
using GLDRevitAPI;

namespace RevitAnalyzer.RevitConverter.Converter {
    class GWallConverterHelper {
        #region static compare

        /// <summary>
        /// Adds up the rectangles of the region's scans with an identity matrix, so the result is
        /// in the curves' own units squared. Intersect, by contrast, scales by 100.
        /// </summary>
        public static double Area(IList<Curve> curves) {
            using (System.Drawing.Region region = CreateRegion(curves)) {
                using (Matrix matrix = new Matrix()) {
                    RectangleF[] rects = region.GetRegionScans(matrix);
                    double s = 0;
                    foreach (var rect in rects)
                        s += rect.Width * rect.Height;
                    return s;
                }
            }
        }

        /// <summary>
        /// Tessellates the curves in list order and joins each point to the next in plan, dropping
        /// Z. The curves must therefore run head to tail. The figure is not closed explicitly; GDI+
        /// fills it as if it were closed.
        /// </summary>
        public static System.Drawing.Region CreateRegion(IList<Curve> curves)
        {
            GraphicsPath path = new GraphicsPath();
            List<XYZ> points = new List<XYZ>();
            foreach (var curve in curves)
            {
                points.AddRange(curve.Tessellate());
            }
            // With fewer than two points no segment is added and the region is empty.
            for (int i = 0, size = points.Count; i < size - 1; i++)
            {
                PointF start = new PointF((float)(points[i]).X, (float)(points[i]).Y);
                PointF end = new PointF((float)(points[i + 1]).X, (float)(points[i + 1]).Y);
                path.AddLine(start, end);
            }
            return new Region(path);
        }

        /// <summary>
        /// Sorts by descending area: the larger outline comes first. Equal areas return 0.
        /// </summary>
        public static int CurveArrayComparison(CurveArray x, CurveArray y){
            IList<Curve> cXs = CurveUtils.ToCurves(x);
            IList<Curve> cYs = CurveUtils.ToCurves(y);
            // The arguments are swapped so that larger areas sort first. For example, if x has
            // area 10 and y has area 4, then 4.CompareTo(10) is -1 and x comes first.
            return Area(cYs).CompareTo(Area(cXs));
        }


        /// <summary>
        /// 普通异形轮廓： 4直线  3直线1弧    X     2直
        ///普通异形剖面形状：直线+一个弧线
        ///异形轮廓中的直线不能和剖面轮廓中的直线重叠
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool NormalProfile(IList<Curve> curves) {
            // Only outlines of exactly three or four curves can pass.
            if (curves.Count != 3 && curves.Count != 4) return false;

            //先找出全部闭合直线
            List<Line> lines = new List<Line>();
            List<Curve> otherCurve = new List<Curve>();
            foreach (Curve curve in curves) {
                // A line counts as vertical when its direction crossed with Z is zero. Every other
                // curve goes to otherCurve.
                if ((curve is Line) && ((curve as Line).Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))) {
                    lines.Add(curve as Line);
                } else {
                    otherCurve.Add(curve);
                }
            }

            //普通异形轮廓-3线条，N线个数: 1
            if (3 == curves.Count) {
                // Rejects an arc whose normal is parallel to Z, that is, an arc lying in a
                // horizontal plane.
                if (curves.Any(e => e is Arc && (e as Arc).Normal.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))) {
                    return false;
                }

                // Three curves need exactly one vertical line, which leaves two other curves.
                if (lines.Count != 1) {
                    return false;
                }
                  
                // Only the first non-vertical curve is tested. Its start, midpoint and end are
                // flattened to Z = 0 to see whether it looks straight in plan.
                Curve cv = otherCurve.First();
                XYZ start = cv.GetEndPoint(0),
                    end = cv.GetEndPoint(1),
                    center = cv.Evaluate(0.5, true);
                
                start = new XYZ(start.X, start.Y, 0);
                end = new XYZ(end.X, end.Y, 0);
                center = new XYZ(center.X, center.Y, 0);
                // When the three points are collinear in plan, every remaining curve must be a
                // Line. When they are not, the outline is accepted without further checks.
                if((center-start).Normalize().CrossProduct((end-start).Normalize()).IsAlmostEqualTo(XYZ.Zero)) {
                    
                    if (otherCurve.Any(e => e.GetType() != typeof(Line))) {
                        return false;
                    }
                }
                return true;
            }

            //普通异形轮廓-4线条，N线个数: 2
            if (4 == curves.Count) {
                // Four curves need exactly two vertical lines.
                if (lines.Count != 2) { 
                    return false;
                }
                
                Curve cv = otherCurve.First();
                XYZ start = cv.GetEndPoint(0),
                    end   = cv.GetEndPoint(1),
                    center= cv.Evaluate(0.5, true);
                start = new XYZ(start.X, start.Y, 0);
                end = new XYZ(end.X, end.Y, 0);
                center = new XYZ(center.X, center.Y, 0);
                if ((center - start).Normalize().CrossProduct((end - start).Normalize()).IsAlmostEqualTo(XYZ.Zero)) {

                    // When the first other curve is straight in plan, the two other curves may
                    // only be lines or arcs, and at most one may be an arc.
                    if (otherCurve.Any(e => (e.GetType() != typeof(Line) && e.GetType() != typeof(Arc)))) { 
                        return false;
                    }
                    List<Curve> arc = otherCurve.Where(e => e is Arc).ToList();
                    if (arc.Count > 1) {
                        return false;                 
                    }
                    if (arc.Count > 0) {
                        Arc arcC = arc.FirstOrDefault() as Arc;
                        // The vertical lines are cloned and made unbound so that the arc is tested
                        // against their full extensions. An arc crossing either extension more
                        // than once is rejected.
                        Curve cultedLine1 = lines[0].Clone();
                        cultedLine1.MakeUnbound();

                        IntersectionResultArray results1;
                        arcC.Intersect(cultedLine1, out results1);
                        Curve cultedLine2 = lines[1].Clone();
				        cultedLine2.MakeUnbound();
                        IntersectionResultArray results2;
				        arcC.Intersect(cultedLine2, out results2);
                        if (results1.Size > 1 || results2.Size > 1) {
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取曲线1与曲线2相交的面积
        /// left:曲线1的包围曲线
        /// right：曲线2包围的曲线
        /// return： 相交面积
        /// </summary>
        public static double Intersect(IList<Curve> left, IList<Curve> right)  {
            return Intersect(CreateRegion(left), CreateRegion(right));
        }

        /// <summary>
        /// Intersect replaces left's contents with the overlap, so the caller's left region is
        /// changed.
        /// </summary>
        public static double Intersect(Region left, Region right) {
            using (Matrix matrix = new Matrix()) {
                // Scaling both axes by 100 makes the result 10000 times the area in curve units.
                // Two fully overlapping 1 by 1 squares give about 10000.
                matrix.Scale(100, 100);
                left.Intersect(right);
                RectangleF[] rects = left.GetRegionScans(matrix);
                double s = 0;
                foreach (var rect in rects) {
                    s += rect.Height * rect.Width;
                }
                return s;
            }
        }

        /// <summary>
        /// 获取Solid中 垂直于 曲线cv指定方向的侧边集合
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="cv"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public static List<Face> GetSideFaces(Solid solid, Curve cv, XYZ orientation = null) {
            // Returns null when either the solid or the curve is null.
            if (null == solid || null == cv) { 
                return null;
            }
            List<Face> faces = new List<Face>();
            foreach (Face item in solid.Faces) {
                faces.Add(item);
            }

            // For a line, keeps planar faces whose normal equals orientation or its reverse.
            // orientation is dereferenced here, so it must be given for lines.
            if (cv is Line) { 
                 var vs = faces.Where(e => e is PlanarFace
                      && (((e as PlanarFace).GetPlanceFaceNormal()).IsAlmostEqualTo(orientation)
                      || ((e as PlanarFace).GetPlanceFaceNormal()).IsAlmostEqualTo(orientation.Negate())));
                return vs.ToList();
            } else if (cv is Arc) {
                Arc arc = cv as Arc;
                var vs = faces.Where(e => e is CylindricalFace
                    && ((e as CylindricalFace).Axis.IsAlmostEqualTo(arc.Normal) || (e as CylindricalFace).Axis.IsAlmostEqualTo(arc.Normal.Negate())));
                return vs.ToList();     
            }
            return new List<Face>();
            
        }

        /// <summary>
        /// Returns null for a null wall or for a type that is not a WallType, and an empty list
        /// when the type has no compound structure.
        /// </summary>
        public static List<GCompoundLayer> GetCompoundLayers(Wall wall) {
            if (wall == null)
            {
                return null;
            }

            List<GCompoundLayer> layers = new List<GCompoundLayer>();
            //复合层则需要转换到gwalltype中
            WallType wType = wall.Document.GetElement(wall.GetTypeId()) as WallType;
            if (wType == null)
            {
                return null;
            }

            CompoundStructure cs = wType.GetCompoundStructure();
            if (cs == null)
            {
                return layers;
            }

            IList<CompoundStructureLayer> compoundLayers = cs.GetLayers();
            GCompoundLayer finishingLayerO = null;
            GCompoundLayer insulationLayerO = null;
            int index = cs.GetLastCoreLayerIndex();
            // Walks the layers after the last core layer, from the end back toward the core.
            // Insulation layers merge into one entry and every other function merges into one
            // finish entry; widths are summed. Each entry's name comes from the first layer met
            // whose material resolves.
            for (int i = compoundLayers.Count - 1; i > index; i--)
            {
                CompoundStructureLayer csl = compoundLayers[i];
                if (csl.Function == MaterialFunctionAssignment.Insulation)
                {
                    if (insulationLayerO == null)
                    {
                        insulationLayerO = new GCompoundLayer();
                        insulationLayerO.Style = GCompoundLayer.LayerType.Insulation;
                        insulationLayerO.Interior = true;
                    }
                    insulationLayerO.Thickness += csl.Width;
                    if (string.IsNullOrEmpty(insulationLayerO.Name))
                    {
                        ElementId nodeId = csl.MaterialId;
                        if (nodeId != ElementId.InvalidElementId)
                        {
                            Element material = wall.Document.GetElement(nodeId);
                            if (material != null)
                            {
                                insulationLayerO.Name = material.Name;
                            }
                        }
                    }
                }
                else
                {
                    if (finishingLayerO == null)
                    {
                        finishingLayerO = new GCompoundLayer();
                        finishingLayerO.Style = GCompoundLayer.LayerType.Finish;
                        finishingLayerO.Interior = true;
                    }
                    finishingLayerO.Thickness += csl.Width;
                    if (string.IsNullOrEmpty(finishingLayerO.Name))
                    {
                        ElementId nodeId = csl.MaterialId;
                        if (nodeId != ElementId.InvalidElementId)
                        {
                            Element material = wall.Document.GetElement(nodeId);
                            if (material != null)
                            {
                                finishingLayerO.Name = material.Name;
                            }
                        }
                    }
                }
            }
            // The order is fixed: finish after the core, insulation after the core, finish before
            // the core, insulation before the core. That makes at most four entries.
            if (finishingLayerO != null)
            {
                layers.Add(finishingLayerO);
            }
            if (insulationLayerO != null)
            {
                layers.Add(insulationLayerO);
            }

            GCompoundLayer finishingLayerI = null;
            GCompoundLayer insulationLayerI = null;
            int firstCoreLayerIndex = cs.GetFirstCoreLayerIndex();
            // Example: with layers [plaster 0.02, core 0.2, insulation 0.1, render 0.03] and core
            // index 1, the result is finish 0.03 (true), insulation 0.1 (true), finish 0.02
            // (false).
            for (int i = 0; i < firstCoreLayerIndex; i++)
            {
                CompoundStructureLayer csl = compoundLayers[i];
                if (csl.Function == MaterialFunctionAssignment.Insulation)
                {
                    if (insulationLayerI == null)
                    {
                        insulationLayerI = new GCompoundLayer();
                        insulationLayerI.Style = GCompoundLayer.LayerType.Insulation;
                        insulationLayerI.Interior = false;
                    }
                    insulationLayerI.Thickness += csl.Width;
                    if (string.IsNullOrEmpty(insulationLayerI.Name))
                    {
                        ElementId nodeId = csl.MaterialId;
                        if (nodeId != ElementId.InvalidElementId)
                        {
                            Element material = wall.Document.GetElement(nodeId);
                            if (material != null)
                            {
                                insulationLayerI.Name = material.Name;
                            }
                        }
                    }
                }
                else
                {
                    if (finishingLayerI == null)
                    {
                        finishingLayerI = new GCompoundLayer();
                        finishingLayerI.Style = GCompoundLayer.LayerType.Finish;
                        finishingLayerI.Interior = false;
                    }
                    finishingLayerI.Thickness += csl.Width;
                    if (string.IsNullOrEmpty(finishingLayerI.Name))
                    {
                        ElementId nodeId = csl.MaterialId;
                        if (nodeId != ElementId.InvalidElementId)
                        {
                            Element material = wall.Document.GetElement(nodeId);
                            if (material != null)
                            {
                                finishingLayerI.Name = material.Name;
                            }
                        }
                    }
                }
            }
            if (finishingLayerI != null)
            {
                layers.Add(finishingLayerI);
            }
            if (insulationLayerI != null)
            {
                layers.Add(insulationLayerI);
            }

            return layers;
        }

        /// <summary>
        /// Builds a wall from a regular side-face outline (see NormalProfile). The curves that are
        /// not vertical lines are the bottom (lower) and top (higher) edges; their ends give the
        /// corner points, ordered along the element's location curve. With split the location is
        /// that curve cut to the outline, at the bottom heights. An arc standing in the wall plane
        /// is the arch of the wall.
        /// </summary>
        public static T CreateNormalWall<T>(IList<Curve> profile, CommonEntity.GCacheObject obj, IList<GeometryObject> geometries, bool split)
            where T : GWallBase, new()
        {
            T wall = new T();
            wall.SetOrigin(obj);
            wall.Geometries.AddRange(geometries);
            Wall rvtWall = obj.RvtEle as Wall;
            wall.Thickness = rvtWall.Width;
            // Non-vertical curves are sorted by the height of their midpoints. The first becomes
            // the bottom edge and the last becomes the top edge.
            var edges = profile.Where(e => !(e is Line && (e as Line).Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero)))
                .OrderBy(e => e.Evaluate(0.5, true).Z).ToList();
            Curve bottom = edges.First();
            Curve top = edges.Last();
            // The Revit location curve is moved by obj.Transform before points are projected onto
            // it.
            Curve location = (rvtWall.Location as LocationCurve).Curve.CreateTransformed(obj.Transform);
            XYZ bottomStart = bottom.GetEndPoint(0), bottomEnd = bottom.GetEndPoint(1);
            // Swaps the bottom ends so that bottomStart projects to the smaller parameter on the
            // location curve.
            if (location.Project(bottomStart).Parameter > location.Project(bottomEnd).Parameter)
            {
                bottomStart = bottom.GetEndPoint(1);
                bottomEnd = bottom.GetEndPoint(0);
            }
            XYZ topStart = top.GetEndPoint(0), topEnd = top.GetEndPoint(1);
            // topStart becomes whichever top end is nearer to bottomStart in plan. For example,
            // with bottomStart at (0,0) and top ends at (5,0,3) and (0,0,3), the distances are 5
            // and 0, so the ends swap.
            if (new XYZ(topStart.X - bottomStart.X, topStart.Y - bottomStart.Y, 0).GetLength() >
                new XYZ(topEnd.X - bottomStart.X, topEnd.Y - bottomStart.Y, 0).GetLength())
            {
                topStart = top.GetEndPoint(1);
                topEnd = top.GetEndPoint(0);
            }
            wall.StartBottomPt = bottomStart;
            wall.EndBottomPt = bottomEnd;
            wall.StartTopPt = topStart;
            wall.EndTopPt = topEnd;
            if (split)
            {
                // Each bottom end is projected onto the location curve, keeping its plan position
                // but taking its own Z.
                XYZ start = location.Project(bottomStart).XYZPoint;
                XYZ end = location.Project(bottomEnd).XYZPoint;
                start = new XYZ(start.X, start.Y, bottomStart.Z);
                end = new XYZ(end.X, end.Y, bottomEnd.Z);
                if (location is Arc)
                {
                    // The arc is rebuilt through the projected midpoint of the bottom edge, lifted
                    // to start's Z, as the point on the arc.
                    XYZ mid = location.Project(bottom.Evaluate(0.5, true)).XYZPoint;
                    location = Arc.Create(start, end, new XYZ(mid.X, mid.Y, start.Z));
                }
                else
                {
                    location = Line.CreateBound(start, end);
                }
            }
            wall.Location = location;
            // ArcInfo stays null when no such arc is among the edges.
            wall.ArcInfo = edges.OfType<Arc>().FirstOrDefault(e => !e.Normal.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero));
            return wall;
        }
        #endregion
    }
}
