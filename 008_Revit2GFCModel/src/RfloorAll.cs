/*
 * Describes one level for export, with its name, level id, elevation, selection and export flags
 * and the id of its linked RevitData. It also provides three ways to order or match levels by
 * Elevation: two static Comparison-style methods, an IComparer and a tolerance-based
 * IEqualityComparer.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GLDRevitAPI;
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class RFloor
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 标高ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 选中
        /// </summary>
        private bool _selected = true;
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// 需要导出标高
        /// </summary>
        private bool _needExport = true;
        public bool NeedExport
        {
            get { return _needExport; }
            set { _needExport = value; }
        }

        /// <summary>
        /// 是否是楼层 筑层
        /// </summary>
        private bool _isBuildLevel = true;
        public bool IsBuildLevel
        {
            get { return _isBuildLevel; }
            set { _isBuildLevel = value; }
        }

        /// <summary>
        /// 是否是楼层 构层
        /// </summary>
        private bool _isStructureLevel = true;
        public bool IsStructureLevel
        {
            get { return _isStructureLevel; }
            set { _isStructureLevel = value; }
        }

        /// <summary>
        /// 立面高度
        /// </summary>
        public double Elevation { get; set; }

        /// <summary>
        /// 升序
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int OrderByLess(RFloor x, RFloor y)
        {
            // Sorts ascending by Elevation and can be passed to List.Sort as a Comparison<RFloor>;
            // equal elevations give 0.
            if (x.Elevation > y.Elevation)
                return 1;

            if (x.Elevation < y.Elevation)
                return -1;

            return 0;
        }

        /// <summary>
        /// 降序
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int OrderByBigger(RFloor x, RFloor y)
        {
            // Mirrors OrderByLess: higher elevations sort first, so 12.0 comes before 3.5.
            if (x.Elevation < y.Elevation)
                return 1;

            if (x.Elevation > y.Elevation)
                return -1;

            return 0;
        }

        /// <summary>
        /// 对应的RevitData
        /// </summary>
        public int RevitDataId = -1;
    }

    /// <summary>
    /// RFloor排序接口
    /// </summary>
    public class RFloorComparer : IComparer<RFloor>
    {
        /// <summary>
        /// Returns -1 only when left is strictly lower and 1 in every other case, including equal
        /// elevations, so it never reports two floors as equal.
        /// </summary>
        public int Compare(RFloor left, RFloor right)
        {
            if (left.Elevation < right.Elevation)
                return -1;

            return 1;
        }
        public static RFloorComparer SortComparer = new RFloorComparer();
    }

    /// <summary>
    /// RFloor比较接口[ID 不管]
    /// </summary>
    public class RFloorEqualityComparer : IEqualityComparer<RFloor>
    {
        public bool Equals(RFloor x, RFloor y)
        {
            // Floors whose elevations differ by less than 0.001 are equal whatever their Id or
            // Name; for example, 3.0 and 3.0005 match, while 3.0 and 3.002 do not.
            if (Math.Abs(x.Elevation - y.Elevation) < 0.001)
                return true;
            return false;
        }
        public int GetHashCode(RFloor obj)
        {
            // A constant hash puts every floor in one bucket, so HashSet and Dictionary fall back
            // to Equals for each pair; this keeps the tolerance match working at the cost of
            // linear lookups.
            return 0;
        }
        public static RFloorEqualityComparer Comparer = new RFloorEqualityComparer();
    }
}
