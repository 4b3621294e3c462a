/*
 * Keeps one shared, lazily created list of GFloor storeys and answers which storey an elevation or
 * a Revit element belongs to. Init loads the storeys and settles which one is the first floor.
 * Each search first sorts the shared list in place from highest to lowest elevation, then scans
 * it. Element lookups turn a location into an elevation; the public one also adds the RevitData
 * transform's vertical offset, then uses the threshold search or, when a factor is requested, the
 * band search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCModel.Floor;
using RevitGeometryUtil;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    public class GFloorManager
    {
        private static GFloorManager gFloorManager = null;

        private GFloor bq;
        private List<GFloor> _gFloors = new List<GFloor>();

        private GFloorManager()
        {

        }
        public static GFloorManager Instance()
        {
            if(gFloorManager == null)
            {
                gFloorManager = new GFloorManager();
            }
            return gFloorManager;
        }

        /// <summary>
        /// Replaces the list with curGFloors; a storey already flagged FirstFloor becomes
        /// FirstGFloor, the last one if several are flagged, and empty input leaves FirstGFloor
        /// unchanged.
        /// </summary>
        public void Init(IEnumerable<GFloor> curGFloors)
        {
            GFloors.Clear();
            bool isFirstFloor = false;
            foreach(var gfloor in curGFloors)
            {
                if(gfloor.FirstFloor)
                {
                    FirstGFloor = gfloor;
                    isFirstFloor = true;
                }
            }
            if(!isFirstFloor)
            {
                // With no flag, the second-to-last storey in input order is chosen and flagged on
                // the caller's object: for A, B, C the count is 3, so index 1, B, becomes the
                // first floor.
                if(curGFloors.Count() >= 2)
                {
                    FirstGFloor = curGFloors.ElementAt(curGFloors.Count() - 2);
                    curGFloors.ElementAt(curGFloors.Count() - 2).FirstFloor = true;
                }
                else if(curGFloors.Count() == 1)
                {
                    FirstGFloor = curGFloors.ElementAt(0);
                    curGFloors.ElementAt(0).FirstFloor = true;
                }
            }
            
            GFloors.AddRange(curGFloors);
        }

        public GFloor FindGFloorByGfcId(int gfcId)
        {
            // Returns null when no storey has that Id; if Ids repeat, the first match in the
            // current order wins.
            return GFloors.Find(f => f.Id == gfcId);
        }
        public GFloor FirstGFloor
        {
            get { return bq; }
            set { bq = value; }
        }
        public List<GFloor> GFloors
        {
            get
            {
                return _gFloors;
            }
        }

        
        /// <param name="elevation">G层顶部标高</param>
        private GFloor FindGFloor(double elevation,bool bGreater = false)
        {
            if (GFloors.Count < 1)
                return null;

            // This sort reorders the shared GFloors list itself, so after any search it runs
            // highest to lowest, not in the order Init received.
            this.GFloors.Sort(new Comparison<GFloor>(this.FloorComparison));

            
            // An elevation below the lowest storey returns that storey; with bGreater, one equal
            // to it within 1e-6 does too.
            if(bGreater )
            {
                if(MathUtil.IsAlmostEqual(elevation, this.GFloors[this.GFloors.Count - 1].Elevation, 1e-06)
                    || elevation < GFloors[this.GFloors.Count - 1].Elevation)
                {
                    return this.GFloors[this.GFloors.Count - 1];
                }
            }
            else
            {
                if (elevation < GFloors[this.GFloors.Count - 1].Elevation)
                {
                    return this.GFloors[this.GFloors.Count - 1];
                }
            }
            

            for (int i = 0; i < GFloors.Count; i++)
            {
                GFloor floor = GFloors[i];
                if (bGreater)
                {
                    // The storey must lie more than 1e-3 below the elevation; with storeys at 6, 3
                    // and 0, an elevation of 3 skips 6 and 3 and returns 0.
                    if(elevation - floor.Elevation > Math.Pow(10,-3))
                        return floor;
                }
                else
                {
                    // Returns the highest storey at or below the elevation, within 1e-6: with
                    // storeys at 6, 3 and 0, an elevation of 4.5 returns the storey at 3.
                    if(MathUtil.IsAlmostEqual(elevation, floor.Elevation, 1e-06)
                    || elevation > floor.Elevation)
                        return floor;
                }
                
            }
            return null;
        }

        /// <summary>
        /// 通过构件查询层
        /// </summary>
        private GFloor FindFloorByElement(Element element, bool bGreater = false)
        {
            // If the location is neither a point nor a curve, elevation stays Double.MinValue, so
            // the search returns the lowest storey.
            double elevation = Double.MinValue;

           
            if (element.Location == null )
            {
                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                elevation = (bb.Min.Z + bb.Max.Z) / 2 * ExportUtils.MSCALE;
            }
            else
            {
                if (element.Location is LocationPoint)
                {
                    elevation = UnitConverter.CovertFromAPI((element.Location as LocationPoint).Point.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                   
                }
                else if (element.Location is LocationCurve)
                {
                    LocationCurve lc = element.Location as LocationCurve;

                    XYZ ssp = lc.Curve.GetEndPoint(0);
                    XYZ sep = lc.Curve.GetEndPoint(1);



                    // Minimum plus half the difference is the curve's mid-height: ends at Z 2 and
                    // 6 give 2 + 2 = 4, which is then scaled by ExportUtils.MMSCALE / 1000.
                    elevation = (Math.Min(ssp.Z, sep.Z) + Math.Abs(ssp.Z - sep.Z) / 2) * ExportUtils.MMSCALE / 1000;
                }
            }
           

            return FindGFloor(elevation, bGreater);
        }
        public GFloor FindFloorByElevation(RevitData curData, double elevation, bool bGreater = false)
        {
            // Shifts the elevation by the Z of curData's transform origin, scaled by
            // ExportUtils.MSCALE, before searching.
            elevation += curData.Transform.Origin.Z * ExportUtils.MSCALE;

            return FindGFloor(elevation, bGreater);
        }
        
        /// <summary>
        /// 通过构件查询层(UI)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="bGreater">true:G层顶部标高>min true:G层顶部标高<=max</param>
        /// <returns></returns>
        public GFloor FindFloorByElement(RevitData curData, Element element, bool bGreater = false)
        {
            double elevation = Double.MinValue;

            if (element.Location == null)
            {
                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                elevation = (bb.Min.Z + bb.Max.Z) / 2 * ExportUtils.MSCALE;
            }
            else
            {
                if (element.Location is LocationPoint)
                {
                    elevation = UnitConverter.CovertFromAPI((element.Location as LocationPoint).Point.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000;

                }
                else if (element.Location is LocationCurve)
                {
                    LocationCurve lc = element.Location as LocationCurve;

                    XYZ ssp = lc.Curve.GetEndPoint(0);
                    XYZ sep = lc.Curve.GetEndPoint(1);


                    // Unlike the private overload, a curve uses its lower end: ends at Z 2 and 6
                    // give 2, before scaling.
                    elevation = Math.Min(ssp.Z, sep.Z) * ExportUtils.MMSCALE / 1000;
                }
            }
           

            return FindFloorByElevation(curData, elevation, bGreater);
        }

        /// <param name="elevation">G层底部标高</param>
        public GFloor FindGFloor(double elevation, bool bGreater = false, double dOffset = 0.0, bool byFactor = false, double factor = 0.50)
        {
            double realHEIGHT = elevation + dOffset;

            if (!byFactor)
                return FindGFloor(realHEIGHT, bGreater);
            else
                return FindFloorByFactor(realHEIGHT, factor);
        }
        /// <summary>
        /// 根据因子和高度查找层
        /// </summary>
        /// <param name="elevation"></param>
        /// <param name="factor"></param>
        /// <returns></returns>
        private GFloor FindFloorByFactor(double elevation, double factor)
        {
            if (GFloors.Count < 1)
                return null;

            this.GFloors.Sort(new Comparison<GFloor>(this.FloorComparison));

            for (int i = 0; i < GFloors.Count; i++)
            {
                GFloor floor = GFloors[i];
                // Each storey owns the band from Elevation − Height·factor up to, but not
                // including, Elevation + Height − Height·factor: with factor 0.5, a storey at 3
                // with height 3 covers 1.5 to 4.5, so an elevation of 4 picks it.
                double floorMinH = floor.Elevation - floor.Height*factor;
                double floorMaxH = floor.Elevation + floor.Height - floor.Height*factor;
                if (elevation - floorMinH >= Math.Pow(10, -6) && floorMaxH - elevation > Math.Pow(10,-6))
                    return floor;
            }
            // When no band contains the elevation, the lowest storey is returned.
            return GFloors[GFloors.Count - 1];
        }

        /// <summary>
        /// Orders storeys from highest to lowest elevation; equal entries compare as 0, so their
        /// relative order is not fixed, and a null entry sorts first.
        /// </summary>
        public int FloorComparison(GFloor left, GFloor right)
        {
            if (ReferenceEquals(left, right)) return 0;
            if (left == null) return -1;
            if (right == null) return 1;
            // Comparing right to left rather than left to right is what makes the order
            // descending.
            return right.Elevation.CompareTo(left.Elevation);
        }
    }
}
