using RevitAnalyzer.RevitConverter.Entity;

namespace RevitExport.FENSALIX.ExportFoundation
{
    /// <summary>
    /// 导出运营基类接口（导出器）
    /// </summary>
    public interface IBaseExporter
    {
        /// <summary>
        /// 元素绘图对象属性
        /// </summary>
        GDrawObject DrawObj { get; set; }

        /// <summary>
        /// 执行导出
        /// </summary>
        void Export();

        /// <summary>
        /// 导出对象附加属性
        /// </summary>
        object AttachProperty { get; set; }
    }
}
