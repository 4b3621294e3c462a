/*
 * Maps each GElementType to the exporter object that writes it; the table is built once, when the
 * factory is constructed. Every exporter is constructed with the owning GfcExporter, whose
 * properties expose the writer, the database and the ids. Keys fall into a Normal_ or Section_
 * family and an unprefixed family, and the two families go to different exporter classes, such as
 * GfcNormalBeamExporter and GfcAbnormalBeamExporter. GfcExporter.Export asks for an exporter for
 * each draw object, sets its DrawObj and calls Export.
 */
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using GLDRevitAPI;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCModel;
using RevitExport.FENSALIX.ExportFoundation;


namespace RevitExport.FENSALIX.ExportFoundation
{
    public class GfcExporterFactory
    {
        /// <summary>
        /// Filled by registerExporter in the constructor; CreateExporter only reads it.
        /// </summary>
        Dictionary<GElementType, IBaseExporter> _exporterTable;
        GfcExporter _exporter;

        public GfcExporterFactory(GfcExporter exporter)
        {
            // The owner must be assigned before registerExporter, since each exporter is
            // constructed with it.
            _exporter = exporter;
            registerExporter();
        }

        /// <summary>
        /// Returns the same instance on every call for a given type, so state set on it, such as
        /// DrawObj, carries from one draw object to the next. Null means the type has no exporter,
        /// and the caller skips it.
        /// </summary>
        public IBaseExporter CreateExporter(GElementType elementType)
        {
            if (_exporterTable.ContainsKey(elementType))
            {
                return _exporterTable[elementType];
            }
            else
            {
                return null;
            }
        }

        private void registerExporter()
        {
            // Several related types share one instance: the kinds of a normal or an irregular
            // slab or beam all go through the same exporter. Assigning a key a second time would
            // replace the earlier registration silently.
            _exporterTable = new Dictionary<GElementType, IBaseExporter>();

            //现浇板
            IBaseExporter exporter = new GfcNormalSlabExporter(_exporter);
            _exporterTable[GElementType.Normal_BeamSlab] = exporter;
            _exporterTable[GElementType.Normal_NoBeamSlab] = exporter;
            _exporterTable[GElementType.Normal_FlatSlab] = exporter;
            _exporterTable[GElementType.Normal_ArchSlab] = exporter;
            _exporterTable[GElementType.Normal_CantileverSlab] = exporter;
            _exporterTable[GElementType.Normal_AirSlab] = exporter;
            //筏板基础
            exporter = new GfcNormalRaftFDExporter(_exporter);
            _exporterTable[GElementType.Normal_RaftFD] = exporter;
            //坐泥板
            exporter = new GfcNormalBeddingExporter(_exporter);
            _exporterTable[GElementType.Normal_Bedding] = exporter;
            //异形板
            exporter = new GfcAbnormalSlabExporter(_exporter);
            // The unprefixed slab keys mirror the six Normal_ ones and go to the abnormal slab
            // class.
            _exporterTable[GElementType.BeamSlab] = exporter;
            _exporterTable[GElementType.NoBeamSlab] = exporter;
            _exporterTable[GElementType.FlatSlab] = exporter;
            _exporterTable[GElementType.ArchSlab] = exporter;
            _exporterTable[GElementType.CantileverSlab] = exporter;
            _exporterTable[GElementType.AirSlab] = exporter;
            //异形筏板基础
            exporter = new GfcAbnormalRaftFdExporter(_exporter);
            _exporterTable[GElementType.RaftFD] = exporter;
            //异形坐泥板
            exporter = new GfcAbnormalBeddingExporter(_exporter);
            _exporterTable[GElementType.Bedding] = exporter;
            //楼面面层
            exporter = new GfcNormalFloorFinishExporter(_exporter);
            _exporterTable[GElementType.Normal_FloorFinish] = exporter;
            //异形楼面面层
            exporter = new GfcAbnormalFloorFinishExporter(_exporter);
            _exporterTable[GElementType.FloorFinish] = exporter;
            //天棚
            exporter = new GfcNormalCeilingExporter(_exporter);
            // Ceiling is registered only under Normal_Ceiling; no unprefixed ceiling key is added
            // here.
            _exporterTable[GElementType.Normal_Ceiling] = exporter;
            //吊顶骨架
            exporter = new GfcNormalHungCeilingExporter(_exporter);
            _exporterTable[GElementType.Normal_HungCeiling] = exporter;
            //骨架
            exporter = new GfcAbnormalHungCeilingExporter(_exporter);
            _exporterTable[GElementType.HungCeiling] = exporter;
            //屋面
            exporter = new GfcNormalRoofExporter(_exporter);
            _exporterTable[GElementType.Normal_Roof] = exporter;
            //异形屋面
            exporter = new GfcAbnormalRoofExporter(_exporter);
            _exporterTable[GElementType.Roof] = exporter;
            //集水坑
            exporter = new GfcNormalSumpExporter(_exporter);
            _exporterTable[GElementType.Normal_Sump] = exporter;
            //异形集水坑
            exporter = new GfcAbnormalSumpExporter(_exporter);
            _exporterTable[GElementType.Sump] = exporter;
            //强排内墙
            exporter = new NGfcNormalForceWallExporter(_exporter);
            // Force and brick walls use a Normal_ key and a Section_ key. The unprefixed
            // ForceWall, CurtainWall and BrickWall keys go to separate exporters, and curtain
            // walls also have a Normal_ key.
            _exporterTable[GElementType.Normal_ForceWall] = exporter;
            //异形强排内墙
            exporter = new NGfcSectionForceWallExporter(_exporter);
            _exporterTable[GElementType.Section_ForceWall] = exporter;
            //砖墙
            exporter = new NGfcNormalBrickWallExporter(_exporter);
            _exporterTable[GElementType.Normal_BrickWall] = exporter;
            //异形砖墙
            exporter = new NGfcSectionBrickWallExporter(_exporter);
            _exporterTable[GElementType.Section_BrickWall] = exporter;
            //玻璃幕墙内墙
            exporter = new NGfcNormalCurtainWallExporter(_exporter);
            _exporterTable[GElementType.Normal_CurtainWall] = exporter;
            //强排墙
            exporter = new NGfcForceWallExporter(_exporter);
            _exporterTable[GElementType.ForceWall] = exporter;
            //玻璃幕墙外墙
            exporter = new NGfcCurtainWallExporter(_exporter);
            _exporterTable[GElementType.CurtainWall] = exporter;
            //砖墙
            exporter = new NGfcBrickWallExporter(_exporter);
            _exporterTable[GElementType.BrickWall] = exporter;
            //保温层
            exporter = new NGfcInsulatingLayerExporter(_exporter);
            // For insulating layer, wall face finish, skirt and dado, the unprefixed key goes to
            // the plain exporter and the Normal_ key to the line-based one.
            _exporterTable[GElementType.InsulatingLayer] = exporter;
            exporter = new NGfcLineInsulatingLayerExporter(_exporter);
            _exporterTable[GElementType.Normal_InsulatingLayer] = exporter;
            //墙面饰面
            exporter = new NGfcWallFaceFinishExporter(_exporter);
            _exporterTable[GElementType.WallFaceFinish] = exporter;
            exporter = new NGfcLineWallFaceFinishExporter(_exporter);
            _exporterTable[GElementType.Normal_WallFaceFinish] = exporter;
            //踢脚线
            exporter = new NGfcSkirtExporter(_exporter);
            _exporterTable[GElementType.Skirt] = exporter;
            exporter = new NGfcLineSkirtExporter(_exporter);
            _exporterTable[GElementType.Normal_Skirt] = exporter;
            //墙裙
            exporter = new NGfcDadoExporter(_exporter);
            _exporterTable[GElementType.Dado] = exporter;
            exporter = new NGfcLineDadoExporter(_exporter);
            _exporterTable[GElementType.Normal_Dado] = exporter;
            //洞口
            exporter = new NGfcOpeningExporter<ModelWraper.GfcOpening>(_exporter);
            _exporterTable[GElementType.Normal_Opening] = exporter;
            //面墙点洞口
            exporter = new NGfcPointOpeningExporter(_exporter);
            _exporterTable[GElementType.Openning] = exporter;
            //窗
            exporter = new NGfcOpeningExporter<ModelWraper.GfcWindow>(_exporter);
            _exporterTable[GElementType.Normal_Window] = exporter;
            exporter = new NGfcPointWindowExporter(_exporter);
            _exporterTable[GElementType.Window] = exporter;
            //门
            exporter = new NGfcOpeningExporter<ModelWraper.GfcDoor>(_exporter);
            _exporterTable[GElementType.Normal_Door] = exporter;
            exporter = new NGfcPointDoorExporter(_exporter);
            _exporterTable[GElementType.Door] = exporter;
            //普通梁
            exporter = new GfcNormalBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_WMBeam] = exporter;
            _exporterTable[GElementType.Normal_KZBeam] = exporter;
            _exporterTable[GElementType.Normal_FKJBeam] = exporter;
            _exporterTable[GElementType.Normal_JZBeam] = exporter;
            _exporterTable[GElementType.Normal_LCBeam] = exporter;
            _exporterTable[GElementType.Normal_FDLXBeam] = exporter;
            //异形梁
            exporter = new GfcAbnormalBeamExporter(_exporter);
            _exporterTable[GElementType.WMBeam] = exporter;
            _exporterTable[GElementType.KZBeam] = exporter;
            _exporterTable[GElementType.FKJBeam] = exporter;
            _exporterTable[GElementType.JZBeam] = exporter;
            _exporterTable[GElementType.LCBeam] = exporter;
            _exporterTable[GElementType.FDLXBeam] = exporter;
            //连梁
            exporter = new GfcNormalLinkBeamExporter(_exporter);
            // Link, tie and foundation beams and lintels each pair a normal exporter for the
            // Normal_ key with an abnormal one for the unprefixed key.
            _exporterTable[GElementType.Normal_LinkBeam] = exporter;
            //异形连梁
            exporter = new GfcAbnormalLinkBeamExporter(_exporter);
            _exporterTable[GElementType.LinkBeam] = exporter;
            //圈梁
            exporter = new GfcNormalTieBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_TieBeam] = exporter;
            //异形圈梁
            exporter = new GfcAbnormalTieBeamExporter(_exporter);
            _exporterTable[GElementType.TieBeam] = exporter;
            //基础梁
            exporter = new GfcNormalFDBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_FDBeam] = exporter;
            //异形基础梁
            exporter = new GfcAbnormalFDBeamExporter(_exporter);
            _exporterTable[GElementType.FDBeam] = exporter;
            //过梁
            exporter = new GfcNormalLintelExporter(_exporter);
            _exporterTable[GElementType.Normal_Lintel] = exporter;
            //异形过梁
            exporter = new GfcAbnormalLintelExporter(_exporter);
            _exporterTable[GElementType.Lintel] = exporter;
            //承桩基础
            exporter = new NGfcPointPileCapExporter(_exporter);
            // Pile caps pair a point exporter for the Normal_ key with an abnormal exporter for
            // the unprefixed key.
            _exporterTable[GElementType.Normal_PileCap] = exporter;
            //异形承桩基础
            exporter = new NGfcAbnormalPileCapExporter(_exporter);
            _exporterTable[GElementType.PileCap] = exporter;
        }
    }
}
