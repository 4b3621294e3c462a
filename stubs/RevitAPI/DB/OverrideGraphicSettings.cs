// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>How a view shows one element differently from its defaults.</summary>
    public class OverrideGraphicSettings
    {
        public OverrideGraphicSettings()
        {
        }

        public OverrideGraphicSettings(OverrideGraphicSettings other)
        {
            ProjectionFillColor = other.ProjectionFillColor;
            ProjectionFillPatternId = other.ProjectionFillPatternId;
        }

        public Color ProjectionFillColor { get; private set; } = new Color();

        public ElementId ProjectionFillPatternId { get; private set; } = ElementId.InvalidElementId;

        public OverrideGraphicSettings SetProjectionFillColor(Color color)
        {
            ProjectionFillColor = color;
            return this;
        }

        public OverrideGraphicSettings SetProjectionFillPatternId(ElementId fillPatternId)
        {
            ProjectionFillPatternId = fillPatternId;
            return this;
        }
    }
}
