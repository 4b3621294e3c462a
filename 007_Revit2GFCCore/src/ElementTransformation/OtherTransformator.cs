/*
 * Transformer that adds nothing to ElementTransformator; its constructor only passes the data and
 * element to the base.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Revit2GFCModel;

namespace Revit2GFCCore.ElementTransformation
{
    public class OtherTransformator : ElementTransformator
    {
        public OtherTransformator(RevitData curData, Element element)
            : base(curData, element)
        {
        }
    }
}
