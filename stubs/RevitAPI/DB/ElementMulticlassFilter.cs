// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticlassFilter : ElementQuickFilter
    {
        private readonly List<Type> types;

        public ElementMulticlassFilter(IList<Type> typeList)
        {
            types = typeList.ToList();
        }

        internal override bool Passes(Element element)
        {
            return types.Any(t => t.IsInstanceOfType(element));
        }
    }
}
