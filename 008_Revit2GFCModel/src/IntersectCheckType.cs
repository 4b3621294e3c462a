/*
 * Names four kinds of geometric check, one of which combines body intersection with parallel
 * lines.
 */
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
