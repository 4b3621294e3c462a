/*
 * Declares the checker for CheckKind.BeamAndOpenningOverlay. It is built without RevitData, and
 * its Check returns null for every element, so the factory's loop never records a result for this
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
    /// 梁与门窗洞口的检查器
    /// </summary>
    class BeamAndOpenningOverlayChecker : ElementChecker
    {
        /// <summary>
        /// 检查相关内容类型
        /// </summary>
        public override CheckKind CheckKind
        {
            get
            {
                return CheckKind.BeamAndOpenningOverlay;
            }
        }

        public BeamAndOpenningOverlayChecker() { }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public virtual CheckResult Check(Element element)
        {
            
            return null;
        }
    }
}
