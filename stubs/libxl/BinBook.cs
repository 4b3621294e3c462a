// Stand-in for libxl.BinBook, the libxl workbook in the binary .xls format: an NPOI HSSF workbook.
using NPOI.HSSF.UserModel;

namespace libxl
{
    public class BinBook : Book
    {
        public BinBook()
            : base(new HSSFWorkbook())
        {
        }
    }
}
