/*
 * Exports custom point elements as solid shapes built from the element geometry, adding a concrete
 * grade when one is found.
 */
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;


namespace RevitExport.FENSALIX
{
    public class GfcCustomPointExporter : GfcEntityExporter<GfcCustomPoint,NGfc2SolidShape>
    {
        public GfcCustomPointExporter(GfcModelExporter exporter) : base(exporter, null) { }

        protected override void createElement(Element element, GFloor gFloor)
        {
            //获取混凝土等级
            int conGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // -1 from GetConcGrade means no grade, and the element is left without one.
            if (-1 != conGrade)
            {
                m_GfcElement.setConcGrade(conGrade);
            }
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
