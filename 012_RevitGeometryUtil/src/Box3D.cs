using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 三维盒子类（对齐BoundingBoxXYZ）
    /// </summary>
    public class Box3D
    {
        /// <summary>
        /// 最大点
        /// </summary>
        public Pt3D Max { get; set; }

        /// <summary>
        /// 最小点
        /// </summary>
        public Pt3D Min { get; set; }

        /// <summary>
        /// 空构造函数
        /// </summary>
        public Box3D()
        { }

        /// <summary>
        /// 带参数构造函数
        /// </summary>
        /// <param name="max">最大点</param>
        /// <param name="min">最小点</param>
        public Box3D(Pt3D max, Pt3D min)
        {
            // Stored as given; nothing checks that max is component-wise above min.
            this.Max = max;
            this.Min = min;
        }
    }

    /// <summary>
    /// 曲线与点集的存储
    /// </summary>
    public class CurveRecord
    {
        /// <summary>
        /// 点列
        /// </summary>
        public List<Pt3D> Pts = new List<Pt3D>();

        /// <summary>
        /// 位置
        /// </summary>
        public int NPos = 0;//0:up,1:down,2:left,3:right
    }
}
