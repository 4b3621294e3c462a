/*
 * Enumerations for section shapes, surface categories and wall section kinds, with WallSectionType
 * pinned to explicit integer values 0 through 3.
 */
using Autodesk.Revit.DB;
namespace Revit2GFCOperation
{
    public enum SectionType
    {
        eRect,
        eCircle,
        ePoly,
        eOther
    }

    public enum SurfaceType
    {
        Finish,
        Insulation,
        FloorFinish,
        Ceiling,
        Roof
    }

    public enum WallSectionType
    {
        NormalWall = 0,   //正常墙体
        ArchWall = 1,   //弧墙
        AbnormitySectionWall = 2,   //异形断面墙体
        TiltWall = 3,//倾斜墙
    }
}
