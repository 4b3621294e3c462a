using System.Collections.Generic;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 线条记录
    /// </summary>
    public class CurveRecord
    {
        /// <summary>
        /// 节点位置
        /// </summary>
        public int NPos;
        /// <summary>
        /// 坐标点
        /// </summary>
        public List<Pt3D> Pts = new List<Pt3D>();
    }
}
