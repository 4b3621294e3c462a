/*
 * Exports component property tables to an Excel workbook through libxl, one sheet per dictionary
 * key. WriteGFCEntity creates the book and calls setHeader for each sheet to lay out the column
 * names. It then writes one row per component. Both methods take the column order from the same
 * six common properties, followed by the first component's remaining keys, so header and data
 * columns line up. The workbook is saved to the given path once every sheet is written.
 */
using System.Collections.Generic;
using System.Linq;
using libxl;
using braletor.objectbufnet;
namespace Revit2GFCWriterGQI
{
    public class GfcVisualWriter
    {
        /// <summary>
        /// Fixed leading columns, in this order, on every sheet; keys in this list are skipped when
        /// the remaining columns are taken from a component, so none of them appears twice.
        /// </summary>
        private List<string> commomProp = new List<string>() { "专业", "GQI构件类型", "名称", "REVITID", "所属楼层", "清单编码" };
        /// <summary>
        /// Each list in datas must hold at least one component, because First() throws on an empty
        /// sequence; the first component alone decides which extra columns a sheet gets.
        /// </summary>
        public void WriteGFCEntity(string filePath, Dictionary<string, List<Dictionary<string, object>>> datas)
        {
            try
            {
                Book book = new BinBook();
                book.setKey(strExcelKeyName, strExcelKeyValue);
                foreach (var item in datas)
                {
                    var sheet = book.addSheet(item.Key);
                    // The component count plus the header row sets the height of the autofit area.
                    setHeader(sheet, item.Value.First(), item.Value.Count());
                    int col = 1;
                    // The header sits at row index 1, so data starts at 2; col goes back to 1
                    // after every row.
                    int row = 2;
                    foreach (var data in item.Value)
                    {
                        foreach (var f in commomProp)
                        {
                            string value = string.Empty;
                            // Missing or null values become empty cells, so the columns after them
                            // stay aligned with the header.
                            if (data.ContainsKey(f) && data[f] != null)
                            {
                                value = data[f].ToString();
                            }
                            sheet.writeStr(row, col, value);
                            col++;
                        }
                        // Other properties follow the header's order (the first component's keys),
                        // from column 7 since there are six common columns.
                        foreach (var prop in item.Value.First())
                        {
                            if (commomProp.Contains(prop.Key))
                            {
                                continue;
                            }
                            else
                            {
                                // Keys that a later component has but the first one lacks are
                                // never written; keys it lacks get an empty cell.
                                if (!data.ContainsKey(prop.Key) || data[prop.Key] == null)
                                {
                                    sheet.writeStr(row, col, string.Empty);
                                }
                                else
                                {
                                    sheet.writeStr(row, col, data[prop.Key].ToString());
                                }
                                col++;
                            }

                        }
                        row++;
                        col = 1;
                    }
                }
                // Nothing is saved until every sheet is filled, so an exception earlier means save
                // is never called.
                book.save(filePath);
            }
            catch (System.Exception)
            {
                throw;
            }

        }
        private void setHeader(Sheet sheet, Dictionary<string, object> data, int rowCount)
        {
            int col = 1;
            foreach (var item in commomProp)
            {
                sheet.writeStr(1, col, item);
                col++;
            }
            foreach (var item in data)
            {
                if (commomProp.Contains(item.Key))
                {
                    continue;
                }
                else
                {
                    sheet.writeStr(1, col, item.Key);
                    col++;
                }
            }
            // Example: 3 components and 2 extra keys leave col at 9, so the autofit area spans
            // rows 1 to 4 and columns 1 to 10.
            sheet.setAutoFitArea(1, 1, rowCount + 1, col + 1);
        }
        public const string strExcelKeyName = "Sample User";
        public const string strExcelKeyValue = "YOUR_LIBXL_LICENSE_KEY";
    }
}
