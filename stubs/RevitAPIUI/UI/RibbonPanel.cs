// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; }

        public string Title { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// The item is appended even when its name is already on the panel, while Revit rejects a
        /// duplicate name with an ArgumentException.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = RibbonItem.Create(itemData);
            items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3)
        {
            return new List<RibbonItem> { AddItem(item1), AddItem(item2), AddItem(item3) };
        }

        public IList<RibbonItem> GetItems()
        {
            return new List<RibbonItem>(items);
        }
    }
}
