/*
 * Turns slab draw objects into hung ceiling objects. Each one is marked as a normal hung ceiling
 * and named after the element type of the first object in the list.
 */
using Revit2GFCCore;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GHungCeilingConverter : GSlabChildConverter
    {
        protected override List<GDrawObject> getSlabChild(List<GDrawObject> converterObjs)
        {
            List<GDrawObject> res = new List<GDrawObject>();
            // The first object's type names every ceiling in the list; an empty list gives none.
            if (converterObjs.Count == 0)
            {
                return res;
            }
            var flrFshTag = RevitController.ElementType(converterObjs.First().Origin.RvtEle);
            foreach (var item in converterObjs)
            {
                // Items that aren't GSlab are skipped, so the result can be shorter than the
                // input.
                var sla = item as GSlab;
                if (sla != null)
                {
                    GHungCeiling objFlrFsh = new GHungCeiling(sla);
                    objFlrFsh.ElementType = GElementType.Normal_HungCeiling;
                    objFlrFsh.DecorateName = flrFshTag.Name;
                    res.Add(objFlrFsh);
                }
            }
            return res;
        }
    }
}
