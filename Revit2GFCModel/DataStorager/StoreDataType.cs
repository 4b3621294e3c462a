/*
 * Enumerates three kinds of stored data that callers can tell apart.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace Revit2GFCModel.DataStorager
{
    public enum StoreDataType
    {
        ModelAnalysisData,
        MonitorAnalysisData,
        LinkMonitorData
    }
}
