// Part of the stand-in for the host's API (Autodesk Revit).
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A grid line or arc.</summary>
    public class Grid : Element
    {
        internal Curve curve;

        internal Grid()
        {
        }

        public Curve Curve => curve;

        public static Grid Create(Document document, Line line)
        {
            return Make(document, line);
        }

        public static Grid Create(Document document, Arc arc)
        {
            return Make(document, arc);
        }

        /// <summary>
        /// Revit rejects an unbound line or arc with an ArgumentException; this stub keeps whatever
        /// curve it is given.
        /// </summary>
        private static Grid Make(Document document, Curve curve)
        {
            Grid grid = new Grid { curve = curve, categoryId = (int)BuiltInCategory.OST_Grids };
            grid.typeId = document.elements.Values.OfType<GridType>().FirstOrDefault()?.Id ?? ElementId.InvalidElementId;
            document.AddElement(grid);
            grid.name = (document.elements.Values.OfType<Grid>().Count()).ToString();
            return grid;
        }
    }
}
