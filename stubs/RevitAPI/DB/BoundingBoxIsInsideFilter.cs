// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>Passes elements whose bounding box lies inside the outline, within the tolerance.</summary>
    public class BoundingBoxIsInsideFilter : ElementQuickFilter
    {
        private readonly Outline outline;
        private readonly double tolerance;

        public BoundingBoxIsInsideFilter(Outline outline)
            : this(outline, 0.0)
        {
        }

        public BoundingBoxIsInsideFilter(Outline outline, double tolerance)
        {
            this.outline = outline;
            this.tolerance = tolerance;
        }

        internal override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null) return false;
            XYZ min = outline.MinimumPoint, max = outline.MaximumPoint;
            return box.Min.X >= min.X - tolerance && box.Max.X <= max.X + tolerance
                && box.Min.Y >= min.Y - tolerance && box.Max.Y <= max.Y + tolerance
                && box.Min.Z >= min.Z - tolerance && box.Max.Z <= max.Z + tolerance;
        }
    }
}
