// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A view: its hidden elements and per-element overrides (changed inside transactions).</summary>
    public class View : Element
    {
        internal HashSet<ElementId> hidden = new HashSet<ElementId>();
        internal HashSet<ElementId> hiddenCategories = new HashSet<ElementId>();
        internal Dictionary<ElementId, OverrideGraphicSettings> overrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        internal ViewDetailLevel detailLevel = ViewDetailLevel.Coarse;
        internal DisplayStyle displayStyle = DisplayStyle.Shading;
        internal bool isTemplate;

        internal View()
        {
        }

        public bool IsTemplate => isTemplate;

        public Level GenLevel => doc.GetElement(levelId) as Level;

        public string ViewName
        {
            get { return Name; }
            set { Name = value; }
        }

        public ViewDetailLevel DetailLevel
        {
            get { return detailLevel; }
            set
            {
                Changing();
                detailLevel = value;
            }
        }

        public DisplayStyle DisplayStyle
        {
            get { return displayStyle; }
            set
            {
                Changing();
                displayStyle = value;
            }
        }

        /// <summary>
        /// Ids are added with no check, while Revit's HideElements throws an ArgumentException for
        /// an element that is not in the document or cannot be hidden.
        /// </summary>
        public void HideElements(ICollection<ElementId> elementIdSet)
        {
            Changing();
            hidden.UnionWith(elementIdSet);
        }

        public void UnhideElements(ICollection<ElementId> elementIdSet)
        {
            Changing();
            hidden.ExceptWith(elementIdSet);
        }

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            Changing();
            if (hide)
                hiddenCategories.Add(categoryId);
            else
                hiddenCategories.Remove(categoryId);
        }

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId)
        {
            return overrides.TryGetValue(elementId, out OverrideGraphicSettings o) ? new OverrideGraphicSettings(o) : new OverrideGraphicSettings();
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Changing();
            overrides[elementId] = new OverrideGraphicSettings(overrideGraphicSettings);
        }

        internal override void CopyState()
        {
            base.CopyState();
            hidden = new HashSet<ElementId>(hidden);
            hiddenCategories = new HashSet<ElementId>(hiddenCategories);
            overrides = overrides.ToDictionary(o => o.Key, o => o.Value);
        }
    }
}
