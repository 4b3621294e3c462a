/*
 * Wraps a braletor.objectbufnet.Writer with an open/close state check and numbers NGfc2Object
 * entities as they are written. WriteEntity is allowed only after Open succeeds, and each
 * successful Open restarts numbering at zero.
 */
using System;

namespace Revit2GFCWriter
{
    public class GfcWriter
    {
        private braletor.objectbufnet.Writer m_Writer = new braletor.objectbufnet.Writer();
        /// <summary>
        /// Next ID to hand out; only Reset, called after a successful Open, sets it back to 0.
        /// </summary>
        private int m_IdConunter = 0;

        private enum WriterStatus
        {
            Open,
            Close,
            Unknown
        }
        /// <summary>
        /// Starts as Unknown, so writing before any Open throws.
        /// </summary>
        private WriterStatus writerStatus = WriterStatus.Unknown;

        public int WriteEntity(braletor.objectbufnet.Entity entity)
        {
            Int32 ret = -1;
            if (writerStatus != WriterStatus.Open)
            {
                throw new InvalidOperationException("Writer处于非打开状态,禁止写入!");
            }
            if (entity == null)
            {
                return ret;
            }
            // NGfc2Object entities get the current counter as their ID before writing, so the
            // first two after Open get 0 and 1; other entities are written without an ID being
            // set.
            if (entity is NGfc2Object)
            {
                #region deal gfc entity
                NGfc2Object gfcEntity = entity as NGfc2Object;
                gfcEntity.setID(this.m_IdConunter);
                this.m_IdConunter++;
                ret = m_Writer.writeEntity(gfcEntity);
                #endregion
            }
            else
            {
                #region  deal common entity
                ret = m_Writer.writeEntity(entity);                
                #endregion
            }
            return ret;
        }
        public bool Open(
        string          sFileName, 
        bool            bIsBinary,  
        string          sFileSchema, 
        string          sProductCode )		    // Return false if operation failed.
        {
            if (writerStatus == WriterStatus.Open)
            {
                throw new InvalidOperationException("Writer已处于打开状态!");
            }
            if (m_Writer.open(sFileName, bIsBinary, sFileSchema, sProductCode))
            {
                writerStatus = WriterStatus.Open;
                Reset();
                return true;
            }
            else
            {
                // After a failed open the status is Unknown, so writes throw until an Open
                // succeeds.
                writerStatus = WriterStatus.Unknown;
                return false;
            }
        }

        public void Close()
        {
            // Only an already closed writer is rejected; in the Unknown state close is still
            // forwarded.
            if (writerStatus == WriterStatus.Close)
            {
                throw new InvalidOperationException("Writer已处于关闭状态!");
            }
            m_Writer.close();
            writerStatus = WriterStatus.Close;
        }
        private void Reset()
        {
            m_IdConunter = 0;
        }
    }
}
