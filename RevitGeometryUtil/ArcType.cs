namespace RevitGeometryUtil
{
    /// <summary>
    /// Turn of an arc seen from +Z, as GeometryUtil.GetArcType returns it. Odd values turn
    /// counterclockwise, even ones clockwise (callers take the clock sign from that); the Back/Front
    /// pair spans more than half a circle. A full circle (PointArc) counts as counterclockwise.
    /// </summary>
    public enum ArcType
    {
        RightUp = 1,
        LeftDown = 2,
        RightBackUp = 3,
        LeftFrontDown = 4,
        PointArc = 5
    }
}
