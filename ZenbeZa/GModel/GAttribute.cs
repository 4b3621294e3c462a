using System;

namespace ZenbeZa.GModel
{
    /// <summary>
    /// 导出方式
    /// </summary>
    public enum ExportType
    {
        Attribute,
        Parameter,
        Shape
    }

    /// <summary>
    /// 导出标记，用法 [G(ExportType.Parameter)]
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GAttribute : Attribute
    {
        public GAttribute(ExportType exportType)
        {
            ExportType = exportType;
        }

        /// <summary>
        /// Two marks are equal when their export types are, which is what the property filters of
        /// TypeDescriptor.GetProperties compare.
        /// </summary>
        public ExportType ExportType { get; private set; }
    }
}
