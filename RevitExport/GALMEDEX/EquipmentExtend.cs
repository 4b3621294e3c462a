/*
 * Pairs an element with a single position, either one supplied by the caller or one taken from the
 * element itself.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 该构件包含 装置构件的 位置
    /// </summary>
    class EquipmentExtend
    {
        public Element Equipment { get; set; }
        public XYZ Position { get; set; }
        public EquipmentExtend(Element element)
        {
            Equipment = element;
            // Point-based elements use their location point. Any other element uses the centre of
            // its bounding box; for example, min (0,0,0) and max (2,4,6) give (1,2,3).
            if (element.Location is LocationPoint)
            {
                LocationPoint lp = element.Location as LocationPoint;
                Position = lp.Point;
            }
            else
            {
                BoundingBoxXYZ bbox = element.get_BoundingBox(null);
                XYZ min = bbox.Min;
                XYZ max = bbox.Max;

                Position = min + (max - min) / 2.0f;
            }
        }

        public EquipmentExtend(Element element, XYZ position)
        {
            Equipment = element;
         
            Position = position;
        }
    }
}
