/*
 * Holds the export contexts for foundation beams, isolated foundations and pile caps. Each context
 * picks between a solid exporter and a line or point exporter through its IsAbnormitySolid
 * override. The isolated-foundation and pile-cap contexts keep classification results in public
 * static fields, which every call resets and refills, so they reflect only the latest classified
 * element and are shared across instances. The two bedding exporters write slab-style attributes.
 * One reads a Revit Element; the other reads a GSlab draw object and locates its floor from the
 * slab's lowest bottom elevation.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    public class GfcFDBeamExportContext : GfcLineElmentContext
    {
        public GfcFDBeamExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter) { }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
                return new GfcFDBeamExporter(m_ModelExporter);
            else
                return new GfcLineFDBeamExporter(m_ModelExporter);
        }

        /// <summary>
        /// The solid exporter is chosen only when the base check passes and BeamOperation also
        /// reports a big-small-head beam; any other combination yields the line exporter.
        /// </summary>
        protected override bool IsAbnormitySolid()
        {
            if (base.IsAbnormitySolid())
            {
                // A fresh LineEdoProperty replaces any earlier m_Property and is handed to the
                // beam check.
                m_Property = new LineEdoProperty();
                LineEdoProperty structProp = m_Property as LineEdoProperty;
                if (RevitExport.FENSALIX.Beam.BeamOperation.IsBigSmallHeadAbnormityBeam(m_Element, structProp, true))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
    public class GfcIsolatedFDExportContext : GfcExportContext
    {
        public GfcIsolatedFDExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter) { }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
                return new GfcIsolatedFDExporter(m_ModelExporter);
            else
                return new GfcPointIsolatedFDExporter(m_ModelExporter);
        }

        /// <summary>
        /// These fields are static, so every GfcIsolatedFDExportContext shares them, and the next
        /// IsAbnormitySolid call overwrites them. They are separate from the pile-cap context's
        /// fields of the same names.
        /// </summary>
        public static List<List<double>> FoundationDatas = null;
        public static int FoundationType = -1;

        protected override bool IsAbnormitySolid()
        {
            // The type and data are reset first so a previous element's result is not carried
            // over. When FoundationDatas is still null, the clear is skipped and IsAbnormality
            // receives it as null by reference.
            FoundationType = -1;
            if (FoundationDatas != null)
            {
                FoundationDatas.Clear();
            }
            Curve curve = null;
            if (m_Element.Location != null && m_Element.Location is LocationCurve)
            {
                curve = ((LocationCurve)m_Element.Location).Curve;
            }
            // Elements that IsPodetium accepts are never abnormal, and FoundationOperation is not
            // consulted for them. curve stays null when the element's location is not a curve.
            bool bIsAbnormal = !DORLETORColumnoperation.IsPodetium(m_Element, curve);
            if (bIsAbnormal)
            {
                bIsAbnormal = FoundationOperation.IsAbnormality(m_Element, ref FoundationDatas, ref FoundationType);
            }
            return bIsAbnormal;
        }
    }
    public class GfcFaceBeddingExporter : GfcSlabExporterBase<ModelWraper.GfcFaceBedding>
    {
        public GfcFaceBeddingExporter(GfcModelExporter exporter)
            : base(exporter)
        {

        }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            base.createElement(element, gFloor);

            // The top elevation is exported relative to m_Floor's elevation, after the base class
            // has written its attributes.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_TopElev - m_Floor.Elevation, "层底标高"));

            m_GfcElement.setThickness(FaceUtils.GetThickness(element, m_LocalTransform, false));


            int nConcGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            if (-1 != nConcGrade)
            {
                m_GfcElement.setConcGrade(nConcGrade);
            }
        }

        protected override void setEdo(Element element, ref ModelWraper.GfcFaceBedding edo)
        {
            // Bedding type is written as the string "-1", the same value the GSlab-based exporter
            // below writes.
            edo.setBeddingType(GfcCommonExporter.ExportString(m_ModelExporter.Writer, "-1"));
        }
    }

    public class GfcNormalBeddingExporter : GfcNormalSlabCommonExporter<ModelWraper.GfcFaceBedding>
    {
        public GfcNormalBeddingExporter(GfcExporter exporter) : base(exporter) { }

        protected override GFloor getGFloor()
        {
            // _curGSlab is set here and read again by createElement, so getGFloor must run first.
            // A DrawObj that is not a GSlab leaves it null, and the next line then throws.
            _curGSlab = this.DrawObj as GSlab;
            // Converts to millimetres and then divides by 1000. For example, a bottom at 1500 mm
            // gives 1.5 for the floor lookup.
            _lowElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            return GFloorManager.Instance().FindGFloor(_lowElev, false, 0, false, 0.5);
        }

        protected override void createElement()
        {
            base.createElement();
            // Thickness is rounded to whole millimetres, so 149.6 becomes 150.
            _gfcElement.setThickness(Math.Round(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS)));

            // Top elevation is written relative to the floor found in getGFloor.
            var _gfcTopElev = _topElev - _belongFloor.Elevation;
            _gfcElement.setTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, _gfcTopElev, "层底标高"));
        }

        protected override void setEdo(ref ModelWraper.GfcFaceBedding edo)
        {
            edo.setBeddingType(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, "-1"));
        }
    }

    public class GfcPileCapExportContext : GfcExportContext
    {
        public GfcPileCapExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter) { }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
                return new GfcPileCapExporter(m_ModelExporter);
            else
                return new GfcPointPileCapExporter(m_ModelExporter);
        }

        public static List<List<double>> FoundationDatas = null;
        public static int FoundationType = -1;
        protected override bool IsAbnormitySolid()
        {
            // The reset mirrors the isolated-foundation context, but acts on this class's own
            // static fields.
            FoundationType = -1;
            if (FoundationDatas != null)
            {
                FoundationDatas.Clear();
            }
            Curve curve = null;
            if (m_Element.Location != null && m_Element.Location is LocationCurve)
            {
                curve = ((LocationCurve)m_Element.Location).Curve;
            }
            bool bIsAbnormal = !DORLETORColumnoperation.IsPodetium(m_Element, curve);
            if (bIsAbnormal)
            {
                bIsAbnormal = FoundationOperation.IsAbnormality(m_Element, ref FoundationDatas, ref FoundationType);
            }

            // An IMPALEDPILECAP type forces the solid exporter even when IsAbnormality returned
            // false. When IsPodetium accepted the element, FoundationType is still -1 here, so
            // this branch cannot fire.
            if (FoundationType == (int)FoundationConstraintConvert.type.IMPALEDPILECAP)
            {
                return true;
            }

            return bIsAbnormal;
        }
    }
}
