/*
 * Picks, for a section wall, the candidates to test for overlap: walls and section walls whose
 * location curve is of the same kind. Straight locations are kept when their directions are
 * parallel, and arcs when their centres coincide in plan. Ordinary walls are taken only when their
 * tilt is exactly zero.
 */
using System.Collections.Generic;
using RevitAnalyzer.RevitConverter.Entity;
using Autodesk.Revit.DB;

namespace ModelCheck.GChecker
{
    class GSectionWallChecker : GWallChecker
    {
        protected override List<GDrawObject> filterOverlap(List<GDrawObject> objects, GDrawObject obj)
        {
            List<GDrawObject> result = new List<GDrawObject>();
            // This is an exact type check, so any subclass of GSectionWall gets no candidates.
            if (obj.GetType() != typeof(GSectionWall))
            {
                return result;
            }
            GSectionWall wall = obj as GSectionWall;
            foreach (var o in objects)
            {
                if (o is GWall)
                {
                    GWall wo = o as GWall;
                    // Tilt is compared exactly with 0, so a wall with any tilt at all is skipped.
                    if (wo.Tilt != 0d || wall.Location.GetType() != wo.Location.GetType())
                        continue;
                    if (wall.Location is Line)
                    {
                        // The cross product of two directions is near zero when they are parallel
                        // or opposite, so walls running the opposite way are kept too; the lines
                        // do not have to be collinear.
                        var dir = (wall.Location as Line).Direction.CrossProduct((wo.Location as Line).Direction);
                        if (dir.IsAlmostEqualTo(XYZ.Zero))
                        {
                            result.Add(o);
                        }
                    }
                    else if (wall.Location is Arc)
                    {
                        var center1 = (wall.Location as Arc).Center;
                        var center2 = (wo.Location as Arc).Center;
                        // Z is dropped so that arcs at different heights with the same plan centre
                        // still match; radii are not compared.
                        center1 = new XYZ(center1.X, center1.Y, 0);
                        center2 = new XYZ(center2.X, center2.Y, 0);
                        if (center1.IsAlmostEqualTo(center2))
                        {
                            result.Add(o);
                        }
                    }
                }
                // Section wall candidates are matched the same way, but without the tilt test.
                if (o is GSectionWall)
                {
                    GSectionWall wo = o as GSectionWall;
                    if (wall.Location.GetType() != wo.Location.GetType())
                        continue;
                    if (wall.Location is Line)
                    {
                        var dir = (wall.Location as Line).Direction.CrossProduct((wo.Location as Line).Direction);
                        if (dir.IsAlmostEqualTo(XYZ.Zero))
                        {
                            result.Add(o);
                        }
                    }
                    else if (wall.Location is Arc)
                    {
                        var center1 = (wall.Location as Arc).Center;
                        var center2 = (wo.Location as Arc).Center;
                        center1 = new XYZ(center1.X, center1.Y, 0);
                        center2 = new XYZ(center2.X, center2.Y, 0);
                        if (center1.IsAlmostEqualTo(center2))
                        {
                            result.Add(o);
                        }
                    }
                }
            }
            return result;
        }
    }
}
