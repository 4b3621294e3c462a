namespace Revit2GFCModel
{
    /// <summary>
    /// 混凝土强度等级, stored as these ints (the values of ProjectSetting.ConcGradeDict)
    /// </summary>
    public enum ConcreteStrengthGrade
    {
        CGLEVEL_C15 = 0,
        CGLEVEL_C20 = 1,
        CGLEVEL_C25 = 2,
        CGLEVEL_C30 = 3,
        CGLEVEL_C35 = 4,
        CGLEVEL_C40 = 5,
        CGLEVEL_C10 = 6,
        CGLEVEL_C45 = 7,
        CGLEVEL_C50 = 8,
        CGLEVEL_C55 = 9,
        CGLEVEL_C60 = 10,
        CGLEVEL_C65 = 11,
        CGLEVEL_C70 = 12,
        CGLEVEL_C75 = 13,
        CGLEVEL_C80 = 14
    }
}
