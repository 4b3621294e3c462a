using System.Windows.Forms;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 轴线类型，暂定
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// 没有轴线
        /// </summary>
        atNone,
        /// <summary>
        /// 极轴网
        /// </summary>
        atPolarAxis,
        /// <summary>
        /// 正交轴网
        /// </summary>
        atQuadratureAxis,
        /// <summary>
        /// 斜网
        /// </summary>
        atObliqueAxis
    }

    #region 电气相关
    /// <summary>
    /// Values run 0 to 3 and then jump to 5, so Wire is 5 and 4 is never named. Keep these numbers
    /// fixed if they are stored or compared as integers.
    /// </summary>
    public enum ElectricLineType
    {
        Tubing,
        Cable,
        WireCasing,
        Other,
        Wire = 5
    }
    #endregion


    /// <summary>
    /// 轴网类型
    /// </summary>
    public enum GridArrayType
    {
        /// <summary>
        /// 平行
        /// </summary>
        gatParalle,
        /// <summary>
        /// 相交
        /// </summary>
        gatIntersection
    }
}
