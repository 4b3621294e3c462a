namespace braletor.objectbufnet
{
    using System;

    public class Writer : IDisposable
    {
        private unsafe braletor.objectbuf.Writer* m_pWriter;

        public unsafe Writer()
        {
            braletor.objectbuf.Writer* @new = (braletor.objectbuf.Writer*)Module1.@new(8L);
            // aCaptured becomes true once the result is stored in m_pWriter; if Module1.zm throws
            // first, the finally block deletes the raw block.
            bool aCaptured = false;
            try
            {
                // A null result leaves m_pWriter null; Dispose and destroy skip it, while close
                // and writeEntity pass it on as is.
                if (@new != null)
                {
                    m_pWriter = Module1.zm(@new);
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
                    Module1.delete(@new);
                }
            }
        }

        private unsafe void destroy()
        {
            braletor.objectbuf.Writer* pthis = m_pWriter;
            if (pthis != null)
            {
                Module1.zn(pthis);
                Module1.delete(pthis);
            }
        }

        public unsafe bool open(string sFileName, bool bIsBinary, string sFileSchema, string sProductCode)
        {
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
            return Module1.zq(m_pWriter, pEntity.getEntity());
        }

        protected virtual unsafe void Dispose(bool s)
        {
            if (s)
            {
                braletor.objectbuf.Writer* pthis = m_pWriter;
                if (pthis != null)
                {
                    Module1.zn(pthis);
                    Module1.delete(pthis);
                    // Clearing the field turns a repeated Dispose into a no-op instead of a second
                    // delete.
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
