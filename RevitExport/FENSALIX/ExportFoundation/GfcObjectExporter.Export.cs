using System;
using Revit2GFCModel;
using Revit2GFCCore;

namespace RevitExport.FENSALIX.ExportFoundation
{
    public abstract partial class GfcObjectExporter<TGfcElement, TGfcShape>
    {
        public void Export()
        {
            exportDrawObject();
        }

        /// <summary>
        /// Takes the element, its model data, type and floor from DrawObj and starts a new entity
        /// with the type name and the original material.
        /// </summary>
        protected virtual void initialize()
        {
            _curElement = DrawObj.Origin.RvtEle;
            _curDoc = _curElement.Document;
            _curData = RevitModel.Current().RevitDataCollection.Find(data => data.UniqueID == DrawObj.Origin.DocId);
            _curTag = RevitController.ElementType(_curElement);
            _curGldType = _curData.GetGLDType(_curElement);
            _belongFloor = getGFloor();
            _gfcElement = (TGfcElement)Activator.CreateInstance(typeof(TGfcElement));
            if (ContainMethod(_gfcElement, "setName"))
            {
                InvokeMethod(_gfcElement, "setName", getName());
            }
            if (ContainMethod(_gfcElement, "setOriginalMaterial"))
            {
                InvokeMethod(_gfcElement, "setOriginalMaterial", GfcCommonExporter.ExportString(_exporter.GfcFileWriter, DrawObj.OriginalMaterial));
            }
        }
    }
}
