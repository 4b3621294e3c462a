/*
 * Writes a Cartesian axis grid to GFC as two grid entities, an upper and a lower drawing. Each one
 * is aggregated under the first floor, and a defines-by-element relation links them. LoadData must
 * run before Export, because it resets state and fills the axis lists, angles and insert point
 * that Export reads. The base exporter's per-element hooks do nothing. Export increments the
 * element statistics for gldType whenever it ends, including when it throws.
 */
namespace RevitExport.FENSALIX 
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using braletor.objectbufnet;
    using RevitGeometryUtil;
    using Revit2GFCWriter;
    using RevitAnalyzer.CommonEntity;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.Revit.DB.Architecture;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.AutoCAD.Geometry;
    using Revit2GFCCore;
    using Revit2GFCModel;
    using Revit2GFCModel.Floor;
    using Revit2GFCControls;
    using Revit2GFCOperation;
    using XYZ = Autodesk.Revit.DB.XYZ;


    public class CartesianAxisGridExporter : GfcEntityExporter<ModelWraper.GfcCartesianAxisGrid, NGfc2PointShape2d>
    {
        public BoundBlock2d parallelogramExtent;

        /// <summary>
        /// The axis lists are created only in Initvariables, so LoadData or Initvariables must run
        /// before Export.
        /// </summary>
        public CartesianAxisGridExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
            // LoadData reads the current data transform through this field. Export writes through
            // the base class's m_ModelExporter.
            _modelExporter = exporter;
            m_AxisAngle = 0;
            m_InsertPt2D = new RevitGeometryUtil.Pt2D();
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
            m_dOffsetAngle = 0;
        }

        private double m_dOffsetAngle;
        private double m_AxisAngle;
        private Pt2D m_InsertPt2D;

        private List<AxisDataItem> m_vecXKJ;
        private List<AxisDataItem> m_vecZJS;

        private GfcModelExporter _modelExporter;

        /// <summary>
        /// The grid is written whole by Export(RevitData), not element by element.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2PointShape2d> createShape(Element element, Transform transform)
        {
            // Shapes are built inside Export, so the per-element hook returns an empty list.
            return new List<NGfc2PointShape2d>();
        }

        public void Export(RevitData data)
        {
            try
            {
                // An absolute angle within 0.0001 of 90 selects the orthogonal name. Since
                // LoadData rounds the angle, only exactly 90 or -90 qualifies, and 0 before
                // LoadData keeps the first name.
                string strAxisName = "斜交轴网";
                if (Math.Abs(Math.Abs(m_AxisAngle) - 90) < 0.0001)
                {
                    strAxisName = "正交轴网";
                }


                // 上绘图轴网
                NGfc2CartesianAxisGrid gftAxis = new NGfc2CartesianAxisGrid();
                gftAxis.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strAxisName));
                gftAxis.setAxisAngle(m_AxisAngle);
                gftAxis.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt2D, Autodesk.Revit.DB.Transform.Identity));
                gftAxis.setOwnerID(Int32.MinValue);

                // 下绘图轴网
                NGfc2CartesianAxisGrid gftAxisDown = new NGfc2CartesianAxisGrid();
                gftAxisDown.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strAxisName));
                gftAxisDown.setAxisAngle(m_AxisAngle);
                gftAxisDown.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt2D, Autodesk.Revit.DB.Transform.Identity));
                gftAxisDown.setOwnerID(Int32.MinValue);

                // Each axis item is written twice, once per grid, so the two grids hold separate
                // entity ids with the same content. Distance is skipped when it equals
                // Int32.MinValue and rounded otherwise, so 3600.4 becomes 3600. Level is set only
                // when FloorExporter.firstFloorId is not -1.
                for (int i = 0; i < m_vecZJS.Count(); i++)
                {
                    NGfc2AxisDataItem gftAxisDataItem = new NGfc2AxisDataItem();
                    gftAxisDataItem.setAxisNo(GfcCommonExporter.ExportString(m_ModelExporter.Writer, m_vecZJS[i].axisName));
                    if (m_vecZJS[i].distance != Int32.MinValue)
                    {
                        gftAxisDataItem.setDistance(Math.Round(m_vecZJS[i].distance));
                    }
                    
                    gftAxisDataItem.setAxisNoPos((NGfc2AxisNoPosEnum)m_vecZJS[i].axisNoPos);

                    if (FloorExporter.firstFloorId != -1)
                    {
                        gftAxisDataItem.setLevel(FloorExporter.firstFloorId);
                    }
                    

                    gftAxis.addZJS(m_ModelExporter.Writer.WriteEntity(gftAxisDataItem));
                    gftAxisDown.addZJS(m_ModelExporter.Writer.WriteEntity(gftAxisDataItem));
                }

                // The other axis list follows the same rules as the loop above.
                for (int i = 0; i < m_vecXKJ.Count(); i++)
                {
                    NGfc2AxisDataItem gftAxisDataItem = new NGfc2AxisDataItem();
                    gftAxisDataItem.setAxisNo(GfcCommonExporter.ExportString(m_ModelExporter.Writer, m_vecXKJ[i].axisName));
                    if (m_vecXKJ[i].distance != Int32.MinValue)
                    {
                        gftAxisDataItem.setDistance(Math.Round(m_vecXKJ[i].distance));
                    }
                    
                    gftAxisDataItem.setAxisNoPos((NGfc2AxisNoPosEnum)m_vecXKJ[i].axisNoPos);
                    if (FloorExporter.firstFloorId != -1)
                    {
                        gftAxisDataItem.setLevel(FloorExporter.firstFloorId);
                    }
                    
                    gftAxis.addXKJ(m_ModelExporter.Writer.WriteEntity(gftAxisDataItem));
                    gftAxisDown.addXKJ(m_ModelExporter.Writer.WriteEntity(gftAxisDataItem));
                }

                // The upper grid is written without a shape. Only the lower grid receives a point
                // shape below.
                int nAxisId = m_ModelExporter.Writer.WriteEntity(gftAxis);

                // Both aggregations use GFloorManager's first floor, not
                // FloorExporter.firstFloorId.
                int nFirstFloor = GFloorManager.Instance().FirstGFloor.Id;

                NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
                relAggregates.setRelatingObject(nFirstFloor);
                relAggregates.addRelatedObjects(nAxisId);
                m_ModelExporter.Writer.WriteEntity(relAggregates);

                // The lower grid's point shape carries the offset angle from LoadData and the
                // insert point, placed in the model's coordinate system at elevation 0.
                NGfc2PointShape2d pointShape2d = new NGfc2PointShape2d();
                pointShape2d.setLocalCoordinate(m_ModelExporter.GetCoordinateId());
                pointShape2d.setAngle(m_dOffsetAngle);
                pointShape2d.setElev(0);
                pointShape2d.setMirrorFlag(false);
                pointShape2d.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt2D, Autodesk.Revit.DB.Transform.Identity));
                gftAxisDown.setShape(m_ModelExporter.Writer.WriteEntity(pointShape2d));

                int gftDownAxisId = m_ModelExporter.Writer.WriteEntity(gftAxisDown);

                NGfc2RelAggregates downRelAggregates = new NGfc2RelAggregates();
                downRelAggregates.setRelatingObject(nFirstFloor);
                downRelAggregates.addRelatedObjects(gftDownAxisId);
                m_ModelExporter.Writer.WriteEntity(downRelAggregates);


                // 轴网上下绘图关系
                NGfc2RelDefinesByElement relDefineDrawing = new NGfc2RelDefinesByElement();
                relDefineDrawing.setRelatingElement(nAxisId);
                relDefineDrawing.addRelatedObjects(gftDownAxisId);
                m_ModelExporter.Writer.WriteEntity(relDefineDrawing);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs even when the export throws, so every Export call counts one gldType
                // element.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                {
                    ExportReportUtil.GLDElementStatistics[gldType]++;
                }
                else
                {
                    ExportReportUtil.AddGLDType(gldType, 1);
                }
            }
        }

        public void Initvariables()
        {
            // Replaces both lists with new empty ones and zeroes the angles. The insert point is
            // changed in place, so it must already exist, as the constructor ensures.
            m_dOffsetAngle = 0;
            m_AxisAngle = 0;
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
            m_vecXKJ = new List<AxisDataItem>();
            m_vecZJS = new List<AxisDataItem>();
            m_vecXKJ.Clear();
            m_vecZJS.Clear();
        }

        public bool LoadData(GfcAxis axis)
        {
            Initvariables();
            UV ptBasePoint = new UV(0.0, 0.0);
            // AnalysisLineAxisData fills both lists, both angles and the base point using the
            // current data transform. The axis angle is then rounded to a whole number, so 89.6
            // becomes 90 and the grid takes the orthogonal name.
            AxisUtils.AnalysisLineAxisData(axis, ref m_vecXKJ, ref m_vecZJS, ref m_dOffsetAngle, ref m_AxisAngle, ref ptBasePoint, _modelExporter.CurData.Transform);
            m_AxisAngle = Math.Round(m_AxisAngle);
            m_InsertPt2D.X = ptBasePoint.U;
            m_InsertPt2D.Y = ptBasePoint.V;
            return true;
        }
    }
}
