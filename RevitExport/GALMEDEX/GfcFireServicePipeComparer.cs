/*
 * Counts two fire service pipe records as equal when name, material, level type and water pipe
 * diameter all match. Elevations, insulation and system fields are ignored, and the constant hash
 * leaves every lookup to Equals.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireServicePipeComparer : IEqualityComparer<NGfc2FireServicePipe>
        {
            #region IEqualityComparer<NGfc2FireServicePipe> 成员

            public bool Equals(NGfc2FireServicePipe left, NGfc2FireServicePipe right)
            {
                if (left.getName() == right.getName() &&
                    left.getMaterial() == right.getMaterial() &&
                     left.getLevelType() == right.getLevelType() &&
                    left.getWaterPipeDiameter() == right.getWaterPipeDiameter()
                    )
                    return true;

                return false;
            }

            /// <summary>
            /// All records share hash -1.
            /// </summary>
            public int GetHashCode(NGfc2FireServicePipe obj)
            {
                return -1;
            }

            #endregion
        }
}
