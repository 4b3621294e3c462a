/*
 * Declares five enumerations for kinds of cross-section, solid construction, horizontal and
 * vertical alignment and intersection relation; none assigns explicit values, so each member is
 * numbered from zero in declaration order.
 */
namespace RevitGeometryUtil
{
    public enum SectionType
    {
        CstRect,
        CstCircle,
        CstPoly,
        CstOther
    }

    public enum SolidType
    {
        BlendType,
        ExtrusionType,
        SweepType,
        SweptBlendType,
        RevolutionType,
        OtherType
    }

    public enum HorAlignType
    {
        HAtMid,
        HAtRight,
        HAatLeft
    }

    public enum VertAlignType
    {
        VAtTop,
        VAtMid,
        VAtBottom,
        VAtOther
    }

    public enum IntersectionType
    {
        Contains,
        Outside,
        Intersect,
        Inside
    }
}
