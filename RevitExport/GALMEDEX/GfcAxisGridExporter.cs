/*
 * Turns Revit grids into GFC axis-grid entities written through RevitWriter. For a Cartesian grid,
 * LoadData first resets all state and then reads two sorted grid groups from a GfcAxis. From them
 * it derives the angle between the groups' first lines in degrees, the rotation of the first line,
 * their crossing point as insert point, and each grid's name, spacing to the next grid and bubble
 * side. Export then writes this state twice: once as a declaration, and once as a shaped entity
 * placed under the first floor and linked to the declaration. For single grids,
 * GfcAssitAxisExporterFactory picks a line or arc exporter from the grid's curve, and
 * GfcAssitAxisExporter places the written entity under the first floor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using GLDRevitAPI;
namespace RevitExport.GALMEDEX
{
    /*
     * 轴网导出类
     * */
    public class CartesianAxisGridExporter : GfcEntityExporter
    {
        #region 变量定义
        /// <summary>
        /// 圆周率定义
        /// </summary>
        const double PI = 3.1415926;
        /// <summary>
        /// 角度偏移量
        /// </summary>
        private double m_dOffsetAngle;
        /// <summary>
        /// 轴线角度
        /// </summary>
        private double m_AxisAngle;
        /// <summary>
        /// 轴线偏心插入点的坐标
        /// </summary>
        private Pt2D m_InsertPt2D;
        /// <summary>
        /// GFC结构中，轴网的组成元素为X向轴距和Z向轴距，GFC文件中是列表结构
        /// </summary>
        private List<AxisDataItem> m_vecXKJ;
        /// <summary>
        /// LoadData fills this list from axis.GetJSAxis() and m_vecXKJ from GetKJAxis(). Both keep
        /// the sorted grid order. Export writes this list through addZJS and m_vecXKJ through
        /// addXKJ.
        /// </summary>
        private List<AxisDataItem> m_vecZJS;
        /// <summary>
        /// 轴线数据信息修改定义
        /// </summary>
        public class AxisDataItem
        {
            public string strAxisNo;
            /// <summary>
            /// Spacing to the next grid of the same group, in LinearScale units rounded to an
            /// integer. The last grid holds Int32.MinValue, which makes Export leave the distance
            /// unset.
            /// </summary>
            public Int32 nDistance;
            public NGfc2AxisNoPosEnum eAxisNoPos;
        }
        #endregion
        /// <summary>
        /// The lists stay null here; only Initvariables, called by LoadData, creates them.
        /// </summary>
        public CartesianAxisGridExporter()
        {
            m_AxisAngle = 0;
            m_InsertPt2D = new Pt2D();
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
            m_dOffsetAngle =0;
        }
        /// <summary>
        /// Relies on a successful LoadData call, since it reads the lists and angles that call
        /// sets. It writes the grid as a declaration and as a shaped entity, each with its own item
        /// records. Then it writes two relations: one puts the shaped entity under the first floor,
        /// and the other ties it to the declaration.
        /// </summary>
        public void Export()
        {
            string strAxisName = "Diagonal Axis Grid";
            // m_AxisAngle is in degrees here. Within 1e-4 of 90 the name switches, so 89.99995
            // gives "Orthogonal Axis Grid" and 89.9 keeps the diagonal name.
            if ((Math.Abs(Math.Abs(m_AxisAngle) - 90.0)) < 1e-4)
            {
                strAxisName = "Orthogonal Axis Grid";
            }
            //导出轴网对象
            NGfc2CartesianAxisGrid eOrthogonalAxisGrid = new NGfc2CartesianAxisGrid();
            eOrthogonalAxisGrid.setName(RevitWriter.WriteString(strAxisName));
            eOrthogonalAxisGrid.setAxisAngle(m_AxisAngle);
            eOrthogonalAxisGrid.setInsertPt(RevitWriter.WritePoint2d(m_InsertPt2D));
            eOrthogonalAxisGrid.setOwnerID(Int32.MinValue);
            //层级信息
            for (int nIndex = 0; nIndex < m_vecZJS.Count(); nIndex++)
            {
                NGfc2AxisDataItem axisDataItem = new NGfc2AxisDataItem();
                axisDataItem.setAxisNo(RevitWriter.WriteString(m_vecZJS[nIndex].strAxisNo));
                // Only the last grid of a group carries Int32.MinValue, so every grid except the
                // last gets a spacing.
                if (m_vecZJS[nIndex].nDistance != Int32.MinValue)
                {
                    axisDataItem.setDistance(m_vecZJS[nIndex].nDistance);
                }
                axisDataItem.setAxisNoPos(m_vecZJS[nIndex].eAxisNoPos);
                // Every item is written with level 1, in both loops and in both entities.
                axisDataItem.setLevel(1);
                eOrthogonalAxisGrid.addZJS(RevitWriter.WriteEntity(axisDataItem));
            }
            //平面坐标信息
            for (int nIndex = 0; nIndex < m_vecXKJ.Count(); nIndex++)
            {
                NGfc2AxisDataItem axisDataItem = new NGfc2AxisDataItem();
                axisDataItem.setAxisNo(RevitWriter.WriteString(m_vecXKJ[nIndex].strAxisNo));
                if (m_vecXKJ[nIndex].nDistance != Int32.MinValue)
                {
                    axisDataItem.setDistance(m_vecXKJ[nIndex].nDistance);
                }
                axisDataItem.setAxisNoPos(m_vecXKJ[nIndex].eAxisNoPos);
                axisDataItem.setLevel(1);
                eOrthogonalAxisGrid.addXKJ(RevitWriter.WriteEntity(axisDataItem));
            }
            //add for axis declare entity rule
            Int32 nAxisDeclare = RevitWriter.WriteEntity(eOrthogonalAxisGrid);

            //BIM5d，和R3中轴网目前的导出规则不统一，目前还是的轴网结构比较简单，只需要导出为二维模型
            //导出轴网对象
            NGfc2CartesianAxisGrid eOrthogonalAxisGridEntity = new NGfc2CartesianAxisGrid();
            eOrthogonalAxisGridEntity.setName(RevitWriter.WriteString(strAxisName));
            eOrthogonalAxisGridEntity.setAxisAngle(m_AxisAngle);
            eOrthogonalAxisGridEntity.setInsertPt(RevitWriter.WritePoint2d(m_InsertPt2D));
            eOrthogonalAxisGridEntity.setOwnerID(Int32.MinValue);
            //导出轴网的形状信息
            NGfc2PointShape2d normerixShape2DPoint = new NGfc2PointShape2d();
            // The shape uses the writer's coordinate system. The shape angle is m_dOffsetAngle,
            // which LoadData never converts to degrees, unlike m_AxisAngle.
            normerixShape2DPoint.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            //导出轴网的偏心转换信息
            normerixShape2DPoint.setAngle(m_dOffsetAngle);
            normerixShape2DPoint.setElev(0);
            normerixShape2DPoint.setMirrorFlag(false);
            normerixShape2DPoint.setInsertPt(RevitWriter.WritePoint2d(m_InsertPt2D));
            eOrthogonalAxisGridEntity.setShape(RevitWriter.WriteEntity(normerixShape2DPoint));
            // These loops repeat the ones above but write new item entities, so the shaped entity
            // references its own item indices rather than those of the declaration.
            for (int nIndex = 0; nIndex < m_vecZJS.Count(); nIndex++)
            {
                NGfc2AxisDataItem axisDataItem = new NGfc2AxisDataItem();
                axisDataItem.setAxisNo(RevitWriter.WriteString(m_vecZJS[nIndex].strAxisNo));
                if (m_vecZJS[nIndex].nDistance != Int32.MinValue)
                {
                    axisDataItem.setDistance(m_vecZJS[nIndex].nDistance);
                }
                axisDataItem.setLevel(1);
                axisDataItem.setAxisNoPos(m_vecZJS[nIndex].eAxisNoPos);
                eOrthogonalAxisGridEntity.addZJS(RevitWriter.WriteEntity(axisDataItem));
            }
            //平面坐标信息
            for (int nIndex = 0; nIndex < m_vecXKJ.Count(); nIndex++)
            {
                NGfc2AxisDataItem axisDataItem = new NGfc2AxisDataItem();
                axisDataItem.setAxisNo(RevitWriter.WriteString(m_vecXKJ[nIndex].strAxisNo));
                if (m_vecXKJ[nIndex].nDistance != Int32.MinValue)
                {
                    axisDataItem.setDistance(m_vecXKJ[nIndex].nDistance);
                }
                axisDataItem.setLevel(1);
                axisDataItem.setAxisNoPos(m_vecXKJ[nIndex].eAxisNoPos);
                eOrthogonalAxisGridEntity.addXKJ(RevitWriter.WriteEntity(axisDataItem));
            }
            //将实体添加到编号中去
            Int32 nAxisEntity = RevitWriter.WriteEntity(eOrthogonalAxisGridEntity);

            #region 构建项目层级关系
            Int32 first_Floor = NGFCFloorManager.GetFirstFloorID();
            //在第一个层级对象中建立公共部分的对象
            NGfc2RelAggregates aggregate = new NGfc2RelAggregates();
            // Only the shaped entity is aggregated under the first floor. The declaration is
            // reached only through the relation written next.
            aggregate.setRelatingObject(first_Floor);
            aggregate.addRelatedObjects(nAxisEntity);
            RevitWriter.WriteEntity(aggregate);

            //实体链接模型编号
            NGfc2RelDefinesByElement defineByElement = new NGfc2RelDefinesByElement();
            defineByElement.setRelatingElement(nAxisDeclare);
            defineByElement.addRelatedObjects(nAxisEntity);
            RevitWriter.WriteEntity(defineByElement);
            #endregion
        }
        /// <summary>
        /// 初始化类的成员的数据
        /// </summary>
        public void Initvariables()
        {
            // LoadData calls this on every run, so a reused exporter never carries angles, insert
            // point or items from an earlier grid set.
            m_dOffsetAngle = 0;
            m_AxisAngle = 0;
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
            m_vecXKJ = new List<AxisDataItem>();
            m_vecZJS = new List<AxisDataItem>();
            m_vecXKJ.Clear();
            m_vecZJS.Clear();
        }
        /// <summary>
        /// 载入轴网的信息
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        public bool LoadData(GfcAxis axis)
        {
            //初始化成员变量
            Initvariables();
            //获取所有的竖向轴和横向轴
            axis.SortAxisLines();
            // SortAxisLines runs first, so index 0 of each list is the reference grid and
            // neighbours in each list are adjacent for the spacing step.
            List<Grid> axisJS;
            List<Grid> axisKJ;
            axisJS = axis.GetJSAxis();
            axisKJ = axis.GetKJAxis();
            // The state has already been reset at this point. A false result therefore leaves zero
            // angles, the origin as insert point and empty lists.
            if (axisJS.Count == 0 || axisKJ.Count == 0)
            {
                return false;
            }
            Autodesk.Revit.DB.Grid aStartAxis1 = axisJS[0];
            Autodesk.Revit.DB.Grid aStartAxis2 = axisKJ[0];
            // The first grid of each group is the reference line for the angle, the insert point
            // and every spacing measurement.
            Autodesk.Revit.DB.Line gStartAxisline1 = aStartAxis1.Curve as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line gStartAxisline2 = aStartAxis2.Curve as Autodesk.Revit.DB.Line;
            //1判断轴线的角度
            m_AxisAngle = MathUtil.GetTwoLineAngle(gStartAxisline1, gStartAxisline2);
            // Folds the angle into the range 0 to PI before converting to degrees. For example,
            // -1.5708 + 3.1415926 = 1.5708, and 1.5708 * 180 / PI gives about 90, which later
            // selects the orthogonal name.
            if (m_AxisAngle < 0)
            {
                m_AxisAngle = m_AxisAngle + PI;
            }
            if (m_AxisAngle > PI)
            {
                m_AxisAngle = m_AxisAngle - PI;
            }
            m_AxisAngle = m_AxisAngle * 180 / PI;

            m_dOffsetAngle = MathUtil.GetLineRotationAngle(gStartAxisline1);
            // A line pointing either way along the reference direction, within 0.00002 of 0 or of
            // ±PI, is snapped to zero rotation.
            if ((Math.Abs(Math.Abs(m_dOffsetAngle) - PI)) < 0.00002 ||
                    (Math.Abs(m_dOffsetAngle) < 0.00002))
            {
                m_dOffsetAngle = 0;
            }
            //获取两个方向的交点，获取偏心插入点
            IntersectionResultArray pPoints = new IntersectionResultArray();
            IntersectionResult aInteractPt = null;
            // If the two reference lines do not meet, the insert point keeps the origin set by
            // Initvariables.
            gStartAxisline1.Intersect(gStartAxisline2, out pPoints);
            if (pPoints != null && !pPoints.IsEmpty)
            {
                aInteractPt = pPoints.get_Item(0);
                // The crossing point is scaled by LinearScale, the same factor used for the
                // spacings and the bubble-side tests, so all exported values share one unit.
                m_InsertPt2D.X = aInteractPt.XYZPoint.X * Revit2GFCModel.ProjectSetting.LinearScale;
                m_InsertPt2D.Y = aInteractPt.XYZPoint.Y * Revit2GFCModel.ProjectSetting.LinearScale;
            }

            //2 纵向轴线的编号和定位信息
            for (Int32 nIndex = 0; nIndex < axisJS.Count; nIndex++)
            {
                AxisDataItem pAxisInfo = new AxisDataItem();
                Grid pAxis = axisJS[nIndex];
                pAxisInfo.strAxisNo = pAxis.Name;
                Autodesk.Revit.DB.Line gAxis = pAxis.Curve as Autodesk.Revit.DB.Line;
                //2.1下一根轴线和这一根轴线的距离
                if (nIndex == axisJS.Count - 1)
                {
                    pAxisInfo.nDistance = Int32.MinValue;
                }
                else
                {
                    Autodesk.Revit.DB.Line nextJS = axisJS[nIndex + 1].Curve as Autodesk.Revit.DB.Line;
                    IntersectionResultArray ptInteraction = new IntersectionResultArray();
                    // The spacing is measured along an unbound copy of the first grid of the other
                    // group, so each grid is met even where its bounded segment stops short.
                    Autodesk.Revit.DB.Line gStartUnbound2 = Autodesk.Revit.DB.Line.CreateUnbound(gStartAxisline2.GetEndPoint(0), gStartAxisline2.Direction);
                    gStartUnbound2.Intersect(gAxis, out ptInteraction);
                    XYZ interactionPt = ptInteraction.get_Item(0).XYZPoint;



                    gStartUnbound2.Intersect(nextJS, out ptInteraction);
                    double nDistance = ptInteraction.get_Item(0).XYZPoint.DistanceTo(interactionPt);
                    // Adding 0.5 before the cast rounds the non-negative distance to the nearest
                    // integer. For example, crossings 3 apart with LinearScale 1000 give 3000.5,
                    // which becomes 3000.
                    pAxisInfo.nDistance = (Int32)(nDistance * Revit2GFCModel.ProjectSetting.LinearScale + 0.5);

                }
                //2.2编号位置
                GridType gridType = MultiVersionFunctions.GetGridType(pAxis);
                // Endpoint index 1 of the grid line is the point compared with the insert point to
                // choose the bubble side.
                XYZ firstEndPt = gAxis.GetEndPoint(1);
                bool atTop = gridType.get_Parameter(BuiltInParameter.GRID_END1_BUBBLE_VISIBILITY).AsInteger() == 1;
                bool atBottom = gridType.get_Parameter(BuiltInParameter.GRID_END2_BUBBLE_VISIBILITY).AsInteger() == 1;
                // isRight is true when the insert point's X is at or beyond the scaled X of that
                // endpoint. It swaps LEFTUP and RIGHTDOWN for a single visible bubble.
                bool isRight = m_InsertPt2D.X >= firstEndPt.X * Revit2GFCModel.ProjectSetting.LinearScale;
                // Both bubbles visible gives BOTH. One visible bubble gives LEFTUP or RIGHTDOWN,
                // swapped by isRight. With neither visible, eAxisNoPos keeps its default enum
                // value.
                if (atTop && atBottom)
                {
                    pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2BOTH;
                }
                else if (atTop)
                {
                    pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
                    if (isRight)
                    {
                        pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
                    }
                }
                else if (atBottom)
                {
                    pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
                    if (isRight)
                    {
                        pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
                    }
                }
                m_vecZJS.Add(pAxisInfo);
            }
            //3 横向轴线的编号和定位信息
            for (Int32 nIndex = 0; nIndex < axisKJ.Count; nIndex++)
            {
                AxisDataItem pAxisInfo = new AxisDataItem();
                Grid pAxis = axisKJ[nIndex];
                Autodesk.Revit.DB.Line gAxis = pAxis.Curve as Autodesk.Revit.DB.Line;
                //3.1下一根轴线和这一根轴线的距离
                if (nIndex == axisKJ.Count - 1)
                {
                    pAxisInfo.nDistance = Int32.MinValue;
                }
                else
                {
                    Autodesk.Revit.DB.Line nextKJ = axisKJ[nIndex + 1].Curve as Autodesk.Revit.DB.Line;
                    IntersectionResultArray ptInteraction = new IntersectionResultArray();
                    // This mirrors the loop above: spacings of this group are measured along an
                    // unbound copy of the first grid of the other group.
                    Autodesk.Revit.DB.Line gStartUnbound1 = Autodesk.Revit.DB.Line.CreateUnbound(gStartAxisline1.GetEndPoint(0), gStartAxisline1.Direction);
                    gStartUnbound1.Intersect(gAxis, out ptInteraction);
                    XYZ interactionPt = ptInteraction.get_Item(0).XYZPoint;

                    gStartUnbound1.Intersect(nextKJ, out ptInteraction);

                    double nDistance = ptInteraction.get_Item(0).XYZPoint.DistanceTo(interactionPt);
                    pAxisInfo.nDistance = (Int32)(nDistance * Revit2GFCModel.ProjectSetting.LinearScale + 0.5);

                }
                //3.2编号
                pAxisInfo.strAxisNo = pAxis.Name;
                //3.3编号位置
                GridType gridType = MultiVersionFunctions.GetGridType(pAxis);
                XYZ firstEndPt = gAxis.GetEndPoint(1);
                bool atLeft = gridType.get_Parameter(BuiltInParameter.GRID_END1_BUBBLE_VISIBILITY).AsInteger() == 1;
                bool atRight = gridType.get_Parameter(BuiltInParameter.GRID_END2_BUBBLE_VISIBILITY).AsInteger() == 1;
                // This uses the Y counterpart of the isRight test above, comparing the insert
                // point's Y with the scaled Y of endpoint index 1.
                bool isTop = m_InsertPt2D.Y >= firstEndPt.Y * Revit2GFCModel.ProjectSetting.LinearScale;
                // The same mapping as in the loop above, with isTop doing the swap.
                if (atLeft && atRight)
                {
                    pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2BOTH;
                }
                else if (atLeft)
                {
                    pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
                    if (isTop)
                    {
                        pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
                    }

                }
                else if (atRight)
                {
                    pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
                    if (isTop)
                    {
                        pAxisInfo.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
                    }
                }
                m_vecXKJ.Add(pAxisInfo);
            }
            return true;
        }
    }

    /*
     * 普通辅助轴线导出器
     * */
    public class GfcAssitAxisExporter : GfcEntityExporter
    {
        public override string NORMERIXType
        {
            get { return "Axis Grid"; }
        }

        /// <summary>
        /// A null element returns -1 and writes nothing. Otherwise the entity is written, then
        /// aggregated under the first floor, and its index is both stored in edoIndex and returned.
        /// </summary>
        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
                return -1;
            Int32 nTopFirstID = NGFCFloorManager.GetFirstFloorID();
            Int32 entityIndex = RevitWriter.WriteEntity(entity);

            //第一个层级和模型实体的关系建立
            NGfc2RelAggregates aggregate = new NGfc2RelAggregates();
            aggregate.setRelatingObject(nTopFirstID);
            aggregate.addRelatedObjects(entityIndex);
            RevitWriter.WriteEntity(aggregate);

            edoIndex = entityIndex;
            return entityIndex;
        }

        /// <summary>
        /// Maps bubble visibility directly to a position without the side swap used in LoadData.
        /// End 1 visible gives LEFTUP, end 2 visible gives RIGHTDOWN, both give BOTH, and neither
        /// gives UNDEFINED.
        /// </summary>
        protected static NGfc2AxisNoPosEnum GetGridNoPos(Grid grid)
        {
            GridType type = MultiVersionFunctions.GetGridType(grid);
            NGfc2AxisNoPosEnum eGrid = NGfc2AxisNoPosEnum.NGFC2BOTH;
            bool topVisible = type.get_Parameter(BuiltInParameter.GRID_END1_BUBBLE_VISIBILITY).AsInteger() == 1;
            bool bottomVisible = type.get_Parameter(BuiltInParameter.GRID_END2_BUBBLE_VISIBILITY).AsInteger() == 1;
            if (topVisible && bottomVisible)
            {
                eGrid = NGfc2AxisNoPosEnum.NGFC2BOTH;
            }
            else if (topVisible)
            {
                eGrid = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
            }
            else if (bottomVisible)
            {
                eGrid = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
            }
            else
            {
                eGrid = NGfc2AxisNoPosEnum.NGFC2UNDEFINED;
            }
            return eGrid;
        }
    }
    /*
     * GfcAssitAxisExporterFactory
     * */
    public class GfcAssitAxisExporterFactory
    {
        /// <summary>
        /// Chosen once in the constructor; set only when the element is a Grid whose curve is a
        /// Line or an Arc.
        /// </summary>
        GfcEntityExporter assitAxisExporter;
        Element curElement;
        public GfcAssitAxisExporterFactory(Element element)
        {
            if (element == null) return;
            curElement = element;
            if (element is Grid)
            {
                Grid temp = element as Grid;
                // A straight grid goes to the two-point exporter, and an arc grid goes to the
                // three-point arc exporter.
                if (temp.Curve is Autodesk.Revit.DB.Line)
                {
                    assitAxisExporter = new GfcTwoPointAssitAxisExporter();
                }
                else if (temp.Curve is Autodesk.Revit.DB.Arc)
                {
                    assitAxisExporter = new GfcThreePointArcAssitAxisExporter();
                }
            }
        }
        /// <summary>
        /// Passes the element stored by the constructor to the chosen exporter's Export.
        /// </summary>
        public void Run()
        {
            assitAxisExporter.Export(curElement);
        }
    }
}
