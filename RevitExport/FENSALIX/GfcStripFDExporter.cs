using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 条形基礎導出类
    /// </summary>
    public class GfcStripFDExporter : GfcEntityExporter<GfcStripFD, NGfc2SolidShape>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="exporter">GFC模型导出器</param>
        public GfcStripFDExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        /// <summary>
        /// 创建IFC构件
        /// </summary>
        /// <remarks>
        /// 此处创建出来的IFC构件没有任何几何描述
        /// </remarks>
        /// <param name="element">构件实体</param>
        /// <param name="gFloor">构件所在楼层</param>
        protected override void createElement(Element element, GFloor gFloor)
        {
            
        }

        /// <summary>
        /// 生成IFC构件对应的几何图形信息
        /// </summary>
        /// <param name="element">构件实体</param>
        /// <returns>转换后的几何图形信息</returns>
        protected override List<NGfc2SolidShape> createShape(Element element,Transform transform)
        {
            // The strip footing is written only as a solid shape, and createElement adds no
            // attributes.
            return createSolidShape(element, transform, false);
        }
    }
}
