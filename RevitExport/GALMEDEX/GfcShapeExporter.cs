/*
 * Declares a public class whose only member is an empty finalizer.
 */
namespace RevitExport.GALMEDEX
{
    using Autodesk.Revit.DB;
    using braletor.objectbufnet;

    public class GfcShapeExporter
    {
        ~GfcShapeExporter()
        {
        }
    }
}
