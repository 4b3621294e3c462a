/*
 * Declares the checker for CheckKind.NotSplitAsFloor, built without RevitData. Its Check returns
 * null for every element, so the factory never records a result for this kind.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitGeometryUtil;

namespace ModelCheck
{
    /// <summary>
    /// 未按楼层拆分检查器
    /// </summary>
    class NotSplitAsFloorChecker : ElementChecker
    {
        /// <summary>
        /// 检查相关内容类型
        /// </summary>
        public override CheckKind CheckKind
        {
            get
            {
                return CheckKind.NotSplitAsFloor;
            }
        }

        public NotSplitAsFloorChecker() { }

        /// <summary>
        /// 检查过程
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public virtual CheckResult Check(Element element)
        {
            return null;
        }
    }
}
