using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// GFC构件导出运营接口
    /// </summary>
    public interface IGfcExporter
    {
        /// <summary>
        /// 执行导出
        /// </summary>
        /// <param name="element">导出的Revit几何图元</param>
        /// <returns>GFC构件对象集合</returns>
        List<int> Export(Element element);

        /// <summary>
        /// 导出对象附加属性，目标类型是RevitExport.FENSALIX.ModelWraper.GfcXXXX
        /// </summary>
        object AttachProperty { get; set; }
    }
}
