/*
 * Turns Revit openings and opening-like family instances (doors through the subclass) into
 * GOpening draw objects attached to a host wall. queryParent finds candidate host draw objects in
 * the GDatabase singleton, convert<T> builds the opening's profile and location, and the converted
 * opening is parented to the nearest host and snapped onto that host's location curve. A profile
 * comes from one of four routes: reusing an already converted opening of the same type, an
 * Opening's rectangular boundary, an Opening or void extrusion found by editing the family
 * document, or the instance geometry's bounding box. Where one route fails, the next one is tried.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Autodesk.Revit.DB.Structure;
using System;
using System.Linq;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    partial class GOpeningConverter : GChildConverter
    {
        /// <summary>
        /// Collects the ids of the element's host, including every member of a stacked host wall,
        /// then returns the wall draw objects (brick, force and curtain kinds) whose Revit element
        /// id is in that set. Ids are compared as integers only, so the first pass can match
        /// elements from any document. Returns an empty list when no host is found.
        /// </summary>
        protected IList<GDrawObject> queryParent(GCacheObject obj)
        {
            // Integer element ids of the host and, for stacked walls, of every member wall; read
            // again in the panel search below.
            var hosts = new HashSet<int>();
            if (obj.RvtEle is Opening)
            {
                Opening opening = obj.RvtEle as Opening;
                if (opening.Host != null)
                {
                    if (opening.Host is Wall)
                    {
                        Wall hostWall = opening.Host as Wall;
                        // A stacked wall is drawn through its member walls, so the member ids are
                        // added as well as the stacked wall's own id.
                        if (hostWall.WallType.Kind == WallKind.Stacked)
                        {
                            var stackWalls = hostWall.GetStackedWallMemberIds();
                            hosts.UnionWith(stackWalls.Select(e => e.IntegerValue));
                        }
                    }
                    hosts.Add(opening.Host.Id.IntegerValue);
                }               
            }
            else if (obj.RvtEle is FamilyInstance)
            {
                FamilyInstance instance = obj.RvtEle as FamilyInstance;
                if (instance.Host != null)
                {
                    if (instance.Host is Wall)
                    {
                        Wall hostWall = instance.Host as Wall;
                        if (hostWall.WallType.Kind == WallKind.Stacked)
                        {
                            var stackWalls = hostWall.GetStackedWallMemberIds();
                            hosts.UnionWith(stackWalls.Select(e => e.IntegerValue));
                        }
                    }
                    hosts.Add(instance.Host.Id.IntegerValue);
                }
            }
           
            IList<GElementType> filters = new List<GElementType>();
            filters.Add(GElementType.BrickWall);
            filters.Add(GElementType.Normal_BrickWall);
            filters.Add(GElementType.Section_BrickWall);
            filters.Add(GElementType.ForceWall);
            filters.Add(GElementType.Normal_ForceWall);
            filters.Add(GElementType.Section_ForceWall);
            filters.Add(GElementType.CurtainWall);
            filters.Add(GElementType.Normal_CurtainWall);
            var projections = GDatabase.Instance().Query(filters.ToArray());
            List<GDrawObject> retValue = new List<GDrawObject>();
            retValue.AddRange(projections.Where(e => hosts.Contains(e.Origin.RvtEle.Id.IntegerValue)));
            // Second pass when no id matched: only draw objects from the same document are
            // checked, and a curtain wall counts as a host when one of its panels, or a panel's
            // host panel, is among the host ids.
            if (retValue.Count < 1)
            {
                foreach (GDrawObject drawObject in projections)
                {
                    if (drawObject.Origin.DocId == obj.DocId)
                    {
                        if (hosts.Contains(drawObject.Origin.RvtEle.Id.IntegerValue))
                        {
                            retValue.Add(drawObject);
                        }
                        else
                        {
                            if (drawObject.Origin.RvtEle is Wall)
                            {
                                Wall wall = drawObject.Origin.RvtEle as Wall;
                                if (wall.CurtainGrid != null)
                                {
                                    HashSet<int> panels = new HashSet<int>();
                                    CurtainGrid grid = wall.CurtainGrid;
                                    foreach (var id in grid.GetPanelIds())
                                    {
                                        panels.Add(id.IntegerValue);
                                        // Panels are looked up in the opening's own document,
                                        // which is also the wall's document because of the DocId
                                        // check above.
                                        Panel panel = obj.RvtEle.Document.GetElement(id) as Panel;
                                        if (panel != null)
                                        {
                                            ElementId hostPanelId = panel.FindHostPanel();
                                            if (hostPanelId != ElementId.InvalidElementId)
                                            {
                                                panels.Add(hostPanelId.IntegerValue);
                                            }
                                        }
                                    }
                                    // Leaves only panel ids that are also host ids; any overlap
                                    // makes this curtain wall a host.
                                    panels.IntersectWith(hosts);
                                    if (panels.Count > 0)
                                    {
                                        retValue.Add(drawObject);
                                    }
                                   
                                }                               
                            }
                        }
                    }
                }
            }
            return retValue;
        }

        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            // The base converter produces plain openings; Normal_Opening is used when the chosen
            // host is a typed wall draw object, and Openning when it is a plain GDrawObject.
            return convert<GOpening>(obj, GElementType.Normal_Opening, GElementType.Openning);
        }

        /// <summary>
        /// Builds one draw object for the element. An element without hosts stays a plain
        /// GDrawObject holding its geometry. Otherwise a T is made with a profile, a location in
        /// model coordinates, a mirror flag, a parent id and an element type. `normal` and
        /// `abnormity` are the element types for typed and plain parents.
        /// </summary>
        protected List<GDrawObject> convert<T>(GCacheObject obj, GElementType normal, GElementType abnormity) where T:GOpening, new()
        {
            List<GDrawObject> retValue = new List<GDrawObject>();
            IList<GDrawObject> hosts = queryParent(obj);
            // No host wall: the element is kept as raw geometry and no opening object is made.
            if (hosts.Count < 1)
            {
                retValue.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                return retValue;
            }
            // default(T) is null for this class type, so the check before the geometry step
            // catches elements that are neither FamilyInstance nor Opening.
            T opening = default(T);
            if (obj.RvtEle is FamilyInstance)
            {
                FamilyInstance instance = obj.RvtEle as FamilyInstance;
                // Reuses the profile of an opening already in the database that comes from the
                // same document and has the same type id, which skips editing the family document
                // again.
                var openings = GDatabase.Instance().DrawObjects.Where(p => p.Origin.DocId == obj.DocId && p is GOpening && p.Origin.RvtEle.GetTypeId().IntegerValue == obj.RvtEle.GetTypeId().IntegerValue)
                    .OfType<GOpening>().ToList();
                if (openings.Count > 0)
                {
                    var Ref = openings.FirstOrDefault();
                    opening = new T();
                    opening.Profile = Ref.Profile;
                    opening.LocationType = Ref.LocationType;

                    // For a Location opening the profile's insertion point is in family
                    // coordinates and is carried into the model by this instance's total
                    // transform; otherwise the bottom centre of the instance's bounding box is
                    // used.
                    if (opening.LocationType == LocationType.Location)
                    {
                        opening.Location = instance.GetTotalTransform().OfPoint(opening.Profile.InsertPt);
                    }
                    else
                    {
                        var BB = obj.RvtEle.get_BoundingBox(null);
                        XYZ mid = (BB.Max + BB.Min) / 2;
                        opening.Location = new XYZ(mid.X, mid.Y, BB.Min.Z);
                    }
                }
                else
                {
                    // 转换为GOpening，设置LocationType和Location
                    opening = convertFamilyInstance<T>(instance);
                }
                // Hand flipping is used when the instance allows it, otherwise the general
                // Mirrored flag.
                if (instance.CanFlipHand)
                {
                    opening.Mirrored = instance.HandFlipped;
                }
                else
                {
                    opening.Mirrored = instance.Mirrored;
                }
            }
            else if (obj.RvtEle is Opening)
            {
                // 转换为GOpening，设置LocationType和Location
                opening = convertOpening<T>(obj.RvtEle as Opening); 
            }
            if (opening == null)
            {
                throw new InvalidOperationException("不支持的洞口类型");
            }
            // 提取实体信息
            opening.Geometries.AddRange(obj.GetGeometryObjects());
            // 提取原始数据信息
            opening.SetOrigin(obj);
            // 转换位置
            opening.Location = obj.Transform.OfPoint(opening.Location);
            // 求取所属对象（以最近投影距离为条件）
            GDrawObject minParent = null;
            // A single candidate host is taken without any distance test.
            if( hosts.Count == 1)
            {
                minParent = hosts.FirstOrDefault();
            }
            else
            {
                // 寻找洞口的父亲 
                double minDistance = double.MaxValue;
                foreach (GDrawObject host in hosts)
                {
                    if (host is GWall)
                    {
                        var gWall = host as GWall;
                        var curves = gWall.Location;
                        // The point is dropped to the height of the wall curve's start before
                        // projecting, so only the horizontal distance to the wall line is
                        // compared.
                        var pt1 = new XYZ(opening.Location.X, opening.Location.Y, curves.GetEndPoint(0).Z);
                        var intersectResult = curves.Project(pt1);
                        if (intersectResult != null)
                        {
                            if (intersectResult.Distance < minDistance)
                            {
                                minDistance = intersectResult.Distance;
                                minParent = host;
                            }
                        }
                    }
                    else if (host is GSectionWall)
                    {
                        var gsectionWall = host as GSectionWall;
                        var curves = gsectionWall.Location;
                        var pt1 = new XYZ(opening.Location.X, opening.Location.Y, curves.GetEndPoint(0).Z);
                        var intersectResult = curves.Project(pt1);
                        if (intersectResult != null)
                        {
                            if (intersectResult.Distance < minDistance)
                            {
                                minDistance = intersectResult.Distance;
                                minParent = host;
                            }
                        }
                    }
                    else
                    {
                        // Hosts without a wall location curve are compared by distance to their
                        // outline centre, lifted to the opening's height.
                        var outline = host.GetOutline();
                        XYZ mid = (outline.MinimumPoint + outline.MaximumPoint) / 2;
                        mid = new XYZ(mid.X, mid.Y, opening.Location.Z);
                        var distance = opening.Location.DistanceTo(mid);
                        if (distance < minDistance)
                        {
                            minParent = host;
                            minDistance = distance;
                        }
                    }
                }
            }
            if (minParent != null)
            {
                // Only an exact GDrawObject, not a subclass, counts as a plain host, which selects
                // the `abnormity` element type.
                if(minParent.GetType() == typeof(GDrawObject))
                {
                    opening.ElementType = abnormity;
                }
                else
                {
                    opening.ElementType = normal;
                }
                opening.Parent = minParent.UniqueId;
                Curve curve = null;
                if (minParent is GWall)
                {
                    curve = (minParent as GWall).Location;
                }
                else if (minParent is GSectionWall)
                {
                    curve = (minParent as GSectionWall).Location;
                }
                else if (minParent.Origin.RvtEle.Location != null && minParent.Origin.RvtEle.Location is LocationCurve)
                {
                    // 在link模型中，无法保证Transform为curve的transform，所以无法用Project求距离
                    curve = (minParent.Origin.RvtEle.Location as LocationCurve).Curve.CreateTransformed(obj.Transform);
                }
                if (null != curve)
                {
                    // Moves the opening onto the host curve in plan and keeps its height; e.g. a
                    // location (3, 0.4, 1) next to a wall along the X axis at Y = 0 becomes about
                    // (3, 0, 1) if the helper returns the projected point.
                    XYZ insertPt = CurveUtils.GetProjectIntersectPt(opening.Location, curve, true);
                    // 拉平到Z轴 
                    opening.Location = new XYZ(insertPt.X, insertPt.Y, opening.Location.Z);
                }
                else
                {
                    // With no curve the bottom centre of the element's own outline is used as the
                    // location.
                    var outline = obj.GetOutline();
                    XYZ mid = (outline.MaximumPoint + outline.MinimumPoint) / 2;
                    opening.Location = new XYZ(mid.X, mid.Y, outline.MinimumPoint.Z);
                }
            }
            retValue.Add(opening);
            return retValue;
        }

        /// <summary>
        /// Insertion point of a loop: the bottom centre of its axis-aligned box, found from every
        /// tessellated point. For points (0,0,0), (2,0,0), (2,0,3), (0,0,3) the box is
        /// (0,0,0)–(2,0,3) and the result is (1,0,0). An empty array leaves the lists empty, and
        /// First() then throws.
        /// </summary>
        public static XYZ GetInsertPt(CurveArray cvArray)
        {
            var xValues = new List<double>();
            var yValues = new List<double>();
            var zValues = new List<double>();
            foreach (Curve curve in cvArray)
            {
                var points = curve.Tessellate();
                foreach (XYZ pt in points)
                {
                    xValues.Add(pt.X);
                    yValues.Add(pt.Y);
                    zValues.Add(pt.Z);
                }
            }
            // Sorting puts each axis minimum first and maximum last, giving the box corners below.
            xValues.Sort();
            yValues.Sort();
            zValues.Sort();
            var minPt = new XYZ(xValues.First(), yValues.First(), zValues.First());
            var maxPt = new XYZ(xValues.Last(), yValues.Last(), zValues.Last());
            var mid = (maxPt + minPt) / 2;
            return new XYZ(mid.X, mid.Y, minPt.Z);
        }

        /// <summary>
        /// Makes a closed rectangle in the XY plane, centred on X = 0 and standing on Y = 0, with
        /// the insertion point at the origin. For width 2 and height 3 the corners run (-1,0),
        /// (1,0), (1,3), (-1,3) and back to the start.
        /// </summary>
        public GRectSectionProfile CreateProfile(double width, double height)
        {
            var profile = new GRectSectionProfile();
            // 使用矩形参数化构建洞口置空模型
            var Pt1 = new XYZ(-width / 2, 0, 0);
            var Pt2 = new XYZ(width / 2, 0, 0);
            var Pt3 = new XYZ(width / 2, height, 0);
            var Pt4 = new XYZ(-width / 2, height, 0);

            List<Curve> edges = new List<Curve>();
            edges.Add(Line.CreateBound(Pt1, Pt2));
            edges.Add(Line.CreateBound(Pt2, Pt3));
            edges.Add(Line.CreateBound(Pt3, Pt4));
            edges.Add(Line.CreateBound(Pt4, Pt1));

            profile.Edges = edges;
            profile.InsertPt = XYZ.Zero;
            profile.Width = width;
            profile.Height = height;

            return profile;
        }

        /// <summary>
        /// 处理单实体洞口，包括基于元素创建的洞口与嵌套族创建的洞口;
        /// </summary>
        /// <param name="opening"></param>
        /// <returns></returns>
        protected T convertOpening<T>(Opening opening) where T : GOpening, new()
        {
            // Only openings with a rectangular boundary are accepted; any other opening throws,
            // and the callers handle that exception or let it propagate.
            if (opening.IsRectBoundary == false)
            {
                throw new InvalidOperationException("不支持的洞口类型");
            }
            // 丢弃不规则边界的洞口
            var boundings = opening.get_BoundingBox(null);
            // The location is the bottom centre of the opening's bounding box, in the coordinates
            // of the document that holds the opening.
            var minPt = boundings.Min;
            var maxPt = boundings.Max;
            var midPt = (maxPt + minPt) / 2;
            midPt = new XYZ(midPt.X, midPt.Y, minPt.Z);
            // The first two boundary points are taken as opposite corners of the rectangle.
            var Pt1 = opening.BoundaryRect[0];
            var Pt2 = opening.BoundaryRect[1];
            // 洞口高度使用z差值计算
            var height = Math.Abs(Pt2.Z - Pt1.Z);
            // 洞口宽度使用Pt1.Pt2的距离计算
            var width = new XYZ(Pt1.X, Pt1.Y, 0).DistanceTo(new XYZ(Pt2.X, Pt2.Y, 0));
            var ret = new T();
            ret.Profile = CreateProfile(width, height);
            ret.LocationType = LocationType.BoundingBox;
            ret.Location = midPt;
            return ret;
        }

        /// <summary>
        /// Reads the opening shape from the family definition by opening it with EditFamily. Every
        /// failure inside ends in the geometry-based route, so a value is returned whenever that
        /// route succeeds. Instances in linked documents go straight to the geometry route.
        /// </summary>
        protected T convertFamilyInstance<T>(FamilyInstance instance) where T : GOpening, new()
        {
            if (instance.Document.IsLinked)
            {
                // 嵌套族中的链接模型，无法进行族文档的interation
                return convertLinkFamilyInstance<T>(instance);
            }
            var retValue = default(T);
            try
            {
                var symbol = instance.Symbol;
                var family = symbol.Family;
                var doc = symbol.Document;
                var familyDoc = doc.EditFamily(family);
                var manager = familyDoc.FamilyManager;

                // 实例化为当前类型
                FamilyType currentType = null;
                // Looks for the family type whose name matches the instance's symbol name exactly;
                // if none matches, the first type is used.
                if (manager.Types.Size > 0)
                {
                    foreach (FamilyType type in manager.Types)
                    {
                        if (string.Compare(symbol.Name, type.Name) == 0)
                        {
                            currentType = type;
                            break;
                        }
                    }
                }
                // 不存在当前类型，实例化为第一个类型
                if (currentType == null && manager.Types.Size > 0)
                {
                    foreach (FamilyType type in manager.Types)
                    {
                        currentType = type;
                        break;
                    }
                }
                // A family without types cannot be set to the instance's dimensions, so the family
                // document is closed without saving and the geometry route is used.
                if (currentType == null)
                {
                    familyDoc.Close(false);
                    return convertLinkFamilyInstance<T>(instance);
                }
                // Setting CurrentType changes the family document, so it runs inside a transaction
                // that is always rolled back below; failures are cleared on rollback.
                Transaction t = new Transaction(familyDoc, "Set The ElementType");
                FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
                failOpt.SetClearAfterRollback(true);
                t.SetFailureHandlingOptions(failOpt);
                t.Start();
                try
                {
                    // After switching the type, the family's elements reflect that type's
                    // parameter values.
                    manager.CurrentType = currentType;
                    var maxDistance = 0.0;
                    var collector = new FilteredElementCollector(familyDoc);
                    collector.OfClass(typeof(Opening));
                    var eles = collector.ToElements();
                    Opening target = null;
                    // Picks the Opening with the longest bounding-box diagonal as the one that
                    // defines the cut.
                    foreach (Element elem in eles)
                    {
                        var bounding = elem.get_BoundingBox(null);
                        var distance = bounding.Max.DistanceTo(bounding.Min);
                        if(distance > maxDistance)
                        {
                            maxDistance = distance;
                            target = elem as Opening;
                        }
                    }
                    if (target != null)
                    {
                        retValue = convert<T>(target, instance);
                    }
                    else
                    {
                        // Without an Opening, the shape comes from a void extrusion, but only when
                        // there is exactly one; none or several leave the result null.
                        collector = new FilteredElementCollector(familyDoc);
                        var list = collector.OfClass(typeof(Extrusion)).ToElements();
                        var filters = list.Where( (extrusion)=>
                        {
                            return extrusion is Extrusion && !(extrusion as Extrusion).IsSolid;
                        });
                        if( filters.Count() == 1 )
                        {
                            retValue = convert<T>(filters.FirstOrDefault() as Extrusion, instance);
                        }
                    }
                }
                catch (Exception)
                {
                    if (t.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                    {
                        t.RollBack();
                    }
                }
                finally
                {
                    // Rolls back whether or not the conversion succeeded, leaving the family
                    // document as it was before the type change.
                    if (t.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                    {
                        t.RollBack();
                    }
                }
                // Closing without saving discards the opened family document; it is skipped if an
                // exception escapes to the outer handler.
                familyDoc.Close(false);
            }catch(Exception)
            {
            }
            // Any null result, whether from no usable element, a caught exception or an empty
            // extrusion filter, falls back to the geometry of the instance itself.
            if (retValue == default(T))
            {
                retValue = convertLinkFamilyInstance<T>(instance);
            }
            return retValue;
        }

        /// <summary>
        /// An opening drawn in the family: its rectangle as convertOpening reads it, inserted at the
        /// bottom centre of its box in family coordinates and placed into the model by the
        /// instance's total transform.
        /// </summary>
        protected T convert<T>(Opening opening, FamilyInstance instance) where T : GOpening, new()
        {
            var ret = convertOpening<T>(opening);
            // The bottom centre from convertOpening becomes the profile's insertion point in
            // family coordinates, so later instances of the same type can reuse it through their
            // own transforms.
            ret.Profile.InsertPt = ret.Location;
            ret.Location = instance.GetTotalTransform().OfPoint(ret.Location);
            ret.LocationType = LocationType.Location;
            return ret;
        }

        /// <summary>
        /// Builds a section profile from a void extrusion's sketch: the first profile loop is
        /// merged and joined into one loop, its insertion point is computed, and the edges are
        /// written in a frame on the sketch plane whose origin is that point. The location is the
        /// insertion point carried into the model by the instance transform.
        /// </summary>
        protected T convert<T>(Extrusion extrusion, FamilyInstance instance) where T : GOpening, new()
        {
           
            // 提取轮廓线，并转换为悬空的轮廓线 
            var profileCurves = extrusion.Sketch.Profile[0];
            GSectionProfile section = new GSectionProfile();
            // 合并为一个CurveLoop
            var newArray = GeometryUtil.CombainLoop(profileCurves);
            newArray = CurveUtils.ConnectLoop(newArray);
            section.InsertPt = GetInsertPt(newArray);
            Plane plane = extrusion.Sketch.SketchPlane.GetPlane();
            // Frame axes come from the sketch plane; BasisZ is the Y × X cross product of the
            // plane's axes, and the inverse maps family coordinates into this frame so edges
            // become offsets from the insertion point.
            Transform trf = Transform.Identity;
            trf.BasisX = plane.XVec;
            trf.BasisY = plane.YVec;
            trf.BasisZ = plane.YVec.CrossProduct(plane.XVec);
            trf.Origin = section.InsertPt;
            foreach (Curve curve in newArray)
            {
                section.Edges.Add(curve.CreateTransformed(trf.Inverse));
            }
            var ret = new T();
            ret.Profile = section;
            ret.Location = instance.GetTotalTransform().OfPoint(section.InsertPt);
            ret.LocationType = LocationType.Location;
            return ret;
        }

        /// <summary>
        /// Geometry-based route with no family document. Fine detail and non-visible objects are
        /// included so that void geometry is collected. The location is the bottom centre of the
        /// solids' box in model coordinates, or of the whole geometry's box when no solid is found.
        /// </summary>
        protected T convertLinkFamilyInstance<T>(FamilyInstance instance) where T : GOpening, new()
        {
            // 洞口重合嵌套问题：通过几何信息构建洞口形状
            // 不能使用参数化创建的方式，可能存在不规则洞口情况
            Options option = new Options();
            option.DetailLevel = ViewDetailLevel.Fine;
            option.IncludeNonVisibleObjects = true;
            var gele = instance.get_Geometry(option);
            var solids = new List<Solid>();
            var meshes = new List<Mesh>();
            GeometryUtil.CollectSolidAndMesh(gele, ref solids, ref meshes, false);
            var bounding = gele.GetBoundingBox();
            if (solids.Count > 0)
            {
                bounding = GeometryUtil.GetBoundingBox(solids, 0);
            }
            var mid = (bounding.Min + bounding.Max) / 2;
            var ret = new T();
            ret.LocationType = LocationType.BoundingBox;
            ret.Location = new XYZ(mid.X, mid.Y, bounding.Min.Z);
            solids.Clear();
            meshes.Clear();
            // The geometry is moved back into the instance's own coordinates, so the width and
            // height below follow the instance's local X and Z axes rather than the model axes,
            // even when the instance is rotated.
            gele = gele.GetTransformed(instance.GetTotalTransform().Inverse);
            GeometryUtil.CollectSolidAndMesh(gele, ref solids, ref meshes, false);
            var bounding2 = gele.GetBoundingBox();
            if (solids.Count > 0)
            {
                bounding2 = GeometryUtil.GetBoundingBox(solids, 0);
            }
            // The profile is a rectangle made from the local box; any irregular outline is reduced
            // to its bounding width and height.
            var width = bounding2.Max.X - bounding2.Min.X;
            var height = bounding2.Max.Z - bounding2.Min.Z;
            ret.Profile = CreateProfile(width, height);
            return ret;
        }
    }

    /// <summary>
    /// Runs the same pipeline as openings but creates GDoor objects, typed Normal_Door under typed
    /// wall hosts and Door under plain hosts.
    /// </summary>
    class GDoorConverter : GOpeningConverter
    {
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            return convert<GDoor>(obj, GElementType.Normal_Door, GElementType.Door);
        }
    }
}
