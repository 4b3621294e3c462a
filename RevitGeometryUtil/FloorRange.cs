/*
 * Stores a floor's lower and upper values, keyed by a floor ID, with a flag per bound saying
 * whether that bound is locked. The bounds and ID are fixed at construction, either directly or by
 * copying another range. Only the lock flags can change afterwards.
 */
namespace RevitGeometryUtil
{
    public class FloorRange
    {
        double low ;
        double up;
        bool isLockLow ;
        bool isLockUp ;
        int floorID;

        /// <summary>
        /// Both bounds start locked unless the caller passes false.
        /// </summary>
        public FloorRange(int nFloorID, double dLow, double dUp, bool bLockLow = true, bool bLockUp = true)
        {
            floorID = nFloorID;
            low = dLow;
            up = dUp;
            isLockLow = bLockLow;
            isLockUp = bLockUp;
        }

        public FloorRange(FloorRange range)
        {
            low = range.Low();
            up = range.Up();
            isLockUp = range.LockUp();
            isLockLow = range.LockLow();
            floorID = range.FloorID();
        }

        public double Low()
        {
            return low;
        }

        public double Up()
        {
            return up;
        }

        public bool LockLow()
        {
            return isLockLow;
        }
        public bool LockUp()
        {
            return isLockUp;
        }

        public int FloorID()
        {
            return floorID;
        }

        public void SetLockLow(bool bLockLow)
        {
            isLockLow = bLockLow;
        }

        public void SetLockUp(bool bLockUp)
        {
            isLockUp = bLockUp;
        }
    }
}
