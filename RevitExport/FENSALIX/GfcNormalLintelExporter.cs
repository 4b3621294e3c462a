/*
 * Exports a GLintel drawn object as a GfcPointLintel with a section-line shape. getGFloor prefers
 * the floor cached for the lintel's parent id. createElement throws GfcExportException for a
 * lintel without a host curve. On the first call for a lintel it computes the in-wall lengths, top
 * elevation and centre-axis offset, writes them, stores them on the GLintel and sets IsCal. Later
 * calls for the same GLintel reuse the stored values.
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
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;

namespace RevitExport.FENSALIX
{
    public class GfcNormalLintelExporter : GfcNormalLineElementExporter<GfcPointLintel, NGfc2SectionLineShape>
    {
        public NGfc2BeamType m_BeamType;

        public GfcNormalLintelExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        protected override GFloor getGFloor()
        {
            // A non-empty Parent with an entry in the cache decides the floor; otherwise the base
            // class chooses it.
            if (string.IsNullOrEmpty(this.DrawObj.Parent) == false && ExportCacheManager.GetInstance().ObjectIdToFloor.ContainsKey(DrawObj.Parent))
            {
                return ExportCacheManager.GetInstance().ObjectIdToFloor[DrawObj.Parent];
            }
            return base.getGFloor();
        }

        /// <summary>
        /// 获取过梁相对于主体的偏心
        /// </summary>
        /// <returns>过梁相对于主体的偏心，左手坐标系下长度单位为mm</returns>
        private double GetCenterAxisOffSet(GLintel lintel)
        {
            // The result is in mm: half the host wall thickness, plus or minus the horizontal
            // distance between the host and lintel curves, minus the lintel's own edge offset
            // (AxisOffset minus half of SectionWidth). Both early returns fall back to the
            // converted AxisOffset.
            double axisOffset = 0;

            if (lintel.HostCurve == null)
            {
                //没有主体时，偏心按库内线设置
                return UnitConverter.CovertFromAPI(lintel.AxisOffset);
            }

            // A thickness of almost zero takes the same fallback as a missing host curve.
            if (MathUtil.IsAlmostEqual(lintel.HostWallThickness, 0))
            {
                return UnitConverter.CovertFromAPI(lintel.AxisOffset);
            }

            double xyDistance = CurveUtils.CalParallerCurveXYDistance(lintel.HostCurve, lintel.ActualCurve) * MathUtil.LinearScale;// 单位：mm
            if (GeometryUtil.ptOnLeft(lintel.HostCurve, lintel.ActualCurve))
            {
                // Example: a thickness scaling to 200 with xyDistance 30, a converted AxisOffset
                // of 100 and a SectionWidth of 200 gives 100 + 30 - (100 - 100) = 130.
                axisOffset = lintel.HostWallThickness * MathUtil.LinearScale / 2 + xyDistance 
                    - (UnitConverter.CovertFromAPI(lintel.AxisOffset) - UnitConverter.CovertFromAPI(lintel.SectionWidth)/2);
            }
            else
            {
                // Right side: the same formula with xyDistance subtracted, so the example above
                // gives 100 - 30 - 0 = 70.
                axisOffset = lintel.HostWallThickness * MathUtil.LinearScale / 2 - xyDistance 
                    - (UnitConverter.CovertFromAPI(lintel.AxisOffset) - UnitConverter.CovertFromAPI(lintel.SectionWidth) / 2);
            }
            return axisOffset;

        }

        /// <summary>
        /// Returns the mean of the converted start and end elevations divided by 1000. For example,
        /// 3000 and 3200 give (3.0 + 3.2) / 2 = 3.1.
        /// </summary>
        private double GetTopElev(Element element)
        {
            GLintel lintel = this.DrawObj as GLintel;
            double startElev = UnitConverter.CovertFromAPI(lintel.StartElevation) / 1000;
            double endElev = UnitConverter.CovertFromAPI(lintel.EndElevation) / 1000;
            return (startElev + endElev) / 2;
        }

        protected override void createElement()
        {
            GLintel lintel = this.DrawObj as GLintel;

            // A lintel without a host curve cannot be placed in a wall, so export stops. The
            // message carries the element id, prefixed with the project name when the data comes
            // from a linked model (UniqueID is not -1).
            if (null == lintel.HostCurve)
            {
                string strlinkName = "";
                if (this._curData.UniqueID != -1)
                {
                    strlinkName = "链接模型:" + Utility.GetProjectName(this._curDoc) + ":RevitID:" + this._curElement.Id.IntegerValue + "图元无主体";
                }
                else
                {
                    strlinkName = "主模型:RevitID:" + this._curElement.Id.IntegerValue + "图元无主体";
                }
                throw new GfcExportException("图元无主体", "过梁", this._curDoc.IsLinked, strlinkName, this._curElement.Id.IntegerValue);
            }

            // IsCal marks a GLintel whose values were already computed. Later exports of it take
            // the else branch and reuse the stored results.
            if (!lintel.IsCal)
            {
                #region 计算过梁参数
                double startPtLenInWall = 0.0;
                double endPtLenInWall = 0.0;
                double topElev = GetTopElev(this._curElement);

                // The tangent directions are taken at the middle of each curve (normalized
                // parameter 0.5).
                XYZ wallDirection = lintel.HostCurve.ComputeDerivatives(0.5, true).BasisX;
                XYZ lintelDirection = lintel.ActualCurve.ComputeDerivatives(0.5, true).BasisX;

                // An angle above 90 degrees means the lintel runs against the wall. The curve is
                // reversed first, so the start and end lengths computed next follow the wall's
                // direction.
                if (wallDirection.AngleTo(lintelDirection) > Math.PI / 2)
                {
                    lintel.ActualCurve = lintel.ActualCurve.CreateReversed();
                }

                this._gfcElement.setSection(this.GetSection(lintel.Profile));
                // Only HostWidth is scaled by LinearScale before the call. The two lengths come
                // back through the ref arguments.
                DORLETORBeamOperation.GetLintelInWallInfo(lintel.HostWidth * MathUtil.LinearScale, lintel.HostInsertPt, lintel.ActualCurve,
                    ref startPtLenInWall, ref endPtLenInWall);
                this._gfcElement.setStartPtLenInWall(startPtLenInWall);
                this._gfcElement.setEndPtLenInWall(endPtLenInWall);
                this._gfcElement.setPosition(NGfc2LintelPosition.GfcLintelPositionEnum_left);
                // The top elevation is written as a string entry, and setTopElev receives that
                // entry's id.
                this._gfcElement.setTopElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, topElev.ToString()));
                double centerAxisOffset = GetCenterAxisOffSet(lintel);
                this._gfcElement.setCenterAxisOffSet(centerAxisOffset);
                #endregion
                // After this, AxisOffset holds the exported centre offset rather than the library
                // value. The else branch passes it straight to setCenterAxisOffSet.
                lintel.StartLength = startPtLenInWall;
                lintel.EndLength = endPtLenInWall;
                lintel.TopElev = topElev;
                lintel.AxisOffset = centerAxisOffset;
                lintel.IsCal = true;
            }
            else
            {
                // Reuse path: the same setters as the first-call branch, fed from the values
                // stored on the GLintel.
                this._gfcElement.setSection(this.GetSection(lintel.Profile));
                this._gfcElement.setStartPtLenInWall(lintel.StartLength);
                this._gfcElement.setEndPtLenInWall(lintel.EndLength);
                this._gfcElement.setPosition(NGfc2LintelPosition.GfcLintelPositionEnum_left);
                this._gfcElement.setTopElev(GfcCommonExporter.ExportString(this._exporter.GfcFileWriter, lintel.TopElev.ToString()));
                this._gfcElement.setCenterAxisOffSet(lintel.AxisOffset);
            }
        }
    }
}
