/*
 * Decides when two cable conduit records count as the same, so the map writes each kind only once.
 * Records of different types are never equal; within a type, name, pipe material, diameter, bridge
 * material, entity height and metal raceway material must all match.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireCablePipeComparer : IEqualityComparer<NGfc2FireCablePipe>
        {
            #region IEqualityComparer<NGfc2FireCablePipe> 成员

            /// <summary>
            /// Elevations, owner ID and lay type are not compared, so conduits that differ only in
            /// those share one written record.
            /// </summary>
            public bool  Equals(NGfc2FireCablePipe left, NGfc2FireCablePipe right)
            {
                if (left.getType() != right.getType())
                    return false;

                bool ret = false;
                if (left.getName() == right.getName() &&
                    left.getPipeMaterial() == right.getPipeMaterial() &&
                    left.getDiameter() == right.getDiameter() &&
                    left.getBridgeMaterial() == right.getBridgeMaterial() &&
                    left.getEntHeight() == right.getEntHeight() &&
                    left.getMetalRacewayMaterial() == right.getMetalRacewayMaterial())
                    ret = true;

                return ret;
            }

            /// <summary>
            /// Every record gets the same hash, so the dictionary finds keys through Equals alone.
            /// </summary>
            public int GetHashCode(NGfc2FireCablePipe obj)
            {
                return -1;
            }

            #endregion
        }
}
