using System.Windows.Forms;

using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 轴网结构体，保存一组有平行关系或者交互关系的轴线
    /// </summary>
    public struct AxisGene
    {
        /// <summary>
        /// 与轴线方向平行的轴线
        /// </summary>
        public Grid oParalleGrid;

        /// <summary>
        /// 与轴线方向相交的轴线
        /// </summary>
        public Grid oIntersectGrid;
    }
}
