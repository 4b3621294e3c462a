/*
 * Exports an insulating layer attached to a host wall as a line element. createElement works out
 * the name, the thickness and the layer curve m_Curve, and writes these with the four elevation
 * ids and an axis offset. The curve comes from the element's own location when m_SurfaceInfo is
 * null. Otherwise it comes from the surface info: it is transformed, clipped to the host curve and
 * aligned to the host's direction. createShape must run after createElement, because it turns
 * m_Curve into a single 2D line shape.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    public class GfcLineInsulatingLayerExporter : WallDecorateBase<GfcLineInsulatingLayer, NGfc2LineShape>
    {
        public GfcLineInsulatingLayerExporter(GfcModelExporter exporter) : base(exporter)
        { }


        protected override void createElement(Element element, GFloor gFloor)
        {
            string name = "";
            double thickness = 0;
            double axisOffset = 0;
            var data = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            // Without surface info, the name and thickness come from the element and its WallType;
            // if the type is not a WallType, the thickness stays 0.
            if (m_SurfaceInfo == null) 
            {   
                name = element.Name;
                WallType wallType = element.Document.GetElement(element.GetTypeId()) as WallType;
                if (wallType != null)
                {
                    // The width is scaled by MMSCALE, and Convert.ToInt32 then rounds it to the
                    // nearest whole number, sending .5 to the even neighbour.
                    thickness = Convert.ToInt32(wallType.Width * ExportUtils.MMSCALE);
                }
                // Family-instance and face-wall hosts use the layer element's own location curve
                // unchanged; other hosts get the curve shifted by MoveCurve.
                if (m_HostWall is FamilyInstance || m_HostWall is FaceWall)
                {
                    LocationCurve dicLocation = (element as Wall).Location as LocationCurve;
                    if (dicLocation != null)
                    {
                        m_Curve = dicLocation.Curve;
                    }
                }
                else
                {
                    Curve moveCurve = MoveCurve(element, m_ModelExporter.ListData);
                    axisOffset = GeometryUtil.ptOnLeft(moveCurve, m_HostCurve) ? thickness : 0;
                    m_Curve = moveCurve;
                }
            }
            else
            {
                name = m_SurfaceInfo.Name;
                thickness = Convert.ToInt32(m_SurfaceInfo.Thickness * ExportUtils.MMSCALE);
                m_Curve = m_SurfaceInfo.Location.CreateTransformed(data.Transform);
                // The transformed surface curve is clipped against the host curve. It is then
                // reversed if it runs the other way, so that its start and end match the host's.
                m_Curve = CurveUtils.InterceptCurve(m_HostCurve, m_Curve);
                if (!GeometryUtil.IsDirectionSame(m_Curve, m_HostCurve))
                {
                    m_Curve = MultiVersionFunctions.ReverseCurve(m_Curve);        
                }
            }
            // The axis offset is the full thickness when ptOnLeft reports the layer curve on the
            // left of the host curve, and otherwise 0. For example, a 50 mm layer on the left gets
            // 50.
            axisOffset = GeometryUtil.ptOnLeft(m_Curve, m_HostCurve) ? thickness : 0;
            m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, name));
            m_GfcElement.setThickness(thickness);
            m_GfcElement.setStartPtTopElev(m_TopStId);
            m_GfcElement.setStartPtBtmElev(m_BottomStId);
            m_GfcElement.setEndPtBtmElev(m_BottomEndId);
            m_GfcElement.setEndPtTopElev(m_TopEndId);
            // The material is written with the same string as the name.
            m_GfcElement.setMaterial(GfcCommonExporter.ExportString(m_ModelExporter.Writer, name));
            m_GfcElement.setAxisOffset(axisOffset);
        }


        protected override List<NGfc2LineShape> createShape(Element element, Transform transform)
        {
            // m_Curve is assigned only in createElement, so calling this first, or with a failed
            // curve lookup, throws.
            if (m_Curve == null)
            {
                throw new InvalidOperationException("创建保温层几何信息失败！");
            }
            List<NGfc2LineShape> lineShapeList = new List<NGfc2LineShape>();
            NGfc2LineShape lineShape = new NGfc2LineShape();
            // An m_ArcInfo of -1 is skipped; any other value is set as the shape's arc info
            // reference.
            if (m_ArcInfo != -1)
            {
                lineShape.setArcInfo(m_ArcInfo);
            }
            lineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_Curve, transform));
            // Start and end heights are the curve's end-point Z values scaled by MSCALE.
            lineShape.setStartPtHeight(m_Curve.GetEndPoint(0).Z * ExportUtils.MSCALE);
            lineShape.setEndPtHeight(m_Curve.GetEndPoint(1).Z * ExportUtils.MSCALE);
            lineShapeList.Add(lineShape);
            return lineShapeList;
        }
    }
}
