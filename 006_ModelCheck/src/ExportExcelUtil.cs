/*
 * Writes check results from a CheckResultModel into a new Excel workbook through COM interop and
 * saves it. ExportExcel picks a header, sheet name and progress title by excelType, then walks the
 * Total list one row per result. For type 0 it reflects over each result's properties and lets
 * WriteCheckExcelContent decide which become columns and how their values read. For type 1 it
 * writes three fixed columns. The other helpers build headers, format single values for the report
 * layout, or list category, family and type matches on a second sheet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace ModelCheck
{
    public class ExportExcelUtil
    {
        /// <summary>
        /// 导出excel表检查结果
        /// </summary>
        public static bool ExportExcel(string path, CheckResultModel model, int excelType)
        {
            var list = model.Total;
            Excel.Application objApp = null;
            Excel.Workbook objWorkbook = null;
            Excel.Worksheet objSheet = null;
            try
            {
                objApp = new Excel.Application();
                objWorkbook = objApp.Workbooks.Add();
                objApp.Worksheets.Add();
                objSheet = objWorkbook.Worksheets[1];
                // An empty result list closes the workbook without saving and quits Excel, so no
                // file is written.
                if (list.Count == 0)
                {
                    objWorkbook.Close(false);
                    objApp.Quit();
                    return false;
                }
                ProgressBarForm progress = new ProgressBarForm();
                if (excelType == 0)
                {
                    CreateCheckExcelHeader(objSheet);
                    objSheet.Name = "模型检查结果";
                    progress.Text = "模型检查进度";
                }

                else
                {
                    CreateReportExcelHeader(objSheet);
                    objSheet.Name = "Report";
                    progress.Text = "Exporting report..";
                }
                // Property metadata comes from the first item and is reused for every row, so all
                // items are read through that one type.
                var properties = list[0].GetType().GetProperties().ToList();
                // Max equals the row count, so one Step per row ends exactly at Max.
                progress.Max = list.Count;
                progress.Min = 0;
                progress.StartPosition = FormStartPosition.CenterScreen;
                progress.Show();
                for (var i = 0; i < list.Count; i++)
                {
                    progress.Step();
                    // k is the output column; it moves only when a property is written, so skipped
                    // properties leave no empty column.
                    var k = 0;
                    if (excelType == 0)
                    {
                        foreach (var property in properties)
                        {
                            var name = property.Name;
                            var value = property.GetValue(list[i]);
                            // This cell is used only to set a column width, which applies to the
                            // whole column.
                            Excel.Range range = objSheet.Cells[i + 1, k + 1];
                            if (value == null)
                            {
                                value = "";
                            }
                            // WriteCheckExcelContent may replace value, e.g. a State of Auto
                            // becomes 自动修复, and returns false for property names outside its list.
                            bool isWrite = WriteCheckExcelContent(name, ref value, range);

                            if (isWrite)
                            {
                                // Data starts at row 2 because row 1 holds the header.
                                objSheet.Cells[i + 2, k + 1] = value.ToString();
                                k++;
                            }

                        }
                    }
                    if (excelType == 1)
                    {
                        //第一列写入构件ID
                        var colunm = 1;
                        // Report rows use the same offset: result i goes to row i + 2.
                        objSheet.Cells[i + 2, colunm].Value = list[i].CurElement;
                        colunm++;

                        //第二列写入构件类型
                        var range1 = objSheet.Cells[i + 2, colunm];
                        range1.Value = list[i].GLDType;
                        range1.ColumnWidth = 12;
                        colunm++;
                        //第三列写入描述
                        var range2 = objSheet.Cells[i + 2, colunm];
                        range2.Value = list[i].Descript;
                        range2.ColumnWidth = 50;
                    }
                }

                progress.Close();
                // xlShared saves the workbook in shared mode; every other option is left to
                // Excel's default through Missing.Value.
                objWorkbook.SaveAs(path, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlShared, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                // Making Excel visible hands the open workbook to the user instead of quitting the
                // process.
                objApp.Visible = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 导出所有的类融匹配结果
        /// </summary>
        /// <param name="objWorkbook"></param>
        static void ReportCategory(Excel.Workbook objWorkbook)
        {
            // Uses the second worksheet, so the workbook must already hold at least two.
            Excel.Worksheet table2 = objWorkbook.Worksheets[2];
            table2.Name = "类型匹配";
            table2.Cells[1, 1] = "族类别";
            table2.Cells[1, 2] = "族";
            table2.Cells[1, 3] = "族类型";
            table2.Cells[1, 4] = "算量模型";

            foreach (var item in Revit2GFCModel.RevitModel.Current().RevitDataCollection)
            {
                // index restarts at row 2 for each RevitData item in the collection.
                var index = 2;

                // Walks category, then its families, then their family types; index advances only
                // after a type that has a GLD type mapping is written, so the category and family
                // cells share that row.
                foreach (var category in item.CategoryTable)
                {
                    table2.Cells[index, 1] = category.Key.Name;

                    foreach (var family in category.Value)
                    {
                        table2.Cells[index, 2] = family.Name;

                        if (item.FamilyTable.ContainsKey(family))
                        {
                            foreach (var familyType in item.FamilyTable[family])
                            {
                                table2.Cells[index, 3] = familyType.Name;

                                if (item.GLDTypeTable.ContainsKey(familyType))
                                {
                                    table2.Cells[index, 4] = item.GLDTypeTable[familyType];
                                    index++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 构建检查结果Excel表格表头
        /// </summary>
        /// <param name="objsheet"></param>
        static void CreateCheckExcelHeader(Excel.Worksheet objsheet)
        {

            // The header row gets a light orange fill over columns 1 to 8; the eight titles match
            // the eight property names WriteCheckExcelContent accepts, and data lines up only if
            // GetProperties returns them in that order.
            objsheet.Range[objsheet.Cells[1, 1], objsheet.Cells[1, 8]].Interior.Color = Color.FromArgb(255, 204, 153).ToArgb();
            objsheet.Cells[1, 1] = "图元ID";
            objsheet.Cells[1, 2] = "检查项";
            objsheet.Cells[1, 3] = "相关图元ID";
            objsheet.Cells[1, 4] = "构件类型";
            objsheet.Cells[1, 5] = "描述";
            objsheet.Cells[1, 6] = "修复状态";
            objsheet.Cells[1, 7] = "是否忽略";
            objsheet.Cells[1, 8] = "是否完好";
        }


        /// <summary>
        /// 构建生成Excel表格表头
        /// </summary>
        /// <param name="objsheet"></param>
        static void CreateReportExcelHeader(Excel.Worksheet objsheet)
        {
            // Header for the three columns the excelType 1 branch fills: id, GLD type and
            // description.
            objsheet.Range[objsheet.Cells[1, 1], objsheet.Cells[1, 3]].Interior.Color = Color.FromArgb(255, 204, 153).ToArgb();
            objsheet.Cells[1, 1] = "Element ID";
            objsheet.Cells[1, 2] = "TME Element Type";
            objsheet.Cells[1, 3] = "Description";
        }


        /// <summary>
        /// 写入检查结果具体内容
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="value"></param>
        /// <param name="range"></param>
        private static bool WriteCheckExcelContent(string strName, ref object value, Excel.Range range)
        {
            try
            {
                //写入检查项
                if (strName == "Content") range.ColumnWidth = 20;

                //写入构件ID
                else if (strName == "CurElement")
                {

                }
                //写入相关构件的Id
                else if (strName == "Relations")
                {
                    range.ColumnWidth = 20;
                    var list = value as List<int>;
                    // The leading apostrophe makes Excel keep the ids as text; e.g. [12, 34]
                    // builds '12,34, and after trimming the trailing comma it becomes '12,34.
                    var str = "\'";
                    if (list.Count == 0)
                    {
                        value = "";
                    }
                    else
                    {
                        foreach (var i in list)
                        {
                            str += i + ",";
                        }
                        value = str.TrimEnd(',');
                    }

                }
                //写入构件类型
                else if (strName == "GLDType")
                {

                }
                //写入描述
                else if (strName == "Descript") range.ColumnWidth = 45;

                //写入修复状态
                else if (strName == "State")
                {
                    // Any state whose text is not exactly Auto is shown as manual repair.
                    value = value.ToString().Equals("Auto") ? "自动修复" : "手动修复";
                }
                //写入是否需要忽略
                else if (strName == "Ignore")
                {
                    // bool.ToString gives True or False, hence the case-insensitive compare; any
                    // other text reads as 否.
                    value = value.ToString().Equals("TRUE", StringComparison.OrdinalIgnoreCase) ? "是" : "否";
                }

                //写入是否完好
                else if (strName == "Perfect")
                {
                    value = value.ToString().Equals("TRUE", StringComparison.OrdinalIgnoreCase) ? "是" : "否";
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 导出结果的具体内容
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="value"></param>
        /// <param name="range"></param>
        private static bool WriteReportExcelContent(string strName, ref object value, Excel.Range range)
        {
            try
            {
                if (strName == "CurElement")
                {

                }
                else if (strName == "GLDType")
                {
                    if (string.IsNullOrEmpty(value.ToString()))
                    {
                        value = "无";
                    }
                    range.ColumnWidth = 12;
                }
                else if (strName == "Descript") range.ColumnWidth = 50;
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
