/*
 * Exports a parametric column cap as a section-point shape. createElement reads the top elevation
 * and the cap's dimension info. It writes the top elevation as text, the cap type, three section
 * height and width pairs, two heights, the edge flag, and the concrete grade when one is found.
 * createShape builds a single shape from three parts: the outline loops of the selected bottom
 * face, an insertion point taken from the element's box, and the rotation of its point location.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenbeZa;
using Revit2GFCOperation;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.Slab;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 参数化柱帽导出器
    /// </summary>
    public class GfcParametricColumnCapExporter : GfcEntityExporter<ModelWraper.GfcParametricColumnCap, NGfc2SectionPointShape>
    {
        public GfcParametricColumnCapExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            double topElev = 0, bottomElev = 0;
            getTopBottom(element, ref topElev, ref bottomElev);

            ColumnCapInfo capInfo = ColumnCapOperation.GetColumnCapInfo(element);

            // The top elevation goes through ExportString using the number's default text form,
            // not through ExportElev as in the slab exporters.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, topElev.ToString()));
            m_GfcElement.setColumnCapType(ColumnCapOperation.GetColumnCapType(element));
            m_GfcElement.setSectionHeight1(capInfo.SectionHeight1);
            m_GfcElement.setSectionWidth1(capInfo.SectionWidth1);
            m_GfcElement.setSectionHeight2(capInfo.SectionHeight2);
            m_GfcElement.setSectionWidth2(capInfo.SectionWidth2);
            m_GfcElement.setSectionHeight3(capInfo.SectionHeight3);
            m_GfcElement.setSectionWidth3(capInfo.SectionWidth3);
            m_GfcElement.setHeight1(capInfo.Height1);
            m_GfcElement.setHeight2(capInfo.Height2);
            // The edge flag is set to true for every cap exported here.
            m_GfcElement.setIsEdge(true);

            int conc = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // A grade of -1 means none was found, so it is left unset.
            if (-1 != conc)
            {
                m_GfcElement.setConcGrade(conc);
            }
        }

        protected override List<NGfc2SectionPointShape> createShape(Element element, Transform transform)
        {
            List<NGfc2SectionPointShape> resultShapes = new List<NGfc2SectionPointShape>();
            
            NGfc2SectionPointShape solidShape = new NGfc2SectionPointShape();
            // GetMinBottomFace picks one face from the bottom faces. Its loops are read with the
            // identity transform, and the shape transform is applied during export.
            IEnumerable<Face> faces = FaceUtils.GetBottomFaces(element, true);
            Face bottomFace = FaceUtils.GetMinBottomFace(faces);
            XYZ pt = GeometryUtil.GetInsertPtbyBox(element);

            solidShape.setPoly(GfcGeometryExporter.ExportCommonPolygon(m_ModelExporter.Writer, 
                FaceUtils.GetLoopsbyFace(bottomFace, element, Transform.Identity, true), transform)
                );
            // The insertion point is mapped by the same transform as the outline, so both stay in
            // one coordinate frame.
            solidShape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, pt, transform));
            
            // 柱帽的方向角
            double angle = 0;
            LocationPoint location = element.Location as LocationPoint;
            // Elements without a point location keep an angle of 0.
            if (null != location)
            {
                // LocationPoint.Rotation is measured in radians about the vertical axis.
                angle = location.Rotation;
            }
            solidShape.setAngle(angle);
            resultShapes.Add(solidShape);

            return resultShapes;
        }
    }
}
