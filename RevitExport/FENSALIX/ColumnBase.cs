/*
 * Exports column bases. The context sends elements that ColumnBaseOperation flags as abnormal to a
 * solid exporter, and all others to a parametric exporter. The parametric exporter writes concrete
 * grade, base type, floor-relative elevations, two section sizes and a height. Its shape is a
 * single section polygon taken from the lowest bottom face, with an insert point at the
 * bounding-box centre.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using RevitGeometryUtil;

using Revit2GFCOperation;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCModel.Floor;


namespace RevitExport.FENSALIX
{
    public class GfcColumnBaseExportContext : GfcExportContext
    {
        public GfcColumnBaseExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        { }

        protected override IGfcExporter switchExporter()
        {
            if (ColumnBaseOperation.IsAbnormitySolid(m_Element))
                return new GfcColumnBaseExporter(m_ModelExporter);
            else
                return new GfcParametricColumnBaseExporter(m_ModelExporter);
        }
    }
    public class GfcColumnBaseExporter : GfcEntityExporter<ModelWraper.GfcColumnBase, NGfc2SolidShape>
    {
        public GfcColumnBaseExporter(GfcModelExporter exporter): base(exporter, null)
        {
        }
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
        }
        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return base.createSolidShape(element, transform, false/*false是为了不合并点符合条件的Solid*/);

        }
    }
    public class GfcParametricColumnBaseExporter : GfcEntityExporter<ModelWraper.GfcParametricColumnBase, NGfc2SectionPointShape>
    {
        public GfcParametricColumnBaseExporter(GfcModelExporter exporter): base(exporter, null)
        {
        }

        /// <summary>
        /// Fills m_GfcElement's attributes. getTopBottom must fill both elevations before the type
        /// branch reads them, and onTop must be settled by that branch before GetColumnBaseInfo is
        /// called.
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            bool onTop = false;
            //设置混凝土标号，并注意值的转换
            int nConcGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // GetConcGrade returns -1 when no grade is available, in which case the grade is left
            // unset.
            if (-1 != nConcGrade)
            {
                m_GfcElement.setConcGrade(nConcGrade);
            }
            double topElevation = 0;
            double bottomElevation = 0;
            getTopBottom(element, ref topElevation, ref bottomElevation);

            //设置侧面类型
            var colunmBasetype = ColumnBaseOperation.GetColumnBaseType(element);
            m_GfcElement.setColumnBaseType(colunmBasetype);
            // Types above 5 are treated as sitting on top. In that case both the top and bottom
            // elevations take the element's top elevation minus the floor elevation, and
            // GetColumnBaseInfo is asked for the top-side sizes. Types 5 and below use the bottom
            // elevation for both. For example, a type-6 base whose top is 0.4 above its floor
            // exports 0.4 for both.
            if (colunmBasetype > 5)
            {
                onTop = true;
                m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, topElevation - gFloor.Elevation, "层底标高"));
                m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, topElevation - gFloor.Elevation, "层底标高"));

            }
            else
            {
                m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, bottomElevation - gFloor.Elevation, "层底标高"));
                m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, bottomElevation - gFloor.Elevation, "层底标高"));
            }
            //设置层底标高
            //设置上表面的厚度和长度
            //设置下表面厚度和长度

            var columnBaseInfo = ColumnBaseOperation.GetColumnBaseInfo(element, onTop);

            // Width1/Height1 and Width2/Height2 come from one GetColumnBaseInfo call, so both
            // section pairs follow the same onTop choice.
            m_GfcElement.setSectionWidth1(columnBaseInfo.SectionWidth1);
            m_GfcElement.setSectionHeight1(columnBaseInfo.SectionHeight1);
            m_GfcElement.setSectionWidth2(columnBaseInfo.SectionWidth2);
            m_GfcElement.setSectionHeight2(columnBaseInfo.SectionHeight2);
            m_GfcElement.setHeight(columnBaseInfo.Height);
            m_GfcElement.setIsEdge(true);
        }

        /// <summary>
        /// Always returns a list holding exactly one section-point shape.
        /// </summary>
        protected override List<NGfc2SectionPointShape> createShape(Element element, Transform transform)
        {
            var gFCPolygon3dList = new List<NGfc2SectionPointShape>();
            var sectionPoint = new NGfc2SectionPointShape();
            var face = FaceUtils.GetMinBottomFace(FaceUtils.GetBottomFaces(element));//柱脚为长方体，取最低点所在的面来获取面域、
            // get_BoundingBox(null) gives the element's model bounding box rather than a
            // view-specific one.
            var bb = element.get_BoundingBox(null);
            // The insert point is the midpoint of the bounding-box corners, exported through the
            // same transform as the polygon.
            XYZ pt = GeometryUtil.MidPt(bb.Min, bb.Max);
            sectionPoint.setPoly(GfcGeometryExporter.ExportCommonPolygon(m_ModelExporter.Writer,
                FaceUtils.GetLoopsbyFace(face, element, Transform.Identity, true), transform));
            sectionPoint.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, pt, transform));

            gFCPolygon3dList.Add(sectionPoint);

            return gFCPolygon3dList;
        }
    }
}
