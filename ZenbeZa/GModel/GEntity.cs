namespace ZenbeZa.GModel
{
    /// <summary>
    /// 模型实体基类
    /// </summary>
    public class GEntity
    {
    }

    /// <summary>
    /// 构件基类
    /// </summary>
    public class GElement : GEntity
    {
        /// <summary>
        /// 构件类型编号
        /// </summary>
        public int ElementTypeID { get; set; }

        /// <summary>
        /// 原始名称
        /// </summary>
        public string OriginName { get; set; }
    }

    /// <summary>
    /// 构件的显示对象
    /// </summary>
    public class GElementDrawObject : GEntity
    {
        public GElementDrawObject(int revitID)
        {
            RevitID = revitID;
        }

        /// <summary>
        /// 对应的Revit构件ID
        /// </summary>
        public int RevitID { get; private set; }
    }

    /// <summary>
    /// 柱类型
    /// </summary>
    public enum GCType
    {
    }

    /// <summary>
    /// 截面类型
    /// </summary>
    public enum ProfileType
    {
    }

    /// <summary>
    /// 梁类型
    /// </summary>
    public enum BeamType
    {
    }
}
