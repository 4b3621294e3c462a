
/*
 * Plain holder for a 3D box given by two Pt3D corners; the two-argument constructor takes Max
 * first, then Min.
 */
namespace RevitGeometryUtil
{
    /// <summary>
    /// 三维的包围盒
    /// </summary>
    public class Box3D
    {
        /// <summary>
        /// 最大的点和最小的点
        /// </summary>
        public Pt3D Max { get; set; }
        public Pt3D Min { get; set; }

        public Box3D()
        {
        }

        public Box3D(Pt3D max, Pt3D min)
        {
            this.Max = max;
            this.Min = min;
        }
    }
}
