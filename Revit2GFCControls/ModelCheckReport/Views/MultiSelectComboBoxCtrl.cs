/*
 * A combo box whose drop-down lists one check box per row of a DataTable, with the value and
 * display columns named by SelectedValuePath and DisplayMemberPath. Setting DataSource clears the
 * selection and rebuilds the list. Each click updates SelectedValues and SelectedDisplays and
 * rebuilds the list again, as does opening the drop-down, so the boxes are redrawn from the
 * selection lists rather than kept from before.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Revit2GFCControls.ModelCheckReport.Views
{
    /// <summary>
    /// A drop-down list of check boxes over the rows of DataSource. The row whose value is 0 is
    /// the select-all entry; SelectedValues and SelectedDisplays hold the other rows ticked.
    /// </summary>
    public class MultiSelectComboBoxCtrl : UserControl
    {
        private DataTable m_dataSource;

        public MultiSelectComboBoxCtrl()
        {
            PopBox = new ComboBox();
            PopBox.DropDownOpened += (s, e) => Fill();
            Content = PopBox;
        }

        public ComboBox PopBox { get; private set; }

        public string DisplayMemberPath { get; set; }

        public string SelectedValuePath { get; set; }

        public List<object> SelectedValues { get; } = new List<object>();

        public List<string> SelectedDisplays { get; } = new List<string>();

        public DataTable DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                SelectedValues.Clear();
                SelectedDisplays.Clear();
                Fill();
            }
        }

        private IEnumerable<DataRow> Rows
        {
            get { return m_dataSource == null ? Enumerable.Empty<DataRow>() : m_dataSource.Rows.Cast<DataRow>(); }
        }

        private bool IsSelectAll(object value)
        {
            // A null value also gives 0 and so counts as select-all, while a value Convert.ToInt32
            // cannot convert throws.
            return Convert.ToInt32(value) == 0;
        }

        private void Fill()
        {
            PopBox.Items.Clear();
            // Without both column names there is nothing to read from a row, so the list stays
            // empty.
            if (string.IsNullOrEmpty(SelectedValuePath) || string.IsNullOrEmpty(DisplayMemberPath))
            {
                return;
            }
            foreach (DataRow row in Rows)
            {
                object value = row[SelectedValuePath];
                CheckBox check = new CheckBox();
                check.Tag = value;
                check.Content = row[DisplayMemberPath].ToString();
                // The select-all box is ticked only when every other row is selected: with four
                // rows, one of them select-all, it needs three selected values.
                check.IsChecked = IsSelectAll(value) ? SelectedValues.Count == m_dataSource.Rows.Count - 1 : SelectedValues.Contains(value);
                check.Click += ckb_CobItem_Click;
                PopBox.Items.Add(check);
            }
            // The closed box shows the selected display texts joined by commas, e.g. "A,B".
            PopBox.Text = string.Join(",", SelectedDisplays);
        }

        /// <summary>
        /// Ticking the select-all entry selects every row, clearing it selects none; any other
        /// entry selects or drops its own row.
        /// </summary>
        public void ckb_CobItem_Click(object sender, RoutedEventArgs e)
        {
            CheckBox check = sender as CheckBox;
            bool isChecked = check.IsChecked == true;
            if (IsSelectAll(check.Tag))
            {
                SelectedValues.Clear();
                SelectedDisplays.Clear();
                if (isChecked)
                {
                    // The rows are re-read from the table, so the lists follow the table's order
                    // and skip the select-all row.
                    foreach (DataRow row in Rows.Where(x => !IsSelectAll(x[SelectedValuePath])))
                    {
                        SelectedValues.Add(row[SelectedValuePath]);
                        SelectedDisplays.Add(row[DisplayMemberPath].ToString());
                    }
                }
            }
            else if (isChecked && !SelectedValues.Contains(check.Tag))
            {
                SelectedValues.Add(check.Tag);
                SelectedDisplays.Add(check.Content.ToString());
            }
            else if (!isChecked)
            {
                SelectedValues.Remove(check.Tag);
                // Display texts are removed by text, so when two rows share a display text the
                // first match is the one removed.
                SelectedDisplays.Remove(check.Content.ToString());
            }
            Fill();
        }
    }
}
