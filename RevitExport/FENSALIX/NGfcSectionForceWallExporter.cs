/*
 * Writes an irregular-section shear wall from an analyzed GSectionWall rather than from a Revit
 * element. createElement writes the wall's profile as the section, the bottom elevations from the
 * location curve's ends relative to the owning floor, and the stored axis offset. createShape
 * emits one section-line shape along that same curve.
 */
namespace RevitExport.FENSALIX
{
    using System;
    using System.Collections.Generic;
    using RevitAnalyzer.RevitConverter.Entity;
    using RevitExport.FENSALIX.ExportFoundation;
    using RevitExport.FENSALIX.ModelWraper;

    public class NGfcSectionForceWallExporter : NGfcNomalWallExporter<GfcForceAbnormityWall, NGfc2SectionLineShape>
    {
        public NGfcSectionForceWallExporter(GfcExporter exporter)
              : base(exporter)
        { 
        }

        protected override void createElement()
        {
            // Any other draw object type is rejected with an exception, and createShape applies
            // the same check.
            if (!(this.DrawObj is GSectionWall))
            {
                throw new InvalidOperationException("不支持的墙类型!");
            }

            GSectionWall gWall = this.DrawObj as GSectionWall;

            this._gfcElement.setSection(GfcGeometryExporter.ExportSection(this._exporter.GfcFileWriter, gWall.Profile));

            int startElveation = GfcCommonExporter.ExportElev(this._exporter.GfcFileWriter, gWall.Location.GetEndPoint(0).Z * ExportUtils.MSCALE - this._belongFloor.Elevation, "层底标高");
            this._gfcElement.setStartPtBtmElev(startElveation);

            int endElveation = GfcCommonExporter.ExportElev(this._exporter.GfcFileWriter, gWall.Location.GetEndPoint(1).Z * ExportUtils.MSCALE - this._belongFloor.Elevation, "层底标高");
            this._gfcElement.setEndPtBtmElev(endElveation);

            this._gfcElement.setAxisOffset(gWall.AxisOffset);
        }

        protected override List<NGfc2SectionLineShape> createShape()
        {
            if(!(this.DrawObj is GSectionWall))
            {
                throw new InvalidOperationException("不支持的墙类型!");
            }

            GSectionWall gWall = this.DrawObj as GSectionWall;
            List<NGfc2SectionLineShape> result = new List<NGfc2SectionLineShape>();

            NGfc2SectionLineShape lineShape = new NGfc2SectionLineShape();
            // The location curve is exported to 2D with no transform argument, so it keeps the
            // coordinates it already has.
            lineShape.setLine(GfcGeometryExporter.ExportCurve2d(this._exporter.GfcFileWriter, gWall.Location));
            result.Add(lineShape);

            return result;
        }
    }
}
