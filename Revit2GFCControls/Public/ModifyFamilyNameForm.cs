/*
 * Renames the element types of a RevitData model in two stages. The find/replace, prefix and
 * suffix buttons change only the text of the ticked rows, and nothing reaches the document until
 * 完成. 完成 renames, in one transaction, each type whose row text differs from its current name, then
 * closes with OK. Closing any other way discards the row edits.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Form = System.Windows.Forms.Form;
using View = System.Windows.Forms.View;

namespace Revit2GFCControls
{
    /// <summary>
    /// Renames the element types of one model: the ticked rows take a replacement, a prefix or a
    /// suffix, and 完成 writes the row names into the document as the types' names.
    /// </summary>
    public class ModifyFamilyNameForm : Form
    {
        private RevitData m_data;
        private ListView m_typeList = new ListView();
        private TextBox m_oldName = new TextBox();
        private TextBox m_newName = new TextBox();
        private TextBox m_prefix = new TextBox();
        private TextBox m_posfix = new TextBox();

        public ModifyFamilyNameForm(RevitData data)
        {
            m_data = data;
            Text = "修改族类型名称";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 420);
            m_typeList.View = View.Details;
            m_typeList.CheckBoxes = true;
            m_typeList.FullRowSelect = true;
            m_typeList.Columns.Add("族类型", 300);
            m_typeList.SetBounds(8, 8, 300, 404);
            // Rows are sorted by name and keep their FamilyTag, whose ID finds the type again when
            // the names are written.
            foreach (FamilyTag tag in data.SymbolTable.Keys.OrderBy(x => x.Name))
            {
                ListViewItem item = m_typeList.Items.Add(tag.Name);
                item.Tag = tag;
            }
            Controls.Add(m_typeList);
            AddRow("查找", m_oldName, 8);
            AddRow("替换为", m_newName, 38);
            // With an empty search text the row is left as it is; otherwise every occurrence is
            // replaced, e.g. "Wall 200" with 200 → 250 becomes "Wall 250".
            AddButton("替换", 68, () => Rename(x => string.IsNullOrEmpty(m_oldName.Text) ? x : x.Replace(m_oldName.Text, m_newName.Text)));
            AddRow("前缀", m_prefix, 110);
            // Each click adds the text again, so clicking twice with prefix "A-" turns "Pipe" into
            // "A-A-Pipe".
            AddButton("加前缀", 140, () => Rename(x => m_prefix.Text + x));
            AddRow("后缀", m_posfix, 182);
            AddButton("加后缀", 212, () => Rename(x => x + m_posfix.Text));
            AddButton("完成", 389, Finish);
        }

        private void AddRow(string text, TextBox box, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(318, top + 3, 60, 20);
            box.SetBounds(380, top, 170, 23);
            Controls.Add(label);
            Controls.Add(box);
        }

        private void AddButton(string text, int top, System.Action click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(475, top, 75, 23);
            button.Click += (s, e) => click();
            Controls.Add(button);
        }

        private void Rename(System.Func<string, string> rename)
        {
            // Only ticked rows change; unticked rows keep their text.
            foreach (ListViewItem item in m_typeList.CheckedItems)
            {
                item.Text = rename(item.Text);
            }
        }

        /// <summary>
        /// Each row whose text differs from its type's name renames that type; a name the
        /// document refuses leaves that type as it was.
        /// </summary>
        private void Finish()
        {
            Document doc = m_data.Document;
            // All renames share one transaction, which is committed after the loop.
            Transaction transaction = new Transaction(doc, "Change elementType name");
            transaction.Start();
            foreach (ListViewItem item in m_typeList.Items)
            {
                FamilyTag tag = item.Tag as FamilyTag;
                Element element = doc.GetElement(new ElementId(tag.ID));
                // A type no longer in the document, or one whose row still shows its name, is
                // skipped.
                if (element == null || element.Name == item.Text)
                {
                    continue;
                }
                try
                {
                    element.Name = item.Text;
                }
                catch (System.Exception)
                {
                    // The row goes back to the document's name, so the list matches the model
                    // after a refused rename. The other types are still renamed and committed.
                    item.Text = element.Name;
                }
            }
            transaction.Commit();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
