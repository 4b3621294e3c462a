/*
 * Maps each CheckKind to a short label (Content) and a longer explanation (Descript) through one
 * static table, and converts in both directions. ToCheckKind scans the table for a Content string,
 * ignoring case, and returns the matching kind or CheckKind.Others. ToString and ToDescript scan
 * for a kind and return its label or explanation, and fall back to the Unknow constants. The
 * constants in the region are the only source of these texts. The table and the three lookups stay
 * in step only while every kind that needs text has a row in map. Each lookup is a linear scan in
 * table order, and the first matching row wins.
 */
namespace ModelCheck
{
    /// <summary>
    /// Every member is const or static, and no instance state is used. The Content constants are
    /// the texts ToCheckKind accepts, so editing one changes which input string parses to its kind.
    /// The Descript constants are only returned by ToDescript. Several pairs carry the same text in
    /// both fields, such as the continuous beam entry and the beam-and-opening overlap entry.
    /// </summary>
    class CheckKindUtil
    {

        #region 定义检查项

        /// <summary>
        /// 某一图元完全包含另一个图元
        /// </summary>
        public const string SameKindIncludeContent = "图元完全包含";
        /// <summary>
        /// 某一图元完全包含另一个图元
        /// </summary>
        public const string SameKindIncludeDescript = "某一图元完全包含另一个图元";

        /// <summary>
        /// 图元相交
        /// </summary>
        public const string PartCrossContent = "图元部分相交";
        /// <summary>
        /// 在算量软件中不合法的相交情况检查
        /// </summary>
        public const string PartCrossDescript = "在算量软件中不合法的相交情况检查";


        /// <summary>
        /// 图元尺寸过大
        /// </summary>
        public const string BoundaryRangeContent = "图元边界范围";
        /// <summary>
        /// 图元尺寸过大
        /// </summary>
        public const string BoundaryRangeDescript = "图元尺寸不能过大，不能超过一定的边界范围";


        /// <summary>
        /// 图元之间中线未相交
        /// </summary>
        public const string CenterLineNotCrossContent = "梁、墙中线未相交的";
        /// <summary>
        /// 同层相交的梁和梁、墙和墙，但是中心线尚未相交
        /// </summary>
        public const string CenterLineNotCrossDescript = "同层相交的梁和梁、墙和墙，但是中心线尚未相交";

        /// <summary>
        /// 墙柱未按楼层分割
        /// </summary>
        public const string NotSplitAsFloorContent = "墙、柱未按楼层分割";
        /// <summary>
        /// 高楼层绘制的墙柱（沉降墙、柱除外）
        /// </summary>
        public const string NotSplitAsFloorDescript = "高楼层绘制的墙柱（沉降墙、柱除外）";


        /// <summary>
        /// 门窗洞与墙关系
        /// </summary>
        public const string OpenningAndHostContent = "门、窗洞与墙关系";
        /// <summary>
        /// 门、窗须绘制在其父图元“墙”上
        /// </summary>
        public const string OpenningAndHostDescript = "门、窗须绘制在其父图元“墙”上";


        /// <summary>
        /// 面层与结构层的关系
        /// </summary>
        public const string SurfaceAndStructureLayerContent = "面层与结构层的关系";
        /// <summary>
        /// 墙面、踢脚、墙裙、保温层须与其父图元“墙”相切；天棚须与其父图元“板”相切
        /// </summary>
        public const string SurfaceAndStructureLayerDescript = "墙面、踢脚、墙裙、保温层须与其父图元“墙”相切；天棚须与其父图元“板”相切";

        /// <summary>
        /// 集水坑与基础关系
        /// </summary>
        public const string SumpAndFoundationContent = "集水坑与基础关系";
        /// <summary>
        /// 结构基础（名称中有集水坑）构件图元必须绘制在结构基础（名称里有筏板、承台）上；
        /// </summary>
        public const string SumpAndFoundationDescript = "结构基础（名称中有集水坑）构件图元必须绘制在结构基础（名称里有筏板、承台）上；";

        /// <summary>
        /// 层间柱、墙截面错位
        /// </summary>
        public const string SectionDisplaceContent = "层间柱、墙截面错位";
        /// <summary>
        /// 柱子、墙截面上下层是否有断层、错位；
        /// </summary>
        public const string SectionDisplaceDescript = "柱子、墙截面上下层是否有断层、错位；";


        /// <summary>
        /// 尺寸检查
        /// </summary>
        public const string SizeCheckContent = "尺寸检查";
        /// <summary>
        /// 矩形截面柱、梁名称中的尺寸标注于其截面宽、高属性匹配检查；墙、板族类型中尺寸标注与其截面厚度匹配检查；
        /// </summary>
        public const string SizeCheckDescript = "矩形截面柱、梁名称中的尺寸标注于其截面宽、高属性匹配检查；墙、板族类型中尺寸标注与其截面厚度匹配检查；";

        /// <summary>
        /// 实体异常检查
        /// </summary>
        public const string SolidExceptionContent = "实体异常";
        /// <summary>
        /// 族实体无效
        /// </summary>
        public const string SolidExceptionDescript = "族实体无效";

        /// <summary>
        /// 连梁布置异常
        /// </summary>
        public const string ContinuousBeamExceptionContent = "连梁布置异常";
        /// <summary>
        /// 连梁布置异常
        /// </summary>
        public const string ContinuousBeamExceptionDescript = "连梁布置异常";

        /// <summary>
        /// 梁和门窗重叠
        /// </summary>
        public const string BeamAndOpenningOverlayContent = "梁和门窗重叠";
        /// <summary>
        /// 梁和门窗重叠
        /// </summary>
        public const string BeamAndOpenningOverlayDescript = "梁和门窗重叠";


        /// <summary>
        /// 墙材质为空检查
        /// </summary>
        public const string WallMaterialIsNullContent = "墙材质为空";
        /// <summary>
        /// 如果未设置材质，导入GTJ时需手动进行材质匹配
        /// </summary>
        public const string WallMaterialIsNullDescript = "如果未设置材质，导入GTJ时需手动进行材质匹配";

        /// <summary>
        /// 图元丢失
        /// </summary>
        public const string ConnectorLostContent = "图元丢失";
        /// <summary>
        /// 由于图元不符合GQI规范，使得图元转化时丢失
        /// </summary>
        public const string ConnectorLostDescript = "由于图元不符合GQI规范，使得图元转化时丢失";


        /// <summary>
        /// 图元重叠
        /// </summary>
        public const string PipeOverlayContent = "图元重叠";
        /// <summary>
        /// 对于线式构件风管、水管、线管的重叠布置检查
        /// </summary>
        public const string PipeOverlayDescript = "对于线式构件风管、水管、线管的重叠布置检查";

        /// <summary>
        /// 设备与管道关系
        /// </summary>
        public const string ConnectorNotLinkContent = "设备与管道关系";
        /// <summary>
        /// 设备与管道的连接点需要连接
        /// </summary>
        public const string ConnectorNotLinkDescript = "设备与管道的连接点需要连接";


        /// <summary>
        /// 附件与管道关系
        /// </summary>
        public const string ConnectorAndHostContent = "附件与管道关系";
        /// <summary>
        /// 附件须绘制在其父图元管道上
        /// </summary>
        public const string ConnectorAndHostDescript = "附件须绘制在其父图元管道上";


        /// <summary>
        /// 图元属性丢失
        /// </summary>
        public const string ConnectorInfoLostContent = "图元属性缺失";
        /// <summary>
        /// 图元属性缺失检查
        /// </summary>
        public const string ConnectorInfoLostDescript = "图元属性缺失检查";

        /// <summary>
        /// 未知
        /// </summary>
        public const string UnknowContent = "未知的";
        /// <summary>
        /// 未知
        /// </summary>
        public const string UnknowDescript = "未知的";


        #endregion


        /// <summary>
        /// One row of the lookup table, tying a kind to its label and its explanation. It is nested
        /// and private, so only this class reads it.
        /// </summary>
        private class CheckKindMap 
        {
            /// <summary>
            /// Stores the three values unchanged. The rows in map pass the constants above, so no
            /// row holds null text.
            /// </summary>
            public CheckKindMap(CheckKind kind,string content,string descript)
            {
                Kind = kind;
                Content =  content;
                Descript = descript;
            }

            /// <summary>
            /// The kind this row stands for. Each kind appears in only one row of map, so a lookup
            /// by kind finds a single match.
            /// </summary>
            public CheckKind Kind
            {
                get;
                set;
            }

            /// <summary>
            /// Short label. It is both returned by ToString and matched by ToCheckKind, so it acts
            /// as the parse key.
            /// </summary>
            public string Content
            {
                get;
                set;
            }

            /// <summary>
            /// Longer explanation, returned only by ToDescript.
            /// </summary>
            public string Descript
            {
                get;
                set;
            }

        }

        /// <summary>
        /// The table that every lookup scans, in the order written here. It holds nineteen rows.
        /// CheckKind.Others and any kind not listed have no row, so ToString and ToDescript return
        /// the Unknow texts for them, and ToCheckKind reaches Others only through its fallback. A
        /// new check kind needs a row here, or it will show as unknown.
        /// </summary>
        private static CheckKindMap[] map = new CheckKindMap[] {
            new CheckKindMap(CheckKind.SameKindInside,SameKindIncludeContent,SameKindIncludeDescript),//图元完全包含
            new CheckKindMap(CheckKind.SameKindIntersects,PartCrossContent,PartCrossDescript),//图元部分相交
            new CheckKindMap(CheckKind.BoundaryRange,BoundaryRangeContent,BoundaryRangeDescript),//图元边界限度
            new CheckKindMap(CheckKind.CenterLineNotCross,CenterLineNotCrossContent,CenterLineNotCrossDescript),//梁、墙中线未相交
            new CheckKindMap(CheckKind.NotSplitAsFloor,NotSplitAsFloorContent,NotSplitAsFloorDescript),//墙、柱未按楼层分割
            new CheckKindMap(CheckKind.OpenningAndHost,OpenningAndHostContent,OpenningAndHostDescript),//门、窗洞与墙关系
            new CheckKindMap(CheckKind.SurfaceAndStructureLayer,SurfaceAndStructureLayerContent,SurfaceAndStructureLayerDescript),// 面层与结构层的关系
            new CheckKindMap(CheckKind.SumpAndFoundation,SumpAndFoundationContent,SumpAndFoundationDescript),// 集水坑与基础关系
            new CheckKindMap(CheckKind.SectionDisplace,SectionDisplaceContent,SectionDisplaceDescript),//层间柱、墙截面错位
            new CheckKindMap(CheckKind.SizeCheck,SizeCheckContent,SizeCheckDescript),//尺寸检查

            new CheckKindMap(CheckKind.SolidException,SolidExceptionContent,SolidExceptionDescript),//实体异常检查
            new CheckKindMap(CheckKind.ContinuousBeamException,ContinuousBeamExceptionContent,ContinuousBeamExceptionDescript),//连梁布置异常

            new CheckKindMap(CheckKind.BeamAndOpenningOverlay,BeamAndOpenningOverlayContent,BeamAndOpenningOverlayDescript),//梁和门窗重叠



            new CheckKindMap(CheckKind.WallMaterialIsNull,WallMaterialIsNullContent,WallMaterialIsNullDescript),//墙材质为空

             new CheckKindMap(CheckKind.ConnectorLost,ConnectorLostContent,ConnectorLostDescript),//图元丢失
             new CheckKindMap(CheckKind.PipeOverlay,PipeOverlayContent,PipeOverlayDescript),//图元重叠
            new CheckKindMap(CheckKind.ConnectorNotLink,ConnectorNotLinkContent,ConnectorNotLinkDescript),//设备与管道关系
             new CheckKindMap(CheckKind.ConnectorAndHost,ConnectorAndHostContent,ConnectorAndHostDescript),//附件与管道关系

            new CheckKindMap(CheckKind.ConnectorInfoLost,ConnectorInfoLostContent,ConnectorInfoLostDescript) //图元属性丢失

        };

        /// <summary>
        /// 将字符串转换为枚举量
        /// </summary>
        /// <param name="strContent">检查类型的Content</param>
        /// <returns></returns>
        public static CheckKind ToCheckKind(string strContent)
        {
            // Linear scan in table order. The loop variable shadows the static field, which is why
            // the source is written as CheckKindUtil.map.
            foreach (CheckKindMap map in CheckKindUtil.map)
            {
                // The third argument makes the match case-insensitive, so "abc" and "ABC" count as
                // the same label; for the Chinese labels, case has no effect. All Content strings
                // in the table differ, so at most one row can match.
                if (string.Compare(map.Content, strContent, true) == 0)
                {
                    return map.Kind;
                }
            }

            // Reached for null, empty or unrecognised text. This includes the Unknow label itself,
            // because it has no row in map.
            return CheckKind.Others;
        }

        /// <summary>
        /// 获得枚举量的名字
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static string ToString(CheckKind kind)
        {
            // Starts from the unknown label, so a kind without a row, such as Others, still yields
            // text rather than null.
            string result = UnknowContent;
            foreach (CheckKindMap map in CheckKindUtil.map)
            {
                if (map.Kind == kind)
                {
                    result = map.Content;
                    // The first match wins, and break stops the scan early because no later row
                    // holds the same kind.
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 获得枚举量的描述
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static string ToDescript(CheckKind kind)
        {
            // Mirrors ToString but returns the longer explanation. It defaults to UnknowDescript,
            // which has the same text as UnknowContent.
            string result = UnknowDescript;
            foreach (CheckKindMap map in CheckKindUtil.map)
            {
                if (map.Kind == kind)
                {
                    result = map.Descript;
                    break;
                }
            }

            return result;
        }
    }
}
