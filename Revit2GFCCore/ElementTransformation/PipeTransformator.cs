/*
 * Adds nothing to ElementTransformator; its constructor only hands the data and element to the
 * base.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;
using Revit2GFCModel;

namespace Revit2GFCCore.ElementTransformation
{
    public class PipeTransformator : ElementTransformator
    {
        public PipeTransformator(RevitData curData, Element element) : base(curData, element) {}
    }
}
