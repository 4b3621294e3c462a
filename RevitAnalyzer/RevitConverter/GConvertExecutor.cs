/*
 * Dispatches each cached Revit element to the converter registered for its GElementType and
 * returns the drawing objects that converter produces. A single executor is created lazily by
 * Instance, and its private constructor fills the type-to-converter table once. Several element
 * types share one converter instance; for example, every beam kind uses the same GBeamConverter.
 * Types with no entry fall back to a plain GConverter, and Execute absorbs any exception from
 * lookup or conversion instead of passing it on.
 */
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter
{
    public class GConvertExecutor
    {
        private GConvertExecutor()
        {
            registerConverter();
        }

        /// <summary>
        /// Written only through registerConverter during construction and afterwards only read by
        /// QueryConverter.
        /// </summary>
        private IDictionary<GElementType, GConverter> converterTable = new Dictionary<GElementType, GConverter>();

        /// <summary>
        /// Returned by QueryConverter for any element type missing from the table.
        /// </summary>
        private GConverter _default = new GConverter();

        private void registerConverter()
        {
            // 墙
            GConverter wallConverter = new GWallConverter();
            converterTable[GElementType.ForceWall] = wallConverter;
            converterTable[GElementType.BrickWall] = wallConverter;
            converterTable[GElementType.CurtainWall] = wallConverter;
            // 板
            GConverter faceConverter = new GFaceConverter();
            converterTable[GElementType.BeamSlab] = faceConverter;
            converterTable[GElementType.NoBeamSlab] = faceConverter;
            converterTable[GElementType.FlatSlab] = faceConverter;
            converterTable[GElementType.ArchSlab] = faceConverter;
            converterTable[GElementType.CantileverSlab] = faceConverter;
            converterTable[GElementType.AirSlab] = faceConverter;
            converterTable[GElementType.Bedding] = faceConverter;
            converterTable[GElementType.RaftFD] = faceConverter;
            // 楼地面装修
            GConverter floorFinishConverter = new GFloorFinishConverter();
            converterTable[GElementType.FloorFinish] = floorFinishConverter;
            // 吊顶
            GConverter ceilingConverter = new GCeilingConverter();
            converterTable[GElementType.Ceiling] = ceilingConverter;
            // 吊挂吊顶
            GConverter hungCeilingConverter = new GHungCeilingConverter();
            converterTable[GElementType.HungCeiling] = hungCeilingConverter;


            // 内墙面装修
            converterTable[GElementType.WallFaceFinish] = new GWallFinishConverter();
            // 保温层
            converterTable[GElementType.InsulatingLayer] = new GInsulatingLayerConverter();
            // 踢脚
            converterTable[GElementType.Dado] = new GDadoConverter();
            // 裙脚
            converterTable[GElementType.Skirt] = new GSkirtConverter();
            // 屋面装修
            GConverter roofConverter = new GRoofConverter();
            converterTable[GElementType.Roof] = roofConverter;
            // 集水坑
            GConverter sumpConverter = new GSumpConverter();
            converterTable[GElementType.Sump] = sumpConverter;
            // 洞
            converterTable[GElementType.Openning] = new GOpeningConverter();
            // 窗
            converterTable[GElementType.Window] = new GWindowConverter();
            // 门
            converterTable[GElementType.Door] = new GDoorConverter();
            // 过梁
            converterTable[GElementType.Lintel] = new GLintelConverter();
            // 承台
            converterTable[GElementType.PileCap] = new GPilecCapConverter();
            // 梁
            GConverter beamConverter = new GBeamConverter();
            converterTable[GElementType.WMBeam] = beamConverter;
            converterTable[GElementType.KZBeam] = beamConverter;
            converterTable[GElementType.FKJBeam] = beamConverter;
            converterTable[GElementType.JZBeam] = beamConverter;
            converterTable[GElementType.LCBeam] = beamConverter;
            converterTable[GElementType.FDLXBeam] = beamConverter;
            // 连梁
            GConverter linkBeamConverter = new GLinkBeamConverter();
            converterTable[GElementType.LinkBeam] = linkBeamConverter;
            // 系梁
            GConverter tieBeamConverter = new GTieBeamConverter();
            converterTable[GElementType.TieBeam] = tieBeamConverter;
            // 基础梁
            GConverter fdBeamConverter = new GFDBeamConverter();
            converterTable[GElementType.FDBeam] = fdBeamConverter;
            GConverter pilecCapConverter = new GPilecCapConverter();
            converterTable[GElementType.PileCap] = pilecCapConverter;
        }

        private static GConvertExecutor g_Executor = null;
        /// <summary>
        /// Creates the executor on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static  GConvertExecutor Instance()
        {
            if (g_Executor == null)
            {
                g_Executor = new GConvertExecutor();
            }

            return g_Executor;
        }

        public GConverter QueryConverter(GElementType elemenyType)
        {
            if (converterTable.ContainsKey(elemenyType))
            {
                return converterTable[elemenyType];
            }
            else
            {
                return _default;
            }
        }

        public IList<GDrawObject> Execute(GCacheObject obj)
        {
 
            List <GDrawObject> drawObjectLs = new List<GDrawObject>();
            // obj.ElementType is read inside the try, so a null obj also ends in an empty list
            // rather than an exception.
            try
            {
                GConverter converter = QueryConverter(obj.ElementType);
                drawObjectLs.AddRange(converter.Convert(obj));
            }
            catch (Exception )
            {
                ;
            }

            return drawObjectLs;
        }
    }
}
