/*
 * Declares a transformator subclass whose constructor passes RevitData and the element straight to
 * the ElementTransformator base.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using RevitGeometryUtil;

namespace Revit2GFCCore.ElementTransformation
{
    public class DeviceTransformator : ElementTransformator
    {
        public DeviceTransformator(RevitData curData, Element element) : base(curData, element)
        {
        }
    }
}
