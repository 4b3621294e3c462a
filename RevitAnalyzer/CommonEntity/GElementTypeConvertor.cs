using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.CommonEntity
{
    /// <summary>
    /// Maps element types to the category names of the integrated platform; the strings must match
    /// the platform exactly. Base types and their Section/Normal/Line/Point variants share one name.
    /// </summary>
    public class GElementTypeConvertor
    {
        #region 数据成员。与一体化平台中类型字符串保持一致。

        public const string CSTR_TieColumn = "构造柱";
        public const string CSTR_MasonryColumn = "砌体柱";
        public const string CSTR_KJColumn = "框架柱";
        public const string CSTR_KZColumn = "框支柱";
        public const string CSTR_AColumn = "暗柱";
        public const string CSTR_DColumn = "端柱";
        public const string CSTR_ForceWall = "剪力墙";
        public const string CSTR_BrickWall = "砌体墙";
        public const string CSTR_CurtainWall = "幕墙";
        public const string CSTR_Openning = "墙洞";
        public const string CSTR_Window = "窗";
        public const string CSTR_Door = "门";
        public const string CSTR_Lintel = "过梁";
        public const string CSTR_WMBeam = "屋面框架梁";
        public const string CSTR_KZBeam = "框支梁";
        public const string CSTR_FKJBeam = "非框架梁";

        public const string CSTR_JZBeam = "井字梁";
        public const string CSTR_LCBeam = "楼层框架梁";
        public const string CSTR_LinkBeam = "连梁";
        public const string CSTR_TieBeam = "圈梁";
        public const string CSTR_FDLXBeam = "基础联系梁";
        public const string CSTR_BeamSlab = "有梁板";
        public const string CSTR_NoBeamSlab = "无梁板";
        public const string CSTR_FlatSlab = "平板";
        public const string CSTR_ArchSlab = "拱板";
        public const string CSTR_CantileverSlab = "悬挑板";
        public const string CSTR_AirSlab = "空调板";
        public const string CSTR_ColumnCap = "柱帽";
        public const string CSTR_Stair = "楼梯";
        public const string CSTR_FloorFinish = "楼地面";
        public const string CSTR_Dado = "墙裙";
        public const string CSTR_Ceiling = "天棚";
        public const string CSTR_Skirt = "踢脚";
        public const string CSTR_WallFaceFinish = "墙面";
        public const string CSTR_HungCeiling = "吊顶";
        public const string CSTR_FDBeam = "基础梁";

        public const string CSTR_Bedding = "垫层";
        public const string CSTR_ColumnBase = "柱墩";
        public const string CSTR_IsolatedFD = "独立基础";
        public const string CSTR_Pile = "桩";
        public const string CSTR_PileCap = "桩承台";
        public const string CSTR_RaftFD = "筏板基础";
        public const string CSTR_StripFD = "条形基础";
        public const string CSTR_Sump = "集水坑";
        public const string CSTR_InsulatingLayer = "保温层";

        public const string CSTR_Coping = "压顶";

        public const string CSTR_Apron = "散水";
        public const string CSTR_Eave = "挑檐";
        public const string CSTR_Canopy = "雨蓬";
        public const string CSTR_Roof = "屋面";
        public const string CSTR_Ramp = "坡道";
        public const string CSTR_FootStep = "台阶";
        public const string CSTR_Parapet = "栏板";
        public const string CSTR_Railing = "栏杆扶手";

        public const string CSTR_CustomFace = "自定义面";
        public const string CSTR_CustomLine = "自定义线";
        public const string CSTR_CustomPoint = "自定义点";

        #endregion 数据成员。与一体化平台中类型字符串保持一致。

        /// <summary>
        /// Lazy singleton with no locking; it is intended to be first used from one thread.
        /// </summary>
        public static GElementTypeConvertor g_Converter;
        public static GElementTypeConvertor Current()
        {
            if (g_Converter == null)
            {
                g_Converter = new GElementTypeConvertor();
            }
            return g_Converter;
        }
        /// <summary>
        /// Types with no entry here map to an empty string, and several types share the same value,
        /// so the reverse lookup can return more than one type.
        /// </summary>
        private Dictionary<GElementType, string> _table = new Dictionary<GElementType, string>();
        private GElementTypeConvertor()
        {
            _table[GElementType.TieColumn] = CSTR_TieColumn;
            _table[GElementType.MasonryColumn] = CSTR_MasonryColumn;
            _table[GElementType.KJColumn] = CSTR_KJColumn;
            _table[GElementType.KZColumn] = CSTR_KZColumn;
            _table[GElementType.AColumn] = CSTR_AColumn;
            _table[GElementType.DColumn] = CSTR_DColumn;
            _table[GElementType.ForceWall] = CSTR_ForceWall;
            _table[GElementType.Section_ForceWall] = CSTR_ForceWall;
            _table[GElementType.Normal_ForceWall] = CSTR_ForceWall;
            _table[GElementType.BrickWall] = CSTR_BrickWall;
            _table[GElementType.Section_BrickWall] = CSTR_BrickWall;
            _table[GElementType.Normal_BrickWall] = CSTR_BrickWall;
            _table[GElementType.CurtainWall] = CSTR_CurtainWall;
            _table[GElementType.Normal_CurtainWall] = CSTR_CurtainWall;
            _table[GElementType.Openning] = CSTR_Openning;
            _table[GElementType.Normal_Opening] = CSTR_Openning;
            _table[GElementType.Window] = CSTR_Window;
            _table[GElementType.Normal_Window] = CSTR_Window;
            _table[GElementType.Door] = CSTR_Door;
            _table[GElementType.Normal_Door] = CSTR_Door;
            _table[GElementType.Lintel] = CSTR_Lintel;
            _table[GElementType.Normal_Lintel] = CSTR_Lintel;
            _table[GElementType.WMBeam] = CSTR_WMBeam;
            _table[GElementType.KZBeam] = CSTR_KZBeam;
            _table[GElementType.FKJBeam] = CSTR_FKJBeam;
            _table[GElementType.JZBeam] = CSTR_JZBeam;
            _table[GElementType.LCBeam] = CSTR_LCBeam;
            _table[GElementType.LinkBeam] = CSTR_LinkBeam;
            _table[GElementType.TieBeam] = CSTR_TieBeam;
            _table[GElementType.FDLXBeam] = CSTR_FDLXBeam;
            _table[GElementType.Normal_WMBeam] = CSTR_WMBeam;
            _table[GElementType.Normal_KZBeam] = CSTR_KZBeam;
            _table[GElementType.Normal_FKJBeam] = CSTR_FKJBeam;
            _table[GElementType.Normal_JZBeam] = CSTR_JZBeam;
            _table[GElementType.Normal_LCBeam] = CSTR_LCBeam;
            _table[GElementType.Normal_LinkBeam] = CSTR_LinkBeam;
            _table[GElementType.Normal_TieBeam] = CSTR_TieBeam;
            _table[GElementType.Normal_FDLXBeam] = CSTR_FDLXBeam;
            _table[GElementType.BeamSlab] = CSTR_BeamSlab;
            _table[GElementType.NoBeamSlab] = CSTR_NoBeamSlab;
            _table[GElementType.FlatSlab] = CSTR_FlatSlab;
            _table[GElementType.ArchSlab] = CSTR_ArchSlab;
            _table[GElementType.CantileverSlab] = CSTR_CantileverSlab;
            _table[GElementType.AirSlab] = CSTR_AirSlab;
            _table[GElementType.Normal_BeamSlab] = CSTR_BeamSlab;
            _table[GElementType.Normal_NoBeamSlab] = CSTR_NoBeamSlab;
            _table[GElementType.Normal_FlatSlab] = CSTR_FlatSlab;
            _table[GElementType.Normal_ArchSlab] = CSTR_ArchSlab;
            _table[GElementType.Normal_CantileverSlab] = CSTR_CantileverSlab;
            _table[GElementType.Normal_AirSlab] = CSTR_AirSlab;
            _table[GElementType.ColumnCap] = CSTR_ColumnCap;
            _table[GElementType.Stair] = CSTR_Stair;
            _table[GElementType.FloorFinish] = CSTR_FloorFinish;
            _table[GElementType.Ceiling] = CSTR_Ceiling;
            _table[GElementType.HungCeiling] = CSTR_HungCeiling;
            _table[GElementType.Dado] = CSTR_Dado;
            _table[GElementType.Normal_Dado] = CSTR_Dado;
            _table[GElementType.Skirt] = CSTR_Skirt;
            _table[GElementType.Normal_Skirt] = CSTR_Skirt;
            _table[GElementType.WallFaceFinish] = CSTR_WallFaceFinish;
            _table[GElementType.Normal_WallFaceFinish] = CSTR_WallFaceFinish;
            _table[GElementType.FDBeam] = CSTR_FDBeam;
            _table[GElementType.Bedding] = CSTR_Bedding;
            _table[GElementType.Normal_Bedding] = CSTR_Bedding;
            _table[GElementType.ColumnBase] = CSTR_ColumnBase;
            _table[GElementType.IsolatedFD] = CSTR_IsolatedFD;
            _table[GElementType.Pile] = CSTR_Pile;
            _table[GElementType.PileCap] = CSTR_PileCap;
            _table[GElementType.RaftFD] = CSTR_RaftFD;
            _table[GElementType.Normal_RaftFD] = CSTR_RaftFD;
            _table[GElementType.StripFD] = CSTR_StripFD;
            _table[GElementType.Sump] = CSTR_Sump;
            _table[GElementType.Normal_Sump] = CSTR_Sump;
            _table[GElementType.Normal_HungCeiling] = CSTR_HungCeiling;
            _table[GElementType.Normal_FloorFinish] = CSTR_FloorFinish;
            _table[GElementType.Normal_Ceiling] = CSTR_Ceiling;
            _table[GElementType.Normal_PileCap] = CSTR_PileCap;
            _table[GElementType.Normal_FDBeam] = CSTR_FDBeam;
            _table[GElementType.InsulatingLayer] = CSTR_InsulatingLayer;
            _table[GElementType.Normal_InsulatingLayer] = CSTR_InsulatingLayer;
            _table[GElementType.Roof] = CSTR_Roof;
            _table[GElementType.Normal_Roof] = CSTR_Roof;
            _table[GElementType.Coping] = CSTR_Coping;
            _table[GElementType.Apron] = CSTR_Apron;
            _table[GElementType.Eave] = CSTR_Eave;
            _table[GElementType.Canopy] = CSTR_Canopy;
            _table[GElementType.Ramp] = CSTR_Ramp;
            _table[GElementType.FootStep] = CSTR_FootStep;
            _table[GElementType.Parapet] = CSTR_Parapet;
            _table[GElementType.Railing] = CSTR_Railing;
            _table[GElementType.CustomFace] = CSTR_CustomFace;
            _table[GElementType.CustomLine] = CSTR_CustomLine;
            _table[GElementType.CustomPoint] = CSTR_CustomPoint;
        }

        /// <summary>
        /// Returns every type whose name is in gldType, following dictionary order. If none match,
        /// the result is a single None, never an empty list.
        /// </summary>
        public List<GElementType> ToElementType(params string[] gldType)
        {
            List<GElementType> eleType = new List<GElementType>();
            var temp = from e in _table where gldType.Contains(e.Value) select e;
            if (temp.Count() > 0)
            {
                eleType.AddRange(temp.Select(e => e.Key));
                return eleType;
            }
            eleType.Add(GElementType.None);
            return eleType;
        }

        /// <summary>
        /// Returns an empty string rather than throwing when the type has no name.
        /// </summary>
        public string ToString(GElementType elementType)
        {
            if (_table.ContainsKey(elementType))
            {
                return _table[elementType];
            }
            return string.Empty;
        }
    }
}
