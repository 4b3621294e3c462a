/*
 * Turns Revit walls into GFC wall entities for the export writer. The exporters come in two kinds:
 * one kind takes a Revit Element and a floor (GfcBrickNormalWallExporter, and
 * GfcAbnormityWallExporter with its brick and curtain subclasses), and the N-prefixed kind reads a
 * converted DrawObj. Each exporter fills element attributes in createElement, such as thickness,
 * axis offset, floor-relative elevations, material and the inner/outer flag. It builds shapes in
 * createShape, as either a 2D line or a solid body. The export contexts pick the exporter: a wall
 * with an extend or split extends goes to WallExtendExporter, any other to the solid-based brick
 * exporter. Solid-based walls also export their hosted doors, windows and wall openings in
 * finalize and nest them under the wall's first id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;

using GfcBrickNormalWall = RevitExport.FENSALIX.ModelWraper.GfcBrickNormalWall;
using GfcCurtainWall = RevitExport.FENSALIX.ModelWraper.GfcCurtainWall;
using GfcBrickWall = RevitExport.FENSALIX.ModelWraper.GfcBrickWall;
using GfcBrickAbnormityWall = RevitExport.FENSALIX.ModelWraper.GfcBrickAbnormityWall;

using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{

    /// <summary>
    /// Exports a section-profile brick wall whose element carries a profile section and per-end
    /// bottom elevations, and whose shape is the wall's location curve as a single 2D line.
    /// </summary>
    public class NGfcSectionBrickWallExporter : NGfcNomalWallExporter<GfcBrickAbnormityWall, NGfc2SectionLineShape>
    {
        public NGfcSectionBrickWallExporter(ExportFoundation.GfcExporter exporter) : base(exporter) { }

        /// <summary>
        /// Any DrawObj that is not a GSectionWall raises InvalidOperationException before the GFC
        /// element is touched, so only section walls may be routed here.
        /// </summary>
        protected override void createElement()
        {
            if (!(DrawObj is RevitAnalyzer.RevitConverter.Entity.GSectionWall))
                throw new InvalidOperationException("不支持的墙类型!");
            var abnormalWall = DrawObj as RevitAnalyzer.RevitConverter.Entity.GSectionWall;

            _gfcElement.setSection(GfcGeometryExporter.ExportSection(_exporter.GfcFileWriter,abnormalWall.Profile));
            // Elevations are stored relative to the owning floor: the location's start point Z is
            // scaled by MSCALE and the floor elevation is subtracted, so a scaled Z of 3.3 on a
            // floor at 3.0 yields 0.3.
            var btElevId = GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, (abnormalWall.Location.GetEndPoint(0).Z * ExportUtils.MSCALE - _belongFloor.Elevation), "层底标高");
            _gfcElement.setStartPtBtmElev(btElevId);
            // The Z of the location's second end point feeds the end-point bottom elevation. No
            // top elevations are set for this wall kind, and both records carry the same label.
            var topElevId = GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, (abnormalWall.Location.GetEndPoint(1).Z * ExportUtils.MSCALE - _belongFloor.Elevation), "层底标高");
            _gfcElement.setEndPtBtmElev(topElevId);
            // The axis offset is passed through as stored on the converted wall, without the
            // MMSCALE conversion that is applied to thickness elsewhere in this file.
            _gfcElement.setAxisOffset(abnormalWall.AxisOffset);
        }

        /// <summary>
        /// Repeats the type check so this method guards itself too, and returns a list with exactly
        /// one line shape.
        /// </summary>
        protected override List<NGfc2SectionLineShape> createShape()
        {
            if (!(DrawObj is RevitAnalyzer.RevitConverter.Entity.GSectionWall))
                throw new InvalidOperationException("不支持的墙类型!");
            var abnormalWall = DrawObj as RevitAnalyzer.RevitConverter.Entity.GSectionWall;

            var results = new List<NGfc2SectionLineShape>();
            var ssp = new NGfc2SectionLineShape();
            // Only the plan geometry of the location is written here; vertical placement comes
            // from the elevations set in createElement.
            ssp.setLine(GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, abnormalWall.Location));
            results.Add(ssp);

            return results;
        }
    }

    /// <summary>
    /// Exports a straight brick wall described by its WallExtend: thickness, half-thickness axis
    /// offset, four corner elevations and an inner/outer flag mirrored into OutFlag.
    /// </summary>
    public class GfcBrickNormalWallExporter : GfcNomalWallExporter<GfcBrickNormalWall, NGfc2LineShape>
    {
        public GfcBrickNormalWallExporter(GfcModelExporter exporter) : base(exporter) { }

        protected override void createElement(Element elem, GFloor gFloor)
        {
            // this.Extend is required; without it the wall cannot be placed and export stops with
            // InvalidOperationException.
            WallExtend wallExtend = this.Extend;
            if (wallExtend == null)
                throw new InvalidOperationException("创建砌体墙构件失败!");

            WallType wallType = (elem.Document.GetElement(elem.GetTypeId())) as WallType;
            Double thickness = 0;
            // Thickness is chosen in order. When the relationship center reports a surface for the
            // element, the wall type's full width is used, left at 0 if the type can't be
            // resolved. Otherwise family instances use the extend's thickness and other elements
            // the summed core layer thickness.
            if (WallRelationShipCenter.Instance().HasSurface(elem, this.m_ModelExporter.ListData))
            {
                if (wallType != null)
                    thickness = wallType.Width;
            }
            else
            {
                if (elem is FamilyInstance)
                {
                    thickness = wallExtend.Thickness;
                }
                else
                {
                    thickness = WallOperation.GetCoreLayersThickness(elem);
                }
            }
            // Material is always written as an empty string.
            m_GfcElement.setMaterial(GfcCommonExporter.ExportString(this.m_ModelExporter.Writer, String.Empty));
            // Thickness is scaled by MMSCALE and rounded to an integer, and the axis offset is
            // half of that integer by integer division: a scaled 240.4 gives thickness 240 and
            // offset 120, while 241 gives 241 and 120.
            m_GfcElement.setThickness(System.Convert.ToInt32(thickness * ExportUtils.MMSCALE));
            m_GfcElement.setAxisOffset(System.Convert.ToInt32(thickness * ExportUtils.MMSCALE) / 2);

            // Each of the four corners gets its own elevation record relative to m_Floor's
            // elevation. The returned ids are kept in the m_*Id fields as well as set on the
            // element.
            m_BottomEndId = GfcCommonExporter.ExportElev(this.m_ModelExporter.Writer,wallExtend.PtEndBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setEndPtBtmElev(m_BottomEndId);
            m_TopEndId = GfcCommonExporter.ExportElev(this.m_ModelExporter.Writer, wallExtend.PtEndTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setEndPtTopElev(m_TopEndId);
            m_BottomStId = GfcCommonExporter.ExportElev(this.m_ModelExporter.Writer, wallExtend.PtStBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setStartPtBtmElev(m_BottomStId);
            m_TopStId = GfcCommonExporter.ExportElev(this.m_ModelExporter.Writer, wallExtend.PtStTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setStartPtTopElev(m_TopStId);
            // When the wall type is null, neither the inner/outer flag nor OutFlag is touched.
            if (wallType != null)
            {
                // Wall function values 0 and 5 mark the wall inner and clear OutFlag; every other
                // value marks it outer and sets OutFlag.
                int wallFunction = wallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunction == 0 || wallFunction == 5)
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                    OutFlag = false;
                }
                else
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                    OutFlag = true;
                }
            }
        }
    }

    /// <summary>
    /// DrawObj-based counterpart for straight brick walls, which reads thickness, corner points and
    /// interiority from a converted GWall.
    /// </summary>
    public class NGfcNormalBrickWallExporter : NGfcNomalWallExporter<GfcBrickNormalWall, NGfc2LineShape>
    {
        public NGfcNormalBrickWallExporter(ExportFoundation.GfcExporter exporter) : base(exporter) { }

        protected override void createElement()
        {
            // Anything but a GWall throws, as in the section exporter.
            if(!(DrawObj is RevitAnalyzer.RevitConverter.Entity.GWall))
                throw new InvalidOperationException("不支持的墙类型！");
            var normalWall = DrawObj as RevitAnalyzer.RevitConverter.Entity.GWall;
            // Uses the same rounding as the Element-based exporter: integer thickness after
            // scaling, and an axis offset of half that value, truncated.
            _gfcElement.setThickness(Convert.ToInt32(normalWall.Thickness * ExportUtils.MMSCALE));//设置厚度
            _gfcElement.setAxisOffset(Convert.ToInt32(normalWall.Thickness * ExportUtils.MMSCALE) / 2);
            // Corner elevations here are written through ExportString as plain strings of the
            // scaled Z, with no floor elevation subtracted, rather than through ExportElev.
            _gfcElement.setEndPtBtmElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter,Convert.ToString(normalWall.EndBottomPt.Z * ExportUtils.MSCALE)));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(normalWall.EndTopPt.Z * ExportUtils.MSCALE)));
            _gfcElement.setStartPtBtmElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(normalWall.StartBottomPt.Z * ExportUtils.MSCALE)));
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(normalWall.StartTopPt.Z * ExportUtils.MSCALE)));
            // Interior walls are flagged inner and all others outer; no wall-function lookup is
            // made here.
            if (normalWall.Interior)
                _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
            else
                _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
        }
    }

    /// <summary>
    /// Base for walls exported as solid bodies rather than from an extend. Subclasses fill element
    /// attributes, while this class builds the solid shape and, in finalize, exports hosted
    /// openings and nests them under the wall.
    /// </summary>
    public abstract class GfcAbnormityWallExporter<TGfcElement> : GfcEntityExporter<TGfcElement, NGfc2SolidShape> where TGfcElement : NGfc2Entity, ICloneable
    {
        /// <summary>
        /// Ids returned by the door, window and opening exporters for this wall. They are collected
        /// during ExportAbnormityWallChild and written as the related objects of one nest relation.
        /// </summary>
        protected List<int> children = new List<int>();

        public GfcAbnormityWallExporter(GfcModelExporter exporter) : base(exporter, null)
        { }

        /// <summary>
        /// Optional pieces of the wall's geometry. When non-empty they replace the element's own
        /// solid and also restrict which openings are exported.
        /// </summary>
        public List<Solid> SplitSolids { get; set; }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // A null or empty SplitSolids falls back to the whole element's solid.
            if (this.SplitSolids != null && this.SplitSolids.Count > 0)
            {
                return createSolidShape(this.SplitSolids, transform);
            }
            else
            {
                return createSolidShape(element, transform, false);
            }
        }

        protected override void finalize(Element element)
        {
            // Openings are exported from finalize. The nest written there takes m_EdoIds[0] as
            // parent, so nothing is nested unless that list is already populated.
            ExportAbnormityWallChild(element); //碰撞单独处理墙洞
        }

        /// <summary>
        /// All split solids become one brep body in one shape. The local coordinate system takes
        /// the transform's basis vectors as given and scales only its origin by MMSCALE.
        /// </summary>
        protected List<NGfc2SolidShape> createSolidShape(List<Solid> solids, Transform transform)
        {
            List<NGfc2SolidShape> results = new List<NGfc2SolidShape>();

            NGfc2SolidShape gfcSolidShp = new NGfc2SolidShape();
            gfcSolidShp.setBody(BrepGeometry.GetBrepBody(this.m_ModelExporter.Writer, solids));
            gfcSolidShp.setLocalCoordinate(GfcGeometryExporter.ExportCoordinates3d(this.m_ModelExporter.Writer, transform.BasisX, transform.BasisY, transform.BasisZ, transform.Origin * ExportUtils.MMSCALE));
            results.Add(gfcSolidShp);

            return results;
        }

        protected void ExportAbnormityWallChild(Element element)
        {
            // Attached elements are found through the host's UniqueId in the relationship table. A
            // wall with no entry exports no children but still reaches the nest step below.
            if (WallRelationShipCenter.Instance().WallAttchElementTable.ContainsKey(element.UniqueId))
            {
                IList<string> childEles = WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId];
                foreach (var uinqueId in childEles)
                {
                    // Each attached id is resolved through the RevitData that owns it, and the
                    // element is then looked up in that data's document.
                    RevitData ResourceRevitData = RevitController.GetRevitData(this.m_ModelExporter.ListData, uinqueId);
                    Element curEle = ResourceRevitData.Document.GetElement(uinqueId);
                    if (curEle != null)
                    {
                        // Only attachments that the owning data classifies as door (门), window (窗)
                        // or wall opening (墙洞) are exported; other attachments are ignored.
                        List<Element> openings = ResourceRevitData.FilterElementByGLDType(new string[] { "门", "窗", "墙洞" });
                        if (openings.Any(elem => elem.UniqueId == curEle.UniqueId))
                        {
                            string gldType = ResourceRevitData.GetGLDType(curEle);
                            // Without split solids, every qualifying opening is exported. With
                            // them, only openings that opening_CanBeExport places on these pieces
                            // are exported.
                            if (this.SplitSolids == null || this.SplitSolids.Count <= 0 || opening_CanBeExport(this.SplitSolids, curEle, element))
                            {
                                // Each type gets a fresh exporter bound to the current floor with
                                // this wall as host, and every id it returns is appended to
                                // children.
                                switch (gldType)
                                {
                                    case "门":
                                        GfcDoorExporter doorExporter = new GfcDoorExporter(this.m_ModelExporter);
                                        doorExporter.SetFloor(this.m_Floor, element);
                                        this.children.AddRange(doorExporter.Export(curEle));
                                        break;
                                    case "窗":
                                        GfcWindowExporter windowExporter = new GfcWindowExporter(this.m_ModelExporter);
                                        windowExporter.SetFloor(this.m_Floor, element);
                                        this.children.AddRange(windowExporter.Export(curEle));
                                        break;
                                    case "墙洞":
                                        GfcOpeningExporter openingExporter = new GfcOpeningExporter(this.m_ModelExporter);
                                        openingExporter.SetFloor(this.m_Floor, element);
                                        this.children.AddRange(openingExporter.Export(curEle));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // One RelNests entity is written, with the wall's first id as relating object and all
            // collected children as related objects; nothing is written when either list is empty.
            if (this.children.Count > 0 && this.m_EdoIds.Count > 0)
            {
                var nest = new NGfc2RelNests();
                nest.setRelatingObject(this.m_EdoIds[0]);
                foreach (var childId in this.children)
                    nest.addRelatedObjects(childId);
                this.m_ModelExporter.Writer.WriteEntity(nest);
            }
        }

        //是否能导出这个墙洞
        private bool opening_CanBeExport(IList<Solid> solids, Element element, Element host)
        {
            // Here element is the opening and host is the wall. Edges of every face of every solid
            // are transformed by the host data's Transform and boxed together, giving a plan
            // diagonal at Z 0 and a vertical segment spanning the box height.
            RevitData data = RevitController.GetRevitData(this.m_ModelExporter.ListData, host);
            IList<Curve> curves = new List<Curve>();
            foreach (Solid solid in solids)
                foreach (Face item in solid.Faces)
                    foreach (EdgeArray edgearr in item.EdgeLoops)
                        foreach (Edge edge in edgearr)
                            curves.Add(edge.AsCurve().CreateTransformed(data.Transform));
            BoundingBoxXYZ boundingBoxXYZ = RevitGeometryUtil.CurveUtils.CalCurvesBoundingBox(curves);
            XYZ XYZMinPt = new XYZ(boundingBoxXYZ.Min.X, boundingBoxXYZ.Min.Y, 0);
            XYZ XYZMaxPt = new XYZ(boundingBoxXYZ.Max.X, boundingBoxXYZ.Max.Y, 0);
            Line lineXY = Line.CreateBound(XYZMinPt, XYZMaxPt);
            Line lineZ = Line.CreateBound(boundingBoxXYZ.Min, boundingBoxXYZ.Min + XYZ.BasisZ * (boundingBoxXYZ.Max.Z - boundingBoxXYZ.Min.Z));
            BoundingBoxXYZ boundingBoxXYZHost = element.get_BoundingBox(null);
            Line lineZHost = Line.CreateBound(boundingBoxXYZHost.Min, boundingBoxXYZHost.Min + XYZ.BasisZ * (boundingBoxXYZHost.Max.Z - boundingBoxXYZHost.Min.Z));
            // The opening's bounding-box height, measured up from its minimum corner, must overlap
            // the solids' height by more than 0.01 m (about 0.0328 ft). For example, solids from 0
            // to 3 ft and an opening from 1 to 2 ft overlap by 1 ft and pass.
            double length = RevitGeometryUtil.CurveUtils.CalCurveOverlayLength(lineZ, lineZHost);
            if (length > UnitUtils.Convert(0.01, DisplayUnitType.DUT_METERS, DisplayUnitType.DUT_DECIMAL_FEET))//存在大于1cm的重叠部分，认为墙洞在墙上
            {
                // The opening's plan point is the midpoint of a LocationCurve or the point of a
                // LocationPoint, matched by exact type. Any other or missing location falls back
                // to the bounding box centre, and Z is then dropped.
                XYZ pt = null;
                Location location = element.Location;
                if (location != null)
                {
                    if (location.GetType() == typeof(LocationCurve))
                    {
                        Curve curve = (location as LocationCurve).Curve;
                        pt = (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
                    }
                    else if (location.GetType() == typeof(LocationPoint))
                    {
                        pt = (location as LocationPoint).Point;
                    }
                }
                if (pt == null)
                {
                    BoundingBoxXYZ boundingBoxXYZHostTemp = element.get_BoundingBox(null);
                    pt = (boundingBoxXYZHostTemp.Min + boundingBoxXYZHostTemp.Max) / 2;
                    pt = new XYZ(pt.X, pt.Y, boundingBoxXYZHostTemp.Min.Z);
                }
                pt = new XYZ(pt.X, pt.Y, 0);
                Line cloneLineXY = lineXY.Clone() as Line;
                cloneLineXY.MakeUnbound();
                // The point is projected onto the unbounded diagonal and accepted only if the
                // projection parameter lies within the bounded one. With a diagonal from (0,0) to
                // (10,2), the point (5,1) projects about 5.1 along and passes. The point (12,0)
                // projects about 11.8 along, past the diagonal's length of about 10.2, and fails.
                XYZ po_wallCenter = cloneLineXY.Project(pt).XYZPoint;
                if (lineXY.IsInside(cloneLineXY.Project(pt).Parameter))
                    return true;
            }
            return false;
        }

    }

    /// <summary>
    /// Brick wall exported from its solid; only material and the inner/outer flag are set on the
    /// element.
    /// </summary>
    public class GfcBrickWallExporter : GfcAbnormityWallExporter<GfcBrickWall>
    {
        public GfcBrickWallExporter(GfcModelExporter exporter) : base(exporter) { }

        protected override void createElement(Element element, GFloor gFloor)
        {
            // The empty material is set before the type check, so non-Wall elements get it too.
            // Only elements whose exact type is Wall get the flag, by the same 0-or-5 rule as the
            // extend-based exporter.
            m_GfcElement.setMaterial(GfcCommonExporter.ExportString(this.m_ModelExporter.Writer, String.Empty));
            if (element == null || element.GetType() != typeof(Wall))
                return;
            Wall wall = element as Wall;
            if (wall != null)
            {
                int wallFunction = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunction == 0 || wallFunction == 5)
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                }
                else
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                }
            }

        }

    }

    /// <summary>
    /// DrawObj-based brick wall exported as a solid.
    /// </summary>
    public class NGfcBrickWallExporter : ExportFoundation.GfcObjectExporter<GfcBrickWall, NGfc2SolidShape>
    {
        public NGfcBrickWallExporter(ExportFoundation.GfcExporter exporter) : base(exporter)
        {
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            // Family-instance elements take the origin-solid path; all others use
            // createSolidShape.
            if (DrawObj.Origin.RvtEle is FamilyInstance)//落地幕墙特殊处理
            {
                return createOriginSolidShape();
            }
            return createSolidShape();
        }

        protected override void createElement()
        {
            // The flag is read from DrawObj's original Revit element. A missing or non-Wall
            // element leaves the flag unset, and no material is written here.
            var elem = DrawObj.Origin.RvtEle;
            if (elem == null || elem.GetType() != typeof(Wall))
                return;
            Wall wall = elem as Wall;
            if (wall != null)
            {
                int wallFunction = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunction == 0 || wallFunction == 5)
                {
                    _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                }
                else
                {
                    _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                }
            }
        }
    }

    /// <summary>
    /// Context base for walls, which chooses no exporter itself but answers whether a wall must be
    /// exported as a free-form solid.
    /// </summary>
    public class GFcWallExportContext : GfcExportContext
    {
        public GFcWallExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter)
        { }

        protected override IGfcExporter switchExporter()
        {
            return null;
        }

        protected override bool IsAbnormitySolid()
        {
            // A wall counts as a solid only when WallExporter finds neither a single extend nor
            // any split extends for it; either kind of extend routes it away from the solid path.
            if (WallExporter.FindWallExtend(this.m_Element) != null)
                return false;
            else
            {
                var splitExtends = WallExporter.FindSplitWallExtend(this.m_Element);
                if (splitExtends != null && splitExtends.Count > 0)
                    return false;
                return true;
            }
        }

    }

    /// <summary>
    /// Brick walls without extends go to GfcBrickWallExporter; the rest go to WallExtendExporter.
    /// </summary>
    public class GfcBrickWallExportContext : GFcWallExportContext
    {
        public GfcBrickWallExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter)
        { }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcBrickWallExporter(this.m_ModelExporter);
            }
            else
            {
                return new WallExtendExporter(this.m_ModelExporter);
            }

        }

    }

    /// <summary>
    /// Curtain wall exported as a solid. Elements that are not curtain systems reuse the base shape
    /// logic, while curtain systems are assembled from their panels and mullions.
    /// </summary>
    public class GfcCurtainWallExporter : GfcAbnormityWallExporter<GfcCurtainWall>
    {
        public GfcCurtainWallExporter(GfcModelExporter exporter) : base(exporter) { }

        /// <summary>
        /// Attribute logic matches GfcBrickWallExporter: the empty material is always set, and the
        /// inner/outer flag only for exact Wall elements.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            m_GfcElement.setMaterial(GfcCommonExporter.ExportString(this.m_ModelExporter.Writer, String.Empty));
            if (element == null || element.GetType() != typeof(Wall))
                return;
            Wall wall = element as Wall;
            if (wall != null)
            {
                int wallFunction = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunction == 0 || wallFunction == 5)
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                }
                else
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                }
            }

        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // The check is by exact type, so any element whose type is not exactly CurtainSystem
            // takes the base path, which uses split solids or the element's own solid.
            if (element.GetType() != typeof(Autodesk.Revit.DB.CurtainSystem))
                return base.createShape(element, transform);

            List<ElementId> panelIds = new List<ElementId>();
            List<ElementId> mullionIds = new List<ElementId>();
            if (element is CurtainSystem)
            {
                CurtainSystem curtainSystem = element as CurtainSystem;
                // Panel and mullion ids are gathered from every grid of the system.
                foreach (CurtainGrid grid in curtainSystem.CurtainGrids)
                {
                    panelIds.AddRange(grid.GetPanelIds());
                    mullionIds.AddRange(grid.GetMullionIds());
                }
            }
            else if (element is Wall)
            {
                Wall curtainWall = element as Wall;
                if (curtainWall.WallType.Kind != WallKind.Curtain)
                    return createSolidShape(element, transform, false);
                panelIds.AddRange(curtainWall.CurtainGrid.GetPanelIds());
                mullionIds.AddRange(curtainWall.CurtainGrid.GetMullionIds());
            }
            else if (element is FootPrintRoof)
            {
                FootPrintRoof curtainRoof = element as FootPrintRoof;
                if (curtainRoof.CurtainGrids == null || curtainRoof.CurtainGrids.Size < 1)
                    return createSolidShape(element, transform, false);
                foreach (CurtainGrid grid in curtainRoof.CurtainGrids)
                {
                    panelIds.AddRange(grid.GetPanelIds());
                    mullionIds.AddRange(grid.GetMullionIds());
                }
            }
            else if (element is ExtrusionRoof)
            {
                ExtrusionRoof curtainRoof = element as ExtrusionRoof;
                if (curtainRoof.CurtainGrids == null || curtainRoof.CurtainGrids.Size < 1)
                    return createSolidShape(element, transform, false);
                foreach (CurtainGrid grid in curtainRoof.CurtainGrids)
                {
                    panelIds.AddRange(grid.GetPanelIds());
                    mullionIds.AddRange(grid.GetMullionIds());
                }
            }
            else
            {
                panelIds.Add(element.Id);
            }

            IList<Element> solids = new List<Element>();

            // Panels are resolved first, then mullions, in CurData's document. Ids that no longer
            // resolve are dropped silently, and an empty list is still passed on.
            foreach (var panelId in panelIds)
            {
                var elem = this.m_ModelExporter.CurData.Document.GetElement(panelId);
                if (elem != null)
                    solids.Add(elem);
            }
            foreach (var mullionId in mullionIds)
            {
                var elem = this.m_ModelExporter.CurData.Document.GetElement(mullionId);
                if (elem != null)
                    solids.Add(elem);
            }

            return createSolidShape(solids, transform);
        }

        /// <summary>
        /// Builds one shape whose polyhedron body is made from all given elements under the
        /// transform; unlike the Solid overload, no local coordinate is set here.
        /// </summary>
        protected List<NGfc2SolidShape> createSolidShape(IList<Element> elements, Transform transform)
        {
            List<NGfc2SolidShape> results = new List<NGfc2SolidShape>();

            NGfc2SolidShape gfcSolidShp = new NGfc2SolidShape();
            gfcSolidShp.setBody(GfcGeometryExporter.ExportPolyhedronBody(this.m_ModelExporter.Writer, transform, false, elements.ToArray()));
            results.Add(gfcSolidShp);

            return results;
        }

    }

    /// <summary>
    /// DrawObj-based curtain wall whose shape always comes from createSolidShape, with the element
    /// flag set by the same 0-or-5 wall function rule.
    /// </summary>
    public class NGfcCurtainWallExporter : ExportFoundation.GfcObjectExporter<GfcCurtainWall, NGfc2SolidShape>
    {
        public NGfcCurtainWallExporter(ExportFoundation.GfcExporter exporter) : base(exporter)
        {
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return createSolidShape();
        }

        protected override void createElement()
        {
            // Only an original element of exact type Wall gets the flag; any other element leaves
            // it unset.
            var elem = DrawObj.Origin.RvtEle;
            if (elem == null || elem.GetType() != typeof(Wall))
                return;
            Wall wall = elem as Wall;
            if (wall != null)
            {
                int wallFunction = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunction == 0 || wallFunction == 5)
                {
                    _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                }
                else
                {
                    _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                }
            }
        }
    }
}
