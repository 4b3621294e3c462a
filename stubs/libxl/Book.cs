// Stand-in for libxl.Book, the workbook of the libxl Excel library: sheets are added to an NPOI
// workbook, which save writes out. setKey takes the licence name and key and checks nothing.
using System.IO;
using NPOI.SS.UserModel;

namespace libxl
{
    public abstract class Book
    {
        private readonly IWorkbook m_workbook;

        protected Book(IWorkbook workbook)
        {
            m_workbook = workbook;
        }

        public void setKey(string name, string key)
        {
        }

        public Sheet addSheet(string name)
        {
            return new Sheet(m_workbook.CreateSheet(name));
        }

        /// <summary>
        /// Writes the workbook to the file; false when the file cannot be written.
        /// </summary>
        public bool save(string filename)
        {
            try
            {
                using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    m_workbook.Write(stream);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
