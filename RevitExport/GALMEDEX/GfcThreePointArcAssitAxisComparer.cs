/*
 * Treats two three-point arc assist axes as equal when getName returns the same value for both.
 */
using Autodesk.Revit.DB;
using RevitExport.GALMEDEX;
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcThreePointArcAssitAxisComparer : IEqualityComparer<NGfc2ThreePointArcAssitAxis>
    {

        #region IEqualityComparer<NGfc2ThreePointArcAssitAxis> 成员

        public bool Equals(NGfc2ThreePointArcAssitAxis left, NGfc2ThreePointArcAssitAxis right)
        {
            if (left.getName() == right.getName())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A constant hash puts every object in one bucket, so matching relies on Equals alone.
        /// </summary>
        public int GetHashCode(NGfc2ThreePointArcAssitAxis obj)
        {
            return -1;
        }

        #endregion
    }
}
