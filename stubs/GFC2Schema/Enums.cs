// Stand-in for the GFC2 schema's enumerations (outside code, not available here), with the members
// the add-in names.

public enum NGfc2ArcType
{
    GFC_ARC_CLOCKWISE_CONVEX,
    GFC_ARC_COUNTERCLOCKWISE_CONVEX,
    GFC_ARC_CLOCKWISE_CONCAVE,
    GFC_ARC_COUNTERCLOCKWISE_CONCAVE
}

public enum NGfc2AseismicGrade
{
}

public enum NGfc2AxisNoPosEnum
{
    NGFC2UNDEFINED,
    NGFC2LEFTUP,
    NGFC2RIGHTDOWN,
    NGFC2BOTH
}

public enum NGfc2BeamType
{
    C_etEdoNerBeam,
    C_etEdoNerKeyBeam,
    C_etEdoGrbBeam,
    C_etEdoTrapBeam,
    C_etEdoPrebtBeamComps,
    C_etSpclBeam
}

public enum NGfc2ColumnType
{
    EN_COLUMNTYPE_COLUMN,
    EN_COLUMNTYPE_SIDE,
    EN_COLUMNTYPE_HIDDEN,
    EN_COLUMNTYPE_STIRRUP
}

public enum NGfc2CoordinateType
{
}

public enum NGfc2HandRailType
{
    HANDRAIL_NORMAL
}

public enum NGfc2InnerOuterFlag
{
    NGfc2InnerOuterFlag_Inner,
    NGfc2InnerOuterFlag_Outter
}

public enum NGfc2LintelPosition
{
    GfcLintelPositionEnum_left
}

public enum NGfc2ProtectedIntensity
{
}

public enum NGfc2SlabType
{
    NOTDEFINED,
    kBeam,
    kNoBeam,
    kFlat,
    kArch,
    kCantilever,
    kAirCondition
}

public enum NGfc2StructureType
{
}
