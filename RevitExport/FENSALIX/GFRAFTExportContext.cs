/*
 * Exports raft foundations as solid shapes in two ways: GfcRaftFDExporter works from a Revit
 * Element and a parent Transform, while GfcAbnormalRaftFdExporter works from the draw object held
 * by its GfcObjectExporter base. Both leave createElement empty. The exported raft therefore
 * carries no section or parameter data, and all of its content comes from the solid geometry built
 * by the base class's createSolidShape.
 */
using System.Collections.Generic;
using Revit2GFCCore;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;


namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 筏板基礎導出类
    /// </summary>
    public class GfcRaftFDExporter : GfcEntityExporter<GfcRaftFD, NGfc2SolidShape>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="exporter">GFC模型导出器</param>
        public GfcRaftFDExporter(GfcModelExporter exporter) : base(exporter, null)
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
        /// <param name="element">执行创建筏板操作的构件实体</param>
        /// <param name="transform">用于创建构件的坐标系统(父构件所在的坐标系统)</param>
        /// <returns>转换后的几何图形信息</returns>
        protected override List<NGfc2SolidShape> createShape(Element element,Transform transform)
        {         
            // The whole geometry is handed to the base solid builder, along with the parent
            // transform given to this method.
            return createSolidShape(element, transform, false);
        }

        /// <summary>
        /// The empty override means this exporter adds no finalization step of its own.
        /// </summary>
        protected override void finalize(Element element)
        {
           
        }
    }

    public class GfcAbnormalRaftFdExporter:GfcObjectExporter<GfcRaftFD,NGfc2SolidShape>
    {
        public GfcAbnormalRaftFdExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {
        }

        /// <summary>
        /// 生成IFC构件对应的几何图形信息
        /// </summary>
        /// <returns>转换后的几何图形信息</returns>
        protected override List<NGfc2SolidShape> createShape()
        {
            // The parameterless overload takes its input from the base class's current draw
            // object, since no element or transform is passed in.
            return createSolidShape();
        }
    }
}
