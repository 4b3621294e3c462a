using System.Collections.Generic;
using System.Windows.Forms;
using Revit2GFCModel;

namespace Revit2GFCControls.NavigationPage
{
    /// <summary>
    /// Element conversion page of the MEP product. A type row may show its system type after
    /// the name, as "Name(System)"; renaming keeps that part.
    /// </summary>
    public class Step2_GQI : Step2
    {
        /// <summary>
        /// The row text without its trailing "(...)": "Pipe(Hot)" gives "Pipe".
        /// </summary>
        public string GetOriginalName(string text)
        {
            return text.Substring(0, text.Length - GetPosfix(text).Length);
        }

        /// <summary>
        /// The trailing "(...)" of the row text, or "" when there is none.
        /// </summary>
        public string GetPosfix(string text)
        {
            int index = text.LastIndexOf('(');
            if (index <= 0 || !text.EndsWith(")"))
            {
                return "";
            }
            return text.Substring(index);
        }
    
        /// <summary>
        /// Records, for each row of the tree that shows the renamed type (the same type id under
        /// another name), the new tag it takes.
        /// </summary>
        public void SetRelatedMepCurves(TreeListView treeList, FamilyTag renamed, ref Dictionary<FamilyTag, FamilyTag> related)
        {
            foreach (TreeListViewItem item in AllItems(treeList.Items))
            {
                FamilyTag tag = item.Tag as FamilyTag;
                if (tag != null && tag.ID == renamed.ID && tag.Name != renamed.Name)
                {
                    related[tag] = renamed;
                }
            }
        }

        /// <summary>
        /// Gives each row whose tag is a key of renamed the new tag and name, keeping its posfix.
        /// </summary>
        public void ChangedDeviceName(TreeListView treeList, Dictionary<FamilyTag, FamilyTag> renamed)
        {
            foreach (TreeListViewItem item in AllItems(treeList.Items))
            {
                FamilyTag tag = item.Tag as FamilyTag;
                if (tag != null && renamed.ContainsKey(tag))
                {
                    item.SubItems[0].Text = renamed[tag].Name + GetPosfix(item.SubItems[0].Text);
                    item.Tag = renamed[tag];
                }
            }
        }

        private static List<TreeListViewItem> AllItems(TreeListViewItemCollection items)
        {
            List<TreeListViewItem> list = new List<TreeListViewItem>();
            foreach (TreeListViewItem item in items)
            {
                list.Add(item);
                list.AddRange(AllItems(item.Items));
            }
            return list;
        }
    }
}
