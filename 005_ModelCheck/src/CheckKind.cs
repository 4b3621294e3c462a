/*
 * Lists the kinds of problem a model check can report; SameKindInside is pinned to 0 and each
 * later member takes the next integer in declaration order.
 */
using RevitAnalyzer.Windows;

namespace ModelCheck
{
    public enum CheckKind
    {
        SameKindInside = 0,
        SameKindIntersects,
        CenterLineNotCross,
        NotSplitAsFloor,
        OpenningAndHost,
        SurfaceAndStructureLayer,
        SumpAndFoundation,
        SectionDisplace,
        SizeCheck,
        SolidException,
        ContinuousBeamException,
        BeamAndOpenningOverlay,
        WallMaterialIsNull,
        BoundaryRange,
        ConnectorLost,
        PipeOverlay,
        ConnectorNotLink,
        ConnectorAndHost,
        ConnectorInfoLost,
        Others
    }
}
