/*
 * Exports an eave that was recognised as an irregular solid. The shape comes from the inherited
 * createSolidShape with false as the third argument. The only attribute is the concrete grade that
 * GfcModelExporter.GetConcGrade finds for the element in m_ModelExporter.CurData.
 */
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.Other;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{
    public class GfcEaveExporter : GfcEntityExporter<GfcEave, NGfc2SolidShape>
    {
        public GfcEaveExporter(GfcModelExporter exporter) : base(exporter)
        {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            int concreteGradeVal = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // A result of -1 means no grade was found, so the attribute is left unset instead of
            // being written as -1.
            if (-1!= concreteGradeVal)
            {
                m_GfcElement.setConcGrade(concreteGradeVal);
            }
        }

        /// <summary>
        /// 创建图形
        /// </summary>
        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
    
}
