/*
 * Exports a Revit strip foundation as a GfcLineStripFD element together with its units, edos and
 * the relations between them. export takes the curves from the attached LineEdoProperty and runs
 * one Export pass for each curve, with the current curve held in m_ActualCurve. In each pass,
 * Export creates the element attributes and writes one unit per section face, which is either each
 * face in GfcStripFDExportContext.m_ListFace or only m_SectionFace. It then writes the element and
 * nests the units under it. Each edo gets its own floor-aggregated copy of every unit, linked both
 * to the edo and to the original unit.
 */
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCWriter;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using System;
using System.Collections.Generic;
using RevitExport.FENSALIX.Beam;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 线形基础条形
    /// </summary>
    public class GfcLineStripFDExporter : GfcLineElementExporter<GfcLineStripFD, NGfc2LineShape>
    {
        /// <summary>
        /// Bottom elevation at the curve start. createElement reads it as an absolute value and
        /// then makes it floor-relative, and createShape writes that relative value again.
        /// </summary>
        private double m_StartBottomElev;

        /// <summary>
        /// Bottom elevation at the curve end, handled the same way as m_StartBottomElev.
        /// </summary>
        private double m_EndBottomElev;

        /// <summary>
        /// Section produced by the most recent BeamOperation.WriteSection call. It is overwritten
        /// for each unit face before being written or looked up in the cache.
        /// </summary>
        private NGfc2Section m_Section;

        public GfcLineStripFDExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        /// <summary>
        /// Returns an empty list when AttachProperty is not a LineEdoProperty or carries no curve.
        /// A non-empty ActualCurves list takes precedence over the single ActualCurve.
        /// </summary>
        protected override List<int> export(Element element, GFloor gFloor)
        {
            List<int> intList = new List<int>();
            LineEdoProperty lineEdoProperty = AttachProperty as LineEdoProperty;
            if (lineEdoProperty != null)
            {
                m_SectionFace = lineEdoProperty.SectionFace;
                if (lineEdoProperty.ActualCurves != null && lineEdoProperty.ActualCurves.Count != 0)
                {
                    foreach (Curve actualCurve in lineEdoProperty.ActualCurves)
                    {
                        // m_ActualCurve is shared state that createElement, createShape,
                        // exportUnitElements and exportUnitEdo all read during this pass.
                        m_ActualCurve = actualCurve;
                        intList.AddRange(Export(element, gFloor));
                    }
                }
                else if (lineEdoProperty.ActualCurve != null)
                {
                    m_ActualCurve = lineEdoProperty.ActualCurve;
                    intList.AddRange(Export(element, gFloor));
                }
            }
            return intList;
        }

        /// <summary>
        /// Performs one full pass for the current curve. The order matters: exportUnitElements adds
        /// each unit id to m_GfcElement, so it runs before exportElement. Edos are written only
        /// after the element id is known, because every edo is tied to that id.
        /// </summary>
        private List<int> Export(Element element, GFloor gFloor)
        {
            // m_EdoIds holds only this pass's edo ids, so ids from an earlier curve are dropped.
            m_EdoIds.Clear();
            List<int> intList = new List<int>();
            initialize(element);
            try
            {
                createElement(element, gFloor);
                List<int> unitIds = exportUnitElements(element, gFloor);
                int eleId = exportElement();
                // A single nest relation places every unit of this pass under the element.
                NGfc2RelNests link = new NGfc2RelNests();
                foreach (int index in unitIds)
                {
                    link.addRelatedObjects(index);
                }
                link.setRelatingObject(eleId);
                m_ModelExporter.Writer.WriteEntity(link);
                RevitData revitData = RevitController.GetRevitData(m_ModelExporter.ListData, element);
                List<GfcLineStripFD> edoList = createEdos(element, revitData.Transform);
                // When createEdos returns null, no edos or unit copies are written, finalize is
                // skipped and the pass returns an empty list.
                if (edoList != null)
                {
                    foreach (GfcLineStripFD edo in edoList)
                    {
                        int edoId = exportEdo(element, edo);
                        // Each edo gets its own copy of every unit. For example, 2 edos and 3
                        // units give 6 unit copies and 6 nest relations.
                        foreach (int unitElemID in unitIds)
                        {
                            int unitEdoId = exportUnitEdo(element, gFloor, unitElemID, revitData.Transform);
                            NGfc2RelNests nestRel = new NGfc2RelNests();
                            nestRel.addRelatedObjects(unitEdoId);
                            nestRel.setRelatingObject(edoId);
                            m_ModelExporter.Writer.WriteEntity(nestRel);
                        }
                        NGfc2RelDefinesByElement definesByElement = new NGfc2RelDefinesByElement();
                        definesByElement.setRelatingElement(eleId);
                        definesByElement.addRelatedObjects(edoId);
                        m_ModelExporter.Writer.WriteEntity(definesByElement);
                        // Only edo ids are returned, not element or unit ids.
                        intList.Add(edoId);
                    }
                    m_EdoIds.AddRange(intList);
                    finalize(element);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The element type is counted once per pass, even when the pass ends with an
                // exception.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                    ++ExportReportUtil.GLDElementStatistics[gldType];
                else
                    ExportReportUtil.AddGLDType(gldType, 1);
            }
            return intList;
        }

        /// <summary>
        /// Computes the axis offset from the first shared context face when that list is non-empty,
        /// and otherwise from m_SectionFace. Both calls also update m_SectionWidth by ref.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            Revit2GFCOperation.DORLETORBeamOperation.GetElevation(m_ActualCurve, ref m_StartBottomElev, ref m_EndBottomElev);
            if (GfcStripFDExportContext.m_ListFace == null || GfcStripFDExportContext.m_ListFace.Count == 0)
                m_AxisOffset = Revit2GFCOperation.SectionLineOperation.GetAxisOffset(element, m_SectionFace, m_ActualCurve, ref m_SectionWidth);
            else
                m_AxisOffset = Revit2GFCOperation.SectionLineOperation.GetAxisOffset(element, GfcStripFDExportContext.m_ListFace[0], m_ActualCurve, ref m_SectionWidth);
            // Converts both elevations to floor-relative values. For example, 1.5 on a floor at
            // 1.0 becomes 0.5.
            m_StartBottomElev -= gFloor.Elevation;
            m_EndBottomElev -= gFloor.Elevation;
            m_GfcElement.setAxisOffset(m_AxisOffset);
            m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_StartBottomElev, "层底标高"));
            m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_EndBottomElev, "层底标高"));
        }

        protected override List<NGfc2LineShape> createShape(Element element, Transform transform)
        {
            List<NGfc2LineShape> gfc2LineShapeList = new List<NGfc2LineShape>();
            NGfc2LineShape gfc2LineShape = new NGfc2LineShape();
            try
            {
                // Writes the bottom elevations again from the fields, which createElement has
                // already made relative to the floor.
                m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_StartBottomElev, "层底标高"));
                m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_EndBottomElev, "层底标高"));
                gfc2LineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_ActualCurve, transform));
                gfc2LineShapeList.Add(gfc2LineShape);
            }
            catch (Exception)
            {
                // Any failure while building the line is replaced by this exception, and the
                // original exception is not attached to it.
                throw new Exception("条形基础导出失败");
            }
            return gfc2LineShapeList;
        }

        /// <summary>
        /// Writes one GfcLineStripFDUnit per section face, adds each unit to m_GfcElement and
        /// aggregates it under the floor. The unit ids come back in face order.
        /// </summary>
        protected override List<int> exportUnitElements(Element element, GFloor gFloor)
        {
            List<int> intList = new List<int>();
            List<PlanarFace> list = new List<PlanarFace>();
            if (GfcStripFDExportContext.m_ListFace == null || GfcStripFDExportContext.m_ListFace.Count == 0)
                list.Add(m_SectionFace);
            else
                list = GfcStripFDExportContext.m_ListFace;
            for (int index = 0; index < list.Count; ++index)
            {
                GfcLineStripFDUnit unit = new GfcLineStripFDUnit();
                unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name));
                unit.setOffset(0.0);
                string material = ElementTransUtility.GetMaterial(element);
                int materialId = GfcCommonExporter.ExportString(m_ModelExporter.Writer, material);
                // The original material is set through reflection, and only when the unit type has
                // a setOriginalMaterial method.
                if (containMethod(unit, "setOriginalMaterial"))
                    invokeMethod(unit, "setOriginalMaterial", materialId);
                // For each face, this call replaces m_Section and updates m_SectionWidth and
                // m_AxisOffset by ref.
                BeamOperation.WriteSection(m_ModelExporter.Writer, element, list[index], m_ActualCurve, ref m_Section, ref m_SectionWidth, ref m_AxisOffset);
                if (GfcStripFDExportContext.m_ListHeight != null && GfcStripFDExportContext.m_ListHeight.Count > index)
                {
                    // The height is scaled by ExportUtils.MMSCALE and divided by 1000. Adding
                    // index × 1E-06 keeps equal heights apart, so the unit at index 2 sits
                    // 0.000002 higher than its height alone.
                    double bottomElev = GfcStripFDExportContext.m_ListHeight[index] * ExportUtils.MMSCALE / 1000.0;
                    unit.setBottomElev(bottomElev + index * 1E-06);
                }
                else
                    unit.setBottomElev(0.0);
                if (m_Section != null)
                {
                    int sectionId = 0;
                    // With several faces, each section is written anew. With a single rectangular
                    // section, the section is cached in RelationshipCenter and written only the
                    // first time an equal key is seen; later units reuse the cached id.
                    if (list.Count > 1)
                        sectionId = m_ModelExporter.Writer.WriteEntity(m_Section);
                    else if (m_Section is GfcRectangleSection)
                    {
                        var confUnitShape = m_Section as GfcRectangleSection;
                        if (!RelationshipCenter.GetInstance().Caches.ContainsKey(confUnitShape))
                        {
                            sectionId = m_ModelExporter.Writer.WriteEntity(confUnitShape);
                            RelationshipCenter.GetInstance().Caches.Add(confUnitShape, sectionId);
                        }
                        else
                            sectionId = RelationshipCenter.GetInstance().Caches[confUnitShape];
                    }
                    else
                        sectionId = m_ModelExporter.Writer.WriteEntity(m_Section);
                    unit.setSection(sectionId);
                }
                // The id returned by getUnitId becomes the unit's own ID and is also what the
                // floor aggregation refers to.
                int unitId = getUnitId(unit);
                unit.setID(unitId);
                intList.Add(unitId);
                m_GfcElement.addUnits(unitId);
                int id = m_Floor.Id;
                NGfc2RelAggregates gfc2RelAggregates = new NGfc2RelAggregates();
                gfc2RelAggregates.setRelatingObject(id);
                gfc2RelAggregates.addRelatedObjects(unitId);
                m_ModelExporter.Writer.WriteEntity(gfc2RelAggregates);
            }
            return intList;
        }

        /// <summary>
        /// Builds a copy of the stored unit with a section-line shape along the current curve, with
        /// no mirror and an angle of 0. The copy is aggregated under the floor and linked back to
        /// the original unit.
        /// </summary>
        protected override int exportUnitEdo(Element element, GFloor gFloor, int unitElemID, Transform transform)
        {
            GfcLineStripFDUnit byGfcEntId = RelationshipCenter.GetInstance().GetGfcEntById<GfcLineStripFDUnit>(m_Floor.Id, unitElemID);
            // The shape is set on a clone, not on the unit object held by RelationshipCenter.
            GfcLineStripFDUnit gfcLineStripFdUnit = (GfcLineStripFDUnit)byGfcEntId.Clone();
            NGfc2SectionLineShape gfc2SectionLineShape = new NGfc2SectionLineShape();
            gfc2SectionLineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_ActualCurve, transform));
            gfc2SectionLineShape.setMirrorFlag(false);
            gfc2SectionLineShape.setAngle(0.0);
            gfcLineStripFdUnit.setShape(m_ModelExporter.Writer.WriteEntity(gfc2SectionLineShape));
            int unitCopyId = m_ModelExporter.Writer.WriteEntity(gfcLineStripFdUnit);
            int id = m_Floor.Id;
            NGfc2RelAggregates gfc2RelAggregates = new NGfc2RelAggregates();
            gfc2RelAggregates.setRelatingObject(id);
            gfc2RelAggregates.addRelatedObjects(unitCopyId);
            m_ModelExporter.Writer.WriteEntity(gfc2RelAggregates);
            NGfc2RelDefinesByElement relDefinesByElement = new NGfc2RelDefinesByElement();
            relDefinesByElement.setRelatingElement(unitElemID);
            relDefinesByElement.addRelatedObjects(unitCopyId);
            m_ModelExporter.Writer.WriteEntity(relDefinesByElement);
            return unitCopyId;
        }
    }
}
