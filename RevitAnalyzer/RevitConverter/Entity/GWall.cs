/*
 * Wall entity built from a cached Revit element, recording its wall category in the Normal_ form.
 * Both the geometry constructor and SetOrigin map BrickWall, ForceWall and CurtainWall to
 * Normal_BrickWall, Normal_ForceWall and Normal_CurtainWall, and any other category to None. The
 * parameterless constructor sets nothing itself, leaving SetOrigin to supply the origin and
 * category.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GWall : GWallBase
    {
        /// <summary>
        /// The wall category from the cache object is mapped to its Normal variant. Any other
        /// category gives None.
        /// </summary>
        public GWall(GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            // Example: a cache object of type ForceWall gives Normal_ForceWall, while one already
            // typed Normal_ForceWall is not listed and so gives None.
            switch (cacheObj.ElementType)
            {
                case GElementType.BrickWall:
                    ElementType = GElementType.Normal_BrickWall;
                    break;
                case GElementType.ForceWall:
                    ElementType = GElementType.Normal_ForceWall;
                    break;
                case GElementType.CurtainWall:
                    ElementType = GElementType.Normal_CurtainWall;
                    break;
                default:
                    ElementType = GElementType.None;
                    break;
            }
        }

        public GWall() { }
        /// <summary>
        /// Stores the cache object as Origin and repeats the constructor's mapping, so the two
        /// switches must be kept in step.
        /// </summary>
        public override void SetOrigin(GCacheObject obj)
        {
            Origin = obj;

            switch (obj.ElementType)
            {
                case GElementType.BrickWall:
                    ElementType = GElementType.Normal_BrickWall;
                    break;
                case GElementType.ForceWall:
                    ElementType = GElementType.Normal_ForceWall;
                    break;
                case GElementType.CurtainWall:
                    ElementType = GElementType.Normal_CurtainWall;
                    break;
                default:
                    ElementType = GElementType.None;
                    break;
            }
        }
    }
}
