// Part of the stand-in for the host's API (Autodesk Revit).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the other elements whose solid shares volume with the given element's solid.</summary>
    public class ElementIntersectsElementFilter : ElementSlowFilter
    {
        private readonly Element element;

        public ElementIntersectsElementFilter(Element element)
        {
            this.element = element;
        }

        internal override bool Passes(Element other)
        {
            if (other.id == element.id) return false;
            Solid a = element.CreateSolid(Transform.Identity);
            Solid b = other.CreateSolid(Transform.Identity);
            if (a == null || b == null) return false;
            Solid common = BooleanOperationsUtils.ExecuteBooleanOperation(a, b, BooleanOperationsType.Intersect);
            return common != null && common.Volume > 1e-9;
        }
    }
}
