/*
 * Static helpers for the exporters. They read a concrete grade for an element's family tag, find
 * the RevitData whose UniqueID matches a draw object's document id, and call a public method by
 * name through reflection.
 */
using System;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;
using System.Reflection;




namespace RevitExport.FENSALIX.ExportFoundation
{
    class GfcExportUtility
    {
        public static string GetConcGradeName(RevitData data, Autodesk.Revit.DB.Element elem)
        {
            string concGradeName = "";
            
            FamilyTag tag = RevitController.ElementType(elem);
            // An element whose tag is missing from ElementTransData gets an empty grade.
            if (data.ElementTransData.ContainsKey(tag))
            {
                concGradeName = data.ElementTransData[tag].ConcGrade;
            }

            return concGradeName;
        }

        public static RevitData GetRevitData(GDrawObject drawObj)
        {
            RevitData revitData = null;
            // Linear scan in which the first match wins; null is returned when no document
            // matches.
            foreach (RevitData revitDataItem in RevitModel.Current().RevitDataCollection)
            {
                if (revitDataItem.UniqueID.CompareTo(drawObj.Origin.DocId) == 0)
                {
                    revitData = revitDataItem;
                    break;
                }
            }
            return revitData;
        }

        public static void invokeMethod(object instance, string methodName, object value)
        {
            if (instance != null && !string.IsNullOrEmpty(methodName))
            {
                // Finds a public method by name. A null instance, an empty name or a missing
                // method does nothing, and an overloaded name makes GetMethod throw
                // AmbiguousMatchException.
                MethodInfo info = instance.GetType().GetMethod(methodName);
                if (info != null)
                {
                    object[] parameters = new object[] { value };
                    info.Invoke(instance, parameters);
                }
            }
        }
    }
}
