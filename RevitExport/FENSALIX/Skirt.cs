/*
 * Exports skirtings as line elements. GfcLineSkirtExporter works from a Revit element and the
 * fields set up by WallDecorateBase. It writes floor-relative bottom elevations, thickness, height
 * and axis offset, and produces one line shape from m_Curve, falling back to a wall's location
 * curve. NGfcLineSkirtExporter reads the same kinds of values from a GSkirt draw object and throws
 * when the draw object is of any other type.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System;

using braletor.objectbufnet;
using GLDRevitAPI;
using RevitGeometryUtil;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;

namespace RevitExport.FENSALIX
{
    public class GfcLineSkirtExporter : WallDecorateBase<ModelWraper.GfcLineSkirt, NGfc2LineShape>
    {
        public GfcLineSkirtExporter(GfcModelExporter exporter) : base(exporter) { }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            base.createElement(element, gFloor);
            //设置厚度，并注意单位换算
            //设置轴线偏移，注意单位换算
            //设置修饰层高度，并注意单位换算
            //设置修饰层层底标高，并注意单位换算
            //这个踢脚尺寸信息相对于所在楼层的层底
            m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_EndElev * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高"));
            // Start and end elevations are scaled by MSCALE before the floor elevation is
            // subtracted, so they are written relative to the floor's base.
            m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_StElev * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高"));
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour, rather than truncating.
            m_GfcElement.setThickness(Convert.ToInt32(m_Thickness * ExportUtils.MMSCALE));
            m_GfcElement.setHeight(m_Height * ExportUtils.MMSCALE);
            // Only a skirting on the left side is offset, and by its scaled thickness. A left
            // offset under 50 is raised to 50: a scaled thickness of 20 gives 50, 80 stays 80, and
            // a right-side skirting gives 0.
            double dOffset = m_BLeft ? m_Thickness * ExportUtils.MMSCALE : 0;
            m_GfcElement.setAxisOffset(dOffset < 50 && m_BLeft ? 50 : dOffset);
        }

        protected override List<NGfc2LineShape> createShape(Element element, Transform transform)
        {
            //如果曲线是null，尝试取墙的定位线
            if (m_Curve == null)
            {
                if ((element is Wall))
                {
                    var locationCurve = element.Location as LocationCurve;
                    if (locationCurve != null)
                    {
                        m_Curve = locationCurve.Curve;
                    }
                }
            }
            // Throws when m_Curve was unset and the element is not a Wall or has no location
            // curve.
            if (m_Curve == null)
            {
                throw new InvalidOperationException("创建踢脚几何信息失败！");
            }
            var gfcLineList = new List<NGfc2LineShape>();

            var gfcLineShape = new NGfc2LineShape();
            gfcLineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_Curve, transform));
            gfcLineShape.setStartPtHeight(m_Curve.GetEndPoint(0).Z * ExportUtils.MSCALE); // Z轴高度
            gfcLineShape.setEndPtHeight(m_Curve.GetEndPoint(1).Z * ExportUtils.MSCALE);
            gfcLineShape.setLocalCoordinate(m_ModelExporter.GetCoordinateId());
            // Width, left width and the E_S elevation are fixed values, regardless of the element.
            gfcLineShape.setWidth(1);
            gfcLineShape.setLeftWidth(1);
            gfcLineShape.setE_S_Elevation(100);
            gfcLineList.Add(gfcLineShape);
            return gfcLineList;
        }
    }

    public class NGfcLineSkirtExporter : GfcObjectExporter<ModelWraper.GfcLineSkirt, NGfc2LineShape>
    {
        public NGfcLineSkirtExporter(GfcExporter exporter) : base(exporter) { }

        protected override void createElement()
        {
            var gSkirt = this.DrawObj as GSkirt;
            if (gSkirt == null)
            {
                throw new InvalidOperationException("不支持的踢脚类型！");
            }
            //设置厚度，并注意单位换算
            //设置轴线偏移，注意单位换算
            //设置修饰层高度，并注意单位换算
            //设置修饰层层底标高，并注意单位换算
            //这个踢脚尺寸信息相对于所在楼层的层底
            _gfcElement.setThickness(Convert.ToInt32(gSkirt.Thickness * ExportUtils.MMSCALE));
            // Unlike the Revit-element path, the axis offset comes straight from the GSkirt, with
            // no side check and no 50 minimum.
            _gfcElement.setAxisOffset(Convert.ToInt32(gSkirt.AxisOffset * ExportUtils.MMSCALE));
            _gfcElement.setHeight(gSkirt.Height * ExportUtils.MMSCALE);
            // These elevations are the absolute endpoint Z values scaled by MSCALE and written as
            // strings, with no floor subtraction.
            _gfcElement.setEndPtBottomElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(gSkirt.EndBottomPt.Z * ExportUtils.MSCALE)));
            _gfcElement.setStartPtBottomElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(gSkirt.StartBottomPt.Z * ExportUtils.MSCALE)));
        }

        protected override List<NGfc2LineShape> createShape()
        {
            if (!(this.DrawObj is GSkirt gSkirt))
            {
                throw new InvalidOperationException("踢脚类型不支持导出");
            }
            var gfcLineList = new List<NGfc2LineShape>();

            var gfcLineShape = new NGfc2LineShape();
            // The location curve is exported without a transform, unlike the Revit-element path.
            gfcLineShape.setLine(GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, gSkirt.Location));
            gfcLineShape.setStartPtHeight(gSkirt.Location.GetEndPoint(0).Z * ExportUtils.MSCALE); // Z轴高度
            gfcLineShape.setEndPtHeight(gSkirt.Location.GetEndPoint(1).Z * ExportUtils.MSCALE);
            gfcLineShape.setLocalCoordinate(_exporter.CoordinateGfcId);
            gfcLineList.Add(gfcLineShape);
            return gfcLineList;
        }
    }
}
