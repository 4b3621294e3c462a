/*
 * Holds two insulating-layer exporters that are typed for solid shapes. GfcInsulatingLayerExporter
 * is used by GfcInsulatingLayerExportContext for irregular solids: it gets geometry from
 * createSolidShape and throws NotSupportedException from createElement.
 * NGfcInsulatingLayerExporter is built on GfcExporter instead of GfcModelExporter, and it throws
 * InvalidOperationException from both of its overrides.
 */
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.Other;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 保温层导出器
    /// </summary>
    public class GfcInsulatingLayerExporter : GfcEntityExporter<GfcInsulatingLayer, NGfc2SolidShape>
    {
        public GfcInsulatingLayerExporter(GfcModelExporter exporter) : base(exporter)
        {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 创建图形
        /// </summary>
        protected override List<NGfc2SolidShape> createShape(Element element,Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
    public class NGfcInsulatingLayerExporter : GfcObjectExporter<GfcInsulatingLayer, NGfc2SolidShape>
    {
        public NGfcInsulatingLayerExporter(GfcExporter exporter) :base(exporter)
        {}

        protected override void createElement()
        {
            // The message states that the insulating layer has no parent element, so every call to
            // this method fails.
            throw new InvalidOperationException( "保温层没有父图元");
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            throw new InvalidOperationException();
        }
    }
    
}
