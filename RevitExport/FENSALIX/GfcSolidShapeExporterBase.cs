/*
 * Abstract base for element exporters that write a solid shape built from the element and
 * transform, holding angle, mirror, elevation and polygon-id state for derived exporters.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;


namespace RevitExport.FENSALIX
{
    public abstract class GfcSolidShapeExporterBase<TGfcElement> : GfcEntityExporter<TGfcElement, NGfc2SolidShape>
        where TGfcElement : NGfc2Entity, System.ICloneable
    {
        protected double m_angel;
        protected bool m_isMirror;
        protected double m_TopElev;
        protected double m_LowElev;
        /// <summary>
        /// Starts at -1, the value the shown code uses for no id.
        /// </summary>
        protected int m_PolyId = -1;

        public GfcSolidShapeExporterBase(GfcModelExporter exporter) : base(exporter, null) { }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
