/*
 * Selects the exporter for one column element: a solid exporter when the converter reports
 * abnormal geometry, otherwise a point exporter. The abnormality test also yields NormalColumnData
 * through an out parameter. That data is kept in a field and handed to the point exporter together
 * with the column type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCControls;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.CommonEntity;
using RevitExport.FENSALIX.Column;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 柱构件的输出环境
    /// </summary>
    public class GfcColumnExportContext : GfcExportContext
    {
        /// <summary>
        /// Filled only through the out parameter of IsAbnormality inside IsAbnormitySolid; the
        /// constructor passes on whatever value it holds when its body runs.
        /// </summary>
        private NormalColumnData columnData;

        public GfcColumnExportContext(Element element, NGfc2ColumnType columnType, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
            // Both exporter classes get the column type, but only the point exporter also receives
            // the column data.
            if (m_Exporter is GfcColumnExporter)
            {
                (m_Exporter as GfcColumnExporter).m_columnType = columnType;
            }
            else if (m_Exporter is GfcPointColumnExporter)
            {
                (m_Exporter as GfcPointColumnExporter).m_columnType = columnType;
                (m_Exporter as GfcPointColumnExporter).ColumnData = columnData;
            }
        }

        #region IContext methods
        protected override IGfcExporter switchExporter()
        {
            //是否异形
            if (this.IsAbnormitySolid())
            {
                return new GfcColumnExporter(m_ModelExporter);
            }
            else
            {
                return new GfcPointColumnExporter(m_ModelExporter);
            }
        }

        protected override bool IsAbnormitySolid()
        {
            //是否异形几何
            if (GColumnConverterHelper.IsAbnormality(m_Element,
                                                     m_ModelExporter.CurData.Transform,
                                                     GElementType.KJColumn,
                                                     m_ModelExporter.CurData.UniqueID, out columnData))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
