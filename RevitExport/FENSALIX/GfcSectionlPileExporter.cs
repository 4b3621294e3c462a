/*
 * Exports a pile as a section-point element. createElement records top and bottom elevations, the
 * section and the concrete grade, and caches each family type's section id with a reference point
 * in BuildingExporter.PointEleSectionInfos. createShape maps that point through the instance
 * transform to get the insertion point, negating its Y first for mirrored instances. When no such
 * point is available it falls back to a bounding-box point.
 */
using System;
using System.Collections.Generic;

using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;


using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcSectionlPileExporter:GfcEntityExporter<GfcSectionlPile,NGfc2SectionPointShape>
    {
        /// <summary>
        /// These are filled by getTopBottom in createElement, and their difference gives the pile
        /// height.
        /// </summary>
        protected double m_TopElev;
        protected double m_LowElev;
        public GfcSectionlPileExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            getTopBottom(element, ref m_TopElev, ref m_LowElev);
            m_GfcElement.setTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, m_TopElev.ToString()));
            // Height is the elevation difference times 1000, so top 1.2 and bottom -0.8 give 2000.
            m_GfcElement.setHeight(((m_TopElev - m_LowElev) * 1000));  
            //将桩编码替换为截面ID
            FamilyTag familyTag = RevitController.ElementType(element);
            XYZ pNormal = null;
            // Every element of one family type reuses the first section written for that type. The
            // point returned alongside that section is kept for createShape.
            if (BuildingExporter.PointEleSectionInfos.ContainsKey(familyTag))
            {
                m_GfcElement.setSection(BuildingExporter.PointEleSectionInfos[familyTag].Key);
            }
            else
            {
                int section = GfcGeometryExporter.ExportPointSection(m_ModelExporter.Writer, element, ref pNormal);
                m_GfcElement.setSection(section);
                BuildingExporter.PointEleSectionInfos[familyTag] = new KeyValuePair<int, XYZ>(section,pNormal);
            }
            //混凝土等级
            int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData,element);
            // A grade of -1 means none was found, and then no grade is set on the element.
            if(-1 != concGrade)
            {
                m_GfcElement.setConcGrade(concGrade);
            }
        }

        protected override List<NGfc2SectionPointShape> createShape(Element element, Transform transform)
        {
            List<NGfc2SectionPointShape> pGfcShapes = new List<NGfc2SectionPointShape>();
            NGfc2SectionPointShape pPSShape = new NGfc2SectionPointShape();
            bool bMirrored = false;
            double rotation = 0.0;
            XYZ pInsert = null ;
            if (element is FamilyInstance)
            {
                FamilyInstance inst = element as FamilyInstance;
                LocationPoint pLoc = inst.Location as LocationPoint;
                if (pLoc != null)
                    rotation = pLoc.Rotation;
                bMirrored = inst.Mirrored;

                //应用于镜像，界面预览截面方向为正方向
                FamilyTag familyTag = RevitController.ElementType(element);
                // With no cached entry for the type, or a null point, pInsert stays null and the
                // bounding-box fallback below is used.
                if (BuildingExporter.PointEleSectionInfos.ContainsKey(familyTag))
                {
                    XYZ pNormal = BuildingExporter.PointEleSectionInfos[familyTag].Value;
                    if (pNormal != null)
                    {
                        if (bMirrored)
                        {
                            pNormal = new XYZ(pNormal.X, -pNormal.Y, pNormal.Z);
                        }
                        if (null != pNormal)
                            pInsert = inst.GetTotalTransform().OfPoint(pNormal);
                    }
                }
            }
            if (null == pInsert)
            {
                pInsert = GeometryUtil.GetInsertPtbyBox(element);
            }
            // Mirrored piles have their angle reduced by π, so a rotation of π/2 is written as
            // -π/2.
            if (bMirrored)
            {
                rotation -= Math.PI;
            }
            pPSShape.setAngle(rotation);
            pPSShape.setMirrorFlag(bMirrored);
            BoundingBoxXYZ eleRange = element.get_BoundingBox(null);
            pPSShape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, pInsert, transform));
            pGfcShapes.Add(pPSShape);
            return pGfcShapes;
        }
    }
}
