using System.Collections.Generic;

namespace ZenbeZa.GModel
{
    /// <summary>
    /// 属性类
    /// </summary>
    public class GProperty : GEntity
    {
        /// <summary>
        /// ToGfcString - 需要导出的格式
        /// </summary>
        /// <returns></returns>
        public virtual string ToGfcString()
        {
            // The export text is ToString by default. Subclasses change the export format by
            // overriding ToString, or this method.
            return ToString();
        }
    }

    /// <summary>
    /// 属性集合类
    /// </summary>
    public class GPropertySet : List<GProperty>
    { 
    }
}
