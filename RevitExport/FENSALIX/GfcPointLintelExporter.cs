/*
 * Exports a lintel element as a GfcPointLintel with a section-line shape. SetLintelInfo must be
 * called before createElement, because it fills the host insert point, width, wall and curve that
 * createElement and GetCenterAxisOffSet read. createElement aligns the lintel curve with the host
 * wall and computes the lengths inside the wall, the mean top elevation and the centre-axis
 * offset. It then writes them to the GFC element. LintelInfo carries the host values into the
 * exporter.
 */
using braletor.objectbufnet;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCWriter;
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;
using System;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcPointLintelExporter : GfcLineElementExporter<GfcPointLintel, NGfc2SectionLineShape>
    {
        /// <summary>
        /// The host fields stay null or zero until SetLintelInfo runs. A null host curve or insert
        /// point is treated as having no host.
        /// </summary>
        private XYZ m_HostInsertPt;

        private double m_HostWidth;

        private Curve m_HostCurve;

        private Element m_HostWall;

        public GfcPointLintelExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            double startPtLenInWall = 0.0;
            double endPtLenInWall = 0.0;
            double topElev = GetTopElev(element);

            // Without a host curve, wallDirection stays null and the direction check below is
            // skipped.
            XYZ wallDirection = m_HostCurve?.ComputeDerivatives(0.5, true).BasisX;
            XYZ lintelDirection = m_ActualCurve.ComputeDerivatives(0.5, true).BasisX;

            // Midpoint tangents more than 90 degrees apart point in roughly opposite directions. A
            // lintel drawn end-to-start along its wall gives 180 degrees and is reversed.
            if (wallDirection != null && wallDirection.AngleTo(lintelDirection) > Math.PI / 2)
            {
                m_ActualCurve = m_ActualCurve.CreateReversed();
            }

            this.m_GfcElement.setSection(this.GetSection(element));
            // The reversal has to happen before this call, because the start and end lengths
            // depend on the curve's direction. Without a host the lengths stay 0.
            if (m_HostInsertPt != null)
                DORLETORBeamOperation.GetLintelInWallInfo(this.m_HostWidth, this.m_HostInsertPt, this.m_ActualCurve,
                ref startPtLenInWall, ref endPtLenInWall);
            this.m_GfcElement.setStartPtLenInWall(startPtLenInWall);
            this.m_GfcElement.setEndPtLenInWall(endPtLenInWall);
            this.m_GfcElement.setPosition(NGfc2LintelPosition.GfcLintelPositionEnum_left);
            // The top elevation is written as a string entry through the model writer, and its id
            // is set on the element.
            this.m_GfcElement.setTopElev(GfcCommonExporter.ExportString(base.m_ModelExporter.Writer, topElev.ToString()));

            this.m_GfcElement.setCenterAxisOffSet(GetCenterAxisOffSet());
        }

        /// <summary>
        /// 获取过梁相对于主体的偏心
        /// </summary>
        /// <returns>过梁相对于主体的偏心，左手坐标系下长度单位为mm</returns>
        private double GetCenterAxisOffSet()
        {
            // Unlike the GLintel version, this applies no section-width correction. The result is
            // half the wall thickness plus or minus xyDistance, in mm. Example: a 240 mm wall with
            // curves 20 mm apart gives 120 + 20 = 140 on the left and 120 - 20 = 100 on the right.
            double axisOffset = 0;
            //没有主体时，偏心按库内线设置
            if (m_HostCurve == null)
            {
                return m_AxisOffset;
            }

            //主体是墙时，按中心线偏移设置
            double wallThickness = GetWallThickness();
            // Hosts that are not walls get a thickness of 0 from GetWallThickness, so they fall
            // back to m_AxisOffset as well.
            if (MathUtil.IsAlmostEqual(wallThickness, 0))
            {
                return m_AxisOffset;
            }

            // ptOnLeft picks the sign of xyDistance in the branches below.
            double xyDistance = CurveUtils.CalParallerCurveXYDistance(m_HostCurve, m_ActualCurve) * MathUtil.LinearScale;// 单位：mm
            if (GeometryUtil.ptOnLeft(m_HostCurve, m_ActualCurve))
            {
                axisOffset = wallThickness / 2 + xyDistance;
            }
            else
            {
                axisOffset = wallThickness / 2 - xyDistance;
            }
            return axisOffset;
        }

        /// <summary>
        /// 获取墙厚
        /// </summary>
        /// <returns>长度单位mm的墙厚</returns>
        private double GetWallThickness()
        {
            // The thickness comes from the wall type's width parameter, scaled by LinearScale. A
            // non-Wall host or a missing parameter gives 0.
            Wall wall = m_HostWall as Wall;
            if (wall == null)
                return 0;
            double wallThickness = 0;
            Parameter parameter = wall.WallType.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
            if (parameter != null)
                wallThickness = parameter.AsDouble() * MathUtil.LinearScale;
            return wallThickness;
        }

        private double GetTopElev(Element element)
        {
            double dElev = 0.0;

            // Elements without a location curve get 0. Otherwise the endpoint Z values are scaled
            // and averaged: Z values scaling to 3000 and 3600 give (3.0 + 3.6) / 2 = 3.3.
            LocationCurve locationCurve = element.Location as LocationCurve;

            if (locationCurve != null && locationCurve.Curve != null)
            {
                Curve curve = locationCurve.Curve;
                double startElev = curve.GetEndPoint(0).Z * MathUtil.LinearScale / 1000;
                double endElev = curve.GetEndPoint(1).Z * MathUtil.LinearScale / 1000;
                 dElev = (startElev + endElev)/2;
            }

            return dElev;
        }

        //主体信息设为过梁的属性，供GfcElement赋值使用
        public void SetLintelInfo(LintelInfo lintelInfo)
        {
            // Each call replaces all four host fields together.
            this.m_HostInsertPt = lintelInfo.HostInsertPt;
            this.m_HostWidth = lintelInfo.HostWidth;
            m_HostWall = lintelInfo.HostWall;
            this.m_HostCurve = lintelInfo.HostCurve;
        }

    }

    /// <summary>
    /// HostInsertPt, HostWall and HostCurve may be left null. The exporter then skips the in-wall
    /// lengths, uses zero wall thickness, or skips the direction check and wall offset,
    /// respectively.
    /// </summary>
    public class LintelInfo
    {
        public XYZ HostInsertPt { get; set; }

        public double HostWidth { get; set; }

        public Element HostWall { get; set; }

        public Curve HostCurve { get; set; }

    }
}
