/*
 * Exports a GInsulatingLayer draw object as a line insulating layer. createElement checks that
 * DrawObj is a GInsulatingLayer with a parent. It then writes the name and material from the layer
 * name, the thickness in whole millimetres, the axis offset in millimetres and the four corner
 * elevations as metre strings. createShape builds one line shape from the layer's Location. When
 * ArcInfo is set, it first writes an arc info entity with a signed radius and arch height.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class NGfcLineInsulatingLayerExporter : GfcObjectExporter<GfcLineInsulatingLayer, NGfc2LineShape>
    {
        public NGfcLineInsulatingLayerExporter(GfcExporter exporter)
            : base(exporter)
        { }

        protected override void createElement()
        { 
            // Both methods throw for any draw object that is not a GInsulatingLayer.
            if (!(DrawObj is GInsulatingLayer))
            {
                throw new InvalidOperationException();
            }
            GInsulatingLayer curGLayer = DrawObj as GInsulatingLayer;
            if (string.IsNullOrEmpty(curGLayer.Parent))
            {
                throw new InvalidOperationException("保温层没有父图元");
            }

            _gfcElement.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, curGLayer.Name));
            // Thickness is rounded to a whole number by Convert.ToInt32, while the axis offset
            // keeps its fraction.
            int thickness = Convert.ToInt32(UnitConverter.CovertFromAPI(curGLayer.Thickness, DisplayUnitType.DUT_MILLIMETERS));
            _gfcElement.setThickness(thickness);
            _gfcElement.setAxisOffset(UnitConverter.CovertFromAPI(curGLayer.AxisOffset, DisplayUnitType.DUT_MILLIMETERS));
            // Each corner elevation is the point's Z converted to metres and written as a string
            // entry.
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(curGLayer.StartTopPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setStartPtBtmElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(curGLayer.StartBottomPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setEndPtBtmElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(curGLayer.EndBottomPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(curGLayer.EndTopPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setMaterial(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, curGLayer.Name));
        }

        protected override List<NGfc2LineShape> createShape()
        {
            if (!(DrawObj is GInsulatingLayer))
            {
                throw new InvalidOperationException();
            }
            GInsulatingLayer curGLayer = DrawObj as GInsulatingLayer;
            List<NGfc2LineShape> lineShapeList = new List<NGfc2LineShape>();
            NGfc2LineShape lineShape = new NGfc2LineShape();
            Arc arc = curGLayer.ArcInfo;
            if (arc != null)
            {
                NGfc2LineArcInfo arcInfo = new NGfc2LineArcInfo();
                double radius = arc.Radius;
                // Arch height and chord length are derived from the arc by SlabOperation.
                double archHeight = SlabOperation.GetArchHeight(arc);
                double archChord = SlabOperation.GetArchChord(arc, archHeight);
                XYZ middle = CurveUtils.GetCurveCenter(arc);
                // An arc whose midpoint lies below its centre's Z gets a negative radius, and the
                // arch height then takes the same sign. For example, radius 2 and height 0.5
                // become -2 and -0.5.
                if (middle.Z < arc.Center.Z)
                {
                    radius = -radius;
                }
                if (radius < 0)
                {
                    archHeight = -archHeight;
                }
                // The arc centre is exported as a 2D base point.
                arcInfo.setBasePoint(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, arc.Center));
                arcInfo.setArchHeight(archHeight * ExportUtils.MMSCALE);
                // The chord is halved before scaling, because the format stores a half chord
                // length.
                arcInfo.setHalfChordLength(archChord / 2 * ExportUtils.MMSCALE);
                arcInfo.setRadius(radius * ExportUtils.MMSCALE);
                arcInfo.setDefineByRadius(false);
                // WriteEntity's result is stored on the line shape as its arc info reference.
                lineShape.setArcInfo(_exporter.GfcFileWriter.WriteEntity(arcInfo));
            }
            lineShape.setLine(GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, curGLayer.Location));
            // Start and end heights are the Location end-point Z values scaled by MSCALE.
            lineShape.setStartPtHeight(curGLayer.Location.GetEndPoint(0).Z * ExportUtils.MSCALE);
            lineShape.setEndPtHeight(curGLayer.Location.GetEndPoint(1).Z * ExportUtils.MSCALE);
            lineShapeList.Add(lineShape);
            return lineShapeList;
        }
    }
}
