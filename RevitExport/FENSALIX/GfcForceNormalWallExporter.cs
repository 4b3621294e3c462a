/*
 * Writes a rectangular-section shear wall from the WallExtend assigned to Extend. It writes
 * thickness, axis offset, the four corner elevations measured from the floor, the concrete grade,
 * and an inner/outer flag taken from the wall type's function parameter. The corner elevation ids
 * are also kept in the inherited m_BottomEndId, m_TopEndId, m_BottomStId and m_TopStId fields.
 * OutFlag is set to match the written flag.
 */
namespace RevitExport.FENSALIX
{
    using System;
    using Autodesk.Revit.DB;
    using Revit2GFCModel.Floor;
    using Revit2GFCOperation;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// The gfc force normal wall exporter. 剪力墙导出
    /// </summary>
    internal class GfcForceNormalWallExporter : GfcNomalWallExporter<GfcForceNormalWall, NGfc2LineShape>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GfcForceNormalWallExporter" /> class.
        /// </summary>
        /// <param name="exporter">
        /// The exporter.
        /// </param>
        public GfcForceNormalWallExporter(GfcModelExporter exporter) : base(exporter)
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
            if (extend == null)
            {
                throw new InvalidOperationException("创建剪力墙构件失败!");
            }

            // wallType is null for elements whose type is not a WallType, and the thickness and
            // flag steps below then fall back or are skipped.
            WallType wallType = elem.Document.GetElement(elem.GetTypeId()) as WallType;

            double thickness = 0.0;
            // The thickness source depends on the wall. A wall with a surface relation takes its
            // type's full width, or 0 if it has no WallType. Otherwise a family instance uses the
            // extend's thickness, and any other element uses only the total of its core layers.
            if (WallRelationShipCenter.Instance().HasSurface(elem, m_ModelExporter.ListData))
            {
                if (wallType != null)
                {
                    thickness = wallType.Width;
                }
            }
            else
            {
                if (elem is FamilyInstance)
                {
                    thickness = extend.Thickness;
                }
                else
                {
                    thickness = WallOperation.GetCoreLayersThickness(elem);
                }
            }

            m_GfcElement.setThickness(Convert.ToInt32(thickness * ExportUtils.MMSCALE));
            // The offset halves the already rounded integer thickness with integer division, so a
            // thickness that rounds to 245 gives an offset of 122.
            m_GfcElement.setAxisOffset(Convert.ToInt32(thickness * ExportUtils.MMSCALE) / 2);

            // Each corner elevation is Z scaled by MSCALE minus the floor elevation, so it is
            // relative to the floor bottom.
            m_BottomEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtEndBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setEndPtBtmElev(m_BottomEndId);

            m_TopEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtEndTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setEndPtTopElev(m_TopEndId);

            m_BottomStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtStBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setStartPtBtmElev(m_BottomStId);

            m_TopStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtStTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setStartPtTopElev(m_TopStId);

            int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, elem);
            if (-1 != concGrade)
            {
                m_GfcElement.setConcGrade(concGrade);
            }

            // 获取墙位置（内、外）
            if (wallType != null)
            {
                // This step runs only for a WallType; otherwise neither the flag nor OutFlag is
                // set here.
                int wallFunc = wallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                // Function values other than 0 and 5 are written as outer with OutFlag true; 0 and 5
                // as inner with OutFlag false.
                if (wallFunc != 0 && wallFunc != 5)
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                    this.OutFlag = true;
                }
                else
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                    this.OutFlag = false;
                }
            }
        }
    }
}
