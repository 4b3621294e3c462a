/*
 * Declares enums and integer constants that classify grid arrangement, axis kind, wall section and
 * section shape, plus a value struct for one axis entry.
 */
using System;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public enum GridArrayType
    {
        eParalle,//平行于轴网
        eIntersection//相交于轴网
    }
    /// <summary>
    /// GfcAxis.GetAxisByType的两组轴线：eVERTICAL为0组（沿X的轴线，取偏角），eHORIZONTAL为1组
    /// </summary>
    public static class GridDirectType
    {
        public const int eVERTICAL = 0;
        public const int eHORIZONTAL = 1;
    }
    public enum AxisType
    {
        eNone,
        eLineAxis,
        ePolarAxis
    }

    public enum WallSectionType
    {
        NormalWall = 0,//正常墙体
        ArchWall = 1,//弧形墙
        AbnormitySectionWall = 2,//截面异形墙
        TiltWall = 3//斜墙
    }

    public enum SectionType
    {
        eRect = 0,
        eCircle = 1,
        ePoly = 2,//多边形，对应基斯局八边形桩
        eOther = 3
    }

    /// <summary>
    /// As a struct, a copied item changes independently of its source.
    /// </summary>
    public struct AxisDataItem
    {
        public String axisName;
        public Double distance;
        public Int32 axisNoPos;
    }
}
