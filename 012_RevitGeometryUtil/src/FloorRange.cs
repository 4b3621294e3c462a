using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 楼层范围
    /// </summary>
    public class FloorRange
    {
        /// <summary>
        /// 楼层范围
        /// </summary>
        /// <param name="nFloorID"></param>
        public FloorRange(int nFloorID, double dLow, double dUp, bool bLockLow = true, bool bLockUp = true)
        {
            // Nothing checks that low stays below up.
            floorID = nFloorID;
            low = dLow;
            up = dUp;
            isLockLow = bLockLow;
            isLockUp = bLockUp;
        }

        /// <summary>
        /// 复制FloorRange
        /// </summary>
        /// <param name="range">原始对象</param>
        public FloorRange(FloorRange range)
        {
            // Copies every field, including the lock flags and floor ID.
            low = range.Low();
            up = range.Up();
            isLockUp = range.LockUp();
            isLockLow = range.LockLow();
            floorID = range.FloorID();
        }

        /// <summary>
        /// 返回下限
        /// </summary>
        /// <returns>返回下限</returns>
        public double Low()
        {
            return low;
        }
        /// <summary>
        /// 返回上限
        /// </summary>
        /// <returns>返回上限</returns>
        public double Up()
        {
            return up;
        }
        /// <summary>
        /// 返回是否锁住下限
        /// </summary>
        /// <returns>返回是否锁住下限</returns>
        public bool LockLow()
        {
            return isLockLow;
        }
        /// <summary>
        /// 返回是否锁住上限
        /// </summary>
        /// <returns>返回是否锁住上限</returns>
        public bool LockUp()
        {
            return isLockUp;
        }
        /// <summary>
        /// 返回楼层ID
        /// </summary>
        /// <returns>返回楼层ID</returns>
        public int FloorID()
        {
            return floorID;
        }
        /// <summary>
        /// 设置是否锁住下限
        /// </summary>
        /// <param name="bLockLow">布尔值</param>
        public void SetLockLow(bool bLockLow)
        {
            isLockLow = bLockLow;
        }
        /// <summary>
        /// 设置是否锁住上限
        /// </summary>
        /// <param name="bLockUp">布尔值</param>
        public void SetLockUp(bool bLockUp)
        {
            isLockUp = bLockUp;
        }

        private double low;//下限
        private double up;//上限
        private bool isLockLow;//是否锁住下限
        private bool isLockUp;//是否锁住上限
        private int floorID;//楼层ID
    }
}
