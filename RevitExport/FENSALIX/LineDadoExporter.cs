/*
 * Exports Revit wall-finish elements as GFC line dado entities, each with one line shape.
 * GfcLineDadoExporter starts from a Revit element: it lets WallDecorateBase.createElement compute
 * height, thickness, offset curve, bottom elevations and side, converts them onto the entity, and
 * builds the line shape from the same offset curve. NGfcLineDadoExporter starts instead from an
 * already converted GDado held in DrawObj and reads its values from that object. Both scale
 * lengths by MMSCALE and elevations and heights by MSCALE.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public  class GfcLineDadoExporter: WallDecorateBase<GfcLineDado, NGfc2LineShape>
    {
        public GfcLineDadoExporter(GfcModelExporter exporter):base(exporter)
        {  
        }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            // Must run first: it fills m_Height, m_Thickness, m_Curve, m_StElev, m_EndElev and
            // m_BLeft from the host data given through SetWallInfo.
            base.createElement(element,gFloor);

            // 水平定位参数
            m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_EndElev * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高"));
            m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_StElev * ExportUtils.MSCALE - m_Floor.Elevation,"层底标高"));

            // Convert.ToInt32 rounds to the nearest integer, with exact halves going to the even
            // neighbour.
            m_GfcElement.setThickness(Convert.ToInt32(m_Thickness * ExportUtils.MMSCALE));

            m_GfcElement.setHeight(m_Height * ExportUtils.MMSCALE);

            // The offset equals the scaled thickness only when the finish lies left of the host
            // curve, otherwise 0. A left offset below 50 is raised to 50, so a thickness of 20
            // gives 50 and 80 gives 80.
            double axisOffset = m_BLeft ? m_Thickness * ExportUtils.MMSCALE : 0;
            m_GfcElement.setAxisOffset(m_BLeft ? (axisOffset < 50 ? 50 : axisOffset) : axisOffset); 

            // Inner is chosen only when the finish is on the left and HostOutFlag is set; every
            // other combination is written as outer.
            m_GfcElement.setInnerOuterFlag(m_BLeft && HostOutFlag ? NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner : NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);                       
        }

        protected override  List<NGfc2LineShape> createShape(Element element, Transform transform)
        {
            // With no computed offset curve, a Wall element falls back to its own location curve;
            // other element types have no fallback.
            if (m_Curve == null && element is Wall)
            {
                LocationCurve wallCenterCurve = (element as Wall).Location as LocationCurve;
                if(wallCenterCurve !=null)
                    m_Curve = wallCenterCurve.Curve;
            }

            // Without a curve no line shape can be built, so the export of this element stops with
            // an exception.
            if (m_Curve == null)
            {
                throw new InvalidOperationException("创建墙裙几何信息失败！");
            }

            List<NGfc2LineShape> linShapeList = new List<NGfc2LineShape>();       
            NGfc2LineShape lineShape = new NGfc2LineShape();
           
            // The curve is flattened to 2D under the given transform; its end Z values are carried
            // separately as start and end heights.
            lineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_Curve, transform));

            lineShape.setStartPtHeight(m_Curve.GetEndPoint(0).Z * ExportUtils.MSCALE);
            lineShape.setEndPtHeight(m_Curve.GetEndPoint(1).Z * ExportUtils.MSCALE);
            lineShape.setLocalCoordinate(m_ModelExporter.GetCoordinateId());       
            // Width, left width and E_S_Elevation are fixed values, not read from the element.
            lineShape.setWidth(1.0);
            lineShape.setLeftWidth(1.0);
            lineShape.setE_S_Elevation(100.0);

            linShapeList.Add(lineShape);
            return linShapeList;
        }
    }

    /// <summary>
    /// Exports a GDado held in DrawObj rather than reading a Revit element and host wall.
    /// </summary>
    public class NGfcLineDadoExporter : GfcObjectExporter<GfcLineDado, NGfc2LineShape>
    {
        public NGfcLineDadoExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        protected override void createElement()
        {
            // DrawObj must be a GDado; anything else throws before any value is set.
            if (!(DrawObj is GDado))
            {
                throw new InvalidOperationException("不支持的踢脚类型！");
            }

            GDado lineDado = DrawObj as GDado;

            _gfcElement.setThickness(Convert.ToInt32(lineDado.Thickness * ExportUtils.MMSCALE));
            _gfcElement.setAxisOffset(Convert.ToInt32(lineDado.AxisOffset * ExportUtils.MMSCALE));    
            _gfcElement.setHeight(lineDado.Height * ExportUtils.MMSCALE);          
            // Bottom elevations are written as plain strings of the scaled Z, with no floor
            // elevation subtracted.
            _gfcElement.setEndPtBottomElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(lineDado.EndBottomPt.Z * ExportUtils.MSCALE)));
            _gfcElement.setStartPtBottomElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(lineDado.StartBottomPt.Z * ExportUtils.MSCALE)));
            // Interior maps to the Outter flag and non-interior to Inner.
            if (lineDado.Interior)
                _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
            else
                _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
        }

        protected override List<NGfc2LineShape> createShape()
        {
            if (!(DrawObj is GDado))
            {
                throw new InvalidOperationException("墙裙类型不支持导出");
            }

            GDado lineDado = DrawObj as GDado;

            List<NGfc2LineShape> ss = new List<NGfc2LineShape>();
            NGfc2LineShape lineShape = new NGfc2LineShape();
            // No transform is passed here, and no width or elevation constants are set on the
            // shape.
            lineShape.setLine(GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, lineDado.Location));         

            lineShape.setStartPtHeight(lineDado.Location.GetEndPoint(0).Z * ExportUtils.MSCALE);
            lineShape.setEndPtHeight(lineDado.Location.GetEndPoint(1).Z * ExportUtils.MSCALE);
            lineShape.setLocalCoordinate(_exporter.CoordinateGfcId);

            ss.Add(lineShape);
            return ss;
        }
    }
}
