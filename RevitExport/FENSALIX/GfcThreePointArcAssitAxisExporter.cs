/*
 * Exports an arc-shaped grid as an assist axis defined by three points. createElement fills the
 * name, the three reference points, the axis number and, optionally, its number position.
 * createShape supplies the arc as a 2D line shape. exportElement writes each distinct element once
 * and links it under the first floor. Curves are moved by the current RevitData's Transform,
 * captured when the exporter is constructed, and are then exported with the identity transform so
 * the move is not applied twice.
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
    /// 3点确定的圆弧辅轴导出器
    /// </summary>
    public class GfcThreePointArcAssitAxisExporter : GfcEntityExporter<GfcThreePointArcAssitAxis, NGfc2LineShape2d>
    {
        /// <summary>
        /// Holds CurData's Transform as it was at construction time; a later change of CurData does
        /// not reach this instance.
        /// </summary>
        private Transform _mat;
        
        private bool bSetPos = true;//是否要导出轴号/层名的偏移和位置
        public GfcThreePointArcAssitAxisExporter(GfcModelExporter exporter, bool isSetPos)
            : base(exporter)
        {
            this.bSetPos = isSetPos;//是否要导出轴号/层名的偏移和位置
            _mat = exporter.CurData.Transform;
        }
        protected override void createElement(Autodesk.Revit.DB.Element element, GFloor gFloor)
        {
            // This is an exact type match, so a type derived from Grid is also rejected, and the
            // element is then left with nothing set.
            if (element.GetType() != typeof(Autodesk.Revit.DB.Grid))
            {
                return;
            }

            Grid grid = element as Grid;
            Curve curve = grid.Curve;
            if (!(curve is Arc))
            {
                return;
            }
            // An identity transform leaves the curve unchanged; otherwise a transformed curve
            // replaces it.
            if (!_mat.IsIdentity)
            {
                curve = curve.CreateTransformed(_mat);
            }

            m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, "辅轴"));

            // The points come in the order start, end, midpoint, matching RefPoint1, RefPoint2 and
            // RefPoint3.
            IList<XYZ> arp = GetArc3Pts(curve as Arc);

            m_GfcElement.setRefPoint1(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer,arp[0]));
            m_GfcElement.setRefPoint2(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, arp[1]));
            m_GfcElement.setRefPoint3(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, arp[2]));
             
            m_GfcElement.setAxisNo(GfcCommonExporter.ExportString(m_ModelExporter.Writer, AxisUtils.GetCorrectAxisName(element.Name)));
            // When positions are off, the number position is written as NGFC2UNDEFINED and nothing
            // is read from the grid for it.
            if (!bSetPos)
            {
                m_GfcElement.setAxisNoPos(NGfc2AxisNoPosEnum.NGFC2UNDEFINED);
                return;
            }
            m_GfcElement.setAxisNoPos(ExportUtils.GetGridNoPos(grid));
        }
        protected override int exportElement()
        {
            int objId = -1;
            #region 去重
           
            // An equal element that was already written returns its cached id, with no second
            // write and no second floor link.
            if (RelationshipCenter.GetInstance().Caches.ContainsKey(m_GfcElement ))
            {

                

                    return RelationshipCenter.GetInstance().Caches[m_GfcElement ];

            }
            #endregion

             #region 去重
             
            objId = m_ModelExporter.Writer.WriteEntity(m_GfcElement);
            //添加到缓存
           
            {
                // The id is cached before the floor link is written, so later equal elements reuse
                // it.
                RelationshipCenter.GetInstance().Caches.Add(m_GfcElement, objId);
            }

            // FirstGFloor must already exist here, which holds only after the storeys have been
            // exported.
            int fId = GFloorManager.Instance().FirstGFloor.Id;
            NGfc2RelAggregates rDecompose = new NGfc2RelAggregates();
            rDecompose.setRelatingObject(fId);
            rDecompose.addRelatedObjects(objId);
            m_ModelExporter.Writer.WriteEntity(rDecompose);
            #endregion
            return objId;
        }
        /// <summary>
        /// Writes the given entity rather than m_GfcElement and links it under the first floor; a
        /// null element yields -1 and nothing is written.
        /// </summary>
        protected override int exportEdo(Autodesk.Revit.DB.Element element, GfcThreePointArcAssitAxis entity)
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
        protected override List<NGfc2LineShape2d> createShape(Autodesk.Revit.DB.Element element, Transform transform)
        {
            if (element == null || !(element is Grid))
            {
                return null;
            }
            // Non-grid input returns null rather than an empty list.
            List<NGfc2LineShape2d> shapes = new List<NGfc2LineShape2d>();
            Grid grid = element as Grid;
            Curve curve = grid.Curve;
            if (!_mat.IsIdentity)
            {
                curve = curve.CreateTransformed(_mat);
            }
            NGfc2LineShape2d shape = new NGfc2LineShape2d();
         
            shape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer,
                curve as Arc, Transform.Identity));
            shape.setLocalCoordinate(m_ModelExporter.GetCoordinateId());
            shapes.Add(shape);
            return shapes;
           
        }
        /// <summary>
        /// Takes the point at the average of the two end parameters as the midpoint; for example,
        /// an arc with parameters 0 and π is evaluated at π/2, as a raw parameter because
        /// normalized is false.
        /// </summary>
        public IList<Autodesk.Revit.DB.XYZ> GetArc3Pts(Autodesk.Revit.DB.Arc arc)
        {

            Autodesk.Revit.DB.XYZ PointE0 = arc.GetEndPoint(0);
            double dMin = arc.GetEndParameter(0);
            Autodesk.Revit.DB.XYZ PointE1 = arc.GetEndPoint(1);
            double dMax = arc.GetEndParameter(1);
            double dMid = (dMin + dMax) / 2;
            Autodesk.Revit.DB.XYZ PointMid = arc.Evaluate(dMid, false);

            IList<Autodesk.Revit.DB.XYZ> IPT = new List<Autodesk.Revit.DB.XYZ>();
            IPT.Add(PointE0);
            IPT.Add(PointE1);
            IPT.Add(PointMid);
            return IPT;

        }
    }
}
