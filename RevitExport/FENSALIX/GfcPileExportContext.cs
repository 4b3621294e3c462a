/*
 * Picks the exporter for a pile element. Piles that DORLETORColumnoperation.IsPodetium accepts go
 * to GfcSectionlPileExporter, and all other piles go to the solid-based GfcPileExporter.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{
    public class GfcPileExportContext : GfcExportContext
    {
        public GfcPileExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcPileExporter(m_ModelExporter);
            }
            else
            {
                return new GfcSectionlPileExporter(m_ModelExporter);
            }
        }

        /// <summary>
        /// The element's location curve is passed when the element has one, and null otherwise. A
        /// result of true sends the element to the solid exporter.
        /// </summary>
        protected override bool IsAbnormitySolid()
        {
            try
            {
                Curve curve = null;
                if (m_Element.Location != null && m_Element.Location is LocationCurve)
                {
                    curve = (m_Element.Location as LocationCurve).Curve;
                }

                return !DORLETORColumnoperation.IsPodetium(m_Element, curve);
            }
            catch
            {
                // Any exception during the check also routes the element to the solid exporter.
                return true;
            }
        }
    }
}
