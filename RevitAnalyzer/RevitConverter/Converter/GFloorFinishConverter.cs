using Revit2GFCCore;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GFloorFinishConverter : GSlabChildConverter
    {

        protected override List<GDrawObject> getSlabChild(List<GDrawObject> converterObjs)
        {
            List<GDrawObject> res = new List<GDrawObject>();
            // The type is read from the first object only, so every finish in the list gets that
            // type's name; an empty list gives no finishes.
            if (converterObjs.Count == 0)
            {
                return res;
            }
            var flrFshTag = RevitController.ElementType(converterObjs.First().Origin.RvtEle);
            foreach (var item in converterObjs)
            {
                var sla = item as GSlab;
                if (sla != null)
                {
                    // Items that are not GSlab are dropped from the result.
                    GFloorFinish objFlrFsh = new GFloorFinish(sla);
                    objFlrFsh.ElementType = GElementType.Normal_FloorFinish;
                    objFlrFsh.DecorateName = flrFshTag.Name;
                    res.Add(objFlrFsh);
                }
            }
            return res;
        }
    }
}
