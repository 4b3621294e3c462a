// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = (data as ButtonData)?.Text ?? data.Name;
            ToolTip = data.ToolTip;
        }

        public string Name { get; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        /// <summary>Makes the item for the data: a push or a pulldown button.</summary>
        internal static RibbonItem Create(RibbonItemData data)
        {
            if (data is PushButtonData push) return new PushButton(push);
            if (data is PulldownButtonData pulldown) return new PulldownButton(pulldown);
            throw new Autodesk.Revit.Exceptions.ArgumentException("Unknown ribbon item data.");
        }
    }
}
