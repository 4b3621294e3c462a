namespace RevitExport.FENSALIX
{
    using System;
    using RevitAnalyzer.RevitConverter.Entity;
    using RevitExport.FENSALIX.ExportFoundation;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// The n gfc normal curtain wall exporter.
    /// </summary>
    public class NGfcNormalCurtainWallExporter : NGfcNomalWallExporter<GfcLineCurtainWall, NGfc2LineShape>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NGfcNormalCurtainWallExporter"/> class.
        /// </summary>
        /// <param name="exporter">
        /// The exporter.
        /// </param>
        public NGfcNormalCurtainWallExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        /// <inheritdoc />
        protected override void createElement()
        {
            // Only GWall draw objects are supported; any other kind throws.
            if (!(this.DrawObj is GWall))
            {
                throw new InvalidOperationException("不支持的墙类型！");
            }

            GWall gWall = this.DrawObj as GWall;

            // Thickness is converted from feet to millimetres and rounded, e.g. 0.82 ft gives 250
            // mm.
            this._gfcElement.setThickness(Convert.ToInt32(gWall.Thickness * ExportUtils.MMSCALE));

            // The offset is half the rounded thickness using integer division, so 251 mm gives
            // 125.
            this._gfcElement.setAxisOffset(Convert.ToInt32(gWall.Thickness * ExportUtils.MMSCALE) / 2);

            // Elevations are absolute Z in metres written as strings.
            this._gfcElement.setEndPtBtmElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.EndBottomPt.Z * ExportUtils.MSCALE)));
            this._gfcElement.setEndPtTopElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.EndTopPt.Z * ExportUtils.MSCALE)));
            this._gfcElement.setStartPtBtmElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.StartBottomPt.Z * ExportUtils.MSCALE)));
            this._gfcElement.setStartPtTopElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, Convert.ToString(gWall.StartTopPt.Z * ExportUtils.MSCALE)));

            // An interior draw object is written with the inner flag and a non-interior one with
            // the outer flag.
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
