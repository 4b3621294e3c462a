/*
 * Sends Update, Repair and Location for a check result to the processor registered for its
 * CheckKind, and falls back to GDefautProcessor for any kind not in the table. A single instance,
 * created on first request, holds the table, which is filled once in the private constructor.
 */
using System.Collections.Generic;

using RevitAnalyzer;
using RevitAnalyzer.RevitConverter;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCModel;

using ModelCheck.GChecker;

namespace ModelCheck
{
    class GProcessorExcutor 
    {
        private Dictionary<CheckKind, GProcessor> _table = new Dictionary<CheckKind, GProcessor>();

        private GProcessor _default = new GDefautProcessor();

        /// <summary>
        /// Created on the first GetInstance call and returned on every later call.
        /// </summary>
        private static GProcessorExcutor g_Excutor = null;
        public static GProcessorExcutor GetInstance()
        {
            if (null == g_Excutor)
            {
                g_Excutor = new GProcessorExcutor();
            }
            return g_Excutor;
        }

        private GProcessorExcutor()
        { 
             register();
        }

        private void register()
        {
            GProcessor processor = new GTotalOverlapProcessor();
            _table[CheckKind.SameKindInside] = processor;

            processor = new GWallMaterialProcessor();
            _table[CheckKind.WallMaterialIsNull] = processor;


            // One relationship processor instance serves both relationship check kinds.
            processor = new GRelationshipProcessor();
            _table[CheckKind.SurfaceAndStructureLayer] = processor;
            _table[CheckKind.OpenningAndHost] = processor;

        }

        /// <summary>
        /// Lookup by the result's CheckKind; a kind with no entry falls through to the default
        /// processor.
        /// </summary>
        public bool Update(CheckResult result)
        {
            if (_table.ContainsKey(result.CheckKind))
            {
                return _table[result.CheckKind].Update(result);
            }
            return _default.Update(result);
        }

        public bool Repair(CheckResult result)
        {
            if (_table.ContainsKey(result.CheckKind))
            {
                return _table[result.CheckKind].Repair(result);
            }
            return _default.Repair(result);
        }

        public bool Location(CheckResult result, UIDocument uiDoc, CheckResultModel model)
        {
            if (_table.ContainsKey(result.CheckKind))
            {
                return _table[result.CheckKind].Location(result, uiDoc, model);
            }

            return _default.Location(result,uiDoc,model);
        }
    }
}
