/*
 * Keeps four static lookup tables keyed by an integer element id: lists of wall extensions, lists
 * of split-wall extensions, one geometry element per curtain and one sump extension per host. They
 * are shared by all callers for the life of the process.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 全局的
    /// </summary>
    public class GlobalDocumentVar
    {
        /// <summary>
        /// key为墙图元的id,value为墙的延伸信息，因为排水沟创建时需要墙延伸信息，但是排水沟创建被勾选，而沿着墙创建没有勾选，那么这时候后创建排水沟时就取不到延伸信息了，因此使用的时候先查找这个表,可能存在多种延伸信息
        /// </summary>
        public static Dictionary<int, IList<WallExtend>> curWallExtendTable = new Dictionary<int, IList<WallExtend>>();

        public static Dictionary<int, IList<SplitWallExtend>> curSplitWallTable = new Dictionary<int, IList<SplitWallExtend>>();

        public static Dictionary<int, GeometryElement> curCurtainSolidTable = new Dictionary<int, GeometryElement>();

        public static Dictionary<int, SumpExtend> curSumpHostExtendTable = new Dictionary<int, SumpExtend>();
        /// <summary>
        /// 清除数据
        /// </summary>
        public static void ClearDatas()
        {
            // ClearDatas is the only code here that removes entries, so without it, data from
            // earlier work stays visible to later lookups.
            curWallExtendTable.Clear();
            curSplitWallTable.Clear();
            curSumpHostExtendTable.Clear();
            curCurtainSolidTable.Clear();
        }
    }
}
