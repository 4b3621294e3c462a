/*
 * Wraps a Writer from braletor.objectbufnet, tracking its open or closed state and numbering the
 * NGfc2Object entities written through it. Open must succeed before WriteEntity is used. It
 * restarts the ID counter, so each opened file numbers its NGfc2Object entities from 0 upward in
 * write order.
 */
using braletor.objectbufnet;
namespace Revit2GFCWriterGQI
{
    public class GfcWriter
    {
        /// <summary>
        /// Returns -1 for null; otherwise returns whatever ID the underlying writer gives back.
        /// </summary>
        public int WriteEntity(Entity entity)
        {

            int id = -1;
            if (entity == null)
                return id;
            if (entity is NGfc2Object)
            {

               NGfc2Object nGfc = entity as NGfc2Object;
                // The ID is assigned before writing, and the counter advances whatever writeEntity
                // returns.
                nGfc.setID(m_IdConunter);
                m_IdConunter++;
                id = m_Writer.writeEntity(nGfc);



            }
            else
            {
                id = m_Writer.writeEntity(entity);
            }



            return id;
        }

        public bool Open(System.String sFileName, bool bIsBinary, System.String sFileSchema, System.String sProductCode)
        {
            // Opening twice throws; a failed open leaves the status Unknown rather than Close, so
            // a later Close still reaches the underlying writer.
            if (writerStatus == WriterStatus.Open)
            {
                throw new System.InvalidOperationException("Writer已处于打开状态!");
            }
            if (m_Writer.open(sFileName, bIsBinary, sFileSchema, sProductCode) == true)
            {
                writerStatus = WriterStatus.Open;
                Reset();
                return true;
            }
            else
            {
                writerStatus = WriterStatus.Unknown;
                return false;
            }
        }
        public void Close()
        {

            // Only a status of Close is refused; the counter is not reset here but on the next
            // successful Open.
            if (writerStatus == WriterStatus.Close)
            {
                throw new System.InvalidOperationException("Writer已处于关闭状态!");
            }
            m_Writer.close();
            writerStatus = WriterStatus.Close;
        }
        private enum WriterStatus
        {
            Open,
            Close,
            Unknown,

        }
        private void Reset()
        {
            m_IdConunter = 0;

        }

        private int m_IdConunter = 0;
        private WriterStatus writerStatus = WriterStatus.Unknown;
        public Writer m_Writer = new Writer();
    }

}
