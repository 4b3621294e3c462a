// Part of the stand-in for the host's API (Autodesk Revit): an axis-aligned box given by its minimum and maximum points.
using System;

namespace Autodesk.Revit.DB
{
    public class Outline : APIObject
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }

        /// <summary>True when the minimum lies above the maximum in some coordinate.</summary>
        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
        }

        public bool Contains(XYZ point, double tolerance)
        {
            return !IsEmpty
                && point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
                && point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
                && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;
        }

        public bool ContainsOtherOutline(Outline outline, double tolerance)
        {
            return !outline.IsEmpty && Contains(outline.MinimumPoint, tolerance) && Contains(outline.MaximumPoint, tolerance);
        }

        public bool Intersects(Outline outline, double tolerance)
        {
            return !IsEmpty && !outline.IsEmpty
                && MinimumPoint.X <= outline.MaximumPoint.X + tolerance && outline.MinimumPoint.X <= MaximumPoint.X + tolerance
                && MinimumPoint.Y <= outline.MaximumPoint.Y + tolerance && outline.MinimumPoint.Y <= MaximumPoint.Y + tolerance
                && MinimumPoint.Z <= outline.MaximumPoint.Z + tolerance && outline.MinimumPoint.Z <= MaximumPoint.Z + tolerance;
        }
    }
}
