/*
 * Wraps a native writer pointer. The constructor builds the writer in an 8-byte block through
 * Module1, and open passes the file name, binary flag, schema and product code. writeEntity hands
 * over the native pointer held by an Entity, and Dispose tears the writer down. If no block was
 * obtained, m_pWriter stays null, and after Dispose it is null too; open, close and writeEntity
 * pass it on as is.
 */
namespace braletor.objectbufnet
{
    using System;

    public class Writer : IDisposable
    {
        private unsafe braletor.objectbuf.Writer* m_pWriter;

        public unsafe Writer()
        {
            // The block from Module1.@new goes to Module1.zm, whose result becomes m_pWriter.
            braletor.objectbuf.Writer* pBlock = (braletor.objectbuf.Writer*)Module1.@new(8L);
            // If Module1.zm throws, aCaptured stays false and the finally block gives pBlock back
            // to Module1.delete, so the block is not lost.
            bool aCaptured = false;
            try
            {
                if (pBlock != null)
                {
                    m_pWriter = Module1.zm(pBlock);
                    aCaptured = true;
                }
                else
                {
                    m_pWriter = null;
                    aCaptured = true;
                }
            }
            finally
            {
                if (!aCaptured)
                {
                    Module1.delete(pBlock);
                }
            }
        }

        private unsafe void destroy()
        {
            braletor.objectbuf.Writer* pWriter = m_pWriter;
            if (pWriter != null)
            {
                Module1.zn(pWriter);
                Module1.delete(pWriter);
            }
        }

        public unsafe bool open(string sFileName, bool bIsBinary, string sFileSchema, string sProductCode)
        {
            // fixed pins each string so its characters keep one address while the native call
            // reads them; a null string yields a null pointer.
            fixed (char* pFileName = sFileName, pFileSchema = sFileSchema, pProductCode = sProductCode)
            {
                return Module1.zo(m_pWriter, pFileName, bIsBinary, pFileSchema, pProductCode);
            }
        }

        public unsafe void close()
        {
            Module1.zp(m_pWriter);
        }

        public unsafe int writeEntity(Entity pEntity)
        {
            // pEntity must not be null, because getEntity is called on it directly.
            return Module1.zq(m_pWriter, pEntity.getEntity());
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                braletor.objectbuf.Writer* pWriter = m_pWriter;
                if (pWriter != null)
                {
                    Module1.zn(pWriter);
                    Module1.delete(pWriter);
                    // Clearing the field makes a second Dispose do nothing.
                    m_pWriter = null;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
