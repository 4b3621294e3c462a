/*
 * Writes one polar (arc) axis grid from data prepared by LoadData. Each Export call writes two
 * NGfc2PolarAxisGrid entities with the same name, insert point and axis items. One is plain; the
 * other also carries a point shape with the start angle. Both are linked under the first floor,
 * and the plain one is tied to the shaped one by a defines-by-element relation. LoadData must run
 * before every Export, because it resets and fills the axis lists, insert point and start angle
 * that Export reads.
 */
using Autodesk.Revit.DB;
using ZenbeZa;
using braletor.objectbufnet;
using RevitGeometryUtil;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCControls;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    public class PolarAxisGridExporter : GfcEntityExporter<GfcPolarAxisGrid, NGfc2PointShape2d>
    {
        /// <summary>
        /// The grid's insert point; Initvariables resets it to the origin, and LoadData then sets
        /// it from the analysed UV.
        /// </summary>
        private Pt2D m_InsertPt2D;
        /// <summary>
        /// Axis items for the XKJ list; like m_vecZJS, it is null until the first LoadData call.
        /// </summary>
        private List<AxisDataItem> m_vecXKJ;
        private List<AxisDataItem> m_vecZJS;
        /// <summary>
        /// Start angle from the analysis; it is written only on the point shape of the second grid.
        /// </summary>
        private double m_startAngle;
        /// <summary>
        /// Same instance as the base m_ModelExporter; LoadData reads CurData.Transform through it.
        /// </summary>
        GfcModelExporter _modelExporter = null;

        public PolarAxisGridExporter(GfcModelExporter exporter)
            : base(exporter)
        {
            _modelExporter = exporter;
            m_InsertPt2D = new Pt2D();
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
        }
        /// <summary>
        /// The grid is written whole by Export(RevitData), not element by element.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2PointShape2d> createShape(Element element, Transform transform)
        {
            return new List<NGfc2PointShape2d>();
        }

        public void Export(RevitData data)
        {
            try
            {
                string strName = "圆弧轴网";

                NGfc2PolarAxisGrid gfcAxisGrid = new NGfc2PolarAxisGrid();
                gfcAxisGrid.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strName));
                gfcAxisGrid.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt2D, Transform.Identity));
                gfcAxisGrid.setOwnerID(int.MinValue);

            
               
                NGfc2PolarAxisGrid gfcPolarTypeGrid = new NGfc2PolarAxisGrid();
                gfcPolarTypeGrid.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strName));
                gfcPolarTypeGrid.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt2D, Transform.Identity));
                gfcPolarTypeGrid.setOwnerID(int.MinValue);

                
                    // ZJS items are added to both grids in list order.
                    for (int i = 0; i < m_vecZJS.Count(); i++)
                    {
                        NGfc2AxisDataItem axisDataItem = new NGfc2AxisDataItem();
                        axisDataItem.setAxisNo(GfcCommonExporter.ExportString(m_ModelExporter.Writer, m_vecZJS[i].axisName));

                        // int.MinValue marks a missing distance, which is then left unset.
                        // Otherwise the distance is rounded, so 3600.4 becomes 3600; Math.Round
                        // rounds halves to even, so 2.5 becomes 2.
                        if (m_vecZJS[i].distance != int.MinValue)
                        {
                            axisDataItem.setDistance(Math.Round(m_vecZJS[i].distance));
                        }
                        // The stored integer position is cast straight to the enum, so its values
                        // must line up with NGfc2AxisNoPosEnum.
                        axisDataItem.setAxisNoPos((NGfc2AxisNoPosEnum)m_vecZJS[i].axisNoPos);
                        //利用开间信息的层号先暂时保存第一个floor id
                        //现在获得层id的方式改变了，此时层id可能为-1
                        if (FloorExporter.firstFloorId != -1)
                            axisDataItem.setLevel(FloorExporter.firstFloorId);
                        // Each grid receives the id returned by its own WriteEntity call for the
                        // same item.
                        gfcAxisGrid.addZJS(m_ModelExporter.Writer.WriteEntity(axisDataItem));
                        gfcPolarTypeGrid.addZJS(m_ModelExporter.Writer.WriteEntity(axisDataItem));
                    }
                
                    // XKJ items are handled exactly like the ZJS items above.
                    for (int i = 0; i < m_vecXKJ.Count(); i++)
                    {
                        NGfc2AxisDataItem axisDataItem = new NGfc2AxisDataItem();
                        axisDataItem.setAxisNo(GfcCommonExporter.ExportString(m_ModelExporter.Writer, m_vecXKJ[i].axisName));
                        if (m_vecXKJ[i].distance != int.MinValue)
                        {
                            axisDataItem.setDistance(Math.Round(m_vecXKJ[i].distance));
                        }
                        axisDataItem.setAxisNoPos((NGfc2AxisNoPosEnum)m_vecXKJ[i].axisNoPos);
                        //利用开间信息的层号先暂时保存第一个floor id
                        //现在获得层id的方式改变了，此时层id可能为-1
                        if (FloorExporter.firstFloorId != -1)
                            axisDataItem.setLevel(FloorExporter.firstFloorId);
                        gfcAxisGrid.addXKJ(m_ModelExporter.Writer.WriteEntity(axisDataItem));
                        gfcPolarTypeGrid.addXKJ(m_ModelExporter.Writer.WriteEntity(axisDataItem));
                    }

                // The plain grid is written only after all of its axis item ids have been added.
                int gfcAxisGridId= m_ModelExporter.Writer.WriteEntity(gfcAxisGrid);
                int fId = GFloorManager.Instance().FirstGFloor.Id;
                NGfc2RelAggregates rDecompose = new NGfc2RelAggregates();
                rDecompose.setRelatingObject(fId);
                rDecompose.addRelatedObjects(gfcAxisGridId);
                m_ModelExporter.Writer.WriteEntity(rDecompose);


                // The shape carries the start angle with zero elevation, no mirroring and the
                // shared insert point; only the second grid receives it.
                NGfc2PointShape2d pointShape=new NGfc2PointShape2d();
                pointShape.setLocalCoordinate(m_ModelExporter.GetCoordinateId());
                pointShape.setAngle(m_startAngle);
                pointShape.setElev(0);
                pointShape.setMirrorFlag(false);
                pointShape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, m_InsertPt2D, Transform.Identity));
                gfcPolarTypeGrid.setShape(m_ModelExporter.Writer.WriteEntity(pointShape));
                int gfc2PolarTypeGridId = m_ModelExporter.Writer.WriteEntity(gfcPolarTypeGrid);
                NGfc2RelAggregates rRellAggregates = new NGfc2RelAggregates();
                rRellAggregates.setRelatingObject(fId);
                rRellAggregates.addRelatedObjects(gfc2PolarTypeGridId);
                m_ModelExporter.Writer.WriteEntity(rRellAggregates);

                // This relation points from the plain grid to the shaped grid.
                NGfc2RelDefinesByElement rDefine = new NGfc2RelDefinesByElement();
                rDefine.setRelatingElement(gfcAxisGridId);
                rDefine.addRelatedObjects(gfc2PolarTypeGridId);
                m_ModelExporter.Writer.WriteEntity(rDefine);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs whether or not writing succeeded, so a failed grid still adds one to the
                // statistics for gldType.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                    ExportReportUtil.GLDElementStatistics[gldType] = ExportReportUtil.GLDElementStatistics[gldType] + 1;
                else
                    ExportReportUtil.AddGLDType(gldType, 1);
            }
        }


        /// <summary>
        /// New lists are made on every call, so items from a previously loaded axis are never
        /// carried into the next export.
        /// </summary>
        public void Initvariables()
        {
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
            UV uvInsert = new UV(0, 0);

            // Fills the two lists, the start angle and the insert point from the axis, using the
            // current RevitData transform.
            AxisUtils.AnalysisPolarAxisData(axis, ref m_vecXKJ, ref m_vecZJS, ref m_startAngle, ref uvInsert,_modelExporter.CurData.Transform);
            m_InsertPt2D.X = uvInsert.U;
            m_InsertPt2D.Y = uvInsert.V;
            return true;
        }
    }
}
