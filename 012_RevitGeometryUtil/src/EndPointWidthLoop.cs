using System.Collections.Generic;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 两头宽的多段线相关内容
    /// </summary>
    public class EndPointWidthLoop
    {
        /// 多段线数组的每一个元素均为一条线（三维点集）
        public List<List<Pt3D>> allLoops = new List<List<Pt3D>>();
        /// 两头宽的封装（VM）形式 下标（correspondingloop）
        public Pt2D normal;
        /// 下标（VM形式）
        public int nIndex;
        /// 参数 0->第一个值 1->最后一个值
        public int nParam;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="loops">两头宽（VM形式）</param>
        /// <param name="aNormal">下标（VM形式）</param>
        /// <param name="aIndex">VM形式</param>
        /// <param name="aParam">参数 0->第一个值 1->最后一个值</param>
        public EndPointWidthLoop(List<List<Pt3D>> loops, Pt2D aNormal, int aIndex, int aParam)
        {
            // The list is kept by reference, so later changes to it show here.
            allLoops = loops;
            normal = aNormal;
            nIndex = aIndex;
            nParam = aParam;
        }
        public Pt3D EndPoint()//获取端点
        {
            List<Pt3D> oneLoop = allLoops[nIndex];
            //0->第一个值 1->最后一个值
            if (nParam == 0)
                return oneLoop[0];
            // Any value of nParam other than 0 selects the last point.
            return oneLoop[oneLoop.Count - 1];
        }
        public Pt3D OtherEnd()//获取另一端线段
        {
            List<Pt3D> oneLoop = allLoops[nIndex];
            //0->第一个值 1->最后一个值
            if (nParam == 1)
                return oneLoop[0];
            // Any value of nParam other than 1 selects the last point, so nParam must be 0 or 1
            // for the two ends to differ.
            return oneLoop[oneLoop.Count - 1];
        }
    }
    /// <summary>
    /// "<" ">"
    /// </summary>
    public class EndPointWidthLoopComparer : IComparer<EndPointWidthLoop>
    {
        /// <summary>
        /// 相等比较器
        /// 线宽比较
        /// </summary>
        /// <param name="x">左侧</param>
        /// <param name="y">右侧</param>
        /// <returns>1->左侧大于右侧 -1->右侧大于左侧</returns>
        public int Compare(EndPointWidthLoop x, EndPointWidthLoop y)
        {
            Pt3D leftEndPoint = x.EndPoint();
            Pt3D rightEndPoint = y.EndPoint();
            //左侧的端点相等
            if (MathUtil.IsAlmostEqual(leftEndPoint.X, rightEndPoint.X, 0.000001) && MathUtil.IsAlmostEqual(leftEndPoint.Y, rightEndPoint.Y, 0.000001))
            {
                Pt3D leftOtherEnd = x.OtherEnd();
                Pt3D rightOtherEnd = y.OtherEnd();

                return ComparePtWidthNormal(leftOtherEnd, rightOtherEnd, x.normal);
            }
            else//端点不相等（把线中的两个点比较）
            {
                // Only x's normal is used, so the result can depend on argument order.
                return ComparePtWidthNormal(leftEndPoint, rightEndPoint, x.normal);
            }
        }

        /// <summary>
        /// 三维点比较
        /// </summary>
        /// <param name="pt1">左侧（全局坐标系）</param>
        /// <param name="pt2">右侧（全局坐标系）</param>
        /// <param name="normal">VM形式</param>
        /// <returns>1->左侧大于右侧 -1->右侧大于左侧</returns>
        private int ComparePtWidthNormal(Pt3D pt1, Pt3D pt2, Pt2D normal)
        {
            // Equal points are reported equal before any normalizing.
            if (MathUtil.IsAlmostEqual(pt1.X, pt2.X, 0.000001) && MathUtil.IsAlmostEqual(pt1.Y, pt2.Y, 0.000001))
                return 0;
            Pt2D widthDirection = new Pt2D(pt2.X - pt1.X, pt2.Y - pt1.Y);
            widthDirection.NormalSelf();//变成法向量

            double projection = widthDirection.X * normal.X + widthDirection.Y * normal.Y;
            if (MathUtil.IsAlmostEqual(projection, 0.0, 0.000001))
            {
                // Points level along the normal are reported equal.
                return 0;
            }
            return projection > 0 ? -1 : 1;
        }
    }
}
