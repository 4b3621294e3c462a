/*
 * Decides how a bedding element is exported. Elements that SlabOperation flags as abnormal, or
 * whose solids break into more than one volume, go to a solid-shape exporter. All other elements
 * go to the face-based slab exporter. Both solid exporters in this file write no element
 * attributes and produce only solid shapes.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;


using RevitAnalyzer.RevitConverter.Entity;

using RevitExport.FENSALIX.ExportFoundation;

namespace RevitExport.FENSALIX
{
    public class GfcBeddingExporter : GfcEntityExporter<ModelWraper.GfcBedding,NGfc2SolidShape>
    {
        public GfcBeddingExporter(GfcModelExporter exporter): base(exporter, null)
        {
        }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {

            return base.createSolidShape(element, transform, false);
        }
    }

    public class GfcAbnormalBeddingExporter : GfcObjectExporter<ModelWraper.GfcBedding, NGfc2SolidShape>
    {
        public GfcAbnormalBeddingExporter(GfcExporter exporter) : base(exporter) { }

        protected override void createElement()
        {
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return this.createSolidShape();
        }
    }

    public class GfcBeddingExportContext : GfcExportContext
    {
        public GfcBeddingExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            // The check short-circuits, so IsManySolids runs its geometry extraction and volume
            // splitting only when IsAbnormitySolid returns false.
            if (SlabOperation.IsAbnormitySolid(m_Element) || IsManySolids(m_Element))
                return new GfcBeddingExporter(m_ModelExporter);
            else
                return new GfcFaceBeddingExporter(m_ModelExporter);
        }

        /// <summary>
        /// Counts disjoint volumes across all the element's solids. One solid that SplitVolumes
        /// breaks into two pieces gives 2 and returns true, as do two separate single-piece solids.
        /// One connected solid gives 1 and returns false. An element with no solids gives 0 and
        /// also returns false.
        /// </summary>
        private static bool IsManySolids(Element element)
        {
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            RevitGeometryUtil.GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);

            // The split pieces are gathered from every solid before counting, so pieces from
            // different solids add together.
            List<Solid> splitSolids = new List<Solid>();
            foreach (Solid solid in solids)
            {
                splitSolids.AddRange(SolidUtils.SplitVolumes(solid));
            }

            if (splitSolids.Count > 1)
            {
                return true;
            }

            return false;
        }
    }
}
