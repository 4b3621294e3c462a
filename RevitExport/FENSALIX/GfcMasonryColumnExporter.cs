/*
 * Exports masonry columns. The context treats a column as irregular when it is slanted or its
 * geometry test fails, and sends those to the solid-shape exporter. Other columns go to the point
 * exporter, which writes top and bottom elevations relative to the floor and a section from the
 * parsed column data. The solid exporter puts each column on the last floor that the floor table
 * lists for it.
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
    /// 砌体柱
    /// </summary>
    public class GfcMasonryColumnExporter : GfcEntityExporter<GfcMasonryColumn, NGfc2SolidShape>
    {
        public GfcMasonryColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// Collects every floor whose id set contains this element and keeps only the last match,
        /// so the column is written once; with no match, Last throws.
        /// </summary>
        protected override List<GFloor> GetGFloors(Element element)
        {

            RevitData data = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            Dictionary<GFloor, HashSet<int>> pair = data.FloorBelongTable;
            List<GFloor> contentGfloor = new List<GFloor>();
            foreach (KeyValuePair<GFloor, HashSet<int>> temp in pair)
            {
                if (temp.Value.Contains(element.Id.IntegerValue))
                {
                    contentGfloor.Add(temp.Key);
                }
            }
            List<GFloor> retGFloor = new List<GFloor>();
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

    public class GfcMasonryColumnContext : GfcExportContext
    {
        /// <summary>
        /// Filled through the out argument of GColumnConverterHelper.IsAbnormality; the constructor
        /// hands it to the point exporter.
        /// </summary>
        private NormalColumnData columnData;

        public GfcMasonryColumnContext(Element element, GfcModelExporter modelExporter)
        : base(element, modelExporter)
        {
            // m_Exporter already exists here; when it is the point exporter, it receives the
            // column data written during the geometry test.
            if (m_Exporter is GfcPointMasonryColumnExporter)
            {
                (m_Exporter as GfcPointMasonryColumnExporter).ColumnData = columnData;
            }
        }

        #region IContext methods
        protected override IGfcExporter switchExporter()
        {
            //是否异形
            if (this.IsAbnormitySolid())
            {
                return new GfcMasonryColumnExporter(m_ModelExporter);
            }
            else
            {
                return new GfcPointMasonryColumnExporter(m_ModelExporter);
            }
        }

        protected override bool IsAbnormitySolid()
        {
            // A nonzero slanted-column type counts as irregular before the geometry test, leaving
            // columnData unset; a missing parameter counts as vertical.
            var heightMode = m_Element.get_Parameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM);
            bool isAbnormityCeiling = (heightMode != null && heightMode.AsInteger() != 0) ? true : false;
            if (isAbnormityCeiling)
            {
                return true;
            }

            //是否异形几何
            if (GColumnConverterHelper.IsAbnormality(m_Element,
                                                     m_ModelExporter.CurData.Transform,
                                                     GElementType.MasonryColumn,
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

    /// <summary>
    /// 砌体柱点型导出
    /// </summary>
    public class GfcPointMasonryColumnExporter : GfcColumnExporterBase<GfcPointMasonryColumn>
    {
        public GfcPointMasonryColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            base.createElement(element, gFloor);
            // Both elevations are offsets from the floor's elevation; e.g. a top at 6.0 on a floor
            // at 3.0 is written as 3.0.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                m_TopElev - gFloor.Elevation, "层底标高"));
            m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                m_LowElev - gFloor.Elevation, "层底标高"));
            // Relies on ColumnData having been set by the context.
            m_GfcElement.setSection(this.GetSection(ColumnData.SectionProfile));
        }
    }
}
