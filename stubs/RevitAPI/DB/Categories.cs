// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The document's categories: every built-in category, named as the model file says (else by its id name without "OST_").</summary>
    public class Categories : IEnumerable
    {
        private readonly List<Category> items = new List<Category>();

        internal Categories(IDictionary<string, object> names)
        {
            foreach (BuiltInCategory bic in Enum.GetValues(typeof(BuiltInCategory)))
            {
                if (bic == BuiltInCategory.INVALID) continue;
                string name = names != null && names.TryGetValue(bic.ToString(), out object n) ? (string)n : bic.ToString().Substring(4);
                items.Add(new Category(bic, name));
            }
        }

        public Category get_Item(BuiltInCategory categoryId)
        {
            return Find((int)categoryId);
        }

        internal Category Find(int id)
        {
            return items.FirstOrDefault(c => c.Id.IntegerValue == id);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
