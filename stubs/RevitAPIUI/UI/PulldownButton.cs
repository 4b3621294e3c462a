// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonButton
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal PulldownButton(PulldownButtonData data)
            : base(data)
        {
        }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            PushButton button = new PushButton(buttonData);
            items.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems()
        {
            return new List<RibbonItem>(items);
        }
    }
}
