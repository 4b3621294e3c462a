/*
 * Exports ceilings from a drawing-object slab as face shapes with zero thickness. It rejects any
 * ceiling without a host and writes the slab's thickness and decoration name onto the element.
 */
using System;
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;
using Autodesk.Revit.DB;
using Revit2GFCControls;
namespace RevitExport.FENSALIX
{
    public class GfcNormalCeilingExporter : GfcNormalSlabCommonExporter<GfcCeiling>
    {
        public GfcNormalCeilingExporter(GfcExporter exporter) :
        base(exporter) { }
        protected override void createElement()
        {
            // A ceiling whose Parent is empty has no host. When UniqueID is not -1 the message
            // also names the project from GetProjectName; otherwise it carries only the Revit id.
            if (string.IsNullOrEmpty(_curGSlab.Parent))
            {
                string errorMsg = "";
                if (_curData.UniqueID != -1)
                {
                    errorMsg = "链接模型:" + Revit2GFCControls.NavigationPage.Utility.GetProjectName(_curDoc) + ":RevitID:" + _curElement.Id.IntegerValue + "图元无主体";
                }
                else
                {
                    errorMsg = "主模型:RevitID:" + _curElement.Id.IntegerValue + "图元无主体";
                }
                throw new GfcExportException("图元无主体", "天棚",
                   _curDoc.IsLinked, errorMsg, _curElement.Id.IntegerValue);
            }
            // _curGSlab is not set here, so it must already hold the slab, as the inherited
            // getGFloor sets it. Thickness is converted to millimetres and rounded.
            _gfcElement.setThickness(Math.Round(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS)));
            GCeiling ceiling = _curGSlab as GCeiling;
            if (ceiling != null)
            {
                _gfcElement.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, ceiling.DecorateName));
            }
        }
        protected override List<NGfc2FaceShape> createShape()
        {
            List<NGfc2FaceShape> shapes = base.createShape();
            foreach (NGfc2FaceShape shape in shapes)
            {
                shape.setThickness(0);
            }
            return shapes;
        }
    }
}
