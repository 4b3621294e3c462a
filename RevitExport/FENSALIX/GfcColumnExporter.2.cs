/*
 * Column exporter built on the generic entity exporter: it picks one storey for each column from
 * the document's floor membership table, sets the column type on the element, and builds solid
 * shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeZa;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 柱的导出器
    /// </summary>
    public class GfcColumnExporter : GfcEntityExporter<GfcColumn, NGfc2SolidShape>
    {
        public NGfc2ColumnType m_columnType;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="exporter"></param>
        public GfcColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// Finds the RevitData that owns the element and collects every floor whose id set contains
        /// the element's id. Only the last match in the table's enumeration order is returned, so a
        /// column that belongs to several floors is exported once. If there is no match, Last()
        /// throws InvalidOperationException.
        /// </summary>
        protected override List<GFloor> GetGFloors(Autodesk.Revit.DB.Element element)
        {
            RevitData revitData = Revit2GFCCore.RevitController.GetRevitData(m_ModelExporter.ListData, element);
            Dictionary<GFloor, HashSet<int>> floorBelongTable = revitData.FloorBelongTable;
            List<GFloor> gFloors = new List<GFloor>();
            foreach (var item in floorBelongTable)
            {
                if (item.Value.Contains(element.Id.IntegerValue))
                {
                    gFloors.Add(item.Key);
                }
            }
            return new List<GFloor>() { gFloors.Last() };
        }
        protected override void createElement(Autodesk.Revit.DB.Element element, GFloor gFloor)
        {
            m_GfcElement.setColumnType( m_columnType);
        }
        protected override List<NGfc2SolidShape> createShape(Autodesk.Revit.DB.Element element, Autodesk.Revit.DB.Transform transform)
        {
            // The false flag is passed through unchanged to the base createSolidShape.
            return createSolidShape(element, transform,false);
        }
    }
}
