using System;

namespace ZenbeZa.GModel
{
    /// <summary>
    /// 结构构建扩展类
    /// </summary>
    public class GFCStructureElement : GElement
    {
        /// <summary>
        /// 构件抗震等级
        /// </summary>
        [G(ExportType.Attribute)]
        public string AseismaticLevel{ get; set;}

        /// <summary>
        /// 混凝土强度等级
        /// </summary>
        [G(ExportType.Attribute)]
        public string GGJConcGradeID { get; set; }
    }
}
