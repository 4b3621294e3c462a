namespace RevitExport.FENSALIX
{
    using Autodesk.Revit.DB;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// The gfc force wall export context.
    /// </summary>
    public class GfcForceWallExportContext : GFcWallExportContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GfcForceWallExportContext"/> class.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="modelExporter">
        /// The model exporter.
        /// </param>
        public GfcForceWallExportContext(Autodesk.Revit.DB.Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        /// <summary>
        /// The switch exporter.
        /// </summary>
        /// <returns>
        /// The exporter.
        /// </returns>
        protected override IGfcExporter switchExporter()
        {
            // Irregular solids use the solid shear-wall exporter; regular walls go through
            // extend/split calculation.
            if (this.IsAbnormitySolid())
            {
                return new GfcForceWallExporter(this.m_ModelExporter);
            }

            return new WallExtendExporter(this.m_ModelExporter);
        }
    }
}
