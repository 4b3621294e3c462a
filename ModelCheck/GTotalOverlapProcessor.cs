/*
 * Repairs a same-kind-inside result by deleting the related elements from the current document,
 * then marks the result perfect.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCModel;
using GLDRevitAPI;

namespace ModelCheck
{
    public class GTotalOverlapProcessor : GDefautProcessor
    {
        public override bool Repair(CheckResult result)
        {
            if (result.CheckKind != CheckKind.SameKindInside)
                return false;

            if (result.Relations.Count < 1)
                return false;

            // Elements in a linked file cannot be deleted from the host document, so a single
            // relation with a positive Document aborts the whole repair.
            foreach (CheckObject obj in result.Relations)
            {
                if (obj.Document > 0)
                    return false;
            }

            Document document = RevitModel.Current().CurDocument;

            try
            {
                foreach (ElementId id in result.RelationIDs())
                {
                    Element e = document.GetElement(id);
                    // Ids that no longer resolve to a valid element are skipped rather than
                    // deleted.
                    if (e != null && e.IsValidObject && id != ElementId.InvalidElementId)
                        document.Delete(id);
                }
            }
            catch (Exception )
            {
                // A failed delete returns false and leaves Perfect unset.
                return false;
            }


            result.Perfect = true;
            return true;
        }
    }
}
