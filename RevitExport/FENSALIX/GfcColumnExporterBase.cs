/*
 * Shared base for point-shaped column exporters. createElement turns the start and end Z of
 * ColumnData into elevations in meters and, when the model is split by floor, clips them to the
 * floor's range. createShape then builds one point shape whose height is the difference of those
 * elevations, so createElement must run first. Section ids are cached by profile unique id in
 * GetSection and by family tag in exportSection, so a repeated profile or family writes its
 * section once.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcColumnExporterBase<TGfcElement> : GfcEntityExporter<TGfcElement, NGfc2PointShape> where TGfcElement : NGfc2Entity, ICloneable
    {
        /// <summary>
        /// Set by the caller before export; createElement does nothing while it is null, and
        /// createShape reads its angle, insert point and oblique direction.
        /// </summary>
        public NormalColumnData ColumnData;

        /// <summary>
        /// Top and bottom elevations in meters, written by createElement and read by createShape.
        /// </summary>
        protected double m_TopElev;
        protected double m_LowElev;
        /// <summary>
        /// Inclined insert point from the last curve-based section export, or XYZ.Zero when that
        /// export returned none.
        /// </summary>
        protected XYZ m_InclinedInsertPt;

        /// <summary>
        /// 根据构件类型的不同，受影响的导出方法可能会有所不同.
        /// 目前需要受影响的方法包含: 1. createElement
        /// 2.createShape.
        /// </summary>
        public GfcColumnExporterBase(GfcModelExporter exporter)
            : base(exporter)
        {

        }


        protected int GetSection(GSectionProfile profile)
        {
            int section = -1;
            // The shared ExportCacheManager map is checked first; on a miss the section is written
            // and its id stored, so later calls with the same profile reuse it.
            if (ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey(profile.UniqueId))
            {
                return ExportCacheManager.GetInstance().ObjectIdToGfcId[profile.UniqueId];
            }
            section = GfcGeometryExporter.ExportSection(m_ModelExporter.Writer, profile);
            ExportCacheManager.GetInstance().ObjectIdToGfcId[profile.UniqueId] = section;
            return section;
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            if (ColumnData == null)
            {
                return;
            }

            m_TopElev = UnitConverter.CovertFromAPI(ColumnData.EndPt.Z, DisplayUnitType.DUT_METERS);
            m_LowElev = UnitConverter.CovertFromAPI(ColumnData.StartPt.Z, DisplayUnitType.DUT_METERS);
            // The unclipped elevations are kept so they can be restored if clipping collapses the
            // column.
            double itialLow = m_LowElev;//MSIFC要求构件顶底标高范围在其所属层的标高之间
            double initalTop = m_TopElev;//MSIFC要求构件顶底标高范围在其所属层的标高之间
            if (RevitModel.Current().BreakByFloor)
            {
                // The bottom moves up to the floor elevation when it lies below it by at least
                // GetBottomSet. Example: floor at 3.0 m, next floor in GFloors 3.0 m high and
                // FloorBelongValue 0.5 give a threshold of 1.5; a column from 0 to 6.6 sits 3.0
                // below, so its bottom becomes 3.0.
                if (MathUtil.IsGraterAndEqual(Math.Round(gFloor.Elevation - m_LowElev, 8), this.GetBottomSet(gFloor)))
                {
                    m_LowElev = gFloor.Elevation;
                }
                // The top is cut to the floor's top when it overhangs by at least GetTopSet; in
                // the same example with a 3.0 m previous floor the threshold is 1.5, the top at
                // 6.6 overhangs 6.0 by only 0.6 and stays, giving a height of 3.6.
                if (MathUtil.IsGraterAndEqual(Math.Round(m_TopElev - gFloor.Elevation - gFloor.Height, 8), this.GetTopSet(gFloor)))
                {
                    m_TopElev = gFloor.Elevation + gFloor.Height;
                }
            }
            // A zero-height result discards both clipped values and falls back to the original
            // elevations.
            if (MathUtil.IsAlmostEqual(m_LowElev, m_TopElev, 0.000001))
            {
                m_TopElev = initalTop;
                m_LowElev = itialLow;
            }
        }

        /// <summary>
        /// 获得当前层的标高与其下一层的距离差
        /// </summary>
        private double GetBottomSet(GFloor gFloor)
        {
            // A floor with Order 0 gets Double.MaxValue, so column bottoms on it are never moved.
            if (gFloor.Order == 0)
            {
                return Double.MaxValue;
            }
            int index = -1;
            for (int i = 0; i < FloorModel.Current().GFloors.Count; i++)
            {
                if (gFloor.Id == FloorModel.Current().GFloors[i].Id)
                {
                    index = i + 1;//取下一个楼层
                    break;
                }
            }
            double valueSub = 0.0;
            // The threshold is the height of the floor after gFloor in GFloors times
            // FloorBelongValue, rounded to three decimals; when gFloor is last or not found, a
            // height of 3 is used instead.
            if (index < FloorModel.Current().GFloors.Count && index > -1)
            {
                valueSub = Math.Round(RevitModel.Current().FloorBelongValue * FloorModel.Current().GFloors[index].Height, 3);
            }
            else
            {
                valueSub = Math.Round(RevitModel.Current().FloorBelongValue * 3, 3);//避免取层失败，默认一个值
            }
            return valueSub;
        }

        /// <summary>
        /// Mirrors GetBottomSet with the floor before gFloor in GFloors; when gFloor is first or
        /// not found it returns Double.MaxValue, so the top is never cut.
        /// </summary>
        private double GetTopSet(GFloor gFloor)
        {
            int index = -1;
            for (int i = 0; i < FloorModel.Current().GFloors.Count; i++)
            {
                if (gFloor.Id == FloorModel.Current().GFloors[i].Id)
                {
                    index = i - 1; //取前一个楼层
                    break;
                }
            }
            double valueSub = 0.0;
            if (index < FloorModel.Current().GFloors.Count && index > -1)
            {
                valueSub = Math.Round(RevitModel.Current().FloorBelongValue * FloorModel.Current().GFloors[index].Height, 3);
            }
            else
            {
                return Double.MaxValue;
            }
            return valueSub;
        }

        protected override List<NGfc2PointShape> createShape(Element element, Transform transform)
        {
            List<NGfc2PointShape> shapes = new List<NGfc2PointShape>();
            NGfc2PointShape pointShape = new NGfc2PointShape();
            // One point shape is built, unmirrored, with the insert point written as a 2D vector
            // under the identity transform and the height taken from the elevations set in
            // createElement.
            pointShape.setAngle(ColumnData.Angle);
            pointShape.setMirrorFlag(false);
            pointShape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, ColumnData.InsertPt, Transform.Identity));
            pointShape.setHeight(m_TopElev - m_LowElev);
            // The oblique direction is written only when ColumnData has one.
            if (ColumnData.ObliqueDir != null)
            {
                pointShape.setObliqueDir(GfcGeometryExporter.ExportVector3d(m_ModelExporter.Writer, ColumnData.ObliqueDir));
            }
            shapes.Add(pointShape);
            return shapes;
        }

        /// <summary>
        /// 导出点型构件截面信息
        /// </summary>
        protected int exportSection(Element element)
        {
            // For a curve location the extrusion direction is the curve's first derivative at raw
            // parameter 0; other elements pass no direction.
            XYZ extrusionDir = XYZ.BasisZ;
            bool isBaseOnCurve = false;
            if (null != element.Location && element.Location is LocationCurve)
            {
                Curve curve = (element.Location as LocationCurve).Curve;
                extrusionDir = curve.ComputeDerivatives(0, false).BasisX;
                isBaseOnCurve = true;
            }
            int section = -1;
            XYZ inclinedPT = null;
            if (isBaseOnCurve)
            {
                section = GfcGeometryExporter.ExportPointSection(m_ModelExporter.Writer, element, ref inclinedPT, false, extrusionDir, false, isBaseOnCurve);
                m_InclinedInsertPt = inclinedPT ?? XYZ.Zero;
            }
            else
            {
                var familyTag = RevitController.ElementType(element);
                // Non-curve elements share sections by family tag through
                // BuildingExporter.PointEleSectionInfos; in this branch m_InclinedInsertPt keeps
                // its previous value on both a hit and a miss.
                if (BuildingExporter.PointEleSectionInfos.ContainsKey(familyTag))
                {
                    section = BuildingExporter.PointEleSectionInfos[familyTag].Key;
                }
                else
                {
                    section = GfcGeometryExporter.ExportPointSection(m_ModelExporter.Writer, element, ref inclinedPT, false, null, false, false);
                    BuildingExporter.PointEleSectionInfos[familyTag] = new KeyValuePair<int, XYZ>(section, inclinedPT);
                }

            }
            return section;
        }

    }
}
