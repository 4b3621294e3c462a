/*
 * Holds project-wide settings in static fields: mutable values with defaults, fixed geometry
 * constants, the key strings for each setting, and a lookup from concrete grade number to enum
 * value.
 */
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class ProjectSetting
    {
        public static bool IsChanged = false;
        /// <summary>
        /// The defaults hold until overwritten; because they are static, all code in the process
        /// shares one set of values.
        /// </summary>
        public static string ProjectId = "";
        public static string ProjectName = "工程1";
        public static int ProjectType = 3;
        public static int StructureType = 0;
        public static int ProtectedIntensity = 2;
        public static double EavesHeight = 35;
        public static int AseismicGrade = 1;
        public static double GroundElev = -0.3;
        public static List<int> ListLink = new List<int>();
        /// <summary>
        /// 长度比例因子
        /// </summary>
        public static readonly double LinearScale = 304.8;
        /// <summary>
        /// 表面偏移距离
        /// </summary>
        public static readonly double FinishFaceOffset = 3.221344090879265E-07;
        /// <summary>
        /// 上下表面比较精度
        /// </summary>
        public static readonly double UpAndDownFaceCompare = 1e-5;

        // config key
        public const string ProjectNameConst = "ProjectName";
        /// <summary>
        /// Each constant's text matches the name of the field it stands for, so a renamed key no
        /// longer matches its field name.
        /// </summary>
        public const string ProjectTypeConst = "ProjectType";
        public const string StructureTypeConst = "StructureType";
        public const string AseismicGradeConst = "AseismicGrade";
        public const string ProtectedIntensityConst = "ProtectedIntensity";
        public const string GroundElevConst = "GroundElev";
        public const string EavesHeightConst = "EavesHeight";
        /// <summary>
        /// This key's text differs from its field's name: it belongs with ListLink.
        /// </summary>
        public const string LinkIdsConst = "LinkIds";

        /// <summary>
        /// 混凝土强度等级的枚举值
        /// </summary>
        public static Dictionary<string, int> ConcGradeDict = new Dictionary<string, int>()
        {
            { "10" , (int)ConcreteStrengthGrade.CGLEVEL_C10 },
            { "15" , (int)ConcreteStrengthGrade.CGLEVEL_C15 },
            { "20" , (int)ConcreteStrengthGrade.CGLEVEL_C20 },
            { "25" , (int)ConcreteStrengthGrade.CGLEVEL_C25 },
            { "30" , (int)ConcreteStrengthGrade.CGLEVEL_C30 },
            { "35" , (int)ConcreteStrengthGrade.CGLEVEL_C35 },
            { "40" , (int)ConcreteStrengthGrade.CGLEVEL_C40 },
            { "45" , (int)ConcreteStrengthGrade.CGLEVEL_C45 },
            { "50" , (int)ConcreteStrengthGrade.CGLEVEL_C50 },
            { "55" , (int)ConcreteStrengthGrade.CGLEVEL_C55 },
            { "60" , (int)ConcreteStrengthGrade.CGLEVEL_C60 },
            { "65" , (int)ConcreteStrengthGrade.CGLEVEL_C65 },
            { "70" , (int)ConcreteStrengthGrade.CGLEVEL_C70 },
            { "75" , (int)ConcreteStrengthGrade.CGLEVEL_C75 },
            { "80" , (int)ConcreteStrengthGrade.CGLEVEL_C80 },
        };
    }
}
