/*
 * Runs a fixed chain of preprocessors over the same input elements and merges what each returns
 * into one deduplicated list. Order matters, because several processors delete elements or retype
 * them, and each later processor sees only elements that are still valid in the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitAnalyzer.PreProcess
{
    /// <summary>
    /// 前处理器
    /// </summary>
    public class GPreProcessExecutor
    {
        /// <summary>
        /// 预处理器集合
        /// </summary>
        List<GPreProssor> _preprocessors = new List<GPreProssor>();


        public GPreProcessExecutor()
        {
            // Sweeps and reveals are cleared first, and openings and sumps are deleted, before
            // walls and slabs are unjoined.
            _preprocessors.Add(new GWallSweepPreProcessor());
            _preprocessors.Add(new GOpenningPreProcessor());
            _preprocessors.Add(new GCurtainPreProcessor());
            _preprocessors.Add(new GSumpPreProcessor());
            _preprocessors.Add(new GWallPreProcessor());
            _preprocessors.Add(new GSlabPreProcessor());
            _preprocessors.Add(new GRoofPreProcessor());
       
        }

        /// <summary>
        /// 前处理器执行
        /// </summary>
        public IList<Autodesk.Revit.DB.Element> Execute(RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            HashSet<Autodesk.Revit.DB.Element> _elements = new HashSet<Autodesk.Revit.DB.Element>(ElementComparer.Comparer);
            // Any exception escaping a processor ends the whole chain, but elements gathered from
            // earlier processors are still returned.
            try
            {
                foreach (GPreProssor processor in _preprocessors)
                {
                    // Re-filtering by IsValidObject on every pass drops elements deleted by
                    // earlier processors, so later ones never receive them.
                    IList<Autodesk.Revit.DB.Element> _result = processor.Handle(data, ranges.Where(ele => ele.IsValidObject).ToList());

                    _elements.UnionWith(_result);
                }

            }
            catch (Exception exp)
            {
            }

            return _elements.ToList();
        }
    }
}
