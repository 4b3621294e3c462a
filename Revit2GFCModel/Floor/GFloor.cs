/*
 * Describes one exported geometry floor: its label, order number, height, standard-floor count,
 * elevation and the Revit level id it came from. It also offers a range label and two elevation
 * comparisons for List.Sort. Equals treats floors as the same when description and RevitId match
 * and elevations differ by less than 0.001. GFloorInfoComparer gives every floor one shared hash,
 * so hash-based lookups decide by that Equals alone.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel.Floor
{
    public class GFloor
    {
        private bool _firstFloor = false;
        /// <summary>
        /// Leaves ExportElement false, unlike the four-argument constructor.
        /// </summary>
        public GFloor()
        {
        }

        /// <summary>
        /// FloorModel.BuildGFloor calls this with order and height in metres; every floor built
        /// this way is marked for export.
        /// </summary>
        public GFloor(string desc,int order,double height,int count)
        {
            Description = desc;
            Order = order;
            Height = height;
            StdFloorCount = count;
            ExportElement = true;
        }

        public bool FirstFloor
        {
            get
            {
                return _firstFloor;
            }
            set
            {
                _firstFloor = value;
            }
        }


        public int Id
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public int Order
        {
            get;
            set;
        }

        public double Height
        {
            get;
            set;
        }

        public int StdFloorCount
        {
            get;
            set;
        }

        public string ProtectiveThickness
        {
            get;
            set;
        }
        public string ConcreteGrade
        {
            get;
            set;
        }

        public double Elevation
        {
            get;
            set;
        }

        public int RevitId
        {
            get;
            set;
        }

        /// <summary>
        /// 是否对几何层进行导出
        /// </summary>
        public bool ExportElement
        {
            get;
            set;
        }

        /// <summary>
        /// 返回GFloor定义描述，例：基础层【高度，。。。】
        /// </summary>
        public string ToDescript()
        {
            // Rounds the bottom and top elevations to two decimals; Elevation 3.048 with Height
            // 3.048 gives the description followed by 【3.05~6.1】.
            double h = Math.Round(Elevation,2);
            double e = Math.Round(Elevation+Height,2);
            string s = "【"+h.ToString()+"~"+e.ToString()+"】";
            return Description+s;
        }

        /// <summary>
        /// A null or non-GFloor argument compares unequal; elevation uses a 0.001 tolerance, so
        /// 3.048 and 3.0485 match.
        /// </summary>
        public override bool Equals(object obj)
        {
            GFloor floor =obj as GFloor;
            if (floor != null)
                return (floor.Description == Description && Math.Abs(floor.Elevation-Elevation)<0.001 && floor.RevitId == RevitId);
            else
                return false;
        }

        /// <summary>
        /// 从小到大排序
        /// </summary>
        public static int OrderByLess(GFloor x, GFloor y)
        {
            // Comparison for List.Sort giving ascending elevation; equal elevations return 0, so
            // their relative order after sorting is not fixed.
            if (x.Elevation<y.Elevation)
                return -1;
            else if (x.Elevation>y.Elevation)
                return 1;
            else
                return 0;
        }
        /// <summary>
        /// 从大到小排序
        /// </summary>
        public static int OrderByBigger(GFloor x, GFloor y)
        {

            // Mirror of OrderByLess, giving descending elevation.
            if (x.Elevation > y.Elevation)
                return -1;
            else if (x.Elevation < y.Elevation)
                return 1;
            else
                return 0;
        }
        /// <summary>
        /// A separate instance from GFloorInfoComparer.Comparer; the comparer holds no state, so
        /// the two behave alike.
        /// </summary>
        public static GFloorInfoComparer FloorComparer = new GFloorInfoComparer();

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GFloorInfoComparer : IEqualityComparer<GFloor>
    {
        public static GFloorInfoComparer Comparer = new GFloorInfoComparer();
        #region IEqualityComparer<GFloor> 成员

        public bool Equals(GFloor left, GFloor right)
        {
            // Delegates to GFloor.Equals; left must not be null, while a null right gives false.
            return left.Equals(right);
        }

        public int GetHashCode(GFloor obj)
        {
            // A constant hash puts every floor in one bucket, so a Dictionary, HashSet or Distinct
            // using this comparer falls back to Equals for each pair.
            return -1;
        }

        #endregion
    }
}
