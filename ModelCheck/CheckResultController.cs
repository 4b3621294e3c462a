/*
 * Moves check results between a CheckResultModel and the Revit document, and paints the checked
 * elements in a dedicated 3D view. Results, saved graphics and ignored results are stored as JSON
 * strings through DocStorager and are read back after a full Resert of the model. RedShow paints
 * every element from the model's grouped table red with a solid fill in a named 3D view, first
 * saving each element's prior override into the model's GraphicTable; Reset and Resume later put
 * those saved overrides back. Update and Repair hand a result to GProcessorExcutor and, on
 * success, restore its elements' graphics.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using GLDRevitAPI;
using Revit2GFCModel;

namespace ModelCheck
{
    public class CheckResultController
    {
        /// <summary>
        /// 从文档读取检查数据
        /// </summary>
        public static void ReadDataFromDocument(CheckResultModel model)
        {
            // The model is cleared, ignored results included, before the document is checked, so
            // with no open document the caller gets an empty model.
            model.Resert();

            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            if (RevitModel.Current().CurDocument != null)
            {
                string value = RevitModel.Current().DocStorager.GetCheckResult();
                if (!String.IsNullOrEmpty(value))
                {
                    // Deserialized results are appended after the clear, so Total holds only what
                    // the stored JSON contains; BuildModel still has to run before the grouped
                    // tables are filled.
                    model.Total.AddRange(serializer.Deserialize<List<CheckResult>>(value));
                }

                Dictionary<string, string> dic = RevitModel.Current().DocStorager.GetGraphicTable();
                if (dic != null)
                {
                    int id = 0;
                    CheckGraphic graphic = null;
                    // Keys are element ids written as strings; a key that does not parse as an int
                    // is skipped, and indexer assignment replaces any entry already held for the
                    // same id.
                    foreach (var pair in dic)
                    {
                        id = 0;
                        if (int.TryParse(pair.Key, out id))
                        {
                            graphic = serializer.Deserialize<CheckGraphic>(pair.Value);
                            model.GraphicTable[id] = graphic;
                        }
                    }
                }

                value = RevitModel.Current().DocStorager.GetIgnoreCheckResult();
                if (!String.IsNullOrEmpty(value))
                {
                    model.IgnoreResults.AddRange(serializer.Deserialize<List<CheckResult>>(value));
                }
            }

        }

        /// <summary>
        /// Mirrors ReadDataFromDocument: each part is written as JSON, and nothing is written when
        /// no document is open.
        /// </summary>
        public static void WriteData2Document(CheckResultModel model)
        {
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            if (RevitModel.Current().CurDocument != null)
            {
                RevitModel.Current().DocStorager.SetCheckResult(serializer.Serialize(model.Total));

                // The int element ids become string keys because the storage takes a
                // string-to-string dictionary; ReadDataFromDocument parses them back with
                // int.TryParse.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                foreach (var pair in model.GraphicTable)
                {
                    dic[pair.Key.ToString()] = serializer.Serialize(pair.Value);
                }
                RevitModel.Current().DocStorager.SetGraphicTable(dic);

                RevitModel.Current().DocStorager.SetIgnoreCheckResult(serializer.Serialize(model.IgnoreResults));
            }
        }

        /// <summary>
        /// Returns whether GProcessorExcutor accepted the update; the outcome of Resume, which may
        /// find nothing to restore, does not change the return value.
        /// </summary>
        public static bool Update(CheckResultModel model, CheckResult result)
        {
            if (GProcessorExcutor.GetInstance().Update(result))
            {
                // Perfect must be set before Resume, which does nothing for results not marked
                // Perfect.
                result.Perfect = true;

                Resume(model, result);

                return true;
            }

            return false;
        }

        public static bool Repair(CheckResultModel model, CheckResult result)
        {
            if (GProcessorExcutor.GetInstance().Repair(result))
            {
                // Besides Perfect, a successful repair marks the result's State as OK; Resume's
                // outcome does not affect the returned value.
                result.State = RepairState.OK;
                result.Perfect = true;

                Resume(model, result);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Delegates entirely to GProcessorExcutor, passing the UI document and the model along.
        /// </summary>
        public static bool Location(UIDocument uiDoc, CheckResultModel model, CheckResult result)
        {
            return GProcessorExcutor.GetInstance().Location(result, uiDoc, model);
        }

        /// <summary>
        /// Restores the saved fill override of a Perfect result's current and related elements in
        /// the result's own 3D view. Returns false when the result is not Perfect, has no view
        /// (ViewId -1), the id is not a View3D, or none of the elements still exist. Revit requires
        /// an open transaction for SetElementOverrides and none is started here.
        /// </summary>
        public static bool Resume(CheckResultModel model, CheckResult result)
        {
            if (!result.Perfect)
            {
                return false;
            }

            Document doc = model.CurRevitData.Document;


            if (result.ViewId == -1)
            {
                return false;
            }

            Element elem = doc.GetElement(new ElementId(result.ViewId));
            if (elem == null || !(elem is View3D))
            {
                return false;
            }
            View3D view = elem as View3D;

            List<Element> elements = new List<Element>();
            Element subElem = null;
            // Ids that no longer resolve to an element, such as deleted ones, are skipped.
            foreach (var sub in result.RelationIDs())
            {
                subElem = doc.GetElement(sub);
                if (subElem != null)
                {
                    elements.Add(subElem);
                }
            }

            Element curElem = doc.GetElement(result.CurElementId());
            if (curElem != null)
            {
                elements.Add(curElem);
            }

            if (elements.Count < 1)
            {
                return false;
            }


            OverrideGraphicSettings ogs = null;
            CheckGraphic g = null;
            foreach (Element ee in elements)
            {
                // Starting from the element's current override means only the fill colour and
                // pattern are replaced and its other override settings stay.
                ogs = new OverrideGraphicSettings(view.GetElementOverrides(ee.Id));
                // An element with no saved graphic gets the defaults: invalid colour and pattern
                // id -1, which is InvalidElementId, clearing both fill overrides.
                g = new CheckGraphic();
                if (model.ExsitGraphic(ee.Id.IntegerValue))
                {
                    g = model.FindGraphic(ee.Id.IntegerValue);
                }

                if (g.ValidColor)
                {
                    ogs.SetProjectionFillColor(new Color(g.Red, g.Green, g.Blue));
                }
                else
                {

                    ogs.SetProjectionFillColor(Color.InvalidColorValue);
                }


                ogs.SetProjectionFillPatternId(new ElementId(g.FillPatternId));

                view.SetElementOverrides(ee.Id, ogs);

            }


            return true;
        }

        /// <summary>
        /// Finds or creates the non-template 3D view with the fixed name, makes it active and
        /// paints every element from NORMERIXTable with a solid red projection fill. If the view
        /// cannot be found among the open UI views afterwards, nothing is painted.
        /// </summary>
        public static void RedShow(UIDocument uiDoc, CheckResultModel model)
        {
            Document doc = uiDoc.Document;


            FilteredElementCollector collector = new FilteredElementCollector(doc);

            UIView openUIView = null;
            View3D viewDD = null;

            // The first non-template 3D view with the fixed name is reused, so repeated calls
            // paint into the same view.
            IEnumerable<View3D> viewCollect3D = collector.OfClass(typeof(View3D)).OfType<View3D>();
            foreach (View3D v3d in viewCollect3D)
            {
                if (v3d != null && !v3d.IsTemplate && v3d.ViewName == "测试工具三维视图")
                {
                    viewDD = v3d;
                    break;
                }
            }

            if (viewDD == null)
            {
                // The view is created only when none exists; if creation throws, the started
                // transaction is rolled back.
                Transaction transaction = new Transaction(doc, "Create View3D");
                try
                {
                    transaction.Start();
                    var familyTypeList = from elem in (new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)))
                                         let type = elem as ViewFamilyType
                                         where type.ViewFamily == ViewFamily.ThreeDimensional
                                         select type;
                    // The first 3D view family type is used; the parameter fetched by name on it
                    // is set to InvalidElementId before the view is created from that type.
                    ViewFamilyType viewFamilyType = familyTypeList.First();
                    Parameter viewTemplateParam = MultiVersionFunctions.GetElementParameter(viewFamilyType, "查看应用到新视图的样板");
                    viewTemplateParam.Set(ElementId.InvalidElementId);
                    viewDD = View3D.CreateIsometric(doc, familyTypeList.First().Id);
                    viewDD.ViewName = "测试工具三维视图";
                    if (viewDD != null)
                    {
                        // Camera sits at (10,10,10) looking along +Y with Z up; Fine detail and
                        // the FlatColors display style are set on the new view.
                        XYZ eye = new XYZ(10, 10, 10);
                        XYZ up = new XYZ(0, 0, 1);
                        XYZ forward = new XYZ(0, 1, 0);
                        ViewOrientation3D orientation = new ViewOrientation3D(eye, up, forward);
                        viewDD.SetOrientation(orientation);
                        viewDD.DetailLevel = ViewDetailLevel.Fine;
                        viewDD.DisplayStyle = DisplayStyle.FlatColors;
                        // The discipline parameter is set through its display string, and only
                        // when the view has that parameter.
                        var discipline = viewDD.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE);
                        if (discipline != null)
                        {
                            discipline.SetValueString("协调");
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    if (transaction.GetStatus() == TransactionStatus.Started)
                    {
                        transaction.RollBack();
                    }
                }
            }

            if (viewDD == null)
            {
                return;
            }

            // The view is made active and then looked up among the open UI views; if it is not
            // found there, the method stops before any painting.
            uiDoc.ActiveView = viewDD;

            IList<UIView> views = uiDoc.GetOpenUIViews();
            foreach (UIView view in views)
            {
                if (view.ViewId.IntegerValue == viewDD.Id.IntegerValue)
                {
                    openUIView = view;
                    break;
                }
            }

            if (viewDD == null || openUIView == null)
            {
                return;
            }

            // The first fill pattern element whose pattern is a solid fill supplies the pattern
            // for the red paint.
            FillPatternElement blackFill = null;
            collector = new FilteredElementCollector(doc);
            IList<Element> types = collector.OfClass(typeof(FillPatternElement)).ToElements();
            FillPatternElement t = null;
            foreach (Element e in types)
            {
                if (e is FillPatternElement)
                {
                    t = e as FillPatternElement;

                    FillPattern pattern = t.GetFillPattern();
                    if (pattern.IsSolidFill)
                    {
                        blackFill = t;
                        break;
                    }
                }

            }



            // A set removes duplicates when several results share an element. The collection is
            // built from NORMERIXTable, so BuildModel must have run first or nothing is painted.
            HashSet<Element> elems1 = new HashSet<Element>(ElementComparer.Comparer);
            foreach (var top in model.NORMERIXTable)
            {
                foreach (CheckResult result in top.Value)
                {
                    Element checkedElem = doc.GetElement(new ElementId(result.CurElement.Id));
                    if (checkedElem != null)
                    {
                        elems1.Add(checkedElem);
                    }
                    foreach (ElementId id in result.RelationIDs())
                    {
                        Element relatedElem = doc.GetElement(id);
                        if (relatedElem != null)
                        {
                            elems1.Add(relatedElem);
                        }
                    }
                }
            }

            Transaction transaction1 = new Transaction(uiDoc.Document, "RedShow");
            try
            {
                transaction1.Start();
                OverrideGraphicSettings ogs = null;
                CheckGraphic graphic = null;
                // An element's prior override is saved only when GraphicTable has no entry for it,
                // so running RedShow twice keeps the original colour instead of recording the red
                // one; Reset and Resume restore from these entries.
                foreach (Element e in elems1)
                {
                    ogs = new OverrideGraphicSettings(viewDD.GetElementOverrides(e.Id));
                    if (!model.ExsitGraphic(e.Id.IntegerValue))
                    {
                        graphic = new CheckGraphic();
                        // With no colour override the saved graphic keeps ValidColor false and RGB
                        // 0, and with no pattern override FillPatternId stays -1, so restoring
                        // clears the override again.
                        graphic.ValidColor = ogs.ProjectionFillColor.IsValid;
                        if (ogs.ProjectionFillColor.IsValid)
                        {
                            graphic.Red = ogs.ProjectionFillColor.Red;
                            graphic.Blue = ogs.ProjectionFillColor.Blue;
                            graphic.Green = ogs.ProjectionFillColor.Green;
                        }

                        if (ogs.ProjectionFillPatternId != ElementId.InvalidElementId)
                        {
                            graphic.FillPatternId = ogs.ProjectionFillPatternId.IntegerValue;
                        }

                        model.AddGraphic(e.Id.IntegerValue, graphic);
                    }


                    // Color takes red, green, blue in that order, so (255, 0, 0) is pure red.
                    ogs.SetProjectionFillColor(new Color(255, 0, 0));
                    ogs.SetProjectionFillPatternId(blackFill.Id);

                    viewDD.SetElementOverrides(e.Id, ogs);
                }

                // The display style is set to FlatColors on every call, including for a view that
                // already existed.
                viewDD.DisplayStyle = DisplayStyle.FlatColors;

                transaction1.Commit();
            }
            catch
            {
                // Overrides set before the failure are undone, but entries already added to
                // GraphicTable stay in the model.
                transaction1.RollBack();
            }
        }

        /// <summary>
        /// Puts the saved overrides back on every element from NORMERIXTable, using the same
        /// named-view lookup as RedShow but never creating the view; it returns without changes
        /// when the view does not exist or is not open.
        /// </summary>
        public static void Reset(UIDocument uiDoc, CheckResultModel model)
        {
            Document doc = uiDoc.Document;


            FilteredElementCollector collector = new FilteredElementCollector(doc);

            UIView openUIView = null;
            View3D viewDD = null;

            IEnumerable<View3D> viewCollect3D = collector.OfClass(typeof(View3D)).OfType<View3D>();
            foreach (View3D v3d in viewCollect3D)
            {
                if (v3d != null && !v3d.IsTemplate && v3d.ViewName == "测试工具三维视图")
                {
                    viewDD = v3d;
                    break;
                }
            }

            if (viewDD == null)
            {
                return;
            }

            uiDoc.ActiveView = viewDD;

            IList<UIView> views = uiDoc.GetOpenUIViews();
            foreach (UIView view in views)
            {
                if (view.ViewId.IntegerValue == viewDD.Id.IntegerValue)
                {
                    openUIView = view;
                    break;
                }
            }

            if (viewDD == null || openUIView == null)
            {
                return;
            }


            // Collects the same deduplicated element set as RedShow, so BuildModel must have run
            // on the same results for the right elements to be restored.
            HashSet<Element> elems1 = new HashSet<Element>(ElementComparer.Comparer);
            foreach (var top in model.NORMERIXTable)
            {
                foreach (CheckResult result in top.Value)
                {
                    Element checkedElem = doc.GetElement(new ElementId(result.CurElement.Id));
                    if (checkedElem != null)
                    {
                        elems1.Add(checkedElem);
                    }
                    foreach (ElementId id in result.RelationIDs())
                    {
                        Element relatedElem = doc.GetElement(id);
                        if (relatedElem != null)
                        {
                            elems1.Add(relatedElem);
                        }
                    }
                }
            }

            Transaction transaction1 = new Transaction(uiDoc.Document, "RedShow");
            try
            {
                transaction1.Start();
                OverrideGraphicSettings ogs = null;
                CheckGraphic graphic = null;
                foreach (Element e in elems1)
                {
                    // Overrides are read and written through doc.ActiveView rather than viewDD, so
                    // the view restored is whichever one the document reports as active at this
                    // point.
                    ogs = new OverrideGraphicSettings(doc.ActiveView.GetElementOverrides(e.Id));
                    // Elements without a saved graphic get the defaults, which clear the fill
                    // colour and pattern overrides.
                    graphic = new CheckGraphic();
                    if (model.ExsitGraphic(e.Id.IntegerValue))
                    {
                        graphic = model.FindGraphic(e.Id.IntegerValue);
                    }

                    if (graphic.ValidColor)
                    {
                        ogs.SetProjectionFillColor(new Color(graphic.Red, graphic.Green, graphic.Blue));
                    }
                    else
                    {
                        ogs.SetProjectionFillColor(Color.InvalidColorValue);
                    }


                    ogs.SetProjectionFillPatternId(new ElementId(graphic.FillPatternId));

                    doc.ActiveView.SetElementOverrides(e.Id, ogs);
                }

                // GraphicTable entries are left in place after restoring, so a later RedShow
                // reuses them instead of saving again.
                transaction1.Commit();
            }
            catch
            {
                transaction1.RollBack();
            }
        }
    }
}
