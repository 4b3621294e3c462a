/*
 * Analyses a sump element and chooses how to export it: irregular sumps go out as solids and the
 * rest as section sumps. The analysis writes its parameters into the static m_SumpParam, which is
 * shared by all contexts.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{
    public class GfcSumpExportContext:GfcExportContext
    {
        public static SumpParam m_SumpParam;

        public GfcSumpExportContext(Element element, GfcModelExporter modelExporter)
            :base(element, modelExporter)
        {
        }
        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcSumpExporter(m_ModelExporter);
            }
            return new GfcSectionSumpExporter(m_ModelExporter);
        }

        protected override bool IsAbnormitySolid()
        {
            return FoundationOperation.IsSumpAbnormality(m_Element,ref m_SumpParam);
        }
    }
}
