/*
 * Exports a wall opening as a GfcPointOpening point shape through WallDecorateBase. When
 * SplitOpening is set, the section is built from the split outline, its insert point replaces
 * m_InsertPt, and the exported name is a fixed label. Otherwise the section, insert point and
 * width come from the base GetSection, using the element's Revit transform.
 */
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCCore;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    public class GfcPointOpeningExporter : WallDecorateBase<GfcPointOpening, NGfc2SectionPointShape>
    {
        public GfcPointOpeningExporter(GfcModelExporter exporter)
            : base(exporter)
        {
            
        }

        /// <summary>
        /// The caller sets this before export to route createElement and getName to the
        /// split-opening path. Null means a regular opening.
        /// </summary>
        public SplitOpening SplitOpening { get; set; }

        protected override void createElement(Element element, GFloor gFloor)
        {
            var revitData = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            #region 获取墙洞的截面和插入点
            // The split path takes its insert point from SplitOpening and leaves m_Width
            // unchanged.
            if (this.SplitOpening != null)
            {
                this.m_GfcElement.setSection(this.exportSplitOpeningSec(this.SplitOpening));
                this.m_InsertPt = this.SplitOpening.InsertPt;
            }
            else
            {
                this.m_GfcElement.setSection(this.GetSection(element, ref m_InsertPt,ref m_Width,  revitData.Transform,true));//墙洞的形体不需要做镜像处理
            }
            #endregion
            
            this.m_GfcElement.setAboveFloorHeight(this.GetHeight());
            this.m_GfcElement.setObliqueWithWall(true);
        }

        protected override int getName(Element element)
        {
            if (this.SplitOpening != null)
            {
                return GfcCommonExporter.ExportString(m_ModelExporter.Writer,"拆分的洞口");
            }
            // Regular openings are named after their Revit element type.
            return GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name); ;
        }

        /// <summary>
        /// 输出拆分后的洞口的形体
        /// </summary>
        /// <param name="opening"></param>
        /// <returns></returns>
        private int exportSplitOpeningSec(SplitOpening opening)
        {
            // Builds a single loop from all outline curves, in the collection's order, and writes
            // it as an abnormity section with the split opening's section insert point.
            var curveArray = opening.OutLine;
            NGfc2SimplePolygon polygonSec = new NGfc2SimplePolygon();
            NGfc2SimpleLoop gfcLoop = new NGfc2SimpleLoop();
            
            foreach (Curve curve in curveArray)
            {
                var points = curve.Tessellate();
                // Every tessellated point except the last is added, so for connected outline
                // curves each shared corner appears once. A straight line contributes only its
                // start point.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    NGfc2Vector2d vector2D = new NGfc2Vector2d();
                    // Only X and Y are kept, converted from API units, so the section lies in the
                    // plane.
                    vector2D.setX(UnitConverter.CovertFromAPI(points[i].X));
                    vector2D.setY(UnitConverter.CovertFromAPI(points[i].Y));
                    NGfc2SimpleVertex vertex=new NGfc2SimpleVertex();
                    vertex.setPoint(this.m_ModelExporter.Writer.WriteEntity(vector2D));
                    gfcLoop.addVertexes(this.m_ModelExporter.Writer.WriteEntity(vertex));
                }
            }
            polygonSec.addLoops(this.m_ModelExporter.Writer.WriteEntity(gfcLoop));
            // The polygon id is kept in m_PolyId as well as being set on the section.
            this.m_PolyId= this.m_ModelExporter.Writer.WriteEntity(polygonSec);
            // The irregular outline is carried by a GfcAbnormitySection, which holds the polygon
            // and the insert point.
            NGfc2Section section=new GfcAbnormitySection();
            section.setPoly(this.m_PolyId);
            section.setInsertPt(GfcGeometryExporter.ExportVector2d(this.m_ModelExporter.Writer, opening.SecInsertPt));
            return this.m_ModelExporter.Writer.WriteEntity(section);
        }
    }
}
