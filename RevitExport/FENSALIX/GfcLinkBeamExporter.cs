/*
 * Provides the solid export paths for link beams and the context that chooses between the solid
 * and line exporters. GfcLinkBeamExportContext sends a beam with an abnormal section line to the
 * solid GfcLinkBeamExporter and any other beam to GfcLineLinkBeamExporter.
 * GfcAbnormalLinkBeamExporter is the solid variant built on a GfcExporter instead of a model
 * exporter. Neither solid exporter sets element attributes, and both obtain their shapes from the
 * inherited createSolidShape.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.Beam;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcLinkBeamExporter : GfcEntityExporter<GfcLinkBeam, NGfc2SolidShape>
    {
        public GfcLinkBeamExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // Element and transform pass straight to createSolidShape with its flag set to false.
            return this.createSolidShape(element, transform, false);
        }
    }

    public class GfcAbnormalLinkBeamExporter : GfcObjectExporter<GfcLinkBeam, NGfc2SolidShape>
    {
        public GfcAbnormalLinkBeamExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {

        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return this.createSolidShape();
        }
    }

    #region Export Contexts
    public class GfcLinkBeamExportContext : GfcLineElmentContext
    {
        public GfcLinkBeamExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {

        }

        protected override IGfcExporter switchExporter()
        {
            //是否异形
            if (this.IsAbnormitySolid())
            {
                return new GfcLinkBeamExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineLinkBeamExporter(m_ModelExporter);
            }
        }

        protected override bool IsAbnormitySolid()
        {
            //定义边线属性, 需要加腋
            m_Property = new LineEdoProperty();
            var property = m_Property as LineEdoProperty;
            property.bBeamHaunching = true;
            
            //是否异形几何
            if (SectionLineOperation.IsSectionLineAbnormity(m_Element, property))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    #endregion
}
