namespace RevitExport.FENSALIX
{
    using Autodesk.Revit.DB;

    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// The gfc curtain wall export context.
    /// </summary>
    public class GfcCurtainWallExportContext : GFcWallExportContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GfcCurtainWallExportContext"/> class.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="modelExporter">
        /// The model exporter.
        /// </param>
        public GfcCurtainWallExportContext(Element element, GfcModelExporter modelExporter)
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
            // Irregular solids go to the solid curtain-wall exporter; everything else is handled
            // by extend/split calculation.
            if (this.IsAbnormitySolid())
            {
                return new GfcCurtainWallExporter(this.m_ModelExporter);
            }
            
            return new WallExtendExporter(this.m_ModelExporter);
        }
    }
}
