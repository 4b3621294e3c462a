/*
 * Plain data types for grid axes: an axis kind, a grid arrangement kind, a pair of grids, and an
 * axis entry holding a name, distance and axisNoPos.
 */
using Autodesk.Revit.DB;


namespace Revit2GFCOperation
{
    public enum AxisType
    {
        eNone,
        eLineAxis,
        ePolarAxis,
    }

    public enum GridArrayType
    {
        eParalle,
        eIntersection
    };

    public struct AxisGene
    {
        public Grid paralleGrid;
        public Grid intersectGrid;
    };

    public struct AxisDataItem
    {
        public string axisName;
        public double distance;
        public int axisNoPos;
    }

}
