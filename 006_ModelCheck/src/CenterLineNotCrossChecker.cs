/*
 * Declares the checker for CheckKind.CenterLineNotCross, created with no RevitData. Its Check
 * returns null for any element, so it reports nothing and the factory records no result for this
 * kind.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitGeometryUtil;

namespace ModelCheck
{
    /// <summary>
    /// 中心线不应交叉检查器
    /// </summary>
    class CenterLineNotCrossChecker : ElementChecker
    {
        /// <summary>
        /// 检查相关内容类型
        /// </summary>
        public override CheckKind CheckKind
        {
            get
            {
                return CheckKind.CenterLineNotCross;
            }
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public override CheckResult Check(Element element)
        {
            return null;
        }
    }
}
