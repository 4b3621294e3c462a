/*
 * Exports a slab described by a face, then exports its finishes. createElement runs the base setup
 * and works out thickness and the bottom elevation relative to the floor. For ordinary floors and
 * roofs that are not column caps, it first subtracts the exterior layer thickness. It then writes
 * the concrete grade and slab type. finalize skips column caps and irregular solids. For the rest,
 * it exports a floor finish, roof or ceiling for each collected surface, nests each ceiling under
 * the slab, and then swaps in a fresh GfcFaceSlab.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCOperation;
using ZenbeZa;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.Slab;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 楼板导出器
    /// </summary>
    public class GfcFaceSlabExporter : GfcSlabExporterBase<ModelWraper.GfcFaceSlab>
    {
        public GfcFaceSlabExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// 楼板类型
        /// </summary>
        public NGfc2SlabType SlabType { get; set; }

        protected override void createElement(Element elem, GFloor gFloor)
        {
            base.createElement(elem, gFloor);
            // An element counts as a column cap when its UniqueId appears among the values of the
            // child-to-parent map. Caps keep their full thickness and elevation.
            bool notCap = !RelationshipCenter.GetInstance().Child2ParentRvtIdMap.ContainsValue(elem.UniqueId);
            m_Thickness = FaceUtils.GetThickness(elem, m_LocalTransform, notCap);
            double downElev = m_TopElev - m_Floor.Elevation;
            // 梁、墙、板、屋顶生成楼板不需要计算饰层标高
            if ((elem is Floor || elem is RoofBase) && notCap)
            {
                // The exterior layer thickness is scaled by MMSCALE / 1000 before it is taken off
                // the elevation difference.
                downElev = downElev - FaceUtils.GetExteriorLayersThickness(elem) * ExportUtils.MMSCALE / 1000;
            }
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, downElev, "层底标高"));
            m_GfcElement.setThickness(m_Thickness);
            int conc = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, elem);
            // A grade of -1 means none was found, so the element's grade is left unset.
            if (-1 != conc)
            {
                m_GfcElement.setConcGrade(conc);
            }
            m_GfcElement.setSlabType(SlabType);
        }


        /// <summary>
        /// 单独创建楼板和其他饰面构件
        /// </summary>
        /// <param name="element">楼板图元</param>
        protected override void finalize(Element element)
        {
            // 判断楼板是否是柱帽
            bool isCap = RelationshipCenter.GetInstance().Child2ParentRvtIdMap.ContainsValue(element.UniqueId);
            // 判断是否开洞的楼板不再创建吊顶和饰面
            if (isCap || SlabOperation.IsAbnormitySolid(element))
            {
                return;
            }

            NGfc2RelNests container;

            int ceilingId = 0;
            List<SurfaceInfo> surfaces = new List<SurfaceInfo>();
            // Surface info is gathered with both flag values, and the two results are handled in
            // one loop.
            surfaces.AddRange(SlabOperation.GetFloorSurfaceInfo(element, false));
            surfaces.AddRange(SlabOperation.GetFloorSurfaceInfo(element, true));
            foreach (SurfaceInfo info in surfaces)
            {
                if (info.Style == SurfaceType.eFloorFinish)
                {
                    var floorFinishExporter = new GfcFaceFloorFinishExporter(m_ModelExporter, this);
                    floorFinishExporter.SetFloor(m_Floor, null);
                    floorFinishExporter.SetFace(m_Face);
                    floorFinishExporter.Export(element);
                }
                else if (info.Style == SurfaceType.Roof)
                {
                    var roofExporter = new GfcFaceRoofExporter(m_ModelExporter, this);
                    roofExporter.SetFloor(m_Floor, null);
                    roofExporter.SetFace(m_Face);
                    roofExporter.Export(element);
                }
                else if (info.Style == SurfaceType.eCeiling)
                {
                    var ceilingExporter = new GfcCeilingExporter(m_ModelExporter, this);
                    ceilingExporter.SetFloor(m_Floor, null);
                    ceilingExporter.SetFace(m_Face);
                    // Only the first id returned by the ceiling export is kept and linked.
                    ceilingId = ceilingExporter.Export(element)[0];

                    container = new NGfc2RelNests();
                    // The ceiling is nested under the slab's first exported id, and each ceiling
                    // gets its own nesting entity.
                    container.setRelatingObject(m_EdoIds[0]);
                    container.addRelatedObjects(ceilingId);
                    m_ModelExporter.Writer.WriteEntity(container);
                }
            }
            // Replaces the written element with a new GfcFaceSlab created by reflection, so later
            // writes through m_GfcElement go to a separate object.
            m_GfcElement = typeof(ModelWraper.GfcFaceSlab).Assembly.CreateInstance(typeof(ModelWraper.GfcFaceSlab).ToString()) as ModelWraper.GfcFaceSlab;
        }
    }
}
