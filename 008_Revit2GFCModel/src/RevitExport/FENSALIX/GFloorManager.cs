/*
 * Maps elevations and Revit elements to building floors (GFloor) held in one shared list. init
 * loads the list and settles which floor is the first floor. Element lookups turn a location into
 * an elevation in meters, optionally shift it by the model transform, and then search the floors.
 * Each search first re-sorts the shared list highest-first with FloorComparison, so GFloors stays
 * in that order after any lookup.
 */
using Revit2GFCModel.Floor;
using System;
using System.Collections.Generic;
using System.Linq;
using RevitGeometryUtil;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    public class GFloorManager
    {
        private GFloorManager() { }
        private static GFloorManager gFloorManager = null;
        /// <summary>
        /// The instance is created on the first call; all callers then share the same GFloors list
        /// and FirstGFloor.
        /// </summary>
        public static GFloorManager Instance()
        {
            if (gFloorManager == null) gFloorManager = new GFloorManager();
            return gFloorManager;
        }

        /// <summary>
        /// If several floors are flagged FirstFloor, the last one enumerated wins. An empty input
        /// leaves FirstGFloor at whatever it held before.
        /// </summary>
        public void init(IEnumerable<GFloor> curGFloors)
        {
            GFloors.Clear();
            bool hasFirstGFloor = false;
            foreach (var gFloor in curGFloors)
            {
                if (gFloor.FirstFloor)
                {
                    FirstGFloor = gFloor;
                    hasFirstGFloor = true;
                }
            }
            if (!hasFirstGFloor)
            {
                // With no flagged floor, the second-to-last element of the input is picked and
                // flagged, so the input order decides the choice.
                if (curGFloors.Count() >= 2)
                {
                    FirstGFloor = curGFloors.ElementAt(curGFloors.Count() - 2);
                    curGFloors.ElementAt(curGFloors.Count() - 2).FirstFloor = true;
                }
                else if (curGFloors.Count() == 1)
                {
                    FirstGFloor = curGFloors.ElementAt(0);
                    curGFloors.ElementAt(0).FirstFloor = true;
                }
            }
            GFloors.AddRange(curGFloors);
        }

        public GFloor FindGFloorByGfcId(int gfcId)
        {
            return GFloors.Find(f => f.Id == gfcId);
        }

        public GFloor FirstGFloor{get;set;}

        List<GFloor> _gFloors = new List<GFloor>();
        public List<GFloor> GFloors { get { return _gFloors; } }

        /// <summary>
        /// The list is sorted highest-first, so the last entry is the lowest floor. For example,
        /// with floors at 0, 3 and 6, an elevation of 3 returns the floor at 3 in the default mode.
        /// An elevation below 0 returns the floor at 0.
        /// </summary>
        GFloor FindGFloor(double elevation, bool bGreater = false)
        {
            if (GFloors.Count < 1) return null;
            GFloors.Sort(FloorComparison);
            if (bGreater)
            {
                if (MathUtil.IsAlmostEqual(elevation, GFloors[GFloors.Count - 1].Elevation, 1e-06) 
                    ||
                    (elevation < GFloors[GFloors.Count - 1].Elevation))
                {
                    return GFloors[GFloors.Count - 1];
                }
            }
            else
            {
                if(elevation<GFloors[GFloors.Count - 1].Elevation)
                {
                    return GFloors[GFloors.Count - 1];
                }
            }

            for( int i= 0; i <GFloors.Count; ++i)
            {
                var gFloor = GFloors[i];
                if (bGreater)
                {
                    // With bGreater, a point must lie more than 1e-3 above a floor to belong to
                    // it. An elevation of exactly 3 therefore goes to the floor at 0 instead of
                    // the floor at 3.
                    if (elevation - gFloor.Elevation > Math.Pow(10, -3)) return gFloor;
                }
                else
                    if (MathUtil.IsAlmostEqual(elevation, gFloor.Elevation, 1e-06) || elevation > gFloor.Elevation)
                            return gFloor;
            }
            // This is reached with bGreater when the elevation is between 1e-6 and 1e-3 above the
            // lowest floor.
            return null;
        }

        GFloor FindFloorByElement(Autodesk.Revit.DB.Element element, bool bGreater = false)
        {
            // A location that is neither a point nor a curve keeps this value, which lies below
            // every floor and so resolves to the lowest one.
            double elevation = Double.MinValue;
            if (element.Location == null)
            {
                var bb = element.get_BoundingBox(null);
                // Revit internal coordinates are in feet, and 0.3048 converts them to meters, the
                // same unit the other branches produce.
                elevation = ((bb.Min.Z + bb.Max.Z) / 2) * 0.3048;
            }
            else
            {
                if(element.Location is Autodesk.Revit.DB.LocationPoint)
                {
                    elevation = UnitConverter.CovertFromAPI((element.Location as Autodesk.Revit.DB.LocationPoint).Point.Z, "Millimeters") / 1000;
                }
                else if(element.Location is Autodesk.Revit.DB.LocationCurve)
                {
                    var path = element.Location as Autodesk.Revit.DB.LocationCurve;
                    var ep0 = path.Curve.GetEndPoint(0);
                    var ep1 = path.Curve.GetEndPoint(1);
                    // The lower curve endpoint decides the floor, so a sloped element belongs to
                    // the floor of its lower end.
                    elevation = Math.Min(ep0.Z, ep1.Z) * 304.8 / 1000;
                }
            }
            return FindGFloor(elevation, bGreater);
        }
        public GFloor FindFloorByElevation(RevitData curData, double elevation, bool bGreater = false)
        {
            // The transform origin's Z, in feet, is converted to meters and added. This moves the
            // elevation into the coordinate frame the floors are stored in.
            elevation += curData.Transform.Origin.Z * 0.3048;
            return FindGFloor(elevation, bGreater);
        }

        public GFloor FindFloorByElement(RevitData curData, Autodesk.Revit.DB.Element element, bool bGreater = false)
        {
            double elevation = Double.MinValue;
            if (element.Location == null)
            {
                var bb = element.get_BoundingBox(null);
                elevation = ((bb.Min.Z + bb.Max.Z) / 2) * 0.3048;
            }
            else
            {
                if(element.Location is Autodesk.Revit.DB.LocationPoint)
                {
                    elevation = UnitConverter.CovertFromAPI((element.Location as Autodesk.Revit.DB.LocationPoint).Point.Z, "Millimeters") / 1000;
                }
                else if(element.Location is Autodesk.Revit.DB.LocationCurve)
                {
                    var path = element.Location as Autodesk.Revit.DB.LocationCurve;
                    var ep0 = path.Curve.GetEndPoint(0);
                    var ep1 = path.Curve.GetEndPoint(1);
                    elevation = Math.Min(ep0.Z, ep1.Z) * 304.8 / 1000;
                }
            }
            return FindFloorByElevation(curData, elevation, bGreater);
        }

        public GFloor FindGFloor(double elevation, bool bGreater = false, double dOffset = 0, bool byFactor = false, double factor = 0.5)
        { 
            double temp = elevation + dOffset;
            // This two-argument call binds to the private FindGFloor because that overload needs
            // no default arguments, so it does not recurse.
            if (!byFactor) return FindGFloor(temp, bGreater);
            else return FindFloorByFactor(temp, factor);
        }

        GFloor FindFloorByFactor(double elevation, double factor)
        {
            if (GFloors.Count < 1) return null;
            GFloors.Sort(FloorComparison);
            for (var i = 0; i < GFloors.Count; ++i)
            {
                var gFloor = GFloors[i];
                // Each floor owns the band from Elevation - Height*factor up to Elevation +
                // Height*(1-factor). For example, a floor at 3 with height 3 and factor 0.5 owns
                // the band from 1.5 to 4.5. A value within 1e-6 of a band edge matches neither
                // neighbouring band.
                var minE = gFloor.Elevation - gFloor.Height * factor;
                var maxE = gFloor.Elevation + gFloor.Height - gFloor.Height * factor;
                if (elevation - minE >= Math.Pow(10, -6) && maxE - elevation > Math.Pow(10, -6)) return gFloor;
            }
            // An elevation that falls in no band resolves to the lowest floor.
            return GFloors[GFloors.Count - 1];
        }

        /// <summary>
        /// Sorts by elevation descending: a lower left floor ranks after the right one. Floors at
        /// equal elevation compare as equal, so their relative order is not fixed.
        /// </summary>
        public int FloorComparison(GFloor left, GFloor right)
        {
            if (ReferenceEquals(left, right)) return 0;
            // Null entries rank before every floor, so they end up at the front of the sorted
            // list.
            if (left == null) return -1;
            if (right == null) return 1;
            return right.Elevation.CompareTo(left.Elevation);
        }
    }
}
