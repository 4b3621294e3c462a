/*
 * Fills a GfcPointColumn element after the base column exporter has set it up: column type, top
 * and bottom elevations relative to the floor, section and, when one is found, concrete grade.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenbeZa;
using ZenbeZa.Structure;
using GLDRevitAPI;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    class GfcPointColumnExporter : GfcColumnExporterBase<GfcPointColumn>
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="exporter">导出器</param>
        public GfcPointColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

       
        private const string ZM = "柱名";
        /// <summary>
        /// 角筋/全部纵筋
        /// </summary>
        private const string QBZJ = "角筋/全部纵筋";
        /// <summary>
        /// B边箍筋
        /// </summary>
        private const string BHoopBar = "B边箍筋";
        /// <summary>
        /// H边箍筋
        /// </summary>
        private const string HHoopBar = "H边箍筋";
        /// <summary>
        /// X向纵筋/分布筋
        /// </summary>
        private const string XVertBar = "X向纵筋/分布筋";
        /// <summary>
        /// Y向纵筋/固定筋
        /// </summary>
        private const string YVertBar = "Y向纵筋/固定筋";
        /// <summary>
        /// 节点核心区
        /// </summary>
        private const string JDHXQ = "节点核心区";
       
        /// <summary>
        /// Written onto each element as its column type; nothing in this class assigns it, so the
        /// owner must set it before exporting.
        /// </summary>
        public NGfc2ColumnType m_columnType;

        Dictionary<string, GRebarSet> m_sectionMap = new Dictionary<string, GRebarSet>();
        Dictionary<string, int> m_elemCountMap = new Dictionary<string, int>();
        protected override void createElement(Autodesk.Revit.DB.Element element, GFloor gFloor)
        {
            // m_TopElev, m_LowElev and ColumnData, used below, are members of the base class and
            // are read after this base setup.
            base.createElement(element, gFloor);


            // After the type, the top and bottom elevations are written relative to
            // gFloor.Elevation; for example, a top at 7.2 on a floor at 3.6 gives 3.6. The section
            // is taken from ColumnData.SectionProfile.
            m_GfcElement.setColumnType(m_columnType);
            
            MultiVersionFunctions.GetElementParameter(element, JDHXQ);

            
            // set TopElev
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, this.m_TopElev - gFloor.Elevation, "层底标高"));
            // set LowElev
            m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, this.m_LowElev - gFloor.Elevation, "层底标高"));
            // set Section
            m_GfcElement.setSection(this.GetSection(this.ColumnData.SectionProfile));
            // GetConcGrade returns -1 when no grade is found, and in that case no grade is set on
            // the element.
            int gradeId = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            if (-1 != gradeId)
            {
                m_GfcElement.setConcGrade(gradeId);
            }
        }
    }
}
