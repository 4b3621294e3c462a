/*
 * Lists four intersection-check modes; the values carry no behaviour here and only let callers
 * choose a mode.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;

namespace Revit2GFCModel
{
    public enum IntersectCheckType
    {
        eBodyIntersect,
        eLineParallel,
        eLinePerpendicular,
        eBodyIntersectAndLineParallel
    }
}
