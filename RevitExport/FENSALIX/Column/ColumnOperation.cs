/*
 * Declares an empty column helper class whose only member is a parameterless constructor.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX.Column
{
    public class ColumnOperation
    {
        public ColumnOperation()
        {
        }
    }
}
