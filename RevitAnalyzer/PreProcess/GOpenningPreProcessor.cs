/*
 * Deletes the given elements whose GLD type is one of the three listed names, and returns an empty
 * list so none of them enter the executor's result.
 */
using System;
using System.Collections.Generic;

namespace RevitAnalyzer.PreProcess
{
    /// <summary>
    /// 开洞优化
    /// </summary>
    class GOpenningPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            HashSet<Autodesk.Revit.DB.Element> _eles = new HashSet<Autodesk.Revit.DB.Element>(Revit2GFCModel.ElementComparer.Comparer);
            _eles.UnionWith(ranges);
            // The intersection keeps only elements that were both passed in and returned by
            // FilterElementByGLDType for these names.
            _eles.IntersectWith(data.FilterElementByGLDType(new string[]{"门","窗","墙洞"}));

            foreach (Autodesk.Revit.DB.Element ele in _eles)
            {
                // A failed delete is ignored so the remaining elements are still attempted.
                try
                {
                    data.Document.Delete(ele.Id);
                }
                catch(Exception exp)
                {}
            }

            return new List<Autodesk.Revit.DB.Element>();
        }
    }
}
