/*
 * An insulating layer is treated as a wall finish with its own element type, which both
 * constructors set over the finish type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 保温层
    /// </summary>
    public class GInsulatingLayer : GWallFinish
    {
        /// <summary>
        /// Runs after GWallFinish's constructor, so Normal_InsulatingLayer replaces
        /// Normal_WallFaceFinish.
        /// </summary>
        public GInsulatingLayer(CommonEntity.GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            this.ElementType = CommonEntity.GElementType.Normal_InsulatingLayer;
        }
        public GInsulatingLayer() { this.ElementType = CommonEntity.GElementType.Normal_InsulatingLayer; }
    }
}
