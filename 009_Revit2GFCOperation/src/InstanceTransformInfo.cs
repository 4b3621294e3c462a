using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Pairs an instance with its position and orientation offsets.
    /// </summary>
    public class InstanceTransformInfo
    {
        /// <summary>
        /// 实例对象
        /// </summary>
        public FamilyInstance Instance { get; set; }

        /// <summary>
        /// 矢量位置偏移矩阵
        /// </summary>
        public Transform PosOffsetMat { get; set; }

        /// <summary>
        /// 矢量朝向偏移矩阵
        /// </summary>
        public Transform PreOffsetMat { get; set; }
    }
}
