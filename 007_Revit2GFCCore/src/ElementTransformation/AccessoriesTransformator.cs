/*
 * Declares a transformator subclass whose constructor only forwards the current RevitData and the
 * element to the ElementTransformator base constructor; it adds no members.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using RevitGeometryUtil;

namespace Revit2GFCCore.ElementTransformation
{
    public class AccessoriesTransformator : ElementTransformator
    {
        #region public
        public AccessoriesTransformator(RevitData curData, Element element) : base(curData, element)
        {

        }
        #endregion

        #region Private

        #endregion
    }
}
