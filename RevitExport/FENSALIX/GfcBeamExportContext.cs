/*
 * Decides for one beam element whether it is written as a solid or as a section-line beam, and
 * hands the beam type to the chosen exporter. The choice rests on two geometry tests, and running
 * them leaves a haunching-enabled line property in m_Property.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.Beam;

namespace RevitExport.FENSALIX
{
    public class GfcBeamExportContext : GfcLineElmentContext
    {
        public GfcBeamExportContext(Element element, NGfc2BeamType beamType, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
            // Only the two beam exporter classes receive the beam type; an exporter of any other
            // class in m_Exporter is left without it.
            if (m_Exporter is GfcBeamExporter)
            {
                (m_Exporter as GfcBeamExporter).m_BeamType = beamType;
            }
            else if (m_Exporter is GfcLineBeamExporter)
            {
                (m_Exporter as GfcLineBeamExporter).m_BeamType = beamType;
            }
        }

        #region IContext methods
        /// <summary>
        /// Only a true result from IsAbnormitySolid leads to the solid GfcBeamExporter; every other
        /// beam goes to the line exporter.
        /// </summary>
        protected override IGfcExporter switchExporter()
        {
            //是否异形
            if (this.IsAbnormitySolid())
            {
                return new GfcBeamExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineBeamExporter(m_ModelExporter);
            }
        }

        protected override bool IsAbnormitySolid()
        {
            //定义边线属性, 需要加腋
            m_Property = new LineEdoProperty();
            var property = m_Property as LineEdoProperty;
            // Each call replaces m_Property with this fresh haunching-enabled property before the
            // tests use it.
            property.bBeamHaunching = true;
            
            //是否异形几何
            if (SectionLineOperation.IsSectionLineAbnormity(m_Element, property))
            {
                //大小头梁异形
                if (BeamOperation.IsBigSmallHeadAbnormityBeam(m_Element, property, false))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
