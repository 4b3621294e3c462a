/*
 * Writes every check result of a CheckResultModel into one sheet of a binary Excel workbook
 * through the libxl library, and saves the workbook at the given path. excelType picks the layout.
 * A value of 0 writes a check header and eight columns per result. Any other value writes the
 * three-column report header, and result rows for that layout are written only when the value is
 * 1. A progress form is shown while rows are written and is closed before the file is saved.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer;
using System.Windows.Forms;
namespace ModelCheck
{
    public class ExportExcelUtil
    {
        /// <summary>
        /// Name and key handed to libxl's setKey before any sheet is added.
        /// </summary>
        public const string strExcelKeyName = "YOUR_LIBXL_LICENSE_NAME";
        public const string strExcelKeyValue = "YOUR_LIBXL_LICENSE_KEY";

        /// <summary>
        /// Returns false when model.Total is empty, in which case no workbook is created and
        /// nothing is written. Otherwise it returns true after saving.
        /// </summary>
        public static bool ExportExcel(string path, CheckResultModel model,int excelType)
        {
            List<CheckResult> lst = model.Total;

            if (lst.Count == 0)
            {
                return false;
            }

            libxl.Book book = new libxl.BinBook();
            book.setKey(strExcelKeyName, strExcelKeyValue);
            libxl.Sheet sheet = null;
            ProgressBarForm progBar = new ProgressBarForm();
            if (excelType == 0)
            {
                sheet = book.addSheet("模型检查结果");//add new sheet
                CreateCheckExcelHeader(sheet);
                progBar.Text = "模型检查进度";
            }
            else
            {
                sheet = book.addSheet("导出报告结果");//add new sheet
                CreateReportExcelHeader(sheet);
                progBar.Text = "导出报告进度";
            }

            progBar.Max = lst.Count;
            progBar.Min = 0;
            progBar.StartPosition = FormStartPosition.CenterScreen;
            progBar.Show();

            // The header sits in row 1, so result i goes to row i+2. The variable row holds the
            // column index: it starts at 1 and advances by one for each value written.
            for (int i = 0; i < lst.Count; i++)
            {
                string str = "";
                progBar.Step(1);
                int row = 1;
                if (excelType == 0)
                {
                    sheet.writeStr(i + 2, row, lst[i].CurElement.ToString());
                    row++;
                    sheet.writeStr(i + 2, row, lst[i].Content); row++;
                    List<int> idList = new List<int>();
                    foreach (var item in lst[i].Relations)
                    {
                        idList.Add(item.Id);
                    }
                    {
                        // Relation ids are joined after a leading apostrophe. For ids 12 and 34,
                        // strIds grows from "'" to "'12,34," and is trimmed to "'12,34". With no
                        // relations, the cell gets an empty string.
                        string strIds = "'";
                        if (idList.Count == 0)
                        {
                            str = "";
                        }
                        else
                        {
                            foreach (var item in idList)
                            {
                                strIds += item.ToString() + ",";
                            }
                            str = strIds.TrimEnd(',');
                        }
                        sheet.writeStr(i + 2, row, str); row++;
                        sheet.writeStr(i + 2, row, lst[i].GLDType); row++;
                        sheet.writeStr(i + 2, row, lst[i].Descript); row++;
                        // Any state other than Auto is reported as manual repair.
                        str = (lst[i].State == RepairState.Auto ? "自动修复" : "手动修复");
                        sheet.writeStr(i + 2, row, str); row++;
                        str = (lst[i].Ignore ? "是" : "否");
                        sheet.writeStr(i + 2, row, str); row++;
                        str = (lst[i].Perfect ? "是" : "否");
                        sheet.writeStr(i + 2, row, str);
                    }
                }
                // Report layout, in which a null or empty GLD type is written as "无".
                if (excelType == 1)
                {
                    sheet.writeStr(i + 2, row, lst[i].CurElement.ToString()); row++;
                    str = lst[i].GLDType;
                    if (string.IsNullOrEmpty(str))
                    {
                        str = "无";
                    }
                    sheet.writeStr(i + 2, row, str); row++;
                    sheet.writeStr(i + 2, row, lst[i].Descript);
                }
            }
            // Auto-fit covers the header row and all result rows across columns 1 to 8, including
            // for the three-column report.
            sheet.setAutoFitArea(1, 1, lst.Count + 2, 8);
            progBar.Close();
            book.save(path);
            return true;
        }

        private static void CreateCheckExcelHeader(libxl.Sheet sheet)
        {
            sheet.writeStr(1, 1, "图元ID");
            sheet.writeStr(1, 2, "检查项");
            sheet.writeStr(1, 3, "相关图元ID");
            sheet.writeStr(1, 4, "构件类型");
            sheet.writeStr(1, 5, "描述");
            sheet.writeStr(1, 6, "修复状态");
            sheet.writeStr(1, 7, "是否忽略");
            sheet.writeStr(1, 8, "是否完好");
        }

        private static void CreateReportExcelHeader(libxl.Sheet sheet)
        {
            sheet.writeStr(1, 1, "图元ID");
            sheet.writeStr(1, 2, "算量构件类型");
            sheet.writeStr(1, 3, "描述");
        }
    }
}
