using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// Holds project settings as static state shared across the process; the constants are the key
    /// names the values are stored under.
    /// </summary>
    public class ProjectSetting
    {
        /// <summary>
        /// 工程名称
        /// </summary>
        public const string ProjectNameConst = "ProjectName";
        /// <summary>
        /// 工程类型
        /// village 乡村 civilian 民用 industrial 工业厂房
        /// </summary>
        public const string ProjectTypeConst = "ProjectType";
        /// <summary>
        /// 结构类型 
        /// masonry 砌体 frame 框架 framework 框排架
        /// </summary>
        public const string StructureTypeConst = "StructureType";
        /// <summary>
        /// 抗震设防烈度
        /// </summary>
        public const string AseismicGradeConst = "AseismicGrade";
        /// <summary>
        /// 保护等级
        /// </summary>
        public const string ProtectedIntensityConst = "ProtectedIntensity";
        /// <summary>
        /// 室内外高差
        /// </summary>
        public const string GroundElevConst = "GroundElev";
        /// <summary>
        /// 檐口高度
        /// </summary>
        public const string EavesHeightConst = "EavesHeight";
        /// <summary>
        /// 已加载的链接模型id列表，用“,”相隔
        /// </summary>
        public const string LinkIdsConst = "LinkIds";

        /// <summary>
        /// Only a flag; nothing in this class sets it when the fields below change.
        /// </summary>
        public static bool IsChanged = false;
        public static string ProjectId = "";
        /// <summary>
        /// 工程名称
        /// </summary>
        public static string ProjectName = "工程1";
        /// <summary>
        /// 工程类型
        /// </summary>
        public static int ProjectType = 3;
        /// <summary>
        /// 结构类型
        /// </summary>
        public static int StructureType = 0;
        /// <summary>
        /// 保护等级
        /// </summary>
        public static int ProtectedIntensity = 2;
        /// <summary>
        /// 檐口高度
        /// </summary>
        public static double EavesHeight = 35d;
        /// <summary>
        /// 抗震设防烈度
        /// </summary>
        public static int AseismicGrade = 1;
        /// <summary>
        /// 室内外高差
        /// </summary>
        public static double GroundElev = -0.3;
        /// <summary>
        /// 已加载的链接模型id列表
        /// </summary>
        public static List<int> ListLink = new List<int>();

        /// <summary>
        /// 线转换的缩放比
        /// </summary>
        public static readonly double LinearScale = 304.8;
        /// <summary>
        /// 在面中转换线修正值（防止军线无法与面相交，但是造成面偏离本身比较大，当两个面在另外一个方向上偏离过大时，会导致墙体生成几何时无法生成，而导致转换报错），
        /// 对整体影响测算最大20cm*20cm*200cm=800cm^3
        /// </summary>
        public static readonly double FinishFaceOffset = 3.221344090879265e-7;
        /// <summary>
        /// 上下面比较差值
        /// </summary>
        public static readonly double UpAndDownFaceCompare = 1e-5;
        //是/写/混凝土/ C10.C15.C20.C25.C30.C35.C40.C45.C50.C55.C60.C65.C70.C75.C80//C75是没有的，读取得时候，更改为70
        public static Dictionary<string, int> ConcGradeDict = new Dictionary<string, int>()
        {
            { "10",6 },
            { "15",0 },
            { "20",1 },
            { "25",2 },
            { "30",3 },
            { "35",4 },
            { "40",5 },
            { "45",7 },
            { "50",8 },
            { "55",9 },
            { "60",10 },
            { "65",11 },
            { "70",12 },
            { "75",13 },// 没有C75，读取得时候，更改为C70
            { "80",14 }
        };

    }
}
