/*
 * Exports a straight grid as a two-point assist axis. createElement sets only the name, the axis
 * number and, optionally, the number position. The line geometry comes from createShape, moved by
 * the RevitData Transform captured at construction. exportElement writes each distinct element
 * once and links it under the first floor.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenbeZa;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using Revit2GFCModel;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 两点的辅轴导出器
    /// </summary>
   public class GfcTwoPointAssitAxisExporter : GfcEntityExporter<GfcTwoPointAssitAxis, NGfc2LineShape2d>
    {
        private Transform _mat;
        
        private bool bSetPos = true;//是否要导出轴号/层名的偏移和位置
        public GfcTwoPointAssitAxisExporter(GfcModelExporter exporter, bool isSetPos)
            : base(exporter)
        {
            this.bSetPos = isSetPos;//是否要导出轴号/层名的偏移和位置
            _mat = exporter.CurData.Transform;
        }
        protected override void createElement(Autodesk.Revit.DB.Element element, GFloor gFloor)
        {
            // An exact type check; non-Grid elements, and grids whose curve is not a Line, leave
            // the element unfilled.
            if (element.GetType() != typeof(Autodesk.Revit.DB.Grid))
            {
                return;
            }

            Grid grid = element as Grid;

            if (!(grid.Curve is Line))
            {
                return;
            }

            m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, "辅轴"));
            m_GfcElement.setAxisNo(GfcCommonExporter.ExportString(m_ModelExporter.Writer, AxisUtils.GetCorrectAxisName(element.Name)));
            // When positions are off, NGFC2UNDEFINED is written instead of the grid's own number
            // position.
            if (!bSetPos)
            {
                m_GfcElement.setAxisNoPos(NGfc2AxisNoPosEnum.NGFC2UNDEFINED);
                return;
            }
            
            m_GfcElement.setAxisNoPos( ExportUtils.GetGridNoPos(grid));
        }
        protected override int exportElement()
        {
            #region 去重
            int objId = -1;
            #region 去重
          
            // An element found in the cache returns its earlier id without a new write or a new
            // floor link.
            if (RelationshipCenter.GetInstance().Caches.ContainsKey(m_GfcElement ))
            {

                return RelationshipCenter.GetInstance().Caches[m_GfcElement ];

            }
            #endregion
            
            objId = m_ModelExporter.Writer.WriteEntity(m_GfcElement);
            //添加到缓存
            
            {
                // Cached before the floor link is written, so any later equal element reuses this
                // id.
                RelationshipCenter.GetInstance().Caches.Add(m_GfcElement, objId);
            }
            #endregion
            // FirstGFloor must already exist, which holds only after the storeys have been
            // exported.
            int fId = GFloorManager.Instance().FirstGFloor.Id;
            NGfc2RelAggregates rDecompose = new NGfc2RelAggregates();
            rDecompose.setRelatingObject(fId);
            rDecompose.addRelatedObjects(objId);
            m_ModelExporter.Writer.WriteEntity(rDecompose);
            return objId;
        }
        /// <summary>
        /// Writes the passed entity and links it under the first floor; returns -1 for a null
        /// element without writing anything.
        /// </summary>
        protected override int exportEdo(Autodesk.Revit.DB.Element element, GfcTwoPointAssitAxis entity)
        {
            if (element == null)
            {
                return -1;
            }
            int fId = GFloorManager.Instance().FirstGFloor.Id;

            int etyObjId = m_ModelExporter.Writer.WriteEntity(entity);
            NGfc2RelAggregates rDecompose = new NGfc2RelAggregates();
            rDecompose.setRelatingObject(fId);
            rDecompose.addRelatedObjects(etyObjId);
            m_ModelExporter.Writer.WriteEntity(rDecompose);

            return etyObjId;
        }
        protected override List<NGfc2LineShape2d> createShape(Element element, Transform transform)
        {
            List<NGfc2LineShape2d> shapes = new List<NGfc2LineShape2d>();
            // Non-grid input gives null rather than the empty list built above.
            if (element == null || !(element is Grid))
            {
                return null;
            }
            Grid grid = element as Grid;
            Curve curve = grid.Curve;
            if (!_mat.IsIdentity)
            {
                curve = curve.CreateTransformed(_mat);
            }
            NGfc2LineShape2d shape = new NGfc2LineShape2d();
            shape.setLocalCoordinate(m_ModelExporter.GetCoordinateId());
            // The identity transform is used because _mat has already been applied to the curve.
            shape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, curve, Transform.Identity));
            shapes.Add(shape);
            return shapes;
        }
    }
}
