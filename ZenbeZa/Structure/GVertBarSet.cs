using ZenbeZa.GModel;

namespace ZenbeZa.Structure
{
    /// <summary>
    /// 竖向筋结合
    /// </summary>
    public class GVertBarSet : GPropertySet
    { }
}
