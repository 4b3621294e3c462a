/*
 * Adds level queries to a tree-list row, checking the rows placed after or before it in the flat
 * item list of its TreeListView. Both queries scan outward from the item's own index and compare
 * each row's Level with the requested level. Both return false when the item is not in a list.
 */
using System;
using System.Windows.Forms;

namespace Revit2GFCControls
{
    public class MyListItem : TreeListViewItem
    {
        public MyListItem(string text1, int idx)
            : base(text1, idx)
        {
        }

        /// <summary>
        /// Scans forward and returns true when a row at the given level appears before any row
        /// shallower than that level. Example: asking for level 2 with the following levels 3, 2
        /// returns true; with 3, 1 it returns false at the level-1 row.
        /// </summary>
        public bool HasLevelAfterItem(int level)
        {
            if (null == base.TreeListView)
            {
                return false;
            }

            int the_level = this.Level;
            int cur_level;

            ListView listView = base.TreeListView;

            for (int i = base.Index + 1; i < listView.Items.Count; i++)
            {
                cur_level = ((TreeListViewItem)listView.Items[i]).Level;

                if (cur_level == level)
                {
                    // 存在同级
                    return true;
                }

                if (cur_level < level)
                {
                    // 已进入上位分支

                    return false;
                }

            }

            return false;   // 已到达最终子节点
        }

        /// <summary>
        /// Scans backward and returns true at the first earlier row whose level is at most the
        /// given level, so a shallower row also counts. It returns false only when no earlier row
        /// qualifies.
        /// </summary>
        public bool HasLevelBeforeItem(int level)
        {
            if (null == base.TreeListView)
            {
                return false;
            }

            int the_level = this.Level;
            int cur_level;
            ListView listView = base.TreeListView;

            for (int i = base.Index - 1; i > -1; i--)
            {
                cur_level = ((TreeListViewItem)listView.Items[i]).Level;

                if (cur_level <= level)
                {
                    // 存在同级

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否位于TreeListView中
        /// </summary>
        public bool IsInATreeListView
        {
            get
            {
                return (null != base.TreeListView);
            }
        }
    }
}
