namespace ZenbeZa.GModel
{
    /// <summary>
    /// 工程信息
    /// </summary>
    public class GProjectInfo : GEntity
    {
        /// <summary>
        /// 工程ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 工程描述
        /// </summary>
        [G(ExportType.Parameter)]
        public string Description { get; set; }

        /// <summary>
        /// 结构底标高
        /// </summary>
        [G(ExportType.Parameter)]
        public double StructuralElevation { get; set; }

        /// <summary>
        /// 结构形式, 默认为0(混凝土结构) ,1为钢结构， 2为砌体结构
        /// </summary>
        [G(ExportType.Parameter)]
        public int StructureType { get; set; }

        /// <summary>
        /// 抗震设防烈度
        /// </summary>
        [G(ExportType.Parameter)]
        public int ProtectedIntensity { get; set; }

        /// <summary>
        /// 檐高
        /// </summary>
        [G(ExportType.Parameter)]
        public double EavesHeight { get; set; }

        /// <summary>
        /// 抗震等级 0为无， 1 ~ 4 抗震等级， 5正规
        /// </summary>
        [G(ExportType.Parameter)]
        public int AseismicGrade { get; set; }

        /// <summary>
        /// 构件保护层厚度
        /// </summary>
        [G(ExportType.Parameter)]
        public string EntProtectiveThickness { get; set; }

        /// <summary>
        /// 地面标高
        /// </summary>
        [G(ExportType.Parameter)]
        public double GroundElev { get; set; }
    }
}
