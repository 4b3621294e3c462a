/*
 * Declares a public class with no members.
 */
namespace RevitExport.GALMEDEX
{
    public class GfcGeometryExporter
    {
    }
}
