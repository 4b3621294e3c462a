/*
 * Deletes the given elements of GLD type "集水坑", then returns the elements from the same input
 * whose type is one of the two other listed names. Only those returned elements enter the
 * executor's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.PreProcess
{
    /// <summary>
    /// 前处理器
    /// </summary>
    class GSumpPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            {
                HashSet<Autodesk.Revit.DB.Element> _eles = new HashSet<Autodesk.Revit.DB.Element>(Revit2GFCModel.ElementComparer.Comparer);
                _eles.UnionWith(ranges);
                // The intersection limits the deletion to elements that were both passed in and of
                // this type.
                _eles.IntersectWith(data.FilterElementByGLDType(new string[] { "集水坑" }));

                foreach (Autodesk.Revit.DB.Element _e in _eles)
                {
                    try
                    {
                        // A failing delete is skipped so the remaining elements are still tried.
                        data.Document.Delete(_e.Id);
                    }
                    catch( Exception exp)
                    { 
                    }
                }
            }

            {
                HashSet<Autodesk.Revit.DB.Element> _result = new HashSet<Autodesk.Revit.DB.Element>(Revit2GFCModel.ElementComparer.Comparer);
                _result.UnionWith(ranges);
                // Starts again from the original input, not from the deleted set. The result is
                // whatever of that input matches the two listed type names.
                _result.IntersectWith(data.FilterElementByGLDType(new string[] { "筏板基础", "桩承台" }));

                return _result.ToList();
            }
        }
    }
}
