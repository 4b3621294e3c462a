/*
 * A door entity: an opening whose two constructors both fix the element type to Door.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GDoor:GOpening
    {
        /// <summary>
        /// Replaces the Openning type that the GOpening constructor sets.
        /// </summary>
        public GDoor(CommonEntity.GCacheObject obj, IList<GeometryObject> geometries) : base(obj, geometries)
        {
            this.ElementType = CommonEntity.GElementType.Door;
        }
        public GDoor(): base()
        {
            this.ElementType = CommonEntity.GElementType.Door;
        }
    }
}
