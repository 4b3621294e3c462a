/*
 * Four slab geometry kinds: flat, oblique, arc and cone, numbered 0 to 3.
 */
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public enum SlabGeoType
    {
        eFlatSlab = 0,
        eObliqueSlab = 1,
        eArcSlab = 2,
        eConeSlab = 3
    }
}
