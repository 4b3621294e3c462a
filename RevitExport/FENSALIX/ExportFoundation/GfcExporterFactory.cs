using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using GLDRevitAPI;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCModel;
using RevitExport.FENSALIX.ExportFoundation;


namespace RevitExport.FENSALIX.ExportFoundation
{
    /// <summary>
    /// Maps each element type to an exporter instance. The instances are created once and reused
    /// for every draw object of that type.
    /// </summary>
    public class GfcExporterFactory
    {
        Dictionary<GElementType, IBaseExporter> _exporterTable;
        GfcExporter _exporter;

        public GfcExporterFactory(GfcExporter exporter)
        {
            _exporter = exporter;
            registerExporter();
        }

        /// <summary>
        /// Returns null for unregistered types; the caller skips those elements.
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
            IBaseExporter obj = new GfcNormalSlabExporter(_exporter);
            _exporterTable[GElementType.Normal_BeamSlab] = obj;
            _exporterTable[GElementType.Normal_NoBeamSlab] = obj;
            _exporterTable[GElementType.Normal_FlatSlab] = obj;
            _exporterTable[GElementType.Normal_ArchSlab] = obj;
            _exporterTable[GElementType.Normal_CantileverSlab] = obj;
            _exporterTable[GElementType.Normal_AirSlab] = obj;
            //筏板基础
            obj = new GfcNormalRaftFDExporter(_exporter);
            _exporterTable[GElementType.Normal_RaftFD] = obj;
            //坐泥板
            obj = new GfcNormalBeddingExporter(_exporter);
            _exporterTable[GElementType.Normal_Bedding] = obj;
            //异形板
            obj = new GfcAbnormalSlabExporter(_exporter);
            _exporterTable[GElementType.BeamSlab] = obj;
            _exporterTable[GElementType.NoBeamSlab] = obj;
            _exporterTable[GElementType.FlatSlab] = obj;
            _exporterTable[GElementType.ArchSlab] = obj;
            _exporterTable[GElementType.CantileverSlab] = obj;
            _exporterTable[GElementType.AirSlab] = obj;
            //异形筏板基础
            obj = new GfcAbnormalRaftFdExporter(_exporter);
            _exporterTable[GElementType.RaftFD] = obj;
            //异形坐泥板
            obj = new GfcAbnormalBeddingExporter(_exporter);
            _exporterTable[GElementType.Bedding] = obj;
            //楼面面层
            obj = new GfcNormalFloorFinishExporter(_exporter);
            _exporterTable[GElementType.Normal_FloorFinish] = obj;
            //异形楼面面层
            obj = new GfcAbnormalFloorFinishExporter(_exporter);
            _exporterTable[GElementType.FloorFinish] = obj;
            //天棚
            obj = new GfcNormalCeilingExporter(_exporter);
            _exporterTable[GElementType.Normal_Ceiling] = obj;
            //吊顶骨架
            obj = new GfcNormalHungCeilingExporter(_exporter);
            _exporterTable[GElementType.Normal_HungCeiling] = obj;
            //骨架
            obj = new GfcAbnormalHungCeilingExporter(_exporter);
            _exporterTable[GElementType.HungCeiling] = obj;
            //屋面
            obj = new GfcNormalRoofExporter(_exporter);
            _exporterTable[GElementType.Normal_Roof] = obj;
            //异形屋面
            obj = new GfcAbnormalRoofExporter(_exporter);
            _exporterTable[GElementType.Roof] = obj;
            //集水坑
            obj = new GfcNormalSumpExporter(_exporter);
            _exporterTable[GElementType.Normal_Sump] = obj;
            //异形集水坑
            obj = new GfcAbnormalSumpExporter(_exporter);
            _exporterTable[GElementType.Sump] = obj;
            //强排内墙
            obj = new NGfcNormalForceWallExporter(_exporter);
            _exporterTable[GElementType.Normal_ForceWall] = obj;
            //异形强排内墙
            obj = new NGfcSectionForceWallExporter(_exporter);
            _exporterTable[GElementType.Section_ForceWall] = obj;
            //砖墙
            obj = new NGfcNormalBrickWallExporter(_exporter);
            _exporterTable[GElementType.Normal_BrickWall] = obj;
            //异形砖墙
            obj = new NGfcSectionBrickWallExporter(_exporter);
            _exporterTable[GElementType.Section_BrickWall] = obj;
            //玻璃幕墙内墙
            obj = new NGfcNormalCurtainWallExporter(_exporter);
            _exporterTable[GElementType.Normal_CurtainWall] = obj;
            //强排墙
            obj = new NGfcForceWallExporter(_exporter);
            _exporterTable[GElementType.ForceWall] = obj;
            //玻璃幕墙外墙
            obj = new NGfcCurtainWallExporter(_exporter);
            _exporterTable[GElementType.CurtainWall] = obj;
            //砖墙
            obj = new NGfcBrickWallExporter(_exporter);
            _exporterTable[GElementType.BrickWall] = obj;
            //保温层
            obj = new NGfcInsulatingLayerExporter(_exporter);
            _exporterTable[GElementType.InsulatingLayer] = obj;
            // Area-based and line-based variants have separate exporters and separate keys.
            obj = new NGfcLineInsulatingLayerExporter(_exporter);
            _exporterTable[GElementType.Normal_InsulatingLayer] = obj;
            //墙面饰面
            obj = new NGfcWallFaceFinishExporter(_exporter);
            _exporterTable[GElementType.WallFaceFinish] = obj;
            obj = new NGfcLineWallFaceFinishExporter(_exporter);
            _exporterTable[GElementType.Normal_WallFaceFinish] = obj;
            //踢脚线
            obj = new NGfcSkirtExporter(_exporter);
            _exporterTable[GElementType.Skirt] = obj;
            obj = new NGfcLineSkirtExporter(_exporter);
            _exporterTable[GElementType.Normal_Skirt] = obj;
            //墙裙
            obj = new NGfcDadoExporter(_exporter);
            _exporterTable[GElementType.Dado] = obj;
            obj = new NGfcLineDadoExporter(_exporter);
            _exporterTable[GElementType.Normal_Dado] = obj;
            //洞口
            obj = new NGfcOpeningExporter<ModelWraper.GfcOpening>(_exporter);
            _exporterTable[GElementType.Normal_Opening] = obj;
            //面墙点洞口
            obj = new NGfcPointOpeningExporter(_exporter);
            _exporterTable[GElementType.Openning] = obj;
            //窗
            obj = new NGfcOpeningExporter<ModelWraper.GfcWindow>(_exporter);
            _exporterTable[GElementType.Normal_Window] = obj;
            obj = new NGfcPointWindowExporter(_exporter);
            _exporterTable[GElementType.Window] = obj;
            //门
            obj = new NGfcOpeningExporter<ModelWraper.GfcDoor>(_exporter);
            _exporterTable[GElementType.Normal_Door] = obj;
            obj = new NGfcPointDoorExporter(_exporter);
            _exporterTable[GElementType.Door] = obj;
            //普通梁
            obj = new GfcNormalBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_WMBeam] = obj;
            _exporterTable[GElementType.Normal_KZBeam] = obj;
            _exporterTable[GElementType.Normal_FKJBeam] = obj;
            _exporterTable[GElementType.Normal_JZBeam] = obj;
            _exporterTable[GElementType.Normal_LCBeam] = obj;
            _exporterTable[GElementType.Normal_FDLXBeam] = obj;
            //异形梁
            obj = new GfcAbnormalBeamExporter(_exporter);
            _exporterTable[GElementType.WMBeam] = obj;
            _exporterTable[GElementType.KZBeam] = obj;
            _exporterTable[GElementType.FKJBeam] = obj;
            _exporterTable[GElementType.JZBeam] = obj;
            _exporterTable[GElementType.LCBeam] = obj;
            _exporterTable[GElementType.FDLXBeam] = obj;
            //连梁
            obj = new GfcNormalLinkBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_LinkBeam] = obj;
            //异形连梁
            obj = new GfcAbnormalLinkBeamExporter(_exporter);
            _exporterTable[GElementType.LinkBeam] = obj;
            //圈梁
            obj = new GfcNormalTieBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_TieBeam] = obj;
            //异形圈梁
            obj = new GfcAbnormalTieBeamExporter(_exporter);
            _exporterTable[GElementType.TieBeam] = obj;
            //基础梁
            obj = new GfcNormalFDBeamExporter(_exporter);
            _exporterTable[GElementType.Normal_FDBeam] = obj;
            //异形基础梁
            obj = new GfcAbnormalFDBeamExporter(_exporter);
            _exporterTable[GElementType.FDBeam] = obj;
            //过梁
            obj = new GfcNormalLintelExporter(_exporter);
            _exporterTable[GElementType.Normal_Lintel] = obj;
            //异形过梁
            obj = new GfcAbnormalLintelExporter(_exporter);
            _exporterTable[GElementType.Lintel] = obj;
            //承桩基础
            obj = new NGfcPointPileCapExporter(_exporter);
            _exporterTable[GElementType.Normal_PileCap] = obj;
            //异形承桩基础
            obj = new NGfcAbnormalPileCapExporter(_exporter);
            _exporterTable[GElementType.PileCap] = obj;
        }
    }
}
