/*
 * Exports a Revit pile-cap element as a point pile cap. The cap's top and bottom come from its
 * solid's planar faces, or failing that from level parameters or the bounding box. export first
 * writes the element and its unit definitions, then the records returned by createEdos. For each
 * record it writes fresh copies of every unit, placed at the bounding-box centre and nested under
 * that record. Which kind of unit is built depends on the shared GfcPileCapExportContext
 * foundation type and data. Top, bottom, height and per-unit heights are kept in fields between
 * these calls.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCWriter;
using RevitExport.FENSALIX;
using RevitExport.FENSALIX.ModelWraper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Keeps per-element geometry state in fields, so one instance handles one element at a time;
    /// export resets m_Height first so the next createElement recomputes it.
    /// </summary>
    public class GfcPointPileCapExporter : GfcEntityExporter<GfcPointPileCap, NGfc2CustomPointShape>
    {
        /// <summary>
        /// Passes null as the base's second argument; m_Height of -1 marks the top and bottom as
        /// not yet computed.
        /// </summary>
        public GfcPointPileCapExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
            m_Height = -1;
            m_dTop = 0;
            m_dBottom = 0;
        }

        /// <summary>
        /// Returns the ids of the written records. Order matters: createElement and
        /// exportUnitElements fill m_GfcElement and the unit list before exportElement writes it,
        /// and unit ids must exist before exportUnitEdo clones them.
        /// </summary>
        protected override List<Int32> export(Element element, GFloor gFloor)
        {
            // Resetting m_Height to -1 forces getTopBottom to run again for this element. m_dTop
            // and m_dBottom are not reset, so a fallback that finds neither parameters nor a
            // bounding box keeps the previous element's values.
            m_EdoIds.Clear();
            m_Height = -1;
            List<Int32> edoIds = new List<int>();
            initialize(element);
            try
            {
                createElement(element, gFloor);

                // Each id refers to a unit definition already written and aggregated under the
                // floor.
                List<Int32> unitIds = exportUnitElements(element, gFloor);
                int elemId = exportElement();

                // One nesting relation ties all unit definitions to the exported element.
                NGfc2RelNests relNest = new NGfc2RelNests();
                foreach (var item in unitIds)
                {
                    relNest.addRelatedObjects(item);
                }
                relNest.setRelatingObject(elemId);
                m_ModelExporter.Writer.WriteEntity(relNest);

                RevitData revitData = RevitController.GetRevitData(m_ModelExporter.ListData, element);
                List<GfcPointPileCap> gfcPointPileCaps = createEdos(element, revitData.Transform);
                // With no records the element and its units stay written, but finalize is skipped
                // and m_EdoIds stays empty; the finally block still counts the element.
                if (null == gfcPointPileCaps) return edoIds;
                foreach (var item in gfcPointPileCaps)
                {
                    int edoid = -1;
                    // For each record, every unit definition is exported again as its own placed
                    // copy. Two records and three units give six copies, each nested singly under
                    // its record.
                    edoid = exportEdo(element, item);
                    foreach (int id in unitIds)
                    {
                        int unitid = exportUnitEdo(element, gFloor, id, revitData.Transform);
                        NGfc2RelNests edoRelNests = new NGfc2RelNests();
                        edoRelNests.addRelatedObjects(unitid);
                        edoRelNests.setRelatingObject(edoid);
                        m_ModelExporter.Writer.WriteEntity(edoRelNests);
                    }
                    // Links each record back to the element it was derived from.
                    NGfc2RelDefinesByElement relDefine = new NGfc2RelDefinesByElement();
                    relDefine.setRelatingElement(elemId);
                    relDefine.addRelatedObjects(edoid);
                    m_ModelExporter.Writer.WriteEntity(relDefine);
                    edoIds.Add(edoid);
                }
                // m_EdoIds is cleared at the start, so after a successful run it holds exactly
                // this element's record ids.
                m_EdoIds.AddRange(edoIds);

                finalize(element);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even when an exception escapes, so failed elements are counted under
                // gldType too.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                {
                    ExportReportUtil.GLDElementStatistics[gldType] += 1;
                }
                else
                {
                    ExportReportUtil.AddGLDType(gldType, 1);
                }
            }
            return edoIds;
        }

        /// <summary>
        /// Top elevation in metres, filled by getTopBottom.
        /// </summary>
        double m_dTop;
        /// <summary>
        /// Bottom elevation in metres. The subcomponent adjustment in getTopBottom can raise it.
        /// </summary>
        double m_dBottom;
        /// <summary>
        /// Height in millimetres, i.e. (m_dTop - m_dBottom) * 1000. A negative value means it still
        /// needs computing.
        /// </summary>
        double m_Height = -1.0;
        /// <summary>
        /// Maps a rectangle unit id to its raw API height (foundData[2]); exportUnitEdo converts it
        /// to millimetres. Nothing in this class clears it, so entries from earlier elements
        /// remain.
        /// </summary>
        Dictionary<int, double> m_unitHeights = new Dictionary<int, double>();

        /// <summary>
        /// Sets m_dTop, m_dBottom and m_Height. Face geometry is preferred; the parameter or
        /// bounding-box route is used only when that fails, and only that route trims the first
        /// subcomponent's height.
        /// </summary>
        protected void getTopBottom(Element element)
        {
            bool foundFromFaces = false;
            //solid
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            // The false flag is passed through as is; solids and meshes are gathered into the two
            // lists by reference.
            RevitGeometryUtil.GeometryUtil.GetSolidsAndMeshs(
                element, ref solids, ref meshs,
                false);
            
            // An element with only meshes skips face analysis and goes straight to the fallback.
            if (solids.Count != 0)
            {
                List<PlanarFace> sortedFaces = new List<PlanarFace>();
                bool bHaveUpDownFace = FoundationOperation.GetSortedFaces(solids, ref sortedFaces);
                if (bHaveUpDownFace)
                {
                    List<int> resFaceTypes = new List<int>();
                    List<XYZ> resFaceInfo = new List<XYZ>();
                    FoundationOperation.GetPlanesInfo(sortedFaces, ref resFaceTypes, ref resFaceInfo);
                    // At least two planes are needed. The first entry is taken as the top and the
                    // last as the bottom, so the order set by GetSortedFaces and GetPlanesInfo
                    // decides the result.
                    if (resFaceInfo.Count >= 2)
                    {
                        m_dTop = resFaceInfo.First().Z;
                        // Per the file's own unit notes, multiplying by MMSCALE gives millimetres
                        // and dividing by 1000 gives metres.
                        m_dTop = m_dTop * ExportUtils.MMSCALE / 1000;

                        m_dBottom = resFaceInfo.Last().Z;
                        m_dBottom = m_dBottom * ExportUtils.MMSCALE / 1000;

                        // For example, top 1.2 m and bottom 0.4 m give 0.8 * 1000 = 800 mm.
                        m_Height = (m_dTop - m_dBottom) * 1000.0;
                        foundFromFaces = true;
                    }
                }
            }

            // Top and bottom are handled separately. Each uses its level plus offset when both
            // parameters exist, otherwise the bounding-box Z, otherwise it keeps its current field
            // value.
            if (!foundFromFaces)
            {
                Parameter p_top = element.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
                Parameter p_tOffs = element.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM);
                Parameter p_bottom = element.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
                Parameter p_bOffs = element.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
                BoundingBoxXYZ boundingBox = element.get_BoundingBox(null);

                // The level elevation and the offset are converted the same way and added, so the
                // top is in metres.
                if (null != p_top && null != p_tOffs)
                {
                    Level topLevel = (Level)element.Document.GetElement(p_top.AsElementId());
                    //板顶标高
                    m_dTop = topLevel.Elevation * ExportUtils.MMSCALE / 1000 + p_tOffs.AsDouble() * ExportUtils.MMSCALE / 1000; //unit:m
                }
                else
                {
                    // With no top-level parameters the top falls back to the highest point of the
                    // element's box.
                    if (null != boundingBox)
                    {
                        m_dTop = boundingBox.Max.Z * ExportUtils.MMSCALE / 1000; //unit:m
                    }
                }

                if (null != p_bottom && null != p_bOffs)
                {
                    Level primaryLevel = (Level)element.Document.GetElement(p_bottom.AsElementId());
                    //板底标高
                    m_dBottom = primaryLevel.Elevation * ExportUtils.MMSCALE / 1000 + p_bOffs.AsDouble() * ExportUtils.MMSCALE / 1000; //unit:m
                }
                else
                {
                    if (null != boundingBox)
                    {
                        m_dBottom = boundingBox.Min.Z * ExportUtils.MMSCALE / 1000; //unit:m
                    }
                }
                // Recomputed after the fallback, so mixing parameter and box sources still yields
                // millimetres.
                m_Height = (m_dTop - m_dBottom) * 1000.0;

                // The first subcomponent is treated as a separate piece below the cap. Its height
                // is removed from m_Height and its bottom is moved up by the same amount.
                FamilyInstance faminstance = element as FamilyInstance;
                if (null != faminstance)
                {
                    int height = 0;
                    List<ElementId> elemIds = faminstance.GetSubComponentIds().ToList();
                    if (elemIds.Count > 0)
                    {
                        ElementId ebecId = null;
                        // The loop only picks the first id in the returned order.
                        foreach (ElementId item in elemIds)
                        {
                            ebecId = item;
                            break;
                        }
                        BoundingBoxXYZ cbox = element.Document.GetElement(ebecId).get_BoundingBox(null);
                        if (null != cbox)
                        {
                            // Height in millimetres, rounded to an integer, taken from the
                            // subcomponent's box Z extent.
                            height = (int)Math.Round(Math.Abs(cbox.Max.Z - cbox.Min.Z) * ExportUtils.MMSCALE);
                        }
                    }
                    // Example: m_Height 1500 with a 500 mm subcomponent gives 1000 mm, and the
                    // bottom rises by 0.5 m. If the subcomponent is as tall as the whole cap or
                    // taller, nothing changes. With no subcomponent, height stays 0 and the values
                    // are unchanged.
                    if (m_Height > height)
                    {
                        m_Height -= height;
                        m_dBottom += (height/1000.0);
                    }
                }
            }
        }

        /// <summary>
        /// Only computes the geometry when export has reset m_Height. Both elevations are written
        /// relative to the floor's elevation.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            if (m_Height < 0)
            {
                getTopBottom(element);
            }
            // Both calls pass the same label string; only the value differs.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_dTop - m_Floor.Elevation, "层底标高"));
            m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_dBottom - m_Floor.Elevation, "层底标高"));
        }

        /// <summary>
        /// Returns exactly one shape: the point at the element's bounding-box centre, with its
        /// rotation and mirror state.
        /// </summary>
        protected override List<NGfc2CustomPointShape> createShape(Element element, Transform transform)
        {
            List<NGfc2CustomPointShape> gfcShapes = new List<NGfc2CustomPointShape>();
            NGfc2CustomPointShape gfcShape = new NGfc2CustomPointShape();

            // Assumes the element has a bounding box, because its Min and Max are read directly.
            BoundingBoxXYZ boundingBox = element.get_BoundingBox(null);
            XYZ center = RevitGeometryUtil.GeometryUtil.MidPt(boundingBox.Min, boundingBox.Max);
            gfcShape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, center, transform));

            //rotate angle
            bool hasMirror = false;
            double rotateAngle = 0;
            if (element is FamilyInstance)
            {
                FamilyInstance faminstance = element as FamilyInstance;
                LocationPoint locPoint = faminstance.Location as LocationPoint;
                if (null != locPoint)
                {
                    // Non-point-located instances keep angle 0 but still report their mirror
                    // state.
                    rotateAngle = locPoint.Rotation;
                }
                //mirror
                hasMirror = faminstance.Mirrored;
            }

            // Mirroring subtracts π from the angle. For example, rotation π/2 mirrored gives -π/2
            // with the mirror flag set.
            if (hasMirror)
            {
                rotateAngle -= Math.PI;
            }
            gfcShape.setAngle(rotateAngle);
            gfcShape.setMirrorFlag(hasMirror);

            gfcShapes.Add(gfcShape);
            return gfcShapes;
        }

        /// <summary>
        /// Builds unit definitions from GfcPileCapExportContext. Each unit is registered on
        /// m_GfcElement and aggregated under the floor. The ids are returned for export and
        /// exportUnitEdo.
        /// </summary>
        protected override List<int> exportUnitElements(Element element, GFloor gFloor)
        {
            List<int> unitids = new List<int>();
            // Guards direct calls that were not preceded by createElement, since units use
            // m_dBottom and m_Height.
            if (m_Height < 0)
            {
                getTopBottom(element);
            }

            // The foundation type is shared context set outside this class, so all elements
            // exported under one context take the same branch.
            switch (GfcPileCapExportContext.FoundationType)
            {
                #region
                case (int)FoundationType.FT_Rectangle:
                    // Walks the data backwards, so units are created in reverse list order.
                    for (int i = GfcPileCapExportContext.FoundationDatas.Count - 1; i >= 0; i--)
                    {
                        List<double> foundData = GfcPileCapExportContext.FoundationDatas[i];
                        // A rectangle entry needs four values: width, section height, unit height,
                        // and absolute bottom elevation last. Any other length is skipped
                        // silently.
                        if (4 != foundData.Count) continue;

                        GfcSectionPileCapUnit unit = new GfcSectionPileCapUnit();

                        unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name));
                        // Converts the absolute bottom to millimetres, then metres, and subtracts
                        // the cap bottom. For example, 300 mm over a 0.2 m cap bottom gives 0.1.
                        unit.setBottomElev(RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData.Last(), DisplayUnitType.DUT_MILLIMETERS) / 1000.0d - m_dBottom);

                        unit.setHeight(RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData[2], DisplayUnitType.DUT_MILLIMETERS));

                        string strMaterial = ElementTransUtility.GetMaterial(element);
                        int materialId = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                        if (containMethod(unit, "setOriginalMaterial"))
                        {
                            invokeMethod(unit, "setOriginalMaterial", materialId);
                        }

                        GfcRectangleSection sec = new GfcRectangleSection();
                        // Section sizes are rounded to whole millimetres, which lets equal
                        // sections match in the cache below.
                        sec.setHeight(Math.Round(RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData[1], DisplayUnitType.DUT_MILLIMETERS)));
                        sec.setWidth(Math.Round(RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData[0], DisplayUnitType.DUT_MILLIMETERS)));

                        int secGfcId = 0;
                        // A section already in the shared cache reuses its written id instead of
                        // being written again.
                        if (!RelationshipCenter.GetInstance().Caches.ContainsKey(sec))
                        {
                            secGfcId = m_ModelExporter.Writer.WriteEntity(sec);
                            RelationshipCenter.GetInstance().Caches.Add(sec, secGfcId);
                        }
                        else
                        {
                            secGfcId = RelationshipCenter.GetInstance().Caches[sec];
                        }
                        unit.setSection(secGfcId);

                        // A grade of -1 means none was found, so the unit keeps its default.
                        int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                        if (-1 != concGrade)
                        {
                            unit.setConcGrade(concGrade);
                        }

                        int unitId = 0;
                        unitId = getUnitId(unit);
                        unit.setID(unitId);

                        unitids.Add(unitId);
                        m_GfcElement.addUnits(unitId);
                        // Keeps the unconverted height so exportUnitEdo can give each placed copy
                        // its own height.
                        m_unitHeights[unitId] = foundData[2];

                        //Relationship
                        int indx = m_Floor.Id;
                        NGfc2RelAggregates relAgg = new NGfc2RelAggregates();
                        relAgg.setRelatingObject(indx);
                        relAgg.addRelatedObjects(unitId);
                        m_ModelExporter.Writer.WriteEntity(relAgg);
                    }
                    break;
                #endregion
                case (int)FoundationType.FT_Prism:
                    // Prism data is walked forwards, unlike the rectangle branch.
                    for (int i = 0; i < GfcPileCapExportContext.FoundationDatas.Count; i++)
                    {
                        List<double> foundData = GfcPileCapExportContext.FoundationDatas[i];
                        // A prism entry needs seven values: three pairs and then the absolute
                        // bottom elevation.
                        if (7 != foundData.Count) continue;

                        GfcParametricPileCapUnit unit = new GfcParametricPileCapUnit();

                        unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name));
                        // Same relative bottom as in the rectangle branch: metres above the cap
                        // bottom.
                        unit.setBottomElev(RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData.Last(), DisplayUnitType.DUT_MILLIMETERS) / 1000.0d - m_dBottom);

                        string strMaterial = ElementTransUtility.GetMaterial(element);
                        int materialId = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                        if (containMethod(unit, "setOriginalMaterial"))
                        {
                            invokeMethod(unit, "setOriginalMaterial", materialId);
                        }

                        GfcBuildParams buildParams = new GfcBuildParams();
                        buildParams.setID(55);
                        string strParms = "";
                        // Together with the j += 1 below, this steps j by 2 over the first six
                        // values and emits each pair as "second;first". Example: 1000, 500, 800,
                        // 400, 600, 300 mm give "500;1000;400;800;300;600". The (int) casts
                        // truncate fractions.
                        for (int j = 0; j < foundData.Count -1; j++)
                        {
                            if (j + 1 < foundData.Count - 1 )
                            {
                                int x = (int)RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData[j], DisplayUnitType.DUT_MILLIMETERS);
                                int y = (int)RevitGeometryUtil.UnitConverter.CovertFromAPI(foundData[j + 1], DisplayUnitType.DUT_MILLIMETERS);
                                if (j == 0)
                                {
                                    strParms = y + ";" + x;
                                }
                                else
                                {
                                    strParms += ";" + y + ";" + x;
                                }
                                j += 1;
                            }
                        }
                        buildParams.setParams(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strParms));

                        // Build parameters are cached like sections, so identical parameter sets
                        // are written once.
                        int buildParmsGfcId = 0;
                        if (!RelationshipCenter.GetInstance().Caches.ContainsKey(buildParams))
                        {
                            buildParmsGfcId = m_ModelExporter.Writer.WriteEntity(buildParams);
                            RelationshipCenter.GetInstance().Caches.Add(buildParams, buildParmsGfcId);
                        }
                        else
                        {
                            buildParmsGfcId = RelationshipCenter.GetInstance().Caches[buildParams];
                        }
                        unit.setParams(buildParmsGfcId);

                        int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                        if (-1 != concGrade)
                        {
                            unit.setConcGrade(concGrade);
                        }

                        int unitId = 0;
                        unitId = getUnitId(unit);
                        unit.setID(unitId);

                        unitids.Add(unitId);
                        m_GfcElement.addUnits(unitId);

                        //Relationship
                        int indx = m_Floor.Id;
                        NGfc2RelAggregates relAgg = new NGfc2RelAggregates();
                        relAgg.setRelatingObject(indx);
                        relAgg.addRelatedObjects(unitId);
                        m_ModelExporter.Writer.WriteEntity(relAgg);
                    }
                    break;
                // Any other foundation type yields one unit spanning the whole computed cap
                // height, sitting at the cap bottom.
                default:
                {
                    // The unit name is the type name with a suffix appended.
                    GfcSectionPileCapUnit sumpUnit = new GfcSectionPileCapUnit();
                    sumpUnit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name + "-底"));
                    // m_Height is in millimetres and already excludes any subcomponent trimmed by
                    // getTopBottom.
                    sumpUnit.setHeight(m_Height);
                    var sumpExtend = SumpExtend.FindSumpExtend(element);
                    sumpUnit.setSection(GfcGeometryExporter.ExportSumpHostSection(m_ModelExporter.Writer,
                        element, sumpExtend));
                    sumpUnit.setBottomElev(0.0);

                    string strMaterial = ElementTransUtility.GetMaterial(element);
                    int materialId = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                    if (containMethod(sumpUnit, "setOriginalMaterial"))
                    {
                        invokeMethod(sumpUnit, "setOriginalMaterial", materialId);
                    }

                    int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                    if (-1 != concGrade)
                    {
                        sumpUnit.setConcGrade(concGrade);
                    }

                    int unitId = -1;
                    unitId = getUnitId(sumpUnit);
                    sumpUnit.setID(unitId);

                    unitids.Add(unitId);
                    m_GfcElement.addUnits(unitId);

                    //Relationship
                    int indx = m_Floor.Id;
                    NGfc2RelAggregates relAgg = new NGfc2RelAggregates();
                    relAgg.setRelatingObject(indx);
                    relAgg.addRelatedObjects(unitId);
                    m_ModelExporter.Writer.WriteEntity(relAgg);
                    break;
                }
            }
            return unitids;
        }

        /// <summary>
        /// Clones the registered unit definition, gives the clone a point shape at the bounding-box
        /// centre with no rotation or mirror, and writes it. The written clone is linked to the
        /// floor and to its source unit. Returns the clone's id.
        /// </summary>
        protected override Int32 exportUnitEdo(Element element, GFloor gFloor, Int32 unitElemID, Transform transform)
        {
            Int32 indx = -1;
            // Prism units are fetched as parametric units, and every other type as section units.
            // This matches how exportUnitElements created them.
            if(GfcPileCapExportContext.FoundationType == (int)FoundationType.FT_Prism)
            {
                GfcParametricPileCapUnit unit = RelationshipCenter.GetInstance()
                    .GetGfcEntById<GfcParametricPileCapUnit>(m_Floor.Id, unitElemID);
                // Cloning leaves the cached definition unchanged while the copy gets its own
                // shape.
                GfcParametricPileCapUnit unitCopy = (GfcParametricPileCapUnit)unit.Clone();

                //shape
                NGfc2PointShape shape = new NGfc2PointShape();
                BoundingBoxXYZ boundingBox = element.get_BoundingBox(null);
                XYZ center = null;
                center = RevitGeometryUtil.GeometryUtil.MidPt(
                boundingBox.Min, boundingBox.Max);
                shape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, center, transform));
                // Placed copies always use angle 0 and no mirror; rotation is carried only by the
                // cap's shape from createShape.
                shape.setMirrorFlag(false);
                shape.setAngle(0.0);

                unitCopy.setShape(m_ModelExporter.Writer.WriteEntity(shape));
                // The shape is written first, because its id must be set on the copy before the
                // copy is written.
                indx = m_ModelExporter.Writer.WriteEntity(unitCopy);
                // Relationship
                int floorIndx = m_Floor.Id;
                NGfc2RelAggregates relAgg = new NGfc2RelAggregates();
                relAgg.setRelatingObject(floorIndx);
                relAgg.addRelatedObjects(indx);
                m_ModelExporter.Writer.WriteEntity(relAgg);

                // Ties the placed copy to the unit definition it was cloned from.
                NGfc2RelDefinesByElement edoRelDef = new NGfc2RelDefinesByElement();
                edoRelDef.setRelatingElement(unitElemID);
                edoRelDef.addRelatedObjects(indx);
                m_ModelExporter.Writer.WriteEntity(edoRelDef);
            }
            else
            {
                GfcSectionPileCapUnit unit = RelationshipCenter.GetInstance()
                    .GetGfcEntById<GfcSectionPileCapUnit>(m_Floor.Id, unitElemID);
                GfcSectionPileCapUnit unitCopy = (GfcSectionPileCapUnit)unit.Clone();

                //shape
                NGfc2PointShape shape = new NGfc2PointShape();
                BoundingBoxXYZ boundingBox = element.get_BoundingBox(null);
                XYZ center = RevitGeometryUtil.GeometryUtil.MidPt(
                boundingBox.Min, boundingBox.Max);
                shape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, center, transform));
                shape.setMirrorFlag(false);
                shape.setAngle(0.0);
                // Outside the rectangle type, the copy takes the whole cap height. A rectangle
                // copy takes its own stored height, or no height when none was recorded.
                if (GfcPileCapExportContext.FoundationType != (int)FoundationType.FT_Rectangle)
                {
                    shape.setHeight(m_Height);
                }
                else if(m_unitHeights.ContainsKey(unitElemID))
                {
                    shape.setHeight(
                        RevitGeometryUtil.UnitConverter.CovertFromAPI(
                            m_unitHeights[unitElemID], DisplayUnitType.DUT_MILLIMETERS)); 
                }


                unitCopy.setShape(m_ModelExporter.Writer.WriteEntity(shape));
                indx = m_ModelExporter.Writer.WriteEntity(unitCopy);
                // Relationship
                int floorIndx = m_Floor.Id;
                NGfc2RelAggregates relAgg = new NGfc2RelAggregates();
                relAgg.setRelatingObject(floorIndx);
                relAgg.addRelatedObjects(indx);
                m_ModelExporter.Writer.WriteEntity(relAgg);

                NGfc2RelDefinesByElement edoRelDef = new NGfc2RelDefinesByElement();
                edoRelDef.setRelatingElement(unitElemID);
                edoRelDef.addRelatedObjects(indx);
                m_ModelExporter.Writer.WriteEntity(edoRelDef);
            }
            return indx;
        }


        /// <summary>
        /// Leaves per-element fields as they are, since export resets m_Height at its start.
        /// </summary>
        protected override void finalize(Element element)
        {

        }

    }
}
