/*
 * Holds a family instance with two transforms: a position-based offset and an origin setting.
 */
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 轴向放置配筋的实例变换信息
    /// </summary>
    public class InstanceTransformInfo
    {
        public FamilyInstance Instance { get; set; }//实例文件
        public Transform PosOffsetMat { get; set; }//放置位置决定能区的偏置
        public Transform PreOffsetMat { get; set; }//原点设置
    }
}
