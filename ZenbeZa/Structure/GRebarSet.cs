using ZenbeZa.GModel;

namespace ZenbeZa.Structure
{
    /// <summary>
    /// 箍筋集合
    /// </summary>
    public class GHoopBarSet : GPropertySet
    { }

    /// <summary>
    ///  钢筋集合
    /// </summary>
    public class GRebarSet : GPropertySet
    { }
}
