/*
 * Holds one run's check results: the flat Total list, two groupings of it built by BuildModel (by
 * GLDType and by Content), the filtered CheckClassify groups exposed as Current, the ignored
 * results, and each painted element's saved fill override keyed by element id. Callers fill Total
 * and then call BuildModel before filtering or painting, since the filter and paint code read only
 * the grouped tables. Resert empties everything, optionally keeping the ignored results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Revit2GFCModel;

namespace ModelCheck
{
    public class CheckResultModel
    {
        public const string GQIGuid = "C3743449-EE51-480B-A8CF-34B54854C3BD";
        public const string DORLETORGuid = "E730FF28-5096-40B2-988A-FB3506568BF7";
        public const string GGJGuid = "3D489DDE-5770-4B86-9ED0-718DA959797A";
        public const string GMPGuid = "01344987-A6E2-47AC-8302-7D8B98EE597B";

        public const string DEFAULT = "6A87E5BB-939F-4E48-8BAB-033624E79318";


        private List<CheckResult> total = new List<CheckResult>();
        private List<CheckClassify> current = new List<CheckClassify>();
        private Dictionary<string, List<CheckResult>> normerixTable = new Dictionary<string, List<CheckResult>>();
        private Dictionary<string, List<CheckResult>> contentTable = new Dictionary<string, List<CheckResult>>();
        /// <summary>
        /// Maps an element id to the fill override it had before RedShow painted it; entries are
        /// added once and read by Resume and Reset.
        /// </summary>
        private Dictionary<int, CheckGraphic> graphicTable = new Dictionary<int, CheckGraphic>();
        private List<CheckResult> ignoreResults = new List<CheckResult>();

        public Dictionary<string, List<CheckResult>> NORMERIXTable
        {
            get { return normerixTable; }
        }

        public RevitData CurRevitData { get; set; }

        public Dictionary<int, CheckGraphic> GraphicTable
        {
            get { return graphicTable; }
            set { graphicTable = value; }
        }
        public List<CheckClassify> Current
        {
            get { return current; }
        }

        public Dictionary<string, List<CheckResult>> ContentTable
        {
            get { return contentTable; }
        }

        public List<CheckResult> Total
        {
            get { return total; }
        }

        public List<CheckResult> IgnoreResults
        {
            get { return ignoreResults; }
        }

        /// <summary>
        /// Also empties GraphicTable, so the saved pre-paint overrides are lost; passing false
        /// keeps only IgnoreResults.
        /// </summary>
        public void Resert(bool bClearIgnore = true)
        {
            Total.Clear();
            Current.Clear();
            NORMERIXTable.Clear();
            ContentTable.Clear();
            GraphicTable.Clear();
            if (bClearIgnore)
            {
                IgnoreResults.Clear();
            }
        }

        public void AddResult(CheckResult result)
        {
            Total.Add(result);
        }

        public void AddResult(IEnumerable<CheckResult> results)
        {
            Total.AddRange(results);
        }

        /// <summary>
        /// Linear scan using CheckResult.Equals, so the cost grows with the size of Total.
        /// </summary>
        public bool Exsit(CheckResult result)
        {
            return Total.Exists(e => e.Equals(result));
        }

        /// <summary>
        /// Groups Total by GLDType and by Content. The tables are not cleared first, so calling it
        /// twice without Resert adds each result to its groups again. Example: r1(A, x), r2(A, y),
        /// r3(B, x) give NORMERIXTable {A: [r1, r2], B: [r3]} and ContentTable {x: [r1, r3], y:
        /// [r2]}. Always returns true.
        /// </summary>
        public bool BuildModel()
        {
            foreach (var result in Total)
            {
                if (NORMERIXTable.ContainsKey(result.GLDType))
                {
                    NORMERIXTable[result.GLDType].Add(result);
                }
                else
                {
                    List<CheckResult> classifyResults = new List<CheckResult>();
                    classifyResults.Add(result);
                    NORMERIXTable.Add(result.GLDType, classifyResults);
                }

                if (ContentTable.ContainsKey(result.Content))
                {
                    ContentTable[result.Content].Add(result);
                }
                else
                {
                    List<CheckResult> classifyResults = new List<CheckResult>();
                    classifyResults.Add(result);
                    ContentTable.Add(result.Content, classifyResults);
                }

            }

            return true;
        }

        public List<string> FilterNORMERIXType()
        {
            List<string> types = new List<string>();
            foreach (var bk in NORMERIXTable)
            {
                types.Add(bk.Key);
            }
            return types;
        }

        public List<string> FilterContent()
        {
            List<string> types = new List<string>();
            foreach (var bk in ContentTable)
            {
                types.Add(bk.Key);
            }
            return types;
        }

        /// <summary>
        /// Returns the ContentTable keys, the same list that FilterContent returns.
        /// </summary>
        public List<string> FilterCheckKind()
        {
            List<string> types = new List<string>();
            foreach (var bk in ContentTable)
            {
                types.Add(bk.Key);
            }
            return types;
        }

        /// <summary>
        /// Builds groups for the chosen GLDType keys and Content keys, then keeps in each group of
        /// the side named by bContent only the results that also fall in some group of the other
        /// side. With the BuildModel example, types [A] and contents [x, y] with bContent true give
        /// x: {r1} and y: {r2}. An empty selection on the other side empties every group. The
        /// groups replace Current, and that same list is returned.
        /// </summary>
        public List<CheckClassify> FilterResult(List<string> normerixTypes, List<string> contents, bool bContent = true)
        {
            List<CheckClassify> gldlistOfclassifys = FilterResultByNORMERIXType(normerixTypes.ToArray());
            List<CheckClassify> contentlistOfClassifys = FilterResultByContent(contents.ToArray());
            HashSet<CheckResult> cr = new HashSet<CheckResult>();


            if (bContent)
            {
                foreach (CheckClassify c in contentlistOfClassifys)
                {
                    foreach (CheckClassify cl in gldlistOfclassifys)
                    {
                        cr.UnionWith(cl.Results);
                    }
                    c.Results.IntersectWith(cr);
                }

                Current.Clear();
                Current.AddRange(contentlistOfClassifys);
            }
            else
            {
                foreach (CheckClassify cl in gldlistOfclassifys)
                {
                    foreach (CheckClassify c in contentlistOfClassifys)
                    {
                        cr.UnionWith(c.Results);
                    }
                    cl.Results.IntersectWith(cr);
                }

                Current.Clear();
                Current.AddRange(gldlistOfclassifys);
            }

            return Current;
        }


        /// <summary>
        /// Null or empty input gives an empty list, and keys missing from the table are skipped.
        /// Each group is a fresh set copy, so FilterResult's IntersectWith trims the copy and
        /// leaves NORMERIXTable intact.
        /// </summary>
        public List<CheckClassify> FilterResultByNORMERIXType(params string[] normerixTypes)
        {
            List<CheckClassify> results = new List<CheckClassify>();
            if (normerixTypes == null || normerixTypes.Count() < 1)
            {
                return results;
            }


            CheckClassify ck = null;
            foreach (var key in normerixTypes)
            {
                if (NORMERIXTable.ContainsKey(key))
                {
                    ck = new CheckClassify();
                    ck.Name = key;
                    ck.Results.UnionWith(NORMERIXTable[key]);

                    results.Add(ck);
                }
            }

            return results;
        }

        /// <summary>
        /// Works like the GLDType filter but is keyed by Content, with the same empty-input and
        /// copy behaviour.
        /// </summary>
        public List<CheckClassify> FilterResultByContent(params string[] contents)
        {
            List<CheckClassify> results = new List<CheckClassify>();
            if (contents == null || contents.Count() < 1)
            {
                return results;
            }


            CheckClassify ck = null;
            foreach (var key in contents)
            {
                if (ContentTable.ContainsKey(key))
                {
                    ck = new CheckClassify();
                    ck.Name = key;
                    ck.Results.UnionWith(ContentTable[key]);

                    results.Add(ck);
                }
            }

            return results;
        }

        public bool ExsitGraphic(int elementId)
        {
            if (GraphicTable.ContainsKey(elementId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refuses null and any id already present, so the first graphic saved for an element is
        /// the one kept.
        /// </summary>
        public bool AddGraphic(int elementId, CheckGraphic graphic)
        {
            if (graphic == null)
            {
                return false;
            }

            if (GraphicTable.ContainsKey(elementId))
            {
                return false;
            }

            GraphicTable.Add(elementId, graphic);

            return true;
        }

        /// <summary>
        /// Returns null for an unknown id; the callers here check ExsitGraphic first.
        /// </summary>
        public CheckGraphic FindGraphic(int elementId)
        {
            if (GraphicTable.ContainsKey(elementId))
            {
                return GraphicTable[elementId];
            }

            return null;
        }

        /// <summary>
        /// Runs Resume for every result in Total; an exception on one result is swallowed so the
        /// rest are still tried, and results that Resume rejects are simply skipped.
        /// </summary>
        public void ResumeGraphic()
        {
            foreach (var result in Total)
            {
                try
                {
                    CheckResultController.Resume(this, result);
                }
                catch
                {
                    continue;
                }
            }
        }

    }
}
