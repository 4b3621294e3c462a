// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>Passes elements whose bounding box meets the outline, within the tolerance.</summary>
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        private readonly Outline outline;
        private readonly double tolerance;

        public BoundingBoxIntersectsFilter(Outline outline)
            : this(outline, 0.0)
        {
        }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance)
        {
            this.outline = outline;
            this.tolerance = tolerance;
        }

        internal override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null) return false;
            XYZ min = outline.MinimumPoint, max = outline.MaximumPoint;
            return box.Min.X <= max.X + tolerance && box.Max.X >= min.X - tolerance
                && box.Min.Y <= max.Y + tolerance && box.Max.Y >= min.Y - tolerance
                && box.Min.Z <= max.Z + tolerance && box.Max.Z >= min.Z - tolerance;
        }
    }
}
