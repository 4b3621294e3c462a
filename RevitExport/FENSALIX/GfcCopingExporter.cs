/*
 * Exports a coping as a solid only. createElement leaves every attribute untouched, and
 * createShape gets its geometry from the inherited createSolidShape with false as the third
 * argument. GfcCopingExportContext uses it for copings that its irregular-solid check accepts.
 */
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.Other;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using System.Windows.Forms;
using RevitExport.FENSALIX.Other.Coping;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 压顶导出器
    /// </summary>
    public class GfcCopingExporter : GfcEntityExporter<GfcCoping, NGfc2SolidShape>
    {
        public GfcCopingExporter(GfcModelExporter exporter) : base(exporter)
        {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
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
