// Stand-in for libxl.Sheet, a sheet of the libxl Excel library, on an NPOI sheet. Rows and
// columns count from 0, as in libxl.
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace libxl
{
    public class Sheet
    {
        private readonly ISheet m_sheet;

        internal Sheet(ISheet sheet)
        {
            m_sheet = sheet;
        }

        public bool writeStr(int row, int col, string value)
        {
            IRow sheetRow = m_sheet.GetRow(row) ?? m_sheet.CreateRow(row);
            ICell cell = sheetRow.GetCell(col) ?? sheetRow.CreateCell(col);
            cell.SetCellValue(value);
            return true;
        }

        /// <summary>
        /// Fits the width of each column from colFirst to colLast to its longest text in the rows
        /// from rowFirst to rowLast.
        /// </summary>
        public void setAutoFitArea(int rowFirst, int colFirst, int rowLast, int colLast)
        {
            for (int col = colFirst; col <= colLast; col++)
            {
                double width = SheetUtil.GetColumnWidth(m_sheet, col, false, rowFirst, rowLast);
                if (width > 0)
                {
                    m_sheet.SetColumnWidth(col, (int)System.Math.Min(width * 256, 255 * 256));
                }
            }
        }
    }
}
