/*
 * Builds a two-column DataTable from a CheckResultModel to supply the entries of a filter list in
 * the model-check report. The first row is always the select-all entry with index 0. The values
 * from one of the model's filter lists follow, numbered from 1. Type 0 takes the values from
 * FilterNORMERIXType and type 1 from FilterContent. Any other type gives a table holding only the
 * select-all row.
 */
using Autodesk.Revit.UI;
using Revit2GFCControls.ModelCheckReport.Models;
using Revit2GFCControls.ModelCheckReport.Utility;
using ModelCheck;
using Revit2GFCModel;
using System.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;

namespace Revit2GFCControls.ModelCheckReport.Services
{
    class DataService
    {
        public static DataTable CreateDataSource(CheckResultModel resultInstance, int type)
        {
            DataTable table = new DataTable();
            table.Columns.Add("序号", typeof(int));
            table.Columns.Add("值", typeof(string));
            DataRow row = table.NewRow();
            row["序号"] = 0;
            row["值"] = "全选";
            table.Rows.Add(row);
            switch (type)
            {
                case 0:
                    var normerixTypes = resultInstance.FilterNORMERIXType();
                    for (int i = 0; i < normerixTypes.Count; i++)
                    {
                        DataRow row1 = table.NewRow();
                        // Example: for a list ["A","B"] the rows are 0 全选, 1 A, 2 B, so each row's
                        // index minus one is its position in the source list.
                        row1["序号"] = i + 1;
                        row1["值"] = normerixTypes[i];
                        table.Rows.Add(row1);
                    }
                    break;
                case 1:
                    var contents = resultInstance.FilterContent();
                    for (int j = 0; j < contents.Count; j++)
                    {
                        DataRow row2 = table.NewRow();
                        row2["序号"] = j + 1;
                        row2["值"] = contents[j];
                        table.Rows.Add(row2);
                    }
                    break;
                default:
                    break;
            }
            return table;
        }
    }
}
