/*
 * Narrows overlap candidates for an ordinary wall. Other walls must have the same kind of location
 * curve and the same tilt, and a tilted wall must also match the candidate's orientation. Among
 * those, straight walls are kept when parallel and arc walls when their centres coincide in plan.
 * Section walls are considered only when the checked wall has zero tilt, and registerCheckFun adds
 * nothing beyond the base registration.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer;
using RevitGeometryUtil;

namespace ModelCheck.GChecker
{
    class GWallChecker : GObjectChecker
    {
        private List<string> _elementTypes = new List<string>() { "剪力墙", "砌体墙" };

        protected override void registerCheckFun()
        {
            base.registerCheckFun();
        }

        protected override List<GDrawObject> filterOverlap(List<GDrawObject> objects, GDrawObject obj)
        {
            List<GDrawObject> result = new List<GDrawObject>();
            // Only objects whose exact type is GWall are handled; anything else, subclasses
            // included, gets an empty list.
            if (obj.GetType() != typeof(GWall))
            {
                return result;
            }
            GWall wall = obj as GWall;
            foreach (var o in objects)
            {
                if (o is GWall)
                {
                    GWall wo = o as GWall;
                    // A candidate is skipped when its curve kind differs, when its tilt differs by
                    // more than 1e-6, or, for a tilted wall, when its orientation differs;
                    // untilted walls skip the orientation test because && binds tighter than ||.
                    if (wall.Location.GetType() != wo.Location.GetType() ||
                        !MathUtil.IsAlmostEqual(wall.Tilt, wo.Tilt, 1e-6) ||
                        Math.Abs(wall.Tilt) > 0d && !wall.Orientation().IsAlmostEqualTo(wo.Orientation()))
                        continue;

                    if (wall.Location is Line)
                    {
                        var dir = (wall.Location as Line).Direction.CrossProduct((wo.Location as Line).Direction);
                        // An explicit tolerance of 1e-3 is used here: two unit directions about
                        // 0.0005 rad apart give a cross product of about 0.0005 and still count as
                        // parallel.
                        if (dir.IsAlmostEqualTo(XYZ.Zero,1E-3))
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
                // Section walls are compared only against a wall with zero tilt, and the section
                // wall's own tilt is not looked at.
                if (o is GSectionWall && wall.Tilt == 0d)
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
                        // The match of arc centres against section walls uses a tolerance of 1.0 /
                        // MathUtil.LinearScale instead of the default.
                        if (center1.IsAlmostEqualTo(center2, 1.0 / MathUtil.LinearScale))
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
