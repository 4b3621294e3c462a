/*
 * Internal element change kinds, numbered from none (0) to unmapped (7).
 */
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitMonitor.Monitor
{
    internal enum GElementChangedType
    {
        eNone=0,
        eName =1,
        eMaterial=2,
        eConType=3,
        eElementType=4,
        ePosition=5,
        eBody=6,
        eUnmapped=7
    }
}
