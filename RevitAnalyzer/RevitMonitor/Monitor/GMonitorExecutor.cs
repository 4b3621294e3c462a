/*
 * Decides, for each original cached object, whether its drawn results are still current. It builds
 * a new monitor snapshot and compares it with the snapshot stored in GDatabase; the draw objects
 * of anything that changed are removed. Both ForceWall and BrickWall are handled by the wall
 * processor, and every other type uses the default processor. ClassifyElementType is a separate
 * singleton that holds six ordered groups of related element types.
 */
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitMonitor.Entity;

namespace RevitAnalyzer.RevitMonitor.Monitor
{
    internal class GMonitorExecutor
    {
        #region Built-In
        /// <summary>
        /// Both wall types share one GMonitorWallProcessor instance; types not in the table fall
        /// back to _default.
        /// </summary>
        public GMonitorExecutor()
        {
            GMonitorProcessor mon = new GMonitorWallProcessor();
            table[GElementType.ForceWall] = mon;
            table[GElementType.BrickWall] = mon;

            // _children lists the hosted types. Their draw objects must have a parent that still
            // exists, or the element is redrawn.
            _children.Add(GElementType.Door);
            _children.Add(GElementType.Normal_Door);
            _children.Add(GElementType.Window);
            _children.Add(GElementType.Normal_Window);
            _children.Add(GElementType.Normal_Opening);
            _children.Add(GElementType.Openning);
            _children.Add(GElementType.Normal_Lintel);
            _children.Add(GElementType.Lintel);
            _children.Add(GElementType.Normal_Dado);
            _children.Add(GElementType.Dado);
            _children.Add(GElementType.Normal_Skirt);
            _children.Add(GElementType.Skirt);
            _children.Add(GElementType.WallFaceFinish);
            _children.Add(GElementType.Normal_WallFaceFinish);
            _children.Add(GElementType.InsulatingLayer);
            _children.Add(GElementType.Normal_InsulatingLayer);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each object's exception is swallowed, so one failing element does not stop the rest; any
        /// database changes that object made before the throw stay in place.
        /// </summary>
        public void Process(GDatabase database)
        {
            foreach(var it in database.OriginObjects)
            {
                try
                {
                     process(it);
                }
                catch(System.Exception)
                {
                }
            }
        }
        #endregion

        #region Help
        /// <summary>
        /// The cases are checked in order. An element with no draw objects only gets its snapshot
        /// stored. One with draw objects but no snapshot has its draw objects dropped. A child
        /// without a live parent is also dropped. Otherwise the old and new snapshots are compared.
        /// </summary>
        protected void process(GCacheObject obj)
        {
            GDatabase database = GDatabase.Instance();
            UniqueIdentifier id = new UniqueIdentifier(obj);
            GMonitorProcessor mon = _default;
            if (table.ContainsKey(obj.ElementType))
            {
                mon = table[obj.ElementType];
            }
            var monObj = mon.CreateMonitorObject(obj);
            if(!database.DrawObjectTable.ContainsKey(id))
            {
                database.AddMonitorObject(monObj);
                return;
            }
            if(!database.MonitorObjectTable.ContainsKey(id))
            {
                database.RemoveDrawObject(id);
                database.AddMonitorObject(monObj);
                return;
            }

            //构件发生变化
            var gDObj = database.DrawObjectTable[id];
            // Each draw object of the element is checked, and the first failing one triggers a
            // rebuild and ends the method.
            foreach (var e in gDObj)
            {
                // A hosted-type draw object with no parent has lost its host, so the element's
                // drawing is discarded.
                if (_children.Contains(e.ElementType) && string.IsNullOrEmpty(e.Parent))
                {
                    database.RemoveDrawObject(id);
                    database.AddMonitorObject(monObj);
                    return;
                }
                if (!string.IsNullOrEmpty(e.Parent))
                {
                    // The parent must match the UniqueId of some draw object, compared without
                    // regard to case; this scans every draw object for each child.
                    if (!database.DrawObjects.Any(item => string.Compare(item.UniqueId, e.Parent, true) == 0))
                    {
                        database.RemoveDrawObject(id);
                        database.AddMonitorObject(monObj);
                        return;
                    }
                   
                }
            }

            var oldObj = database.MonitorObjectTable[id];
            var changed = mon.Check(oldObj, monObj);
            // Any result above eNone in enum order removes the draw objects. An empty list or only
            // eNone keeps them.
            if(changed.Any(e=>e>GElementChangedType.eNone))
            {
                database.RemoveDrawObject(id);
            }
            // The new snapshot always replaces the old one, so the next comparison is made against
            // the latest state.
            database.AddMonitorObject(monObj);
        }
        /// <summary>
        /// Selects the processor the same way as process but only builds the snapshot, without
        /// touching the database.
        /// </summary>
        public GMonitorObject CreateMonitorObject(GCacheObject obj)
        {
            GMonitorProcessor mon = _default;
            if (table.ContainsKey(obj.ElementType))
            {
                mon = table[obj.ElementType];
            }
            return mon.CreateMonitorObject(obj);
        }
        #endregion

        #region Fields
        private Dictionary<GElementType, GMonitorProcessor> table = new Dictionary<GElementType, GMonitorProcessor>();
        private HashSet<GElementType> _children = new HashSet<GElementType>();
        private GMonitorProcessor _default = new GMonitorProcessor();
        #endregion
    }

    /// <summary>
    /// Lazily created singleton whose table holds six groups, in this order: structural slabs,
    /// cast-in-place walls, curtain walls, wall columns, beams and floor finishes.
    /// </summary>
    public class ClassifyElementType
    {
        private static ClassifyElementType _classifyType = null;
        public static ClassifyElementType GetInstance()
        {
            if (_classifyType == null)
            {
                _classifyType = new ClassifyElementType();
            }
            return _classifyType;
        }

        #region 自定义分类规则
        /// <summary>
        /// The list is public and mutable, and a group's index is its position in the constructor's
        /// Add order.
        /// </summary>
        public List<List<GElementType>> AnalysisClassifyTable = new List<List<GElementType>>();
        #endregion

        private ClassifyElementType()
        {
            //1.结构板（16）
            //1）内置结构板：Normal_AirSlab, Normal_ArchSlab, Normal_BeamSlab, Normal_CantileverSlab, Normal_FlatSlab, Normal_NoBeamSlab, Normal_Bedding, Normal_RaftFD
            //2）扩展结构板：AirSlab, ArchSlab, BeamSlab, CantileverSlab, FlatSlab, NoBeamSlab, Bedding, RaftFD
            List<GElementType> AnalysisClassifyTable_StructureSlab = new List<GElementType>()
            {
                //内置
                GElementType.Normal_AirSlab,
                GElementType.Normal_ArchSlab,
                GElementType.Normal_BeamSlab,
                GElementType.Normal_CantileverSlab,
                GElementType.Normal_FlatSlab,
                GElementType.Normal_NoBeamSlab,
                GElementType.Normal_Bedding,
                GElementType.Normal_RaftFD,
                //扩展
                GElementType.AirSlab,
                GElementType.ArchSlab,
                GElementType.BeamSlab,
                GElementType.CantileverSlab,
                GElementType.FlatSlab,
                GElementType.NoBeamSlab,
                GElementType.Bedding,
                GElementType.RaftFD
            };
            AnalysisClassifyTable.Add(AnalysisClassifyTable_StructureSlab);
            //2.现浇墙（6）
            //1）内置现浇墙：Normal_ForceWall, Normal_BrickWall
            //2）扩展现浇墙：Section_ForceWall, Section_BrickWall
            List<GElementType> AnalysisClassifyTable_CastInPlaceWall = new List<GElementType>()
            {
                GElementType.ForceWall,
                GElementType.Normal_ForceWall,
                GElementType.Section_ForceWall,
                GElementType.BrickWall,    
                GElementType.Normal_BrickWall,
                GElementType.Section_BrickWall
            };
            // Besides the four types named above, this group also holds plain ForceWall and
            // BrickWall, which gives six members.
            AnalysisClassifyTable.Add(AnalysisClassifyTable_CastInPlaceWall);
            //3.玻璃幕墙（2）
            //1）内置玻璃幕墙NormalCurtainWall；扩展玻璃幕墙CurtainWall
            List<GElementType> AnalysisClassifyTable_CurtainWall = new List<GElementType>()
            {
                GElementType.CurtainWall,
                GElementType.Normal_CurtainWall
            };
            AnalysisClassifyTable.Add(AnalysisClassifyTable_CurtainWall);
            //4.墙柱（6）
            //1）内置墙柱：TieColumn,MasonryColumn,KJColumn,KZColumn
            //2）扩展墙柱GColumnMgr.ColumnType中的：其余照搬A列，D柱用AColumn、DColumn
            List<GElementType> AnalysisClassifyTable_WallColumn = new List<GElementType>()
            {
                GElementType.TieColumn,
                GElementType.MasonryColumn,
                GElementType.KJColumn,
                GElementType.KZColumn,
                //GColumnMgr.ColumnType中导出
                GElementType.AColumn,
                GElementType.DColumn
            };
            AnalysisClassifyTable.Add(AnalysisClassifyTable_WallColumn);
            //5.梁（8）
            //扩展梁：WMBeam,KZBeam,FKJBeam,JZBeam,LCBeam,LinkBeam,TieBeam,FDLXBeam
            List<GElementType> AnalysisClassifyTable_Beams = new List<GElementType>()
            {
                //扩展
                GElementType.WMBeam,
                GElementType.KZBeam,
                GElementType.FKJBeam,
                GElementType.JZBeam,
                GElementType.LCBeam,
                GElementType.LinkBeam,
                GElementType.TieBeam,
                GElementType.FDLXBeam
            };
            AnalysisClassifyTable.Add(AnalysisClassifyTable_Beams);
            //6.楼梯面层(2)
            //1）内置楼梯天棚：Normal_FloorFinish
            //2）扩展楼梯天棚：FloorFinish
            List<GElementType> AnalysisClassifyTable_Floor = new List<GElementType>()
            {
                GElementType.Normal_FloorFinish,
                GElementType.FloorFinish
            };
            // The floor-finish group is the last one added, at index 5.
            AnalysisClassifyTable.Add(AnalysisClassifyTable_Floor);
        }
    }
}
