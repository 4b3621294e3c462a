/*
 * Shared export logic for elements attached to a host wall: finishes and wall sweeps running along
 * one side, and doors, windows and openings cut through it. SetWallInfo must be called first to
 * store the host wall, its curve and related ids; createElement then derives an offset curve,
 * thickness, height, bottom elevations and side into the protected fields that subclasses read.
 * For wall-hosted openings, createSolidShape calls GetSection, which builds or reuses a cached
 * section polygon and records the insert point, width and polygon id, then extrudes that polygon
 * across the wall thickness. Sections are shared through RelationshipCenter caches, and finalize
 * writes a nesting relation for collected child ids.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System.Linq;
using GLDRevitAPI;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public class WallDecorateBase<TGfcElement, TGfcShape> : GfcEntityExporter<TGfcElement, TGfcShape> 
        where TGfcElement : NGfc2Entity, ICloneable
        where TGfcShape : NGfc2Shape 
    {
        protected SurfaceInfo m_SurfaceInfo;
        protected Element m_HostWall; 
        protected Curve m_HostCurve = null;
        protected double m_Height;
        protected double m_Thickness;
        protected Curve m_Curve;
        protected double m_StElev; 
        protected double m_EndElev;
        protected bool m_BLeft;
        protected XYZ m_InsertPt;

        /// <summary>
        /// The -1 defaults mark ids not yet assigned; SetWallInfo overwrites the four end ids and
        /// m_ArcInfo, and GetSection sets m_PolyId and m_Width.
        /// </summary>
        protected int m_BottomStId = -1;
        protected int m_BottomEndId = -1;
        protected int m_TopStId = -1;
        protected int m_TopEndId = -1;
        protected int m_ArcInfo = -1;     
        protected int m_PolyId = -1;
        protected double m_Width = -1;
        /// <summary>
        /// Child entity ids that finalize nests under the first id in m_EdoIds.
        /// </summary>
        protected List<int> children = new List<int>();
      
        /// <summary>
        /// Read by GfcLineDadoExporter when choosing between the inner and outer flag.
        /// </summary>
        public bool HostOutFlag{get;set;}

        public WallDecorateBase(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            // The host wall and host curve come from SetWallInfo; both stay null if it was never
            // called.
            GetGfcWallSweepInfo(element, m_HostWall, ref m_Height, ref m_Thickness, ref m_Curve, ref m_StElev, ref m_EndElev, ref m_BLeft);
        }

        /// <summary>
        /// Doors, windows and openings placed on a point: the shape at the insert point GetSection
        /// found, turned as the element is.
        /// </summary>
        protected override List<TGfcShape> createShape(Element element, Transform transform)
        {
            // TGfcShape needs a public parameterless constructor, and its setters are called by
            // name through invokeMethod, so each named method must exist on the shape type.
            TGfcShape shape = (TGfcShape)Activator.CreateInstance(typeof(TGfcShape));
            invokeMethod(shape, "setInsertPt", GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt));
            invokeMethod(shape, "setLocalCoordinate", m_ModelExporter.GetCoordinateId());
            // Only point-placed elements get a rotation; curve-placed ones keep the shape's
            // default angle.
            if (element.Location is LocationPoint)
            {
                invokeMethod(shape, "setAngle", (element.Location as LocationPoint).Rotation);
            }
            return new List<TGfcShape> { shape };
        }

        protected  List<NGfc2SolidShape> createSolidShape(Element element, Transform transform)
        {
            // Elements whose host is not a Wall go to the three-argument overload with false; only
            // wall-hosted ones are extruded here.
            if (m_HostElement as Wall == null)
            {
                return createSolidShape(element, transform, false);
            }

            List<NGfc2SolidShape> solidShapes=new List<NGfc2SolidShape>();
            NGfc2SolidShape ss=new NGfc2SolidShape();
          
               
            // Must run before the extrusion: it sets m_InsertPt, m_Width and m_PolyId, which
            // GetExtrudedCoord and ExportExtrudedBody read. The section id it returns is not used
            // here.
            GetSection(element, ref m_InsertPt, ref m_Width,transform,false);

            Wall wall= m_HostElement as Wall;
            // The extrusion depth is the wall type's width, so the body spans the whole wall
            // thickness.
            double length = GetExtrudedLength(wall);
            int depthCoord = GetExtrudedCoord(element, wall, length);

            ss.setBody(GfcGeometryExporter.ExportExtrudedBody(m_ModelExporter.Writer,  depthCoord, length, m_PolyId));

            ss.setLocalCoordinate(m_ModelExporter.GetCoordinateId());
            solidShapes.Add(ss);
            return solidShapes;
        }

        /// <summary>
        /// Builds the local frame for the extrusion: the x axis is vertical, the y axis points
        /// across the wall, and the third axis, their cross product, runs along the wall.
        /// </summary>
        private int GetExtrudedCoord(Element element, Wall wall, double length)
        {
            XYZ axis = null;
            XYZ xDim = null;
            XYZ yDim = null;
            if (element is FamilyInstance)
            {
                FamilyInstance fi = element as FamilyInstance;

                xDim = XYZ.BasisZ;
                yDim = fi.GetTotalTransform().BasisY;
                // The y axis is flipped when GetWindowPlaceDir returns false, the same flag
                // GetSection uses in its cache key.
                if (!OpeningOperation.GetWindowPlaceDir(fi))
                {
                    yDim = -yDim;
                }
                axis = xDim.CrossProduct(yDim);
            }
            else
            {
                xDim = XYZ.BasisZ;
                yDim = wall.Orientation;
                axis = xDim.CrossProduct(yDim);
            }
            // The origin sits half the depth back from the insert point along y, so the body is
            // centred on it. length is in export units, hence the division by MMSCALE before
            // subtracting from an internal-unit point; a depth of 200 moves the origin back by 100
            // export units.
            XYZ origion = m_InsertPt - yDim * length / ExportUtils.MMSCALE / 2;
            int depthCoord = GfcGeometryExporter.ExportCoordinates3d(m_ModelExporter.Writer, axis, xDim, yDim,
                origion * ExportUtils.MMSCALE);
            return depthCoord;
        }

         /// <summary>
         /// Scales the wall type's width parameter by MMSCALE; a missing parameter or a width close
         /// to 0 gives 50, so the extrusion never has zero depth.
         /// </summary>
         private double GetExtrudedLength(Wall wall)
        {  
            double length = 0;
            Parameter param = wall.WallType.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
            if (null != param)
            {
                length = param.AsDouble() * ExportUtils.MMSCALE;
            }

            if (MathUtil.IsAlmostEqual(length, 0.0))
            {
                length = 50;
            }
            return length;
        }

        protected override void finalize(Element element)
        {
            // Only doors, windows and wall openings, judged by their GLD type name, continue;
            // every other element returns without writing a nesting relation.
            RevitData data = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            var type = data.GetGLDType(element);
            if(type != "门" && type !="窗" && type != "墙洞")
                return;
            // WallAttchElementTable maps this element's UniqueId to the UniqueIds of attached
            // elements; each is looked up in its own RevitData document and skipped when missing
            // or not of the lintel type.
            if (WallRelationShipCenter.Instance().WallAttchElementTable.ContainsKey(element.UniqueId))
            {
                IList<string> ids=WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId];
                foreach (string uid in ids)
                {
                    RevitData temp = RevitController.GetRevitData(m_ModelExporter.ListData, uid);
                    Element curEle = temp.Document.GetElement(uid);
                    if(curEle == null)
                        continue;
                    if(temp.GetGLDType(curEle) != "过梁")
                        continue;
                    List<Element> elems = temp.FilterElementByGLDType("过梁");
                    elems.Any(elem => elem.UniqueId == curEle.UniqueId);
                }
            }
            // A nesting relation is written only when there are children and at least one exported
            // id; the first of m_EdoIds becomes the parent and each child id in the list is added.
            if (children.Count > 0)
            {
                NGfc2RelNests relNest;
                if (m_EdoIds.Count > 0)
                {
                    relNest = new NGfc2RelNests();
                    relNest.setRelatingObject(m_EdoIds[0]);
                    foreach (int id in children)
                    {
                        relNest.addRelatedObjects(id);
                    }
                    m_ModelExporter.Writer.WriteEntity(relNest);
                }
            }
        }

        /// <summary>
        /// Returns the wall's location curve moved by the element's RevitData transform; element
        /// must be a Wall placed by a curve.
        /// </summary>
        protected virtual Curve MoveCurve(Element element, List<RevitData> listData)
        {
            Wall wall = element as Wall;
            RevitData data = RevitController.GetRevitData(listData, element);
            return (wall.Location as LocationCurve).Curve.CreateTransformed(data.Transform);
        }

        /// <summary>
        /// Resolves the section of an opening or door/window instance, writes its polygon and
        /// returns the section entity id. As side effects it sets the insert point, the width and
        /// m_PolyId.
        /// </summary>
        protected virtual int GetSection(Element element, ref XYZ insertPt, ref double m_Width, Transform transform, bool bOpening = false)
        {
            int sectionId;

            try
            {
                PolySection sectionInfo = null;
                NGfc2Section gSection = null;

                insertPt = GetInsertPt(element);

                // Openings are cached by their element id string; on a miss the section is
                // computed but not stored.
                if (element is Opening)
                {
                    if (RelationshipCenter.GetInstance().OpeningCaches.ContainsKey(element.Id.IntegerValue.ToString()))
                    {
                        sectionInfo = RelationshipCenter.GetInstance().OpeningCaches[element.Id.IntegerValue.ToString()];
                    }
                    else
                    {
                        sectionInfo = OpeningOperation.GetSectionInfo(element as Opening);
                    }
                }
                else if (element is FamilyInstance)
                {

                    FamilySymbol fs = (element as FamilyInstance).Symbol;
                    var normal = OpeningOperation.GetWindowPlaceDir(element as FamilyInstance);
                    // Instances share one cache entry per symbol and placement direction: the key
                    // is the symbol id plus _0 when GetWindowPlaceDir is true and _1 otherwise, so
                    // symbol 1234 placed the other way gives 1234_1.
                    string openingKey = string.Empty;
                    if (normal)
                    {
                        openingKey = fs.Id + "_" + 0;
                    }
                    else
                    {
                        openingKey = fs.Id + "_" + 1;
                    }
                    if (RelationshipCenter.GetInstance().OpeningCaches.ContainsKey(openingKey))
                    {
                        sectionInfo = RelationshipCenter.GetInstance().OpeningCaches[openingKey];
                    }
                    else if (!element.Document.IsLinked)
                    {
                        sectionInfo = OpeningOperation.GetPossibleSectionInfo(element as FamilyInstance);
                        RelationshipCenter.GetInstance().OpeningCaches[openingKey] = sectionInfo;
                    }
                }


                // Fallback rectangle from GetWidthAndHeight; in this branch m_Width keeps the
                // units GetWidthAndHeight returns.
                if (sectionInfo == null )
                {
                    double height = -1;
                    GetWidthAndHeight(element, ref m_Width, ref height);        
                    RectSection rectSection = RectSection.CreateSection(m_Width, height);
                    m_PolyId = GetPoly(rectSection, transform);
                    gSection = new GfcRectangleSection();
            
                    (gSection as GfcRectangleSection).setHeight(Convert.ToInt32(rectSection.Height * ExportUtils.MMSCALE));
                    (gSection as GfcRectangleSection).setWidth(Convert.ToInt32(rectSection.Width * ExportUtils.MMSCALE));
                }
                else
                {
                    // In this branch m_Width becomes the polygon width scaled by MMSCALE and
                    // rounded to an integer.
                    m_Width = Convert.ToInt32(sectionInfo.PolyWidth(false) * ExportUtils.MMSCALE);
                    m_PolyId = GetPoly(sectionInfo, transform);
                    if (sectionInfo.SectionType == Revit2GFCOperation.SectionType.eRect)
                    {
                        RectSection rectSection = sectionInfo as RectSection;
                        gSection = new GfcRectangleSection();
                    
                        (gSection as GfcRectangleSection).setHeight(Convert.ToInt32(rectSection.Height * ExportUtils.MMSCALE));
                        (gSection as GfcRectangleSection).setWidth(Convert.ToInt32(rectSection.Width * ExportUtils.MMSCALE));
                    }
                    else
                    {
                        // Non-rectangular sections refer to the polygon by id and carry the insert
                        // point; rectangular ones carry only width and height.
                        gSection = new GfcAbnormitySection();
                        gSection.setPoly(m_PolyId);
                        gSection.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, insertPt));
                    }
                }
                int id = -1;
                // Each section entity is written once; a later section matching a key in Caches
                // reuses the id already written.
                if (RelationshipCenter.GetInstance().Caches.ContainsKey(gSection))
                {
                    sectionId = RelationshipCenter.GetInstance().Caches[gSection];
                }
                else
                {
                    id = m_ModelExporter.Writer.WriteEntity(gSection);
                    RelationshipCenter.GetInstance().Caches.Add(gSection, id);
                    sectionId = id;
                }
               
             
            }
            catch (Exception)
            {
                // Any failure above surfaces as one Exception with a fixed message, the same for
                // every cause.
                throw new Exception("获取截面信息失败");
            }

            return sectionId;
        }

        /// <summary>
        /// Tries instance parameters, then symbol parameters, then the bounding-box height with a
        /// width of 1000 export units. Negative values mean not found, as callers start from -1;
        /// any exception leaves both values as they were at that point.
        /// </summary>
        private void GetWidthAndHeight(Element element, ref double width, ref double height)
        {
            try
            {
                ParameterOperation.GetParameterByName(element, "高度", ref height);
                ParameterOperation.GetParameterByName(element, "宽度", ref width);

                if (height < 0 || width < 0)
                {
                    Parameter param = MultiVersionFunctions.GetElementParameter((element as FamilyInstance).Symbol, "高度");
                    Parameter param1 = MultiVersionFunctions.GetElementParameter((element as FamilyInstance).Symbol, "宽度");
                    if (param != null && param1 != null)
                    {
                        height = param.AsDouble();
                        width = param1.AsDouble();
                    }

                    // Values under 1E-3 count as missing; 1000.0 / MMSCALE exports as 1000 after
                    // scaling.
                    if (height < 1E-3 || width < 1E-3)
                    {
                        BoundingBoxXYZ box = element.get_BoundingBox(null);
                        height = box.Max.Z - box.Min.Z;
                        width = 1000.0 / ExportUtils.MMSCALE;
                    }
                }
            }
            catch (Exception)
            {               
            }
         
        }

        /// <summary>
        /// Writes the section outline and returns the polygon id. ePoly profiles become one coedge
        /// loop of 2D curves under the transform; other types become a simple polygon from
        /// BoundaryUV converted to millimetres.
        /// </summary>
        private int GetPoly(PolySection sectionInfo, Transform transform)
        {
            NGfc2Polygon polygon = null;
            if (sectionInfo.SectionType == Revit2GFCOperation.SectionType.ePoly)
            {
                polygon = new NGfc2CommonPolygon();
                NGfc2CoedgeList coedgeList = new NGfc2CoedgeList();

                foreach (Curve curve in sectionInfo.Profile)
                {
                    coedgeList.addCoedges(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, curve, transform));
                }
                (polygon as NGfc2CommonPolygon).addLoops(m_ModelExporter.Writer.WriteEntity(coedgeList));
            }
            else
            {
                List<List<UV>> boundaryUVs = sectionInfo.BoundaryUV;
                polygon = new NGfc2SimplePolygon();
                NGfc2SimpleLoop loop = new NGfc2SimpleLoop();
                // Every UV list is appended to the same loop, so several boundaries become one
                // vertex sequence.
                foreach (List<UV> uvs in boundaryUVs)
                {
                    foreach (UV uv in uvs)
                    {
                        NGfc2Vector2d v = new NGfc2Vector2d();
                        v.setX(UnitConverter.CovertFromAPI(uv.U, DisplayUnitType.DUT_MILLIMETERS));
                        v.setY(UnitConverter.CovertFromAPI(uv.V, DisplayUnitType.DUT_MILLIMETERS));
                        NGfc2SimpleVertex vertext = new NGfc2SimpleVertex();
                        // Each child entity is written before its parent so the parent can hold
                        // its id; the polygon itself is written last.
                        vertext.setPoint(m_ModelExporter.Writer.WriteEntity(v));
                        loop.addVertexes(m_ModelExporter.Writer.WriteEntity(vertext));
                    }
                }
                (polygon as NGfc2SimplePolygon).addLoops(m_ModelExporter.Writer.WriteEntity(loop));
            }
            return m_ModelExporter.Writer.WriteEntity(polygon);
        }


        /// <summary>
        /// Finds a point for the element and, when a host curve is set, moves it onto that curve in
        /// plan.
        /// </summary>
        private XYZ GetInsertPt(Element element)
        {
            XYZ point = null;
            Location objLocation = element.Location;
            if (objLocation != null)
            {
                // A curve location gives the midpoint of its end points and a point location the
                // point itself; otherwise, or with no location, the bounding-box centre at its
                // minimum Z is used.
                if (objLocation.GetType() == typeof(LocationCurve))
                {
                    Curve curve = (objLocation as LocationCurve).Curve;
                    point = (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
                }
                else if (objLocation.GetType() == typeof(LocationPoint))
                {
                    point = (objLocation as LocationPoint).Point;
                }
            }

            if (point == null)
            {
                BoundingBoxXYZ box = element.get_BoundingBox(null);
                point = (box.Min + box.Max) / 2;
                point = new XYZ(point.X, point.Y, box.Min.Z);
            }

            if (m_HostCurve == null)
            {
                return point;
            }
            else
            {
                Curve hostCurve = m_HostCurve.Clone();
                try
                {
                    if (hostCurve is Line)
                    {
                        // A line is made unbound so points beyond the wall's ends still project
                        // perpendicularly instead of clamping to an end point.
                        hostCurve.MakeUnbound();
                    }
                    XYZ hostPoint = hostCurve.Project(point).XYZPoint;
                    // Only the plan position comes from the projection; Z stays the element's own,
                    // so (5, 3, 2) projected onto the X axis gives (5, 0, 2).
                    hostPoint = new XYZ(hostPoint.X, hostPoint.Y, point.Z);
                    return hostPoint;
                }
                catch (Exception ex)
                {
                    // If projection fails, the unprojected point is returned.
                    return point;
                }
            }
        }

        /// <summary>
        /// Height of the insert point above the floor times 1000, rounded to a whole number: a
        /// scaled Z of 3.5 on a floor at 3.0 gives 500.
        /// </summary>
        protected double GetHeight()
        {
            return Math.Round((m_InsertPt.Z * ExportUtils.MSCALE - m_Floor.Elevation) * 1000, 0);
        }

        /// <summary>
        /// Stores the host data that createElement and GetInsertPt rely on; a null argument returns
        /// without clearing earlier values.
        /// </summary>
        public virtual void SetWallInfo(WallDecorateInfo wallDecorateInfo)
        {
            if (wallDecorateInfo == null)
            {
                return;
            }

            m_BottomEndId = wallDecorateInfo.BottomEndId;
            m_BottomStId = wallDecorateInfo.BottomStId;
            m_TopEndId = wallDecorateInfo.TopEndId;
            m_TopStId = wallDecorateInfo.TopStId;
            m_HostCurve = wallDecorateInfo.HostCurve;
            m_SurfaceInfo = wallDecorateInfo.SurfaceInfo;
            m_HostWall = wallDecorateInfo.Wall;
            m_ArcInfo = wallDecorateInfo.ArcInfo;
        }

        /// <summary>
        /// For a finish wall or a wall sweep on host elem, computes height, thickness, bottom
        /// elevations, a copy of m_HostCurve offset to the face it covers, and whether that copy
        /// lies left of the host curve. Both branches return early when elem is not a Wall, keeping
        /// values set so far, and any exception becomes one with a fixed message.
        /// </summary>
        private void GetGfcWallSweepInfo(Element wallSweep, Element elem, ref double height, ref double thickness, ref Curve curve, ref double stElev, ref double endElev, ref bool left)
        {
            try
            {
                RevitData data = RevitController.GetRevitData(m_ModelExporter.ListData, wallSweep);
                RevitData sweepHostData = RevitController.GetRevitData(m_ModelExporter.ListData, elem);

                bool withSurface = WallRelationShipCenter.Instance().HasSurface(elem, m_ModelExporter.ListData);
                if (wallSweep is Wall)
                {
                    WallType wallType = wallSweep.Document.GetElement(wallSweep.GetTypeId()) as WallType;
                    BoundingBoxXYZ box = wallSweep.get_BoundingBox(null);
                    height = box.Max.Z - box.Min.Z;

                    // Both ends take the bounding-box bottom, so a finish wall is exported with a
                    // level bottom.
                    endElev = stElev = box.Min.Z;
                    if (wallType != null)
                    {
                        thickness = wallType.Width;
                    }

                    if (!(elem is Wall))
                    {
                        return;
                    }
                    Wall wall = elem as Wall;

                    // The offset starts at half the host's full width when it has a surface, else
                    // half its core layer thickness, so the curve sits on the covered face.
                    double dist = 0;
                    if (withSurface)
                    {
                        dist += (wall != null ? wall.Width : 0) / 2;
                    }
                    else
                    {
                        dist += WallOperation.GetCoreLayersThickness(wall) / 2;
                    }
                    XYZ boxCenter = box.Transform.OfPoint((box.Min + box.Max) / 2);
                    Curve hostAxis = m_HostCurve.Clone();
                    if (hostAxis is Line)
                    {
                        hostAxis.MakeUnbound();
                    }
                    // The side is taken from where the finish's box centre lies relative to the
                    // host axis, flattened to plan before normalizing.
                    XYZ dir = boxCenter - hostAxis.Project(boxCenter).XYZPoint;
                    dir = new XYZ(dir.X, dir.Y, 0).Normalize();
                    curve = WallOperation.TransformCurve(m_HostCurve, dir, dist);
             
                    // Kept running the same way as m_HostCurve so its start and end match the
                    // host's.
                    if (!GeometryUtil.IsDirectionSame(curve, m_HostCurve))
                    {
                        curve = MultiVersionFunctions.ReverseCurve(curve);
                    }
                    left = GeometryUtil.ptOnLeft(curve, m_HostCurve);
                }
                else if (wallSweep is WallSweep)
                {
                    //墙饰条
                    if (!(elem is Wall))
                    {
                        return;
                    }
                    Wall wall = elem as Wall;

                    Curve wallCurve = (wall.Location as LocationCurve).Curve;
                    
                    WallSweep wallSweepInfo = wallSweep as WallSweep;
                    WallSweepInfo sweepInfo = wallSweepInfo.GetWallSweepInfo();
                    
                    // Default of 152 export units for both, used when the profile gives no values.
                    height = 152.0 / ExportUtils.MMSCALE;
                    thickness = 152.0 / ExportUtils.MMSCALE;
                    
                    //如果墙饰条的轮廓定义为了别的族，则使用那别的族的参数，来传递宽度和高度
                    if (sweepInfo.ProfileId != ElementId.InvalidElementId)
                    {
                        Element settingElem = wallSweep.Document.GetElement(sweepInfo.ProfileId);
                        foreach (Parameter param in settingElem.Parameters)
                        {
                            // Only numeric parameters whose names contain the height or width text
                            // are used; an integer is taken as its raw value, a double in internal
                            // units, and a later match overwrites an earlier one.
                            if (param.StorageType == StorageType.Double || param.StorageType == StorageType.Integer)
                            {
                                if (param.Definition.Name.Contains("高度"))
                                {
                                    switch (param.StorageType)
                                    {
                                        case StorageType.Integer:
                                            height = param.AsInteger();
                                            break;
                                        case StorageType.Double:
                                            height = param.AsDouble();
                                            break;
                                    }
                                }
                                if (param.Definition.Name.Contains("宽度"))
                                {
                                    switch (param.StorageType)
                                    {
                                        case StorageType.Integer:
                                            thickness = param.AsInteger();
                                            break;
                                        case StorageType.Double:
                                            thickness = param.AsDouble();
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    double dist = 0;
                    if (withSurface)
                    {
                        dist += (wall != null ? wall.Width : 0) / 2;
                    }
                    else
                    {
                        dist += WallOperation.GetCoreLayersThickness(wall) / 2;
                    }
                    
                    stElev = endElev = wallSweep.get_BoundingBox(null).Min.Z;
                    // The side comes from WallSide: the wall's Orientation for exterior, its
                    // negation for interior.
                    XYZ dir = sweepInfo.WallSide == WallSide.Exterior ? wall.Orientation : wall.Orientation.Negate();
                    Curve axis = (wall.Location as LocationCurve).Curve;                    
                    Curve localAxis = axis.Clone();                    
                    localAxis.MakeUnbound();
                    // A fixed sweep adds its wall offset, plus its thickness when the far point
                    // lies farther out. With dist 0.5, offset 0.1 and thickness 0.2 the points sit
                    // 0.6 and 0.8 out, so dist becomes 0.8; with offset -0.8 they sit 0.3 and 0.1
                    // away, so dist becomes -0.3.
                    if (sweepInfo.IsFixed)
                    {
                        XYZ startXyz = axis.GetEndPoint(0) + dir * (dist + sweepInfo.WallOffset);
                        XYZ endXyz = axis.GetEndPoint(0) + dir * (dist + sweepInfo.WallOffset + thickness);

                        IntersectionResult startIntersection = localAxis.Project(startXyz);
                        IntersectionResult endIntersection = localAxis.Project(endXyz);

                        if (startIntersection != null && endIntersection != null)
                        {
                            dist += startIntersection.Distance > endIntersection.Distance ? sweepInfo.WallOffset : (sweepInfo.WallOffset + thickness);
                        }
                    }
                    else
                    {
                        // A sweep that is not fixed takes its side from its box centre relative to
                        // the unbound wall axis instead of WallSide; dist is not increased here.
                        BoundingBoxXYZ wallSweepBox = wallSweep.get_BoundingBox(null);
                        XYZ wallsweepCenterXyz = wallSweepBox.Transform.OfPoint((wallSweepBox.Min + wallSweepBox.Max) / 2);
                        IntersectionResult wsCenterIntersection = localAxis.Project(wallsweepCenterXyz);
                        
                        if (wsCenterIntersection != null)
                        {
                            XYZ wsCenterIntersectionXyz = wsCenterIntersection.XYZPoint;
                            XYZ vec = wallsweepCenterXyz - wsCenterIntersectionXyz;
                            dir = new XYZ(vec.X, vec.Y, 0).Normalize();
                        }
                    }

                    // The offset is applied to m_HostCurve, so when the wall's own axis runs the
                    // other way the direction is flipped to stay on the same side.
                    if (!GeometryUtil.IsDirectionSame(axis, m_HostCurve))
                    {
                        dir = dir.Negate();
                    }
                    curve = WallOperation.TransformCurve(m_HostCurve, dir, dist);
                  
                    left = GeometryUtil.ptOnLeft(curve, m_HostCurve);
                }
            }
            catch (Exception e)
            {
                throw new Exception("墙饰条导出失败");
            }
        }
    }
}
