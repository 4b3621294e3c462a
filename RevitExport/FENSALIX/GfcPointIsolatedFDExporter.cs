/*
 * Exports one isolated foundation element to the GFC writer. It writes the element record with top
 * and bottom elevations relative to its floor, then one unit record per foundation tier, and nests
 * those units under the element. Then, for every instance record (edo) that createEdos yields, it
 * writes fresh copies of all units nested under that edo. getTopBottom measures the element once
 * per export into m_dTop, m_dBottom and m_Height, and createElement, exportUnitElements and
 * exportUnitEdo all read these values. Unit shapes come from the shared
 * GfcIsolatedFDExportContext, whose FoundationType selects rectangle, prism, cylinder or
 * outline-based units.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GLDRevitAPI;
using RevitGeometryUtil;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.ApplicationServices;
using Revit2GFCModel;
using Revit2GFCModel.Floor;

using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCCore;
using Revit2GFCOperation;
using Revit2GFCControls;
using System.Windows.Forms;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// The point shape type argument is what createShape builds, one per call, from the element's
    /// bounding box and placement.
    /// </summary>
    public class GfcPointIsolatedFDExporter : GfcEntityExporter<GfcPointIsolatedFD, NGfc2CustomPointShape>
    {
        #region 成员变量
        /// <summary>
        /// Top elevation after scaling by ExportUtils.MMSCALE, which is presumably millimetres
        /// since createElement divides it by 1000 before subtracting the floor elevation in metres.
        /// </summary>
        private double m_dTop;
        /// <summary>
        /// Bottom elevation on the same scale as m_dTop; unit bottom elevations are written
        /// relative to this value.
        /// </summary>
        private double m_dBottom;
        /// <summary>
        /// Any negative value means not yet measured, so each reader calls getTopBottom first. A
        /// measured height that comes out negative, such as from a box fallback where top is below
        /// bottom, also triggers measuring again.
        /// </summary>
        private double m_Height = -1;
        /// <summary>
        /// Keyed by unit id from getUnitId and holding the raw data[2] height from rectangle data,
        /// still in API units; exportUnitEdo converts it when it builds rectangle unit shapes.
        /// </summary>
        private Dictionary<int, double> m_unitHeights = new Dictionary<int, double>();
        #endregion 成员变量

        /// <summary>
        /// The base exporter gets null as its second argument; the elevation fields start at zero
        /// with the height marked unmeasured.
        /// </summary>
        public GfcPointIsolatedFDExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
            m_dTop = 0;
            m_dBottom = 0;
            m_Height = -1;
        }
        //完整的导出
        protected override List<int> export(Element element, GFloor gFloor)
        {
            // Resetting m_Height makes the readers below measure this element instead of reusing
            // the previous element's height.
            m_EdoIds.Clear();
            m_Height = -1;
            List<int> edoIds = new List<int>();
            initialize(element);
            try
            {
                // Add Entity Start
                int elemId = -1;
                // createElement sets the elevations and exportUnitElements adds the units to
                // m_GfcElement, so both must run before exportElement hands back the element id.
                createElement(element, gFloor);

                //导出基础构件的单元(厚度不同分开的基础)
                List<int> elemUntIds = exportUnitElements(element, gFloor);

                elemId = exportElement();
                // One nesting relation links every unit id to the element; with no units it is
                // still written with only the relating element.
                NGfc2RelNests rel = new NGfc2RelNests();
                foreach (int elemUnit in elemUntIds)
                {
                    rel.addRelatedObjects(elemUnit);
                }

                rel.setRelatingObject(elemId);
                m_ModelExporter.Writer.WriteEntity(rel);

                //导出Edo
                RevitData CurData = m_ModelExporter.CurData;
                // If createEdos returns null, the method returns the empty list early, so finalize
                // is skipped and m_EdoIds stays cleared.
                List<GfcPointIsolatedFD> edos = createEdos(element, CurData.Transform);

                if (edos == null) return edoIds;

                foreach (GfcPointIsolatedFD gfcIsolatedFD in edos)
                {
                    // Each edo gets its own copies of the units instead of sharing the
                    // element-level unit records.
                    int edoId = -1;

                    edoId = exportEdo(element, gfcIsolatedFD);

                    // The number of unit instances is edos times units, e.g. 2 edos and 3 units
                    // write 6 cloned units, each nested under its own edo.
                    foreach (int elemUnit in elemUntIds)
                    {
                        int edoUnitId = exportUnitEdo(element, gFloor, elemUnit, CurData.Transform);

                        rel = new NGfc2RelNests();
                        rel.addRelatedObjects(edoUnitId);
                        rel.setRelatingObject(edoId);
                        m_ModelExporter.Writer.WriteEntity(rel);



                    }

                    // Ties the edo back to the element definition written above, in the same way
                    // each unit instance is tied to its unit in exportUnitEdo.
                    NGfc2RelDefinesByElement relDef = new NGfc2RelDefinesByElement();
                    relDef.setRelatingElement(elemId);
                    relDef.addRelatedObjects(edoId);
                    m_ModelExporter.Writer.WriteEntity(relDef);

                    edoIds.Add(edoId);

                }

                // Only the ids from a successful pass are recorded for later lookups.
                m_EdoIds.AddRange(edoIds);
                finalize(element);
                return edoIds;


            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                // The finally block counts gldType on every call, including calls that threw or
                // returned early with no edos.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                {
                    ExportReportUtil.GLDElementStatistics[gldType]++;
                }
                else
                {
                    ExportReportUtil.AddGLDType(gldType, 1);
                }
            }
        }

        /// <summary>
        /// Produces one shape whose insert point is the bounding box centre, flattened to 2D
        /// through the given transform.
        /// </summary>
        protected override List<NGfc2CustomPointShape> createShape(Element element, Transform transform)
        {
            List<NGfc2CustomPointShape> list = new List<NGfc2CustomPointShape>();

            NGfc2CustomPointShape shape = new NGfc2CustomPointShape();
            BoundingBoxXYZ bodyBBox = element.get_BoundingBox(null);
            XYZ tmpMidPt = GeometryUtil.MidPt(bodyBBox.Min, bodyBBox.Max);
            //文字位置
            shape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, tmpMidPt, transform));
            // Elements that are not family instances, or that lack a location point, keep angle 0
            // and no mirror.
            bool mir = false;
            double angle = 0;
            if (element is FamilyInstance)
            {
                FamilyInstance instance = element as FamilyInstance;

                LocationPoint lp = element.Location as LocationPoint;
                if (lp != null)
                {
                    angle = lp.Rotation;
                }
                mir = instance.Mirrored;

            }

            // A mirrored instance has π taken from its rotation, e.g. a rotation of π/2 becomes
            // -π/2 with the mirror flag set.
            if (mir) angle -= Math.PI;
            shape.setAngle(angle);
            shape.setMirrorFlag(mir);
            list.Add(shape);

            return list;
        }
        /// <summary>
        /// Writes elevations relative to the floor in metres, e.g. m_dTop 3500 with a floor
        /// elevation of 3.0 gives 3.5 - 3.0 = 0.5.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            // Height is only measured when not yet known for the element being exported, so
            // values from an earlier call on the same element are reused.
            if (m_Height < 0)
            {
                getTopBottom(element);
            }

            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, (m_dTop / 1000.0d) - gFloor.Elevation/*将原标高均值设置为0*/, "层底标高"));
            m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, (m_dBottom / 1000.0d) - gFloor.Elevation/*将原标高均值设置为0*/ , "层底标高"));

        }

        /// <summary>
        /// Measures the element's top and bottom from its geometry, falling back to its parameters
        /// or bounding box; the result lands in the three shared fields.
        /// </summary>
        protected void getTopBottom(Element element)
        {
            bool succeed = false;
            List<Solid> sumSolids = new List<Solid>();
            List<Mesh> sumMeshs = new List<Mesh>();
            // The final false argument is passed through to GeometryUtil; only solids are used
            // below, while the meshes are collected but not read.
            GeometryUtil.GetSolidsAndMeshs(element, ref sumSolids, ref sumMeshs, false);
            if (sumSolids.Count != 0)
            {
                List<PlanarFace> faces = new List<PlanarFace>();

                if (FoundationOperation.GetSortedFaces(sumSolids, ref faces))
                {
                    List<int> cssIds = new List<int>();
                    List<XYZ> dataXYZs = new List<XYZ>();

                    FoundationOperation.GetPlanesInfo(faces, ref cssIds, ref dataXYZs);

                    // At least two plane points are needed; the first point's Z is taken as the
                    // top and the last as the bottom, so this relies on the order GetSortedFaces
                    // and GetPlanesInfo produce.
                    if (dataXYZs.Count >= 2)
                    {
                        m_dTop = dataXYZs.First().Z;
                        m_dTop *= ExportUtils.MMSCALE;
                        m_dBottom = dataXYZs.Last().Z;
                        m_dBottom *= ExportUtils.MMSCALE;
                        m_Height = m_dTop - m_dBottom;
                        succeed = true;

                    }
                }
            }

            // The fallback runs when there are no solids, the faces cannot be sorted, or fewer
            // than two plane points come back.
            if (!succeed)
            {
                // The parameter names are looked up exactly as written; either one may be missing
                // on its own.
                Parameter topelev = element.GetElementParameter("顶部高程");
                Parameter underlelev = element.GetElementParameter("底部高程");

                BoundingBoxXYZ boundingbox = element.get_BoundingBox(null);

                // A parameter value takes precedence over the bounding box; if both are missing,
                // the top keeps whatever value the field already held, which is 0 from the
                // constructor or an earlier element's value.
                if (topelev != null)
                {
                    m_dTop = topelev.AsDouble() * ExportUtils.MMSCALE;
                }
                else if (boundingbox != null)
                {
                    m_dTop = boundingbox.Max.Z * ExportUtils.MMSCALE;
                }

                // The bottom follows the same precedence and keeps its earlier value in the same
                // way when neither source exists.
                if (underlelev != null)
                {
                    m_dBottom = underlelev.AsDouble() * ExportUtils.MMSCALE;
                }
                else if (boundingbox != null)
                {

                    m_dBottom = boundingbox.Min.Z * ExportUtils.MMSCALE;
                }

                // Recomputed even on the fallback path, so a bottom above the top yields a
                // negative height.
                m_Height = m_dTop - m_dBottom;
            }
        }


        /// <summary>
        /// Builds the element-level unit records from the shared foundation data, writes each
        /// unit's aggregation into the floor, and returns the unit ids in creation order.
        /// </summary>
        protected override List<int> exportUnitElements(Element element, GFloor gFloor)
        {
            List<int> unitIds = new List<int>();

            if (m_Height < 0)
            {
                getTopBottom(element);
            }
            // Data entries whose value count does not match the chosen type are skipped, so a
            // mismatched entry list can return no units at all.
            switch (GfcIsolatedFDExportContext.FoundationType)
            {
                case (int)FoundationType.FT_Rectangle:
                    {
                        // Rectangle tiers are read from last to first, so the returned ids are in
                        // reverse data order.
                        for (int i = GfcIsolatedFDExportContext.FoundationDatas.Count - 1; i >= 0; i--)
                        {
                            List<double> data = GfcIsolatedFDExportContext.FoundationDatas[i];
                            // Rectangle data holds section height, section width, tier height and,
                            // last, the tier's bottom elevation, all in API units.
                            if (data.Count == 4)
                            {
                                GfcSectionIsolatedFDUnit unit = new GfcSectionIsolatedFDUnit();
                                unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name));
                                // The bottom is measured from the element's own bottom, e.g. a
                                // last value converting to 1200 mm with m_dBottom 1000 gives 1.2 -
                                // 1.0 = 0.2.
                                unit.setBottomElev((UnitConverter.CovertFromAPI(data.Last(), DisplayUnitType.DUT_MILLIMETERS) / 1000.0) - m_dBottom / 1000.0);//设置为整体的elev
                                unit.setHeight(UnitConverter.CovertFromAPI(data[2], DisplayUnitType.DUT_MILLIMETERS));
                                string strMaterial = ElementTransUtility.GetMaterial(element);
                                int intMaterialCode = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                                // setOriginalMaterial is only invoked when the unit type exposes
                                // it, by name lookup, so unit types without it are left unchanged.
                                if (containMethod(unit, "setOriginalMaterial"))
                                {
                                    invokeMethod(unit, "setOriginalMaterial", intMaterialCode);
                                }

                                GfcRectangleSection section = new GfcRectangleSection();
                                // Height and width are rounded to whole millimetres before the
                                // cache lookup, so nearly equal tiers have a better chance of
                                // sharing one section.
                                section.setHeight(Math.Round(UnitConverter.CovertFromAPI(data[0], DisplayUnitType.DUT_MILLIMETERS)));
                                section.setWidth(Math.Round(UnitConverter.CovertFromAPI(data[1], DisplayUnitType.DUT_MILLIMETERS)));
                                int sectionCode = 0;
                                // The cache is a shared singleton: an equal section already
                                // written is reused by its code instead of being written again.
                                if (!RelationshipCenter.GetInstance().Caches.ContainsKey(section))
                                {
                                    sectionCode = m_ModelExporter.Writer.WriteEntity(section);
                                    RelationshipCenter.GetInstance().Caches.Add(section, sectionCode);
                                }
                                else
                                {
                                    sectionCode = RelationshipCenter.GetInstance().Caches[section];
                                }

                                unit.setSection(sectionCode);

                                // GetConcGrade signals no grade with -1, in which case the unit
                                // keeps its default grade.
                                int grade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                                if (-1 != grade)
                                {
                                    unit.setConcGrade(grade);
                                }
                                int unitCode = 0;
                                unitCode = getUnitId(unit);
                                unit.setID(unitCode);
                                unitIds.Add(unitCode);
                                m_GfcElement.addUnits(unitCode);
                                // The raw height is kept for exportUnitEdo, which sets it on the
                                // rectangle unit shapes.
                                m_unitHeights[unitCode] = data[2];
                                // Every unit is also aggregated into the current floor, in
                                // addition to being nested under the element.
                                int rltId = m_Floor.Id;
                                NGfc2RelAggregates rel = new NGfc2RelAggregates();
                                rel.setRelatingObject(rltId);
                                rel.addRelatedObjects(unitCode);
                                m_ModelExporter.Writer.WriteEntity(rel);
                            }
                        }
                        break;
                    }
                case (int)FoundationType.FT_Prism:
                    {
                        for (int i = 0; i < GfcIsolatedFDExportContext.FoundationDatas.Count; i++)
                        {
                            List<double> data = GfcIsolatedFDExportContext.FoundationDatas[i];
                            // Prism data carries seven values: six shape parameters and a last
                            // value used as the bottom elevation.
                            if (data.Count == 7)
                            {
                                GfcParametricIsolatedFDUnit unit = new GfcParametricIsolatedFDUnit();
                                unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name));
                                unit.setBottomElev((UnitConverter.CovertFromAPI(data.Last(), DisplayUnitType.DUT_MILLIMETERS) / 1000.0) - m_dBottom / 1000.0);//设置为整体的elev
                                string strMaterial = ElementTransUtility.GetMaterial(element);
                                int intMaterialCode = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                                if (containMethod(unit, "setOriginalMaterial"))
                                {
                                    invokeMethod(unit, "setOriginalMaterial", intMaterialCode);
                                }

                                // The parameter block's id is the foundation type value, so prism
                                // and cylinder blocks with the same numbers stay distinct.
                                GfcBuildParams section = new GfcBuildParams();
                                section.setID((int)FoundationType.FT_Prism);
                                string strParam = "";
                                // All values except the last are converted to millimetres,
                                // truncated to integers and joined by semicolons, e.g. 1200.7 and
                                // 800.2 give "1200;800".
                                for (int j = 0; j < data.Count - 1; ++j)
                                {
                                    int parameter = (int)UnitConverter.CovertFromAPI(data[j], DisplayUnitType.DUT_MILLIMETERS);
                                    if (0 == j)
                                    {
                                        strParam = parameter.ToString();
                                    }
                                    else
                                    {
                                        strParam = strParam + ";" + parameter.ToString();
                                    }
                                }
                                section.setParams(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strParam));

                                int sectionCode = 0;
                                if (!RelationshipCenter.GetInstance().Caches.ContainsKey(section))
                                {
                                    sectionCode = m_ModelExporter.Writer.WriteEntity(section);
                                    RelationshipCenter.GetInstance().Caches.Add(section, sectionCode);
                                }
                                else
                                {
                                    sectionCode = RelationshipCenter.GetInstance().Caches[section];
                                }

                                // The parametric unit points to the shared parameter block rather
                                // than carrying its own section.
                                unit.setParams(sectionCode);

                                int grade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                                if (-1 != grade)
                                {
                                    unit.setConcGrade(grade);
                                }
                                int unitCode = 0;
                                unitCode = getUnitId(unit);
                                unit.setID(unitCode);
                                unitIds.Add(unitCode);
                                m_GfcElement.addUnits(unitCode);
                                int rltId = m_Floor.Id;
                                NGfc2RelAggregates rel = new NGfc2RelAggregates();
                                rel.setRelatingObject(rltId);
                                rel.addRelatedObjects(unitCode);
                                m_ModelExporter.Writer.WriteEntity(rel);
                            }
                        }
                        break;
                    }
                case (int)FoundationType.FT_Cylinder:
                    {
                        for (int i = 0; i < GfcIsolatedFDExportContext.FoundationDatas.Count; i++)
                        {
                            List<double> data = GfcIsolatedFDExportContext.FoundationDatas[i];
                            // Cylinder data carries nine values: eight parameters joined into the
                            // string as for the prism, plus the bottom elevation last.
                            if (data.Count == 9)
                            {
                                GfcParametricIsolatedFDUnit unit = new GfcParametricIsolatedFDUnit();
                                unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name));
                                unit.setBottomElev((UnitConverter.CovertFromAPI(data.Last(), DisplayUnitType.DUT_MILLIMETERS) / 1000.0) - m_dBottom / 1000.0);//设置为整体的elev
                                string strMaterial = ElementTransUtility.GetMaterial(element);
                                int intMaterialCode = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                                if (containMethod(unit, "setOriginalMaterial"))
                                {
                                    invokeMethod(unit, "setOriginalMaterial", intMaterialCode);
                                }

                                GfcBuildParams section = new GfcBuildParams();
                                // Tagged with the cylinder type so that its parameter string is
                                // read against that type.
                                section.setID((int)FoundationType.FT_Cylinder);
                                string strParam = "";
                                for (int j = 0; j < data.Count - 1; ++j)
                                {
                                    int parameter = (int)UnitConverter.CovertFromAPI(data[j], DisplayUnitType.DUT_MILLIMETERS);
                                    if (0 == j)
                                    {
                                        strParam = parameter.ToString();
                                    }
                                    else
                                    {
                                        strParam = strParam + ";" + parameter.ToString();
                                    }
                                }
                                section.setParams(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strParam));

                                int sectionCode = 0;
                                if (!RelationshipCenter.GetInstance().Caches.ContainsKey(section))
                                {
                                    sectionCode = m_ModelExporter.Writer.WriteEntity(section);
                                    RelationshipCenter.GetInstance().Caches.Add(section, sectionCode);
                                }
                                else
                                {
                                    sectionCode = RelationshipCenter.GetInstance().Caches[section];
                                }

                                unit.setParams(sectionCode);

                                int grade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                                if (-1 != grade)
                                {
                                    unit.setConcGrade(grade);
                                }
                                int unitCode = 0;
                                unitCode = getUnitId(unit);
                                unit.setID(unitCode);
                                unitIds.Add(unitCode);
                                m_GfcElement.addUnits(unitCode);
                                int rltId = m_Floor.Id;
                                NGfc2RelAggregates rel = new NGfc2RelAggregates();
                                rel.setRelatingObject(rltId);
                                rel.addRelatedObjects(unitCode);
                                m_ModelExporter.Writer.WriteEntity(rel);
                            }
                        }
                        break;
                    }
                // Any other foundation type yields a single unit spanning the whole measured
                // height and sitting at the element's bottom.
                default:
                    {
                        GfcSectionIsolatedFDUnit unit = new GfcSectionIsolatedFDUnit();
                        // The suffix is appended to the type name to name this single whole-height
                        // unit.
                        unit.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name + "-底"));
                        unit.setBottomElev(0);
                        unit.setHeight(m_Height);
                        string strMaterial = ElementTransUtility.GetMaterial(element);
                        int intMaterialCode = GfcCommonExporter.ExportString(m_ModelExporter.Writer, strMaterial);
                        if (containMethod(unit, "setOriginalMaterial"))
                        {
                            invokeMethod(unit, "setOriginalMaterial", intMaterialCode);
                        }
                        XYZ gp = null;
                        // The section is taken from the element's own point outline; the point
                        // returned through gp is not read afterwards.
                        unit.setSection(GfcGeometryExporter.ExportPointSection(m_ModelExporter.Writer, element, ref gp,
                            true, null, true, false));
                        int grade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
                        if (-1 != grade)
                        {
                            unit.setConcGrade(grade);
                        }
                        int unitCode = 0;
                        unitCode = getUnitId(unit);
                        unit.setID(unitCode);
                        unitIds.Add(unitCode);
                        m_GfcElement.addUnits(unitCode);
                        int rltId = m_Floor.Id;
                        NGfc2RelAggregates rel = new NGfc2RelAggregates();
                        rel.setRelatingObject(rltId);
                        rel.addRelatedObjects(unitCode);
                        m_ModelExporter.Writer.WriteEntity(rel);
                        break;
                    }
            }
            return unitIds;
        }

        /// <summary>
        /// Writes one instance of a unit already created by exportUnitElements: it fetches the
        /// stored unit by floor and id, clones it, attaches a shape, writes it into the floor and
        /// links it to the original unit.
        /// </summary>
        protected override int exportUnitEdo(Element element, GFloor gFloor, int unitElemID, Transform transform)
        {
            if (m_Height < 0)
            {
                getTopBottom(element);
            }

            int unitCode = -1;
            switch (GfcIsolatedFDExportContext.FoundationType)
            {
                case (int)FoundationType.FT_Prism:
                case (int)FoundationType.FT_Cylinder:
                    {
                        // The lookup expects a parametric unit for these two types, which matches
                        // what exportUnitElements builds for them.
                        GfcParametricIsolatedFDUnit unit = RelationshipCenter.GetInstance().GetGfcEntById<GfcParametricIsolatedFDUnit>(m_Floor.Id, unitElemID);
                        // Cloning keeps the element-level unit untouched, so each edo's instance
                        // gets its own shape and its own written id.
                        GfcParametricIsolatedFDUnit unitNew = (GfcParametricIsolatedFDUnit)unit.Clone();

                        // The shape is placed at the element's bounding box centre with no
                        // rotation or mirror, unlike createShape, which applies the element's
                        // rotation.
                        NGfc2PointShape shape = new NGfc2PointShape();
                        BoundingBoxXYZ bbox = element.get_BoundingBox(null);
                        XYZ point = null;

                        point = GeometryUtil.MidPt(bbox.Min, bbox.Max);

                        shape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, point, transform));
                        shape.setMirrorFlag(false);
                        shape.setAngle(0.0);

                        // The shape is written first so that its id can be set on the clone before
                        // the clone itself is written.
                        unitNew.setShape(m_ModelExporter.Writer.WriteEntity(shape));

                        unitCode = m_ModelExporter.Writer.WriteEntity(unitNew);

                        int rltId = m_Floor.Id;
                        NGfc2RelAggregates rel = new NGfc2RelAggregates();
                        rel.setRelatingObject(rltId);

                        rel.addRelatedObjects(unitCode);
                        m_ModelExporter.Writer.WriteEntity(rel);

                        // Links the instance to the unit it was cloned from, in the same way each
                        // edo is linked to its element.
                        NGfc2RelDefinesByElement relDef = new NGfc2RelDefinesByElement();
                        relDef.setRelatingElement(unitElemID);
                        relDef.addRelatedObjects(unitCode);

                        m_ModelExporter.Writer.WriteEntity(relDef);
                        break;
                    }
                default:
                    {
                        // Covers rectangle units and the single outline-based unit, both of which
                        // are section units.
                        GfcSectionIsolatedFDUnit unit = RelationshipCenter.GetInstance().GetGfcEntById<GfcSectionIsolatedFDUnit>(m_Floor.Id, unitElemID);
                        GfcSectionIsolatedFDUnit unitNew = (GfcSectionIsolatedFDUnit)unit.Clone();

                        NGfc2PointShape shape = new NGfc2PointShape();
                        BoundingBoxXYZ bbox = element.get_BoundingBox(null);
                        XYZ point = GeometryUtil.MidPt(bbox.Min, bbox.Max);
                        shape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, point, transform));
                        shape.setMirrorFlag(false);//不镜像
                        shape.setAngle(0.0);//角度为0
                        // The outline-based unit takes the element's full measured height in
                        // millimetres.
                        if (GfcIsolatedFDExportContext.FoundationType != (int)FoundationType.FT_Rectangle)
                        {
                            shape.setHeight(m_Height);
                        }
                        else
                        {
                            // Rectangle units take their own tier height, converted from the raw
                            // value kept in m_unitHeights; a unit id missing from the map leaves
                            // the shape height unset.
                            if (m_unitHeights.ContainsKey(unitElemID))
                            {
                                shape.setHeight(UnitConverter.CovertFromAPI(m_unitHeights[unitElemID], DisplayUnitType.DUT_MILLIMETERS));
                            }
                        }
                        unitNew.setShape(m_ModelExporter.Writer.WriteEntity(shape));

                        unitCode = m_ModelExporter.Writer.WriteEntity(unitNew);

                        int rltId = m_Floor.Id;
                        NGfc2RelAggregates rel = new NGfc2RelAggregates();
                        rel.setRelatingObject(rltId);

                        rel.addRelatedObjects(unitCode);
                        m_ModelExporter.Writer.WriteEntity(rel);

                        NGfc2RelDefinesByElement relDef = new NGfc2RelDefinesByElement();
                        relDef.setRelatingElement(unitElemID);
                        relDef.addRelatedObjects(unitCode);

                        m_ModelExporter.Writer.WriteEntity(relDef);
                        break;
                    }
            }
            // Stays -1 only if no branch writes a unit, which cannot happen here because the
            // default branch always does.
            return unitCode;
        }

    }
}
