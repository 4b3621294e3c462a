/*
 * Transformator that only forwards its data and element to the ElementTransformator base.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace Revit2GFCCore.ElementTransformation
{
    public class OtherTransformator : ElementTransformator
    {
        public OtherTransformator(RevitData curData, Element element) : base(curData, element) { }
    }
}
