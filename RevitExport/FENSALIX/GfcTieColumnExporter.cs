/*
 * Exports tie columns, choosing one of two exporters for each element.
 * GfcTieColumnContext.switchExporter asks IsAbnormitySolid. A slanted column, or one whose
 * geometry GColumnConverterHelper calls abnormal, goes to GfcTieColumnExporter as a solid shape.
 * Any other column goes to GfcPointTieColumnExporter, which writes a point column with elevations,
 * concrete grade and section. IsAbnormitySolid also gets the column data from the helper through
 * an out argument, and the context's constructor hands that data to the point exporter. The solid
 * exporter sets no attributes and places the column on one floor only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 构造柱
    /// </summary>
    public class GfcPointTieColumnExporter : GfcColumnExporterBase<GfcPointTieColumn>
    {
        public GfcPointTieColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            base.createElement(element, gFloor);
            // Elevations are written relative to the floor: a top of 12.0 on a floor at 9.0 gives
            // 3.0, in whatever unit both values share.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                m_TopElev - gFloor.Elevation, "层底标高"));
            m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                m_LowElev - gFloor.Elevation, "层底标高"));
            int grade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // GetConcGrade returns -1 when no grade is found, and the attribute is then left
            // unset.
            if (-1 != grade)
            {
                m_GfcElement.setConcGrade(grade);
            }
            m_GfcElement.setSection(this.GetSection(ColumnData.SectionProfile));
        }
    }

    public class GfcTieColumnExporter : GfcEntityExporter<GfcTieColumn, NGfc2SolidShape>
    {
        public GfcTieColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override List<GFloor> GetGFloors(Element element)
        {

            RevitData data = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            Dictionary<GFloor, HashSet<int>> pair = data.FloorBelongTable;
            List<GFloor> contentGfloor = new List<GFloor>();
            foreach (KeyValuePair<GFloor, HashSet<int>> temp in pair)
            {
                // Every floor whose member set holds the element's id is collected, in the
                // dictionary's enumeration order.
                if (temp.Value.Contains(element.Id.IntegerValue))
                {
                    contentGfloor.Add(temp.Key);
                }
            }
            List<GFloor> retGFloor = new List<GFloor>();
            // Only the last collected floor is returned; if no floor holds the id, Last throws
            // InvalidOperationException.
            retGFloor.Add(contentGfloor.Last());
            return retGFloor;
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return this.createSolidShape(element, transform, false);
        }
    }

    public class GfcTieColumnContext : GfcExportContext
    {
        private NormalColumnData columnData;

        public GfcTieColumnContext(Element element, GfcModelExporter modelExporter)
        : base(element, modelExporter)
        {
            // columnData is written only through the out argument of IsAbnormality. A slanted
            // column returns before that call, but it gets the solid exporter. The point exporter,
            // which reads ColumnData.SectionProfile, is therefore only used on the path where the
            // data was filled.
            if (m_Exporter is GfcPointTieColumnExporter)
            {
                (m_Exporter as GfcPointTieColumnExporter).ColumnData = columnData;
            }
        }

        #region IContext methods
        protected override IGfcExporter switchExporter()
        {
            //是否异形
            if (this.IsAbnormitySolid())
            {
                return new GfcTieColumnExporter(m_ModelExporter);
            }
            else
            {
                return new GfcPointTieColumnExporter(m_ModelExporter);
            }
        }

        protected override bool IsAbnormitySolid()
        {
            var heightMode = m_Element.get_Parameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM);
            // A missing parameter counts as vertical; any nonzero value marks the column as
            // slanted.
            bool isAbnormityCeiling = (heightMode != null && heightMode.AsInteger() != 0) ? true : false;
            if (isAbnormityCeiling)
            {
                return true;
            }

            //是否异形几何
            if (GColumnConverterHelper.IsAbnormality(m_Element,
                                                     m_ModelExporter.CurData.Transform,
                                                     GElementType.TieColumn,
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
