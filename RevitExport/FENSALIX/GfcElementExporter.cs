/*
 * Concrete exporters for beams and other line-shaped elements. The GfcObjectExporter-based classes
 * read prepared drawing objects: the abnormal beam exports a Brep solid, and the normal exporters
 * export a line shape plus section and elevation data. The GfcEntityExporter-based classes read a
 * Revit element and a LineEdoProperty, and run the base export once per analysed curve. Line
 * shapes are created through reflection because the generic shape type does not expose setLine.
 * The context classes choose an exporter for an element from the section-line abnormity check.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Revit2GFCModel;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.Beam;
using RevitGeometryUtil;
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Exports the beam as a solid Brep body from DrawObj's geometry rather than as a line with a
    /// section.
    /// </summary>
    public class GfcAbnormalBeamExporter : GfcObjectExporter<GfcBeam, NGfc2SolidShape>
    {
        public GfcAbnormalBeamExporter(GfcExporter exporter) : base(exporter)
        {

        }
        protected override void createElement()
        {
            // Only the beam type is set; all geometry comes from createShape.
            _gfcElement.setBeamType(BeamOperation.GetBeamType(DrawObj.ElementType));
        }
        protected override List<NGfc2SolidShape> createShape()
        {
            return createSolidShape();
        }
    }

    public class GfcLineElementExporter<TGfcElement, TGfcShape> : GfcEntityExporter<TGfcElement, TGfcShape>
     where TGfcElement : NGfc2Entity, ICloneable
     where TGfcShape : NGfc2Shape
    {
        #region 字段属性
        /// <summary>
        /// 基线钢筋ID
        /// </summary>
        protected int m_PolygonId;
        /// <summary>
        /// 截面宽度
        /// </summary>
        protected double m_SectionWidth;
        /// <summary>
        /// 截面与基线的偏移
        /// </summary>
        protected double m_AxisOffset;
        /// <summary>
        /// 要计算的实际曲线，第一个Curve的Start点为原点
        /// 曲线为基线钢筋的形状
        /// </summary>
        protected Curve m_ActualCurve;
        /// <summary>
        /// 截面面，即画线所在的面
        /// 获取截面，要将此面投影至指定平面才是截面
        /// </summary>
        protected PlanarFace m_SectionFace;

        /// <summary>
        /// Copied from LineEdoProperty; zero means no varying height is written.
        /// </summary>
        protected int m_VaryingSectionHeight;
        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="exporter">Step模型输出实例</param>
        public GfcLineElementExporter(GfcModelExporter exporter, IGfcExporter hostExporter = null)
            : base(exporter, hostExporter)
        {

        }

        #endregion
        #region 虚方法

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="element">Revit构件</param>
        /// <param name="gFloor">楼层</param>
        /// <returns>Gfc构件ID集合</returns>
        protected override List<int> export(Element element, GFloor gFloor)
        {
            List<int> iLineEleIds = new List<int>();
            var lineEdo = AttachProperty as LineEdoProperty;
            if (lineEdo != null)
            {
               
                m_SectionFace = lineEdo.SectionFace;
                m_VaryingSectionHeight = lineEdo.VaryingSectionHeight;
                if (lineEdo.ActualCurves != null && lineEdo.ActualCurves.Count != 0)
                {
                    foreach (Curve actualCurve in lineEdo.ActualCurves)
                    {
                        // Shared state read by createElement, createShape and GetSection during
                        // base.export, so it must be assigned before each call.
                        m_ActualCurve = actualCurve;
                        iLineEleIds.AddRange(base.export(element, gFloor));
                    }
                }
                else if (lineEdo.ActualCurve != null)
                {
                    m_ActualCurve = lineEdo.ActualCurve;
                    iLineEleIds.AddRange(base.export(element, gFloor));
                }
            }
            return iLineEleIds;
        }
        /// <summary>
        /// 创建Gfc构件
        /// </summary>
        /// <param name="element">Revit构件</param>
        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        /// <summary>
        /// One line shape along the actual curve.
        /// </summary>
        protected override List<TGfcShape> createShape(Element element, Transform transform)
        {
            // Activator needs a public parameterless constructor on TGfcShape; the curve is
            // exported in 2D with the given transform.
            TGfcShape shape = (TGfcShape)Activator.CreateInstance(typeof(TGfcShape));
            invokeMethod(shape, "setLine", GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_ActualCurve, transform));
            return new List<TGfcShape> { shape };
        }
        #endregion
        #region 方法
        /// <summary>
        /// 得到截面数据
        /// </summary>
        /// <param name="element">构件</param>
        /// <returns></returns>
        protected int GetSection(Element element)
        {
            int sectionId = -1;
            NGfc2Section section = null;
            bool hasSection = false;

            FamilyTag tag = RevitController.ElementType(element);
            // The cache is consulted only for FamilyInstance. Other elements rebuild their section
            // every time and overwrite the cache entry for their tag.
            if (BuildingExporter.LineEleSectionInfos.ContainsKey(tag)&&element is FamilyInstance)
            {
                m_AxisOffset = SectionLineOperation.GetAxisOffset(element, m_SectionFace, m_ActualCurve, ref m_SectionWidth);
                hasSection = true;
            }
            else if (BeamOperation.IsVerBeamType(m_ActualCurve))
            {
                BeamOperation.WriteSection_Ex(m_ModelExporter.Writer, element, m_SectionFace, m_ActualCurve,
                                       ref section, ref m_SectionWidth);
                m_AxisOffset = m_SectionWidth / 2;
            }
            else
            {
                BeamOperation.WriteSection(m_ModelExporter.Writer, element, m_SectionFace, m_ActualCurve,
                                       ref section, ref m_SectionWidth, ref m_AxisOffset);
            }

            if (!hasSection)
            {
                if (section != null)
                {
                    sectionId = m_ModelExporter.Writer.WriteEntity(section);
                    BuildingExporter.LineEleSectionInfos[tag] = sectionId;
                }
            }
            else
            {
                sectionId = BuildingExporter.LineEleSectionInfos[tag];
            }
            return sectionId;
        }
        #endregion
    }

    public class GfcLineBeamExporter :
        GfcLineElementExporter<GfcLineBeam, NGfc2SectionLineShape>
    {
        /// <summary>
        /// Assigned from outside before export; createElement copies it onto the beam unchanged.
        /// </summary>
        public NGfc2BeamType m_BeamType;


        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="exporter"></param>
        public GfcLineBeamExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }
        #endregion

        #region 重写方法

        /// <summary>
        /// Stores top elevations relative to m_Floor, so curve ends at 3.6 and 3.0 on a floor at
        /// 3.0 give 0.6 and 0. When GetElevation fails, the exception aborts this element's export.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            m_GfcElement.setBeamType(m_BeamType);
            double elevStart = 0;
            double elevEnd = 0;
            if (DORLETORBeamOperation.GetElevation(m_ActualCurve, ref elevStart, ref elevEnd))
            {
                m_GfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, elevStart - m_Floor.Elevation, "层底标高"));
                m_GfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, elevEnd - m_Floor.Elevation, "层底标高"));
            }
            else
            {
                throw new Exception("图元无基线信息");
            }
            m_GfcElement.setSection(GetSection(element));
            m_GfcElement.setAxisOffset(m_AxisOffset);
            // A zero height counts as unset and is not written.
            if (!m_VaryingSectionHeight.Equals(0))
            {
                m_GfcElement.setVaryingSectionHeight(m_VaryingSectionHeight);
            }
        }
        /// <summary>
        /// 设置Edo
        /// </summary>
        /// <param name="edo"></param>
        protected override void setEdo(Element element, ref GfcLineBeam edo)
        {
            try
            {
                int left = 0, right = 0;
                if (!DORLETORBeamOperation.IsBeamHaunching(element, ref left, ref right))
                {
                    return;
                }
                int spans = BeamOperation.SetBeamHaunching(m_ModelExporter.Writer, m_ActualCurve, element, left, right);
                edo.addBeamSpans(spans);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion 重写方法
    }

    /// <summary>
    /// 正常导出的线构件
    /// </summary>
    /// <typeparam name="TGfcElement"></typeparam>
    /// <typeparam name="TGfcShape"></typeparam>
    public class GfcNormalLineElementExporter<TGfcElement, TGfcShape> : GfcObjectExporter<TGfcElement, TGfcShape>
        where TGfcElement : NGfc2Entity, ICloneable
        where TGfcShape : NGfc2Shape
    {
        #region 字段属性

        /// <summary>
        /// Assigned in getGFloor and read by createShape, so getGFloor must run first.
        /// </summary>
        private GLineDrawObject _curLineElement;
        #endregion
        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="exporter"></param>
        public GfcNormalLineElementExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        #endregion 构造方法

        #region 重写方法
        /// <summary>
        /// Converts MinElev to millimetres and then divides by 1000, giving metres, and finds the
        /// floor from the lowest point of the line.
        /// </summary>
        protected override GFloor getGFloor()
        {
            _curLineElement = DrawObj as GLineDrawObject;
            double minElev = UnitConverter.CovertFromAPI(_curLineElement.MinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            return GFloorManager.Instance().FindGFloor(minElev, true, 0d, false, 0.5);
        }
        #endregion
        #region 必要的虚方法
        protected override void createElement()
        {
        }

        /// <summary>
        /// One line shape along the analysed actual curve.
        /// </summary>
        protected override List<TGfcShape> createShape()
        {
            // Same reflection route as the entity-based line exporter, but the curve is exported
            // without a transform.
            TGfcShape shape = (TGfcShape)Activator.CreateInstance(typeof(TGfcShape));
            InvokeMethod(shape, "setLine", GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, _curLineElement.ActualCurve));
            return new List<TGfcShape> { shape };
        }
        #endregion
    }

    /// <summary>
    /// 导出正常梁
    /// 主要导出相关梁构件信息包括，梁集匣的横截面信息，起始高程信息，轴偏移信息，变化高度，如果有加腋的信息则导出加腋的信息
    /// </summary>
    public class GfcNormalBeamExporter : GfcNormalLineElementExporter<GfcLineBeam, NGfc2SectionLineShape>
    {
        /// <summary>
        /// Gfc Beam类型
        /// </summary>
        public NGfc2BeamType m_BeamType;
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="exporter"></param>
        public GfcNormalBeamExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        #endregion

        /// <summary>
        /// Elevations are converted to metres and made relative to the floor, so a start of 7.2 on
        /// a floor at 6.0 becomes 1.2. The axis offset is converted to millimetres but not divided.
        /// The section comes from the profile through the cached GetSection.
        /// </summary>
        protected override void createElement()
        {
            var curBeamEle = DrawObj as GBeam;
            _gfcElement.setBeamType(BeamOperation.GetBeamType(curBeamEle.ElementType));
            double elevStart = UnitConverter.CovertFromAPI(curBeamEle.StartElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            double elevEnd = UnitConverter.CovertFromAPI(curBeamEle.EndElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, elevStart - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, elevEnd - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setSection(GetSection(curBeamEle.Profile));
            _gfcElement.setAxisOffset(UnitConverter.CovertFromAPI(curBeamEle.AxisOffset, DisplayUnitType.DUT_MILLIMETERS));
            if (!curBeamEle.VaryingSectionHeight.Equals(0))
            {
                _gfcElement.setVaryingSectionHeight(curBeamEle.VaryingSectionHeight);
            }
        }
        /// <summary>
        /// 设置Edo
        /// </summary>
        /// <param name="edo"></param>
        protected override void setEdo(ref GfcLineBeam edo)
        {
            try
            {
                var curBeamEle = DrawObj as GBeam;
                int left = curBeamEle.HaunchingLength;
                int right = curBeamEle.HaunchingWidth;
                if (left == 0 || right == 0)
                {
                    return;
                }
                int spans = BeamOperation.SetBeamHaunching(_exporter.GfcFileWriter, curBeamEle.ActualCurve, _curElement, left, right);
                edo.addBeamSpans(spans);
            }
            catch (Exception ex)
            {
            }
        }
    }

    #region 线构件上下文
    /// <summary>
    ///  线构件上下文
    /// </summary>
    public class GfcLineElmentContext : GfcExportContext
    {
        public GfcLineElmentContext(Element element, GfcModelExporter modelExporter)
         : base(element, modelExporter)
        {
        }
        /// <summary>
        /// The generic line context never chooses an exporter.
        /// </summary>
        protected override IGfcExporter switchExporter()
        {
            return null;
        }

        /// <summary>
        /// Replaces m_Property with a fresh LineEdoProperty on each call and lets
        /// IsSectionLineAbnormity fill it, so the property reflects the latest check.
        /// </summary>
        protected override bool IsAbnormitySolid()
        {
            m_Property = new LineEdoProperty();
            if (SectionLineOperation.IsSectionLineAbnormity(m_Element, m_Property as LineEdoProperty))
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 连系梁上下文
    /// </summary>
    public class GfcTieBeamExportContext : GfcLineElmentContext
    {
        public GfcTieBeamExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }
        /// <summary>
        /// Abnormal section lines go to GfcTieBeamExporter and all others to
        /// GfcLineTieBeamExporter. The LineEdoProperty filled by the check remains in m_Property
        /// either way.
        /// </summary>
        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcTieBeamExporter(m_ModelExporter);
            }
            return new GfcLineTieBeamExporter(m_ModelExporter);
        }
    }
    #endregion
}
