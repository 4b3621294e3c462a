/*
 * Holds the string keys under which element properties and analysis data are named. Most are
 * Chinese labels for thickness, profiles, elevations, section data and materials, with a few short
 * Latin keys. Because each value is const, it is copied into calling code at compile time, so
 * other assemblies only pick up a changed value once they are rebuilt.
 */
using System;

namespace RevitAnalyzer.CommonEntity
{
    public class GPropertyName
    {
        /// <summary>
        /// Metadata keys: format version, analysis-data GUID, element type, solid-creation info and
        /// top-face normal.
        /// </summary>
        public const string VersionPropName = "Version";
        public const string GuidPropName = "分析数据GUID";
        public const string GElementTypePropName = "构件类型";
        public const string SolidCreationPropName = "创建体信息";
        public const string TopFaceNormalPropName = "顶面法向";

        /// <summary>
        /// Geometry keys: thickness, profile loops, slab type and extra info, volume, area,
        /// insertion point, bounding box, rotation angle and the oblique slab's local frame.
        /// </summary>
        public const string ThicknessPropName = "厚度";
        public const string CurveLoopsPropName = "轮廓";
        public const string SlabGeoTypePropName = "板类型";
        public const string SlabExtraInfoPropName = "板其它信息";
        public const string VolumnePropName = "体积";
        public const string SurfaceAreaPropName = "面积";
        public const string InsertPtPropName = "插入点";
        public const string BoundingBoxPropName = "包围盒";
        public const string AnglePropName = "旋转角度";
        public const string ObliqueSlabMatPropName = "斜板局部坐标系";


        /// <summary>
        /// Keys for face elevations, the analysis structure name, the parent element, the original
        /// material, the linked-model transform and the parent's lowest point recorded on a child.
        /// </summary>
        public const string TopFaceMinPropName = "顶面底标高";
        public const string TopFaceMaxPropName = "顶面顶标高";
        public const string BottomFaceMinPropName = "底面底标高";
        public const string AnalysisObjNamePropName = "分析数据结构名";
        public const string ParentPropName = "父图元";
        public const string OriginalMaterialPropName = "原材质";
        public const string LinkMatPropName = "链接模型变换矩阵";
        public const string ParentMinElevPropName = "子图元记录父图元最低点";

        /// <summary>
        /// Pit keys: slope bottom width, edge distance at the pit bottom, pit slab top elevation
        /// and bottom slab thickness.
        /// </summary>
        public const string BottomWidePropName = "放坡底宽";
        public const string OutSidePropName = "坑底出边距离";
        public const string SlabTopElevPropName = "坑板顶标高";
        public const string BottomSlabThickPropName = "坑底板厚度";


        /// <summary>
        /// Linear-member keys: start and end top and bottom elevations, arch info, slope, path
        /// line, section info and axis offset.
        /// </summary>
        public const string StartTopPropName = "起点顶标高";
        public const string StartBottomPropName = "起点底标高";
        public const string EndTopPropName = "终点顶标高";
        public const string EndBottomPropName = "终点底标高";
        public const string ArcInfoPropName = "起拱信息";
        public const string TiltPropName = "斜度";
        public const string LocationPropName = "迹线";
        public const string SectionPropName = "截面信息";
        public const string AxisOffsetPropName = "轴线偏移";

        /// <summary>
        /// Monitored family name, concrete grade and material, followed by labels such as the
        /// inner/outer wall flag, height, width, radius and haunch length and width.
        /// </summary>
        public const string ElementNamePropName = "监控的族名称";
        public const string ConcGradePropName = "监控的混凝土等级";
        public const string MaterialPropName = "监控的材质";
        public const string WallTypePropName = "内外墙标记";
        public const string HeightPropName = "高度";
        public const string NamePropName = "名称";
        public const string DecorateNamePropName = "装修导出的名称";
        public const string StructLayerPropName = "结构层";
        public const string EdgesPropName = "轮廓迹线";
        public const string WidthPropName = "宽度";
        public const string MirroredPropName = "是否镜像";
        public const string LocationTypePropName = "插入点类型";
        public const string RadiusPropName = "半径";
        public const string HaunchingLengthPropName = "加腑梁长度";
        public const string HaunchingWidthPropName = "加腑梁宽度";

        /// <summary>
        /// Varying-section keys: height, centre, transform, points and width.
        /// </summary>
        public const string VaryingSectionHeightPropName = "变截面高度";
        public const string SectionOriginPropName = "截面中心";
        public const string SectionTransformPropName = "截面变换矩阵";
        public const string SectionPointsPropName = "截面点";
        public const string SectionWidthPropName = "截面宽度";

        public const string IsCalcPropName = "过梁是否已经计算过";

        /// <summary>
        /// Keys whose values equal their identifiers instead of Chinese labels.
        /// </summary>
        public const string IdPropName = "Id";
        public const string APropName = "A";
        public const string BPropName = "B";
        public const string HPropName = "H";
        public const string A1PropName = "A1";
        public const string B1PropName = "B1";
        public const string H1PropName = "H1";
        public const string BottomPropName = "Bottom";
        public const string ParameterPropName = "Parameter";
        public const string UnitPropName = "Unit";

        public const string InteriorPropName = "内外部标记";
    }
}
