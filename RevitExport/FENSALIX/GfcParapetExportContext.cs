/*
 * Exports parapets. The context sends walls, and parapets whose section line tests as irregular,
 * to the solid parapet exporter. The rest go to a line exporter. That exporter writes start and
 * end bottom elevations relative to the floor, the section and the axis offset, plus a
 * section-line shape built along the actual curve.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.Beam;
using RevitExport.FENSALIX.ModelWraper;
using System;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    public class GfcParapetExportContext : GfcLineElmentContext
    {
        public GfcParapetExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }
        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcParapetExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineParapetExporter(m_ModelExporter);
            }
        }
        protected override bool IsAbnormitySolid()
        {
            // Any Wall is treated as irregular without its section being inspected.
            if (m_Element is Wall)
            {
                return true;
            }
            // The property is created here and kept on the context, with bTop cleared, before it
            // is passed to the section test.
            m_Property = new LineEdoProperty();
            (m_Property as LineEdoProperty).bTop = false;
            if (SectionLineOperation.IsSectionLineAbnormity(m_Element, m_Property as LineEdoProperty))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public class GfcLineParapetExporter : GfcLineElementExporter<GfcLineParapet, NGfc2SectionLineShape>
    {
        public GfcLineParapetExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            double startElevation = 0;
            double endElevation = 0;
            // Both elevations come from the actual curve; when they cannot be read, the method
            // throws rather than write zero elevations.
            if (DORLETORBeamOperation.GetElevation(m_ActualCurve, ref startElevation, ref endElevation))
            {
                // m_Floor rather than the gFloor argument gives the reference; e.g. a start at 4.2
                // on a floor at 3.0 is written as 1.2.
                m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, startElevation - m_Floor.Elevation, "层底标高"));
                m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, endElevation - m_Floor.Elevation, "层底标高"));
            }
            else
            {
                throw new Exception("图元无基线信息");
            }
            m_GfcElement.setSection(GetSection(element));
            m_GfcElement.setAxisOffset(m_AxisOffset);
        }

        protected override List<NGfc2SectionLineShape> createShape(Element element, Transform transform)
        {
            List<NGfc2SectionLineShape> sectionlineShapeList = new List<NGfc2SectionLineShape>();
            NGfc2SectionLineShape sectionlineShape = new NGfc2SectionLineShape();
            BeamOperation.SetShape(m_ModelExporter.Writer, element, m_ActualCurve, transform, ref sectionlineShape);
            sectionlineShapeList.Add(sectionlineShape);
            return sectionlineShapeList;
        }
    }
}
