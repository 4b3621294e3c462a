/*
 * Converts a wall-finish style element into draw objects of a GWallFinish type, each positioned
 * against a parent wall draw object. convert<T> asks queryParent for brick and force wall parents
 * of plain, normal and section kinds. With no parent it passes the element through as one
 * GDrawObject; otherwise a Revit Wall goes to convertWall and any other element to
 * convertFaceWall. Both loop over the element's solids and the parents, clip the height to the
 * shared Z range of the solid's box and the parent's outline, and place the finish by shifting a
 * curve by half the parent's width. Each parent first goes through processParent, which can remove
 * its hosted finish children from GDatabase and reset its thickness and location.
 */
using GLDRevitAPI;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Converter
{
    internal class GWallFinishConverter : GWallDecorateConverter
    {
        /// <summary>
        /// GWallFinish is the produced type here; GInsulatingLayerConverter reuses the same path
        /// with GInsulatingLayer.
        /// </summary>
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            return this.convert<GWallFinish>(obj);
        }

        #region 处理墙类对象

        /// <summary>
        /// For a Revit Wall, each solid is matched against every parent that meets three tests: its
        /// location curve is the same class as the finish's adjusted location, the two curves
        /// overlap by at least 0.001, and they share at least 1 cm of height. Each such pair yields
        /// one T, and solids without a side face yield nothing.
        /// </summary>
        private List<GDrawObject> convertWall<T>(GCacheObject obj, IList<GDrawObject> parents)
            where T:GWallFinish,new()
        {
            List<GDrawObject> results = new List<GDrawObject>();
            if (!(obj.RvtEle is Wall))
            {
                results.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return results;
            }
            Autodesk.Revit.DB.Wall rvtWall = obj.RvtEle as Autodesk.Revit.DB.Wall;
            // The location, and below the wall orientation, are both taken through the cache
            // object's transform before being matched with the solid's faces.
            Curve location = (rvtWall.Location as LocationCurve).Curve.CreateTransformed(obj.Transform);

            IList<GeometryObject> geometryObjects = obj.GetGeometryObjects();
            //开始分割，根据位置关系生成不同的结果
            //获取所有几何体
            foreach (GeometryObject go in geometryObjects)
            {
                if (go is Solid)
                {
                    Solid s = go as Solid;
                    BoundingBoxXYZ bb = s.GetBoundingBox();
                    // BoundingBoxXYZ Min and Max are given in the box's own frame, so both go
                    // through bb.Transform to get world extents.
                    Outline feaBB = new Outline(bb.Transform.OfPoint(bb.Min), bb.Transform.OfPoint(bb.Max));
                    //查找面
                    IList<Face> sideFaces = GWallConverterHelper.GetSideFaces(s, location, obj.Transform.OfVector(rvtWall.Orientation));
                    if(sideFaces.Count >= 1)
                    {
                        Face sideface = sideFaces.FirstOrDefault();

                        // The parents are compared with the location curve adjusted by RepairCurve
                        // against this solid's outline, not with the raw location, and its length
                        // is also the one used in the full-cover test.
                        Curve wallLoc = GWallDecorateConverter.RepairCurve(location, feaBB);

                        #region 面板几何信息
                        double feaHeight = Math.Abs(feaBB.MaximumPoint.Z - feaBB.MinimumPoint.Z);
                        // 获取面的外轮廓
                        IList<Curve> sideProfile = new List<Curve>();
                        // Only EdgeLoops[0] is collected; the combined loop is what NormalProfile
                        // checks and what CreateNormalWall receives.
                        foreach (Edge edge in sideface.EdgeLoops[0])
                        {
                            sideProfile.Add(edge.AsCurve());
                        }
                        sideProfile = GeometryUtil.CombainLoop(sideProfile);
                        #endregion

                        #region 寻找墙
                        //寻找命中墙
                        foreach (GDrawObject parent in parents)
                        {
                            // This must run before the parent's Location and Thickness are read,
                            // since for a GWall it can reset both from the parent's Revit wall.
                            this.processParent(parent);
                            //获取墙
                            Curve parentCurve = null;
                            double parentWidth = 0;
                            bool isInterior = true;
                            // A GSectionWall takes its width from SectionWidth and keeps
                            // isInterior true.
                            if(parent is GWall)
                            {
                                GWall gparent = parent as GWall;
                                parentCurve = gparent.Location;
                                parentWidth = gparent.Thickness;
                                isInterior = gparent.Interior;
                            }else if(parent is GSectionWall)
                            {
                                parentCurve = (parent as GSectionWall).Location;
                                parentWidth = (parent as GSectionWall).SectionWidth();

                            }
                            // Parents whose curve is a different class, such as a Line against an
                            // Arc, are skipped before any overlap is tried.
                            if (wallLoc.GetType() != parentCurve.GetType())
                            {
                                continue;
                            }
                            //获取两个Loction相交的位置
                            XYZ gap = XYZ.Zero;
                            // Overlap gives the shared stretch of the two curves and fills gap,
                            // which later goes to TransformCurve together with half the parent
                            // width; a null overlap, or one shorter than 0.001, skips this parent.
                            Curve overlap = GWallDecorateConverter.Overlap(wallLoc, parentCurve, ref gap);
                            if (overlap == null || overlap.Length < Math.Pow(10, -3))
                            {
                                continue;
                            }

                            Outline parentOutline = parent.GetOutline();

                            //再获取Z坐标
                            double minZ = Math.Max(feaBB.MinimumPoint.Z, parentOutline.MinimumPoint.Z);
                            double maxZ = Math.Min(feaBB.MaximumPoint.Z, parentOutline.MaximumPoint.Z);
                            // The shared height is the overlap of the two Z ranges: a finish from
                            // 0 to 10 and a parent from 2 to 12 give minZ 2, maxZ 10 and height 8,
                            // while disjoint ranges give a negative height.
                            double parentHeigth = maxZ - minZ;
                            // 0.01 / 0.3048 is 1 cm in Revit's internal feet, so parents sharing
                            // less than about 1 cm of height are skipped.
                            if (parentHeigth < 0.01 / 0.3048)
                            {
                                continue;
                            }
                            #region 如果本墙和父墙重合则增加墙梭边
                            IList<GeometryObject> geometries = new List<GeometryObject>();
                            geometries.Add(s);

                            // The full-cover case needs three things: the overlap matches the
                            // adjusted location length within 0.001, the shared height matches the
                            // solid's own height within 0.001, and NormalProfile accepts the side
                            // profile as rectangular.
                            if (Math.Abs(overlap.Length - wallLoc.Length) < Math.Pow(10, -3) &&
                                Math.Abs(parentHeigth - feaHeight)<Math.Pow(10,-3)&&
                                GWallConverterHelper.NormalProfile(sideProfile))//和父墙重合且为矩形
                            {
                                T wall = GWallConverterHelper.CreateNormalWall<T>(sideProfile, obj, geometries, true);
                                wall.Name = obj.RvtEle.Name;

                                //修正方向与父对象一致
                                XYZ gap1 = XYZ.Zero;
                                // The overlap is recomputed from the new wall's Location, but its
                                // gap1 is not used; the earlier gap drives the shift.
                                Curve reCurve = GWallDecorateConverter.Overlap(wall.Location, parentCurve, ref gap1);
                                reCurve = WallOperation.TransformCurve(reCurve, gap, parentWidth / 2);
                                // If the shifted curve runs against the parent, it is reversed and
                                // the start and end corner points are swapped, so the corners stay
                                // paired with the curve's ends.
                                if (!GeometryUtil.IsDirectionSame(reCurve, parentCurve))
                                {
                                    reCurve = reCurve.ReverseCurve();
                                    XYZ bottomStart = wall.StartBottomPt;
                                    XYZ topStart = wall.StartTopPt;
                                    wall.StartBottomPt = wall.EndBottomPt;
                                    wall.StartTopPt = wall.EndTopPt;
                                    wall.EndBottomPt = bottomStart;
                                    wall.EndTopPt = topStart;
                                }
                                wall.Location = reCurve;
                                // AxisOffset is the finish thickness when ptOnLeft(reCurve,
                                // parentCurve) is true, and 0 otherwise.
                                wall.AxisOffset = GeometryUtil.ptOnLeft(reCurve, parentCurve) ? wall.Thickness : 0;
                                wall.Parent = parent.UniqueId;
                                // An interior parent always makes the finish interior. For an
                                // exterior parent, Interior becomes false only when AxisOffset
                                // exceeds 0.001; otherwise it keeps the value CreateNormalWall
                                // gave it.
                                if(isInterior)
                                {
                                    wall.Interior = true;
                                }else if (Math.Abs(wall.AxisOffset) > 1.0 / 1000)
                                {
                                    wall.Interior = false;
                                }
                                results.Add(wall);
                            }
                            #endregion
                            #region 如果不重合生成一个新的墙
                            else
                            {
                                // The partial case builds T directly: its corners are the
                                // overlap's end points at the shared minZ and maxZ, and its
                                // thickness is the Revit wall's Width rather than a value taken
                                // from the profile.
                                XYZ start = overlap.GetEndPoint(0);
                                XYZ end = overlap.GetEndPoint(1);
                                T wall = new T();
                                wall.SetOrigin(obj);
                                wall.Geometries.AddRange(geometries);
                                wall.Thickness = rvtWall.Width;
                                wall.StartBottomPt = new XYZ(start.X, start.Y, minZ);
                                wall.StartTopPt = new XYZ(start.X, start.Y, maxZ);
                                wall.EndBottomPt = new XYZ(end.X, end.Y, minZ);
                                wall.EndTopPt = new XYZ(end.X, end.Y, maxZ);
                                wall.Name = obj.RvtEle.Name;
                                // Here the overlap itself, not a recomputed curve, is shifted by
                                // gap and half the parent width, then reversed if it runs against
                                // the parent.
                                Curve reCurve = WallOperation.TransformCurve(overlap, gap, (double)parentWidth / 2);
                                if (!GeometryUtil.IsDirectionSame(reCurve, parentCurve))
                                {
                                    reCurve = reCurve.ReverseCurve();
                                }
                                wall.Location = reCurve;
                                wall.AxisOffset = GeometryUtil.ptOnLeft(reCurve, parentCurve) ? wall.Thickness : 0;
                                wall.Location = reCurve;
                                wall.Parent = parent.UniqueId;
                                // Same rule as the full case, except that a finish set neither
                                // interior nor exterior keeps the default from new T().
                                if (isInterior)
                                {
                                    wall.Interior = true;
                                }
                                else if (Math.Abs(wall.AxisOffset) > 1.0 / 1000)
                                {
                                    wall.Interior = false;
                                }
                                results.Add(wall);
                            }
                            #endregion
                        }
                        #endregion
                    }
                    
                }
            }
            return results;
        }

        #endregion

        #region 处理立面墙类对象
        /// <summary>
        /// For a FaceWall, each solid gets one T per parent whose Z range is not disjoint from the
        /// solid's box. The finish spans the parent curve's full end points and takes its thickness
        /// from the element's WallType width. There is no side-face, curve-type, overlap or
        /// Interior handling.
        /// </summary>
        private List<GDrawObject> convertFaceWall<T>(GCacheObject obj, IList<GDrawObject> parents)
            where T : GWallFinish, new()
        {
            List<GDrawObject> results = new List<GDrawObject>();
            if (!(obj.RvtEle is FaceWall))
            {
                results.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return results;
            }
            IList<GeometryObject> geometryObjects = obj.GetGeometryObjects();
            foreach (GeometryObject go in geometryObjects)
            {
                if (go is Solid)
                {
                    Solid s = go as Solid;
                    BoundingBoxXYZ bb = s.GetBoundingBox();
                    Outline feaBB = new Outline(bb.Transform.OfPoint(bb.Min), bb.Transform.OfPoint(bb.Max));
                    //获取墙体高度信息
                    double feaHeight = Math.Abs(feaBB.MaximumPoint.Z - feaBB.MinimumPoint.Z);
                    foreach (GDrawObject parent in parents)
                    {
                        this.processParent(parent);
                        //获取墙
                        Curve parentCurve = null;
                        double parentWidth = 0;
                        if (parent is GWall)
                        {
                            GWall gparent = parent as GWall;
                            parentCurve = gparent.Location;
                            parentWidth = gparent.Thickness;
                        }
                        else if (parent is GSectionWall)
                        {
                            parentCurve = (parent as GSectionWall).Location;
                            parentWidth = (parent as GSectionWall).SectionWidth();
                        }
                        Outline parentOutline = parent.GetOutline();
                        //再获取Z坐标
                        double minZ = Math.Max(feaBB.MinimumPoint.Z, parentOutline.MinimumPoint.Z);
                        double maxZ = Math.Min(feaBB.MaximumPoint.Z, parentOutline.MaximumPoint.Z);
                        double parentHeigth = maxZ - minZ;
                        // Only disjoint ranges are skipped here, so a zero shared height still
                        // produces a finish.
                        if (parentHeigth < 0)
                        {
                            continue;
                        }
                        //获取墙体的位置沿父墙的比例信息
                        XYZ dis = (feaBB.MaximumPoint + feaBB.MinimumPoint) / 2 - (parentOutline.MaximumPoint + parentOutline.MinimumPoint) / 2;
                        // The side is found from the offset between the two box centres, added to
                        // the parent curve's midpoint (the middle tessellation point on an Arc,
                        // since the chord midpoint lies off the arc). The unit vector from that
                        // point's projection on the parent curve goes to TransformCurve with half
                        // the parent width. For example, a parent from (0,0,0) to (10,0,0) with
                        // box centre (5,0,3) and a finish box centre (5,0.5,3) give dis (0,0.5,0),
                        // feaMid (5,0.5,0), projection (5,0,0) and vector (0,1,0).
                        XYZ feaMid = (parentCurve.GetEndPoint(0) + parentCurve.GetEndPoint(1)) /2;
                        if (parentCurve is Arc)
                        {
                            IList<XYZ> points = parentCurve.Tessellate();
                            feaMid = points[points.Count / 2];
                        }
                        feaMid = feaMid + dis;
                        IntersectionResult ir = parentCurve.Project(feaMid);
                        XYZ vector = (feaMid - ir.XYZPoint).Normalize();
                        #region 生成新的墙
                        IList<GeometryObject> geometries = new List<GeometryObject>();
                        geometries.Add(s);
                        XYZ start = parentCurve.GetEndPoint(0);
                        XYZ end = parentCurve.GetEndPoint(1);
                        T wall = new T();
                        wall.SetOrigin(obj);
                        wall.Geometries.AddRange(geometries);
                        WallType wallybType = obj.RvtEle.Document.GetElement(obj.RvtEle.GetTypeId()) as WallType;
                        wall.Thickness = wallybType.Width;
                        wall.StartBottomPt = new XYZ(start.X, start.Y, minZ);
                        wall.StartTopPt = new XYZ(start.X, start.Y, maxZ);
                        wall.EndBottomPt = new XYZ(end.X, end.Y, minZ);
                        wall.EndTopPt = new XYZ(end.X, end.Y, maxZ);
                        wall.Name = obj.RvtEle.Name;
                        Curve reCurve = WallOperation.TransformCurve(parentCurve, vector, (double)parentWidth / 2);
                        if (!GeometryUtil.IsDirectionSame(reCurve, parentCurve))
                        {
                            reCurve = reCurve.ReverseCurve();
                        }
                        wall.Location = reCurve;
                        wall.AxisOffset = GeometryUtil.ptOnLeft(reCurve, parentCurve) ? wall.Thickness : 0;
                        wall.Location = reCurve;
                        wall.Parent = parent.UniqueId;
                        results.Add(wall);
                        #endregion
                    }
                }
            }
            return results;
        }
        #endregion
        /// <summary>
        /// When parents exist but no solid matches any of them, the result is an empty list rather
        /// than the pass-through object.
        /// </summary>
        protected List<GDrawObject> convert<T>(GCacheObject obj) where T: GWallFinish,new()
        {
            List<GDrawObject> results = new List<GDrawObject>();
            IList<GDrawObject> parents = this.queryParent(obj, GElementType.BrickWall, GElementType.ForceWall,
                GElementType.Normal_BrickWall, GElementType.Normal_ForceWall, GElementType.Section_BrickWall,
                GElementType.Section_ForceWall);
            if(parents.Count < 1)
            {
                results.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return results;
            }
            if(obj.RvtEle is Autodesk.Revit.DB.Wall)
            {
                results.AddRange(this.convertWall<T>(obj, parents));
            }else
            {
                results.AddRange(this.convertFaceWall<T>(obj,parents));
            }
            return results;
        }
        /// <summary>
        /// Only a GWall parent is changed. Its GDatabase children of type Normal_InsulatingLayer or
        /// Normal_WallFaceFinish that come from the same Revit element id in the same document are
        /// removed. If any were found, Thickness is reset to the Revit wall's Width and Location is
        /// refitted to the Revit wall's transformed location curve.
        /// </summary>
        protected void processParent(GDrawObject parent)
        {
            if(!(parent is GWall))
            {
                return;
            }
            GWall gParent = parent as GWall;
            IList<GDrawObject> descendants = GDatabase.Instance().QueryChilren(gParent);
            descendants = descendants.Where(e => e.ElementType == GElementType.Normal_InsulatingLayer || 
                e.ElementType == GElementType.Normal_WallFaceFinish).ToList();
            var hosted = from e in descendants
                         where e.Origin.RvtEle.Id.IntegerValue == parent.Origin.RvtEle.Id.IntegerValue && e.Origin.DocId == parent.Origin.DocId
                         select e;
            if(hosted.Count() > 0 )
            {
                foreach(GDrawObject c in hosted)
                {
                    GDatabase.Instance().RemoveDrawObject(c);
                }
                gParent.Thickness = (gParent.Origin.RvtEle as Autodesk.Revit.DB.Wall).Width;
                Curve wallParent = (((gParent.Origin.RvtEle as Autodesk.Revit.DB.Wall).Location as LocationCurve).Curve).CreateTransformed(gParent.Origin.Transform);
                // The first, last and middle tessellation points of the current Location are used.
                // On an Arc wall, all three are projected onto the arc and a new arc is built
                // through them. On a Line wall, they are projected onto an unbound line through
                // the current start with the wall's direction, so a location from (0,0,0) to
                // (10,1,0) on an X-direction wall becomes (0,0,0) to (10,0,0). Any other curve
                // class keeps the current Location.
                Curve childCurve = gParent.Location;
                IList<XYZ> points = childCurve.Tessellate();
                XYZ childStart = points.First();
                XYZ childEnd = points.Last();
                XYZ childMid = points[points.Count / 2];
                if(wallParent is Arc)
                {
                    Arc arc = wallParent as Arc;
                    childStart = arc.Project(childStart).XYZPoint;
                    childEnd = arc.Project(childEnd).XYZPoint;
                    childMid = arc.Project(childMid).XYZPoint;
                    gParent.Location = Arc.Create(childStart, childEnd, childMid);
                }else if(wallParent is Line)
                {
                    Line line = wallParent as Line;
                    line = Line.CreateUnbound(childStart, line.Direction);
                    childStart = line.Project(childStart).XYZPoint;
                    childEnd = line.Project(childEnd).XYZPoint;
                    gParent.Location = Line.CreateBound(childStart, childEnd);
                }
            }

        }
    }
}
