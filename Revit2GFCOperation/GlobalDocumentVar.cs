/*
 * Static tables keyed by integer, shared by every caller in the process, hold wall extend records,
 * split-wall records, curtain-wall geometry and sump host records for the current document.
 * Because the tables are static, their entries outlive any single export run. ClearDatas empties
 * all four tables.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 定义文档级变量
    /// </summary>
    public class GlobalDocumentVar
    {
        /// <summary>
        /// 当前文档内的冲孔(起点,终点)信息表
        /// </summary>
        public static Dictionary<int, IList<WallExtend>> curWallExtendTable = new Dictionary<int, IList<WallExtend>>();

        /// <summary>
        /// 当前文档内的冲孔(起点,终点)信息表
        /// </summary>
        public static Dictionary<int, IList<SplitWallExtend>> curSplitWallTable = new Dictionary<int, IList<SplitWallExtend>>();

        /// <summary>
        /// 幕墙核心实体内的参数化竖梃体
        /// </summary>
        public static Dictionary<int, GeometryElement> curCurtainSolidTable = new Dictionary<int, GeometryElement>();

        /// <summary>
        /// 当前文档内的竖井(起点,终点)信息表
        /// </summary>
        public static Dictionary<int, SumpExtend> curSumpHostExtendTable = new Dictionary<int, SumpExtend>();

        /// <summary>
        /// 清除所有表数据
        /// </summary>
        public static void ClearDatas()
        {
            // All four tables must be emptied together, or entries from an earlier document would
            // remain next to new ones under the same integer keys.
            curWallExtendTable.Clear();
            curSplitWallTable.Clear();
            curSumpHostExtendTable.Clear();
            curCurtainSolidTable.Clear();
        }
    }
}
