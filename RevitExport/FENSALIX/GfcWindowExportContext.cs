/*
 * Exports windows as point-shaped section elements. GfcWindowExportContext always hands the
 * element to GfcPointWindowExporter, which leaves frame thickness and offset at 0 and marks the
 * window oblique with the wall. NGfcPointWindowExporter does the same for a converted GOpening
 * that has a parent. It caches each profile's section id in ExportCacheManager, derives the
 * above-floor height from the opening's location, and sets the insertion point and mirror flag on
 * the shape. GfcWindowExporter writes a solid shape and no attributes.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.Other;
using System;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    public class GfcWindowExportContext : GfcExportContext
    {
        public GfcWindowExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        /// <summary>
        /// 切换导出器
        /// </summary>
        protected override IGfcExporter switchExporter() {

                return new GfcPointWindowExporter(m_ModelExporter);
            
        }
    }
    public class GfcPointWindowExporter : WallDecorateBase<ModelWraper.GfcPointWindow, NGfc2SectionPointShape>
    {
        public GfcPointWindowExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            Revit2GFCModel.RevitData revitData = Revit2GFCCore.RevitController.GetRevitData(m_ModelExporter.ListData, element);
            // GetSection receives the RevitData transform and fills the inherited m_InsertPt and
            // m_Width by reference.
            m_GfcElement.setSection(GetSection(element, ref m_InsertPt, ref m_Width, revitData.Transform));
            m_GfcElement.setFrameThickness(0);
            m_GfcElement.setFrameOffset(0);
            m_GfcElement.setAboveFloorHeight(GetHeight());
            m_GfcElement.setObliqueWithWall(true);
        }
    }
    public class NGfcPointWindowExporter : GfcObjectExporter<ModelWraper.GfcPointWindow, NGfc2SectionPointShape>
    {
        public NGfcPointWindowExporter(GfcExporter exporter) : base(exporter)
        {
        }

        protected override void createElement()
        {
            // createShape repeats both checks. A missing parent or a non-GOpening object fails
            // with InvalidOperationException.
            if (string.IsNullOrEmpty(DrawObj.Parent)) {
                throw new InvalidOperationException("窗无父图元");
            }
            if (!(DrawObj is RevitAnalyzer.RevitConverter.Entity.GOpening)) {
                throw new InvalidOperationException("不支持的窗类型");
            } 
            RevitAnalyzer.RevitConverter.Entity.GOpening gOpening = DrawObj as RevitAnalyzer.RevitConverter.Entity.GOpening;

            int section = -1;
            //获取截面id编号
            if (ExportFoundation.ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey(gOpening.Profile.UniqueId))
            {
                // The shared cache is keyed by the profile's UniqueId, so windows that share a
                // profile write the section once and reuse its id.
                section = ExportFoundation.ExportCacheManager.GetInstance().ObjectIdToGfcId[gOpening.Profile.UniqueId];
            }
            else
            {
                section = GfcGeometryExporter.ExportSection(_exporter.GfcFileWriter, gOpening.Profile);
                ExportFoundation.ExportCacheManager.GetInstance().ObjectIdToGfcId[gOpening.Profile.UniqueId] = section;
            }
            _gfcElement.setSection(section);
            _gfcElement.setFrameThickness(0);
            _gfcElement.setFrameOffset(0);
            // Location Z is scaled by ExportUtils.MSCALE, the floor elevation is subtracted, and
            // the result is multiplied by 1000 and rounded. For example, 3.9 on a floor at 3.0
            // gives 900.
            double height=Math.Round((gOpening.Location.Z*ExportUtils.MSCALE - _belongFloor.Elevation)*1000);
            _gfcElement.setAboveFloorHeight(height);
            _gfcElement.setObliqueWithWall(true);
            
        }

        protected override List<NGfc2SectionPointShape> createShape()
        {
            if (string.IsNullOrEmpty(DrawObj.Parent))
            {
                throw new InvalidOperationException("窗无父图元");
            }
            if (!(DrawObj is RevitAnalyzer.RevitConverter.Entity.GOpening))
            {
                throw new InvalidOperationException("不支持的窗类型");
            }
            RevitAnalyzer.RevitConverter.Entity.GOpening gOpening = DrawObj as RevitAnalyzer.RevitConverter.Entity.GOpening;
            List<NGfc2SectionPointShape> shapes = new List<NGfc2SectionPointShape>();
            NGfc2SectionPointShape shape=new NGfc2SectionPointShape();
            shape.setInsertPt(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, gOpening.Location));
            shapes.Add(shape);
            // The shape was added to the list earlier, but the list holds the same object, so this
            // call and the mirror flag still apply to it.
            shape.setLocalCoordinate(_exporter.PassValueClass.CoordinateId);

            //可能是左右镜像
            shape.setMirrorFlag(gOpening.Mirrored);
            return shapes;


        }
    }
    public class GfcWindowExporter : WallDecorateBase<ModelWraper.GfcWindow, NGfc2SolidShape>
    {
        public GfcWindowExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
        }

        /// <summary>
        /// 创建图形
        /// </summary>
        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // Uses the two-argument createSolidShape overload, whereas the other solid exporters
            // pass false.
            return createSolidShape(element, transform);
        }
    }
}
