/*
 * Exports beams as solid shapes. createElement stamps each element with m_BeamType, and
 * createShape delegates to createSolidShape with false.
 */
namespace RevitExport.FENSALIX
{
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using ModelWraper;
    using Beam;


    using Autodesk.AutoCAD.Geometry;
    using Revit2GFCModel.Floor;
    using Curve = Autodesk.Revit.DB.Curve;
    using Arc = Autodesk.Revit.DB.Arc;
    using NGfc2CoordinateType = global::NGfc2CoordinateType;
    using braletor.objectbufnet;
    using RevitAnalyzer.CommonEntity;
    using RevitGeometryUtil;

    public class GfcBeamExporter : GfcEntityExporter<GfcBeam, NGfc2SolidShape>
    {
        /// <summary>
        /// This must be set before each element is exported. Otherwise it keeps its last value.
        /// </summary>
        public NGfc2BeamType m_BeamType;

        public GfcBeamExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            m_GfcElement.setBeamType(m_BeamType);
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
