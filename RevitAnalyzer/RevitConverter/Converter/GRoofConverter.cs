using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;
using System.Linq;
using System;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GRoofConverter : GSlabChildConverter
    {
        override protected List<GDrawObject> getSlabChild(List<GDrawObject> converterObjs)
        {
            List<GDrawObject> converterRoofs = new List<GDrawObject>();
            // The element type name is read from the first element only, so every roof in this
            // batch gets that one name; an empty list gives no roofs.
            if (converterObjs.Count == 0)
            {
                return converterRoofs;
            }
            var tag = Revit2GFCCore.RevitController.ElementType(converterObjs.First().Origin.RvtEle);
            foreach (var converterObj in converterObjs)
            {
                // Anything that did not convert to a slab is dropped and does not come back as a
                // roof.
                var converterSlab = converterObj as GSlab;
                if (converterSlab != null)
                {
                    var converterRoof = new GRoof(converterSlab);
                    converterRoof.ElementType = GElementType.Normal_Roof;
                    converterRoof.DecorateName = tag.Name;
                    converterRoofs.Add(converterRoof);
                }
            }
            return converterRoofs;
        }
    }
}
