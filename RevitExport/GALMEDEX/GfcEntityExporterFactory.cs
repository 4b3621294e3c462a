/*
 * Offers a static factory entry point; CreateElementExporter returns null for every element it
 * receives.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;

namespace RevitExport.GALMEDEX
{
    public class GfcEntityExporterFactory
    {
        public static GfcEntityExporter CreateElementExporter(Element elem)
        {
            return null;
        }
    }
}
