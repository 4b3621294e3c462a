/*
 * Writes an irregular-section shear wall to the GFC file from one WallExtend, which the caller
 * must assign to Extend before exporting. createElement writes the section that
 * BeamOperation.WriteSection produces and keeps its width and axis offset in fields. It then
 * writes start and end bottom elevations from the actual curve's end points, measured from the
 * floor's elevation, and the concrete grade. createShape fills a fresh WallDecorateInfo and emits
 * one section-line shape along the same curve.
 */
namespace RevitExport.FENSALIX
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Revit2GFCModel.Floor;
    using Revit2GFCOperation;
    using RevitExport.FENSALIX.Beam;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// 剪力墙导出（1.轮廓线不等于创建方式 2.轮廓线等于创建方式）
    /// </summary>
    public class GfcForceAbnormityWallExporter : GfcNomalWallExporter<GfcForceAbnormityWall, NGfc2SectionLineShape>
    {
        #region 成员变量

        /// <summary>
        /// 梁Section
        /// </summary>
        private NGfc2Section m_Section;

        /// <summary>
        /// 梁Section宽
        /// </summary>
        private double m_SectionWidth;

        /// <summary>
        /// 梁Section偏移
        /// </summary>
        private double m_AxisOffset;

        /// <summary>
        /// higlish派生墙的id
        /// </summary>
        private int m_PolyId = -1;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GfcForceAbnormityWallExporter" /> class.
        /// </summary>
        /// <param name="exporter">
        /// The exporter.
        /// </param>
        public GfcForceAbnormityWallExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// The create element.
        /// </summary>
        /// <param name="elem">
        /// The elem.
        /// </param>
        /// <param name="gFloor">
        /// The g floor.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// </exception>
        protected override void createElement(Element elem, GFloor gFloor)
        {
            WallExtend extend = this.Extend;
            // Extend is required, because without it there is no curve or section to write, so the
            // export stops with an exception.
            if (extend == null)
            {
                throw new InvalidOperationException("创建剪力墙构件失败!");
            }

            Curve curve = extend.ActualCurve;
            // WriteSection fills m_Section, m_SectionWidth and m_AxisOffset through ref. The
            // section is attached only when it comes back non-null, but the axis offset is written
            // below either way.
            BeamOperation.WriteSection(m_ModelExporter.Writer, elem, extend, ref m_Section, ref m_SectionWidth, ref m_AxisOffset);
            if (m_Section != null)
            {
                m_GfcElement.setSection(m_ModelExporter.Writer.WriteEntity(m_Section));
            }

            // Elevations are stored relative to the floor: an end point whose Z scales to 3600 on
            // a floor at elevation 3000 is written as 600. Only bottom elevations are written
            // here, taken from the curve's own Z values.
            int startId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, curve.GetEndPoint(0).Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setStartPtBtmElev(startId);

            int endId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, curve.GetEndPoint(1).Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setEndPtBtmElev(endId);

            m_GfcElement.setAxisOffset(m_AxisOffset);
            int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, elem);
            // GetConcGrade returns -1 when no grade is found, and the element's grade is then left
            // unset.
            if (-1 != concGrade)
            {
                m_GfcElement.setConcGrade(concGrade);
            }
        }

        /// <summary>
        /// The create shape.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="transform">
        /// The transform.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.List`1[T -&gt; GFC_CLASSES.NGfc2SectionLineShape].
        /// </returns>
        protected override List<NGfc2SectionLineShape> createShape(Element element, Transform transform)
        {
            List<NGfc2SectionLineShape> result = new List<NGfc2SectionLineShape>();
            NGfc2SectionLineShape lineShape = new NGfc2SectionLineShape();

            // 填充墙装饰信息的数据
            WallExtend wallExtend = this.Extend;

            // Each call replaces any previous WallDecorateInfo and ties the decoration data to
            // this wall and its actual curve.
            this.m_WallDecorateInfo = new WallDecorateInfo();
            this.m_WallDecorateInfo.HostCurve = wallExtend.ActualCurve;
            this.m_WallDecorateInfo.Wall = element;
            // The four corner elevation ids are written only when every corner point exists; if
            // any point is null, all four ids keep their default of 0.
            if (wallExtend.PtEndBottom != null && wallExtend.PtEndTop != null && wallExtend.PtStTop != null && wallExtend.PtStBottom != null)
            {
                m_WallDecorateInfo.BottomEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, wallExtend.PtEndBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.BottomStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, wallExtend.PtStBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.TopEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, wallExtend.PtEndTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.TopStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, wallExtend.PtStTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            }

            // The curve is mapped through transform into 2D, and the returned list always holds
            // exactly this one shape.
            lineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, this.Extend.ActualCurve, transform));

            result.Add(lineShape);
            return result;
        }
    }
}
