/*
 * Converts a Revit radial grid system, made of concentric arcs and radial lines sharing one
 * center, into a GFC polar axis grid. LoadData reads a GfcAxis. The first arc gives the center and
 * start radius, and each arc adds an m_vecZJS entry holding the radial gap to the next arc. Each
 * radial line adds an m_vecXKJ entry holding the angle in degrees to the next line. Export writes
 * this data twice, as a definition grid and as a placed grid with a point shape, aggregates the
 * placed grid on the first floor and relates it to the definition. LoadData must run before
 * Export, because the two lists are created only in Initvariables.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel;
using GLDRevitAPI;
using Autodesk.Revit.DB.Structure;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    public class PolarAxisGridExporter : GfcEntityExporter
    {
        /// <summary>
        /// One axis label for export. An nDistance of Int32.MinValue means no distance, and Export
        /// then leaves setDistance uncalled.
        /// </summary>
        public class AxisDataItem
        {
            public string strAxisNo;
            public int nDistance;
            public NGfc2AxisNoPosEnum eAxisNoPos;
        }

        public class RecordItem
        {
            public double           dAngle;
            public double           dOldAngle;
            public int              nPos;
        }
        public class CComparer : IComparer<RecordItem>
        {
            public int Compare(RecordItem left, RecordItem right)
            {
                if (left.dAngle < right.dAngle)
                {
                    return 1;
                }
                return 0;
            }
        }
        /// <summary>
        /// PI is used both in the angle normalization and in the radian-to-degree conversion. Eps
        /// is the tolerance for treating a radial line as vertical.
        /// </summary>
        private const                                               double PI = 3.1415926;
        private const                                               double Eps = 1e-06;

        /// <summary>
        /// The center and start radius are held in export units, that is, Revit values multiplied
        /// by ProjectSetting.LinearScale.
        /// </summary>
        private                                                    Pt2D m_InsertPt2D;                           //圆心
        private                                                    double m_dStartRadius;                       //轴网起始圆弧半径
        private                                                    bool m_bClockwise;                           //轴网是否是顺时针的
        private                                                    int m_nLevelHeight;                          //楼层信息,
        private                                                    List<AxisDataItem> m_vecXKJ;
        private                                                    List<AxisDataItem> m_vecZJS;

        public PolarAxisGridExporter()
        {
            m_bClockwise = false;
            m_dStartRadius = 0;
            m_nLevelHeight = 0;
            m_InsertPt2D = new Pt2D();
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
        }

        public void Export()
        {
            string strEntityName = null;
            strEntityName = "圆弧轴网";
            // The first grid is the definition. It has the name, the center and owner
            // Int32.MinValue, plus the two axis lists but no shape.
            NGfc2PolarAxisGrid gfcAxisGrid = new NGfc2PolarAxisGrid();
            gfcAxisGrid.setName(RevitWriter.WriteString(strEntityName));
            gfcAxisGrid.setInsertPt(RevitWriter.WritePoint2d(m_InsertPt2D));
            gfcAxisGrid.setOwnerID(Int32.MinValue);

            //得到规则轴网
            for (int i = 0; i < m_vecZJS.Count(); i++)
            {
                // Each arc entry becomes an axis data item at level 1. It is written before the
                // grid so that its index can be added to the ZJS list.
                NGfc2AxisDataItem sp_item = new NGfc2AxisDataItem();
                sp_item.setAxisNo(RevitWriter.WriteString(m_vecZJS[i].strAxisNo));
                // The distance is skipped for the marker value, which the last entry of each list
                // carries.
                if (m_vecZJS[i].nDistance != Int32.MinValue)
                    sp_item.setDistance(m_vecZJS[i].nDistance);
                sp_item.setAxisNoPos(m_vecZJS[i].eAxisNoPos);
                sp_item.setLevel(1);

                gfcAxisGrid.addZJS(RevitWriter.WriteEntity(sp_item));
            }

            // Radial line entries are added to the XKJ list in the same way.
            for (int i = 0; i < m_vecXKJ.Count(); i++)
            {
                NGfc2AxisDataItem sp_item = new NGfc2AxisDataItem();
                sp_item.setAxisNo(RevitWriter.WriteString(m_vecXKJ[i].strAxisNo));
                if (m_vecXKJ[i].nDistance != Int32.MinValue)
                    sp_item.setDistance(m_vecXKJ[i].nDistance);
                sp_item.setAxisNoPos(m_vecXKJ[i].eAxisNoPos);
                sp_item.setLevel(1);
                gfcAxisGrid.addXKJ(RevitWriter.WriteEntity(sp_item));
            }

            // Index of the definition grid, kept as the relating element of the define relation
            // written at the end.
            int writeAxisGrid = RevitWriter.WriteEntity(gfcAxisGrid);

            //由规则轴网得到跟踪轴网
            NGfc2PolarAxisGrid entityGrid = new NGfc2PolarAxisGrid();
            entityGrid.setName(RevitWriter.WriteString(strEntityName));
            entityGrid.setInsertPt(RevitWriter.WritePoint2d(m_InsertPt2D));
            entityGrid.setOwnerID(Int32.MinValue);

            // The placed grid gets a point shape at the grid center with zero angle and elevation
            // and no mirror. Its items otherwise repeat those of the definition grid.
            var point_shape = new NGfc2PointShape2d();
            point_shape.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            point_shape.setAngle(0);
            point_shape.setElev(0);
            point_shape.setMirrorFlag(false);
            point_shape.setInsertPt(RevitWriter.WritePoint2d(m_InsertPt2D));
            entityGrid.setShape(RevitWriter.WriteEntity(point_shape));



            // Fresh items are written for the placed grid instead of reusing the definition grid's
            // item indexes.
            for (int i = 0; i < m_vecZJS.Count(); i++)
            {
                NGfc2AxisDataItem sp_item = new NGfc2AxisDataItem();
                sp_item.setAxisNo(RevitWriter.WriteString(m_vecZJS[i].strAxisNo));
                if (m_vecZJS[i].nDistance != Int32.MinValue)
                    sp_item.setDistance(m_vecZJS[i].nDistance);
                sp_item.setLevel(1);
                sp_item.setAxisNoPos(m_vecZJS[i].eAxisNoPos);
                entityGrid.addZJS(RevitWriter.WriteEntity(sp_item));
            }

            for (int i = 0; i < m_vecXKJ.Count(); i++)
            {
                NGfc2AxisDataItem sp_item = new NGfc2AxisDataItem();
                sp_item.setAxisNo(RevitWriter.WriteString(m_vecXKJ[i].strAxisNo));
                if (m_vecXKJ[i].nDistance != Int32.MinValue)
                    sp_item.setDistance(m_vecXKJ[i].nDistance);
                sp_item.setLevel(1);
                sp_item.setAxisNoPos(m_vecXKJ[i].eAxisNoPos);
                entityGrid.addXKJ(RevitWriter.WriteEntity(sp_item));
            }

            int entityAxisGrid = RevitWriter.WriteEntity(entityGrid);


            //轴网写入楼层
            int floorID = NGFCFloorManager.GetFirstFloorID();
            // Only the placed grid is aggregated under the first floor. The definition grid is
            // reached through the define relation that follows.
            NGfc2RelAggregates gfcAggregate = new NGfc2RelAggregates();
            gfcAggregate.setRelatingObject(floorID);
            gfcAggregate.addRelatedObjects(entityAxisGrid);
            RevitWriter.WriteEntity(gfcAggregate);


            //由规则轴网得到跟踪轴网的关系
            NGfc2RelDefinesByElement gfcDefine = new NGfc2RelDefinesByElement();
            // The definition grid is the relating element, and the placed grid is its related
            // object.
            gfcDefine.setRelatingElement(writeAxisGrid);
            gfcDefine.addRelatedObjects(entityAxisGrid);
            RevitWriter.WriteEntity(gfcDefine);
        }

        /// <summary>
        /// Resets all state and creates new lists, so a LoadData call never keeps axes from an
        /// earlier load.
        /// </summary>
        public void Initvariables()
        {
            m_bClockwise = false;
            m_dStartRadius = 0;
            m_InsertPt2D.X = 0;
            m_InsertPt2D.Y = 0;
            m_nLevelHeight = 0;

            m_vecXKJ = new List<AxisDataItem>();
            m_vecZJS = new List<AxisDataItem>();
            m_vecXKJ.Clear();
            m_vecZJS.Clear();
        }

        public bool LoadData(GfcAxis axis)
        {
            Initvariables();
          
            // Marks the axis as polar and sorts its lines before any GetAt call reads them.
            axis.setAxisType(AxisType.atPolarAxis);

            axis.SortAxisLines();

            Grid axisGrid = axis.GetAt(0,GridArrayType.gatParalle);
            Line line = null;
            // The first parallel grid's arc supplies the center and start radius for the whole
            // grid.
            Arc arc = axisGrid.Curve as Arc;
            m_InsertPt2D.X = arc.Center.X * ProjectSetting.LinearScale;
            m_InsertPt2D.Y = arc.Center.Y * ProjectSetting.LinearScale;
            m_dStartRadius = arc.Radius * ProjectSetting.LinearScale;
            XYZ center = arc.Center;

            // For a level id other than 1, the height is the level elevation times 0.3048, rounded
            // to three decimals and truncated to int. Otherwise it is the arc center's Z,
            // truncated.
            if (axisGrid.LevelId.IntegerValue != 1)
            {
                Level level = axisGrid.Document.GetElement(axisGrid.LevelId) as Level;

                if (level != null)
                {
                    m_nLevelHeight =(int)( Math.Round(level.Elevation * 0.3048, 3));
                }
            }
            else
            {
                m_nLevelHeight = (int)center.Z;
            }

            int nCountZJS = 0;
            double dDistance = 0.0;
            // The list starts with an unnamed entry whose distance becomes the first arc's radius.
            // From then on, entry i holds the span leading to the next arc.
            AxisDataItem item0 = new AxisDataItem();
            item0.strAxisNo = "";
            item0.nDistance = Int32.MinValue;
            m_vecZJS.Add(item0);
            for (; nCountZJS < axis.Size(GridArrayType.gatParalle); nCountZJS++)
            {
                //获取对应的轴线
                axisGrid = axis.GetAt(nCountZJS, GridArrayType.gatParalle);
                arc = axisGrid.Curve as Arc;
                AxisDataItem item = new AxisDataItem();
                item.nDistance = Int32.MinValue;
                // rItem is the previous entry, and it receives the gap ending at this arc. With
                // scaled radii 10 and 15, pass 0 sets item0 to 10 and appends arc A. Pass 1 sets A
                // to (int)(15 - 10 + 0.5) = 5 and appends arc B, which keeps Int32.MinValue. The
                // result is ("", 10), (A, 5), (B, none).
                AxisDataItem rItem = m_vecZJS[nCountZJS];
                item.strAxisNo = axisGrid.Name;

                //得到轴线的类型
                GridType gridType = axisGrid.GetGridType();

                // The head parameters on the grid type choose where the number shows: both ends,
                // top only or bottom only. With neither set, eAxisNoPos keeps the enum's default
                // value.
                bool bTop = gridType.get_Parameter(BuiltInParameter.GRID_HEAD_1).AsInteger() == 1;
                bool bBottom = gridType.get_Parameter(BuiltInParameter.GRID_HEAD_2).AsInteger() == 1;

                if (bTop && bBottom)
                {
                    item.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2BOTH;
                }
                else if (bTop)
                {
                    item.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
                }
                else if (bBottom)
                {
                    item.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
                }

                if (nCountZJS == 0)
                {
                    // The first distance is truncated, while later gaps are rounded by adding 0.5
                    // before the cast.
                    rItem.nDistance = (int)(arc.Radius * ProjectSetting.LinearScale);
                    dDistance = arc.Radius * ProjectSetting.LinearScale;
                }
                else
                {
                    rItem.nDistance = (int)(arc.Radius * ProjectSetting.LinearScale - dDistance + 0.5);
                    dDistance = arc.Radius * ProjectSetting.LinearScale;
                }

                m_vecZJS.Add(item);
            }

            // The radial lines are read in the order GetAt returns them, and each gap is measured
            // to the following line.
            int nCountXKJ = axis.Size(GridArrayType.gatIntersection);
            //确定轴线间角度

            for (nCountZJS = 0; nCountZJS < nCountXKJ; nCountZJS++)
            {
                //此处为径向轴线
                axisGrid = axis.GetAt(nCountZJS, GridArrayType.gatIntersection);
                AxisDataItem xkjItem = new AxisDataItem();
                line = axisGrid.Curve as Line;

                // The last radial line has no following line, so its gap is the Int32.MinValue
                // marker and Export omits it.
                if (nCountZJS == nCountXKJ - 1)
                {
                    xkjItem.nDistance = int.MinValue;
                }
                else
                {
                    // Takes whichever line end is not at the center (within 0.001), so the angle
                    // points outward however the line was drawn.
                    XYZ Pt1 = GeometryUtil.GetEndPoint(line, 0);
                    if (Pt1.IsAlmostEqualTo(center, 0.001))
                    {
                        Pt1 = GeometryUtil.GetEndPoint(line, 1);
                    }

                    // Atan2 covers -180 to 180 degrees, so points below the center more than 1
                    // ft away are moved up by a whole turn.
                    double dAngel1 = Math.Atan2(Pt1.Y - center.Y, Pt1.X - center.X);

                    // Within Eps of a vertical line, a line pointing downward is set to 3π/2.
                    if (MathUtil.IsAlmostEqual(Pt1.X, center.X, Eps))
                    {
                        if (Math.Abs(center.Y - Pt1.Y) > 1 && Pt1.Y < center.Y)
                        {
                            dAngel1 = 3 * PI / 2;
                        }
                    }
                    else
                    {
                        if ((Math.Abs(center.Y - Pt1.Y) > 1) && Pt1.Y < center.Y)
                        {
                            dAngel1 += 2 * PI;
                        }
                    }

                    // The next line's outer end is found and its angle adjusted exactly as for
                    // Pt1, so the difference compares like with like.
                    Line nextLine = axis.GetAt(nCountZJS + 1, GridArrayType.gatIntersection).Curve as Line;
                    XYZ Pt2 = GeometryUtil.GetEndPoint(nextLine, 0);
                    if (Pt2.IsAlmostEqualTo(center, 0.001))
                    {
                        Pt2 = GeometryUtil.GetEndPoint(nextLine, 1);
                    }

                    double dAngel2 = Math.Atan2(Pt2.Y - center.Y, Pt2.X - center.X);

                    if (MathUtil.IsAlmostEqual(Pt2.X, center.X, Eps))
                    {
                        if (Math.Abs(center.Y - Pt2.Y) > 1 && Pt2.Y < center.Y)
                        {
                            dAngel2 = 3 * PI / 2;
                        }
                    }
                    else
                    {
                        if ((Math.Abs(center.Y - Pt2.Y) > 1) && Pt2.Y < center.Y)
                        {
                            dAngel2 += 2 * PI;
                        }
                    }
                    
                    // Gap between consecutive radial axes in whole degrees, rounded, e.g. 0.5236
                    // rad becomes 30.
                    xkjItem.nDistance = (int)Math.Round((dAngel2 - dAngel1) * 180 / PI); 
                }

                GridType gridType = axisGrid.GetGridType();

                bool bTop = gridType.get_Parameter(BuiltInParameter.GRID_HEAD_1).AsInteger() == 1;
                bool bBottom = gridType.get_Parameter(BuiltInParameter.GRID_HEAD_2).AsInteger() == 1;

                if (bTop && bBottom)
                {
                    xkjItem.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2BOTH;
                }
                else if (bTop)
                {
                    xkjItem.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
                }
                else if (bBottom)
                {
                    xkjItem.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
                }
                else
                {
                    // Unlike the arc loop, a radial line with no head set is marked NGFC2UNDEFINED
                    // explicitly.
                    xkjItem.eAxisNoPos = NGfc2AxisNoPosEnum.NGFC2UNDEFINED;
                }

                xkjItem.strAxisNo = axisGrid.Name;

                m_vecXKJ.Add(xkjItem);
            }

            // Always returns true.
            return true;
        }
    }
}
