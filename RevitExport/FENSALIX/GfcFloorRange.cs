/*
 * Holds one floor's elevation range: a floor id, lower and upper bounds, and a lock flag for each
 * bound. Only the lock flags and the GFloor reference can be changed after construction.
 */
using Revit2GFCModel.Floor;

namespace RevitExport.FENSALIX
{
    public class GfcFloorRange
    {
        double m_Low;
        double m_Up;
        bool m_LockLow;
        bool m_LockUp;

        int m_FloorID;
        public GFloor Floor { get; set; }

        /// <summary>
        /// Both bounds default to locked; dLow and dUp are stored as given, with no check that dLow
        /// is at most dUp.
        /// </summary>
        public GfcFloorRange(int nFloorID,
                     double dLow,
                     double dUp,
                     bool bLockLow = true,
                     bool bLockUp = true)
        {
            m_FloorID = nFloorID;
            m_Low = dLow;
            m_Up = dUp;
            m_LockLow = bLockLow;
            m_LockUp = bLockUp;
        }

        public double Low
        {
            get { return m_Low; }
        }

        public double Up
        {
            get { return m_Up; }
        }

        public bool LockLow
        {
            get { return m_LockLow; }
            set { m_LockLow = value; }
        }

        public bool LockUp
        {
            get { return m_LockUp; }
            set { m_LockUp = value; }
        }

        public int FloorID
        {
            get { return m_FloorID; }
        }
    }

}
