namespace RevitExport.FENSALIX
{
    using System;
    using RevitAnalyzer.RevitConverter.Entity;
    using RevitExport.FENSALIX.ExportFoundation;
    using RevitExport.FENSALIX.ModelWraper;

    internal class NGfcNormalForceWallExporter : NGfcNomalWallExporter<GfcForceNormalWall, NGfc2LineShape>
    {
        public NGfcNormalForceWallExporter(GfcExporter exporter)
              :base(exporter)
        {
        }

        protected override void createElement()
        {
            // Only GWall draw objects are supported; any other kind throws.
            if (!(this.DrawObj is GWall))
            {
                throw new InvalidOperationException("不支持的墙类型！");
            }

            GWall gWall = this.DrawObj as GWall;

            this._gfcElement.setThickness(Convert.ToInt32(gWall.Thickness * ExportUtils.MMSCALE));
            // Integer division halves the rounded millimetre thickness.
            this._gfcElement.setAxisOffset(Convert.ToInt32(gWall.Thickness * ExportUtils.MMSCALE) / 2);

            this._gfcElement.setEndPtBtmElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.EndBottomPt.Z * ExportUtils.MSCALE)));
            this._gfcElement.setEndPtTopElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.EndTopPt.Z * ExportUtils.MSCALE)));
            this._gfcElement.setStartPtBtmElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.StartBottomPt.Z * ExportUtils.MSCALE)));
            this._gfcElement.setStartPtTopElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.StartTopPt.Z * ExportUtils.MSCALE)));

            // Interior maps to the inner flag and non-interior to outer.
            if (((RevitAnalyzer.RevitConverter.Entity.GWall)this.DrawObj).Interior)
            {
                this._gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
            }
            else
            {
                this._gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
            }
        }
    }
}
