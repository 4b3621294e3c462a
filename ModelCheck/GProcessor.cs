/*
 * Runs the per-check actions for model-check results: updating (re-checking) a result, repairing
 * it, and showing its elements in a Revit 3D view. Location picks or creates a 3D view and saves
 * each element's earlier graphic overrides in the result model. It then paints the elements solid
 * red, crops a section box around them, and zooms to and selects them. Convert finds a checked
 * object in the host document or in a linked one, and passes it with its link transform and any
 * prepared geometry to the converter for its type. GDefautProcessor.Update uses Convert to rebuild
 * the current and related objects into a new database, then re-runs only the result's own check
 * kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using RevitAnalyzer;
using RevitAnalyzer.RevitConverter;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;

using RevitGeometryUtil;
using Revit2GFCModel;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using GLDRevitAPI;

using ModelCheck.GChecker;

namespace ModelCheck
{
    public class GProcessor
    {
        /// <summary>
        /// Base behaviour reports no update; subclasses registered for a check kind override this.
        /// </summary>
        public virtual bool Update(CheckResult result)
        {
            return false;
        }

        /// <summary>
        /// Base behaviour does no repair and reports false.
        /// </summary>
        public virtual bool Repair(CheckResult result)
        {
            return false;
        }


        /// <summary>
        /// Returns true when the elements were shown, and also after telling the user that no 3D
        /// view is open. Returns false when the result cannot be located, no view is found or
        /// created, no element resolves, or a transaction step throws.
        /// </summary>
        public virtual bool Location(CheckResult result, UIDocument uiDoc,CheckResultModel model)
        {
            if (!result.CanLocation)
            {
                return false;
            }

            Document doc = uiDoc.Document;
            FilteredElementCollector collector = new FilteredElementCollector(doc);

            UIView uiView = null;
            View3D view = null;

            // With no active view only an already open 3D view can be used, and the first one
            // found among the open UI views becomes the target.
            if (null == uiDoc.ActiveView)
            {
                IList<UIView> views = uiDoc.GetOpenUIViews();
                foreach (UIView uiv in views)
                {
                    View v = uiDoc.Document.GetElement(uiv.ViewId) as View;
                    if (null != v && v is View3D)
                    {
                        view = v as View3D; 
                        uiView = uiv;
                        break;
                    }
                }

                if(null == view)
                {
                    TaskDialog.Show("提示", "当前没有活动的三维视图!\n\r请切换到三维视图进行定位或者使用Revit 2015及其以上版本");
                    // Only the dialog is shown here, yet true is returned.
                    return true;
                }

                // Every other open UI view is closed, so only the chosen 3D view stays open.
                foreach (UIView v in views)
                {
                    if(v.ViewId.IntegerValue != uiView.ViewId.IntegerValue)
                    {
                        v.Close();
                    }
                }
            }
            else
            {
                // With an active view, a non-template 3D view with the fixed name is reused, so
                // repeated locations share one view instead of creating new ones.
                var cubeViews = collector.OfClass(typeof(View3D)).OfType<View3D>();
                foreach (var v in cubeViews)
                {
                    if (null != v && !v.IsTemplate && v.ViewName == "模型检查三维视图")
                    {
                        view = v;
                        break;
                    }
                }

                if(null == view &&null == view)
                {
                    // Creating the view needs its own transaction; any exception rolls it back and
                    // ends location with false.
                    Transaction t = new Transaction(doc, "Create View3D");
                    try {
                        t.Start();

                        var viewFamilyTypes = from elem in new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                                              let type = elem as ViewFamilyType
                                              where type.ViewFamily == ViewFamily.ThreeDimensional
                                              select type;
                        // Clearing this type parameter to InvalidElementId means no view template
                        // is applied to the new view, so the settings made below are not replaced
                        // by a template.
                        Parameter p = MultiVersionFunctions.GetElementParameter(viewFamilyTypes.First(), "查看应用到新视图的样板");
                        p.Set(ElementId.InvalidElementId);

                        view = View3D.CreateIsometric(doc, viewFamilyTypes.First().Id);
                        view.ViewName = "模型检查三维视图";
                        if (null != view)
                        {
                            // The eye is at (10,10,10) looking along +Z with +Y up; the section
                            // box and zoom set later decide what is seen.
                            XYZ origin = new XYZ(10, 10, 10);
                            XYZ viewDir = new XYZ(0, 0, 1);
                            XYZ upDir = new XYZ(0, 1, 0);
                            ViewOrientation3D ori = new ViewOrientation3D(origin, viewDir, upDir);
                            view.SetOrientation(ori);
                            view.DetailLevel = ViewDetailLevel.Fine;
                            view.DisplayStyle = DisplayStyle.Shading;

                            // The discipline is set by its display string, and only when the view
                            // has that parameter.
                            Parameter parameter = view.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE);
                            if (null != parameter)
                            {
                                parameter.SetValueString("协调");
                            }
                        }

                        t.Commit();
                    }catch(Exception){
                        if (t.GetStatus() == TransactionStatus.Started)
                        {
                            t.RollBack();
                        }
                        return false;
                    }
                }

                // Activating the view opens it in the UI, so its UIView can then be found by
                // matching element ids among the open views.
                uiDoc.ActiveView = view;

               IList<UIView> views = uiDoc.GetOpenUIViews();
               foreach (UIView v in views)
                {
                    if (v.ViewId.IntegerValue == view.Id.IntegerValue)
                    {
                        uiView = v;
                        break;
                    }
                }
            }

            if (null == view || null == uiView)
            {
                return false;
            }

            result.ViewId = view.Id.IntegerValue;

            // The first solid fill pattern found is used as the highlight fill below.
            FillPatternElement pattern = null;
            collector = new FilteredElementCollector(doc);
            IList<Element> fps = collector.OfClass(typeof(FillPatternElement)).ToElements();
            foreach (Element e in fps)
            {
                if (e is FillPatternElement)
                {
                    FillPatternElement fp = e as FillPatternElement;
                    if (fp.GetFillPattern().IsSolidFill)
                    {
                        pattern = fp;
                        break;
                    }
                }
            }

            // Related ids that no longer resolve to an element are skipped.
            var rs = new List<Element>();
            var ids = result.RelationIDs();
            foreach (ElementId id in ids)
            {
                Element e = doc.GetElement(id);
                if (null != e)
                {
                    rs.Add(e);
                }
            }

            {
                // The current element goes after the relations, so rs holds the relations first
                // and the current element last.
                Element cur = doc.GetElement(result.CurElementId());
                if (null != cur)
                {
                    rs.Add(cur);
                }

                if (rs.Count < 1)
                {
                    return false;
                }

                Transaction t = new Transaction(uiDoc.Document, "Locaion Result");
                try {

                    t.Start();

                    // Only results that are neither repaired OK nor perfect get the red highlight;
                    // the others are just framed and selected.
                    if (result.State != RepairState.OK && !result.Perfect)
                    {
                        foreach (Element elem in rs)
                        {
                            OverrideGraphicSettings overrideSettings = new OverrideGraphicSettings(view.GetElementOverrides(elem.Id));
                            // The element's earlier fill colour and pattern are stored only on its
                            // first highlight, so later locations do not overwrite the saved
                            // values with red.
                            if(!model.ExsitGraphic(elem.Id.IntegerValue))
                            {
                               CheckGraphic graphic = new CheckGraphic();

                                graphic.ValidColor = overrideSettings.ProjectionFillColor.IsValid;
                                if(overrideSettings.ProjectionFillColor.IsValid)
                                {
                                    graphic.Red = overrideSettings.ProjectionFillColor.Red;
                                    graphic.Blue = overrideSettings.ProjectionFillColor.Blue;
                                    graphic.Green = overrideSettings.ProjectionFillColor.Green;
                                }

                                if(overrideSettings.ProjectionFillPatternId != ElementId.InvalidElementId)
                                {
                                    graphic.FillPatternId = overrideSettings.ProjectionFillPatternId.IntegerValue;
                                }

                                model.AddGraphic(elem.Id.IntegerValue,graphic);

                            }

                            // A solid red projection fill marks the element in this view only.
                            overrideSettings.SetProjectionFillColor(new Autodesk.Revit.DB.Color(255, 0, 0));
                            overrideSettings.SetProjectionFillPatternId(pattern.Id);
                            view.SetElementOverrides(elem.Id, overrideSettings);

                        }
                    }

                    ElementSet set = new ElementSet();
                    foreach (Element e in rs)
                    {
                        set.Insert(e);
                    }

                    // The section box is built from all located elements by GeometryUtil with a
                    // 0.5 argument, and the same box drives the zoom after the commit.
                    BoundingBoxXYZ boundingBox = GeometryUtil.GetBoundingBox(rs,0.5);
                    view.SetSectionBox(boundingBox);

                    view.DisplayStyle = DisplayStyle.Shading;

                    IList<ElementId> l = new List<ElementId>();
                    foreach(Element e in rs)
                    {
                        l.Add(e.Id);
                    }
                    // Elements hidden in this view are unhidden so they appear inside the box.
                    view.UnhideElements(l);

                    t.Commit();

                    // Zooming runs after the commit, outside the transaction; selection happens
                    // only when there is an active view.
                    uiView.ZoomAndCenterRectangle(boundingBox.Min, boundingBox.Max);
                    if (null != uiDoc.ActiveView)
                    {
                        MultiVersionFunctions.SelectElements(uiDoc, rs);
                    }
                }catch{
                    // On any failure the overrides and section box are rolled back and false is
                    // returned.
                    t.RollBack();
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A positive obj.Document is the id of a RevitLinkInstance in the current document; obj.Id
        /// is then looked up in the linked document and the link transform is applied. Otherwise
        /// obj.Id is read from the current document with the identity transform. An empty list
        /// comes back if no element is found, for example when the link is not loaded.
        /// </summary>
        public virtual List<GDrawObject> Convert(CheckObject obj)
        {
            Document doc = RevitModel.Current().CurDocument;
            Transform trans = Transform.Identity;
            Element ele = null;
            if (obj.Document > 0)
            {
                Element l = doc.GetElement(new ElementId(obj.Document));
                if (l is RevitLinkInstance)
                {
                    RevitLinkInstance link = l as RevitLinkInstance;
                    trans = link.GetTransform();

                    Document linkDoc = link.GetLinkDocument();
                    if (null != linkDoc)
                    {
                        ele = linkDoc.GetElement(new ElementId(obj.Id));
                    }
                }
            }
            else
            {
                ele = doc.GetElement(new ElementId(obj.Id));
            }

            var rs = new List<GDrawObject>();
            if (null == ele)
            {
                return rs;
            }

            // The first element type converted from the object's GLDType string picks the
            // converter; the cache object carries the document id, type, element, transform and
            // prepared geometry.
            GElementType linkType = GElementTypeConvertor.Current().ToElementType(new string[] { obj.GLDType }).First();
            GConverter converter = GConvertExecutor.Instance().QueryConverter(linkType);
            GCacheObject cObj = new GCacheObject();
            cObj.DocId = obj.Document;
            cObj.ElementType = linkType;
            cObj.RvtEle = ele;
            cObj.Transform = trans;
            cObj.Geometry = preHandle(obj);

            rs.AddRange(converter.Convert(cObj));

            return rs;
        }

        /// <summary>
        /// Only host-document elements that are not FamilyInstances are handled; null is returned
        /// otherwise or on failure. The element is changed inside a SubTransaction to separate its
        /// own solid, its regenerated geometry is read, and the changes are rolled back. A
        /// SubTransaction can only start inside an open Transaction, so the caller must have one
        /// running.
        /// </summary>
        private GeometryElement preHandle(CheckObject obj)
        {
            if (obj.Document > 0)
            {
                return null;
            }

            Document doc = RevitModel.Current().CurDocument;
            Element elem = doc.GetElement(new ElementId(obj.Id));
            if (null == elem || elem is FamilyInstance)
            {
                return null;
            }
            GeometryElement geoElem = null;


            SubTransaction t = new SubTransaction(doc);
            try {
                t.Start();

                if (elem is Wall)
                {
                    var wall = elem as Wall;
                    // Ends 0 and 1 are the wall's two ends; disallowing joins there stops the wall
                    // merging with its neighbours.
                    WallUtils.DisallowWallJoinAtEnd(wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(wall, 1);

                    // Openings, shadows, embedded walls and shared embedded inserts are deleted so
                    // their cuts leave the wall geometry.
                    IList<ElementId> ids = wall.FindInserts(true, true, true, true);
                    doc.Delete(ids);

                    // A curtain wall becomes a copy of the first basic wall type, holding one
                    // structural layer of the first material that is 100 / MathUtil.LinearScale
                    // thick. The GUID name keeps the copy from clashing with existing type names.
                    // If the type change throws, the wall keeps its type.
                    if (wall.WallType.Kind == WallKind.Curtain)
                    {
                        var elemColelct = new FilteredElementCollector(doc);
                        var material = elemColelct.OfClass(typeof(Material)).FirstOrDefault();

                        elemColelct = new FilteredElementCollector(doc);
                        var wt = (from e in elemColelct.OfClass(typeof(WallType)).ToElements().OfType<WallType>()
                                  where e.Kind == WallKind.Basic
                                  select e).FirstOrDefault();

                        wt = wt.Duplicate(Guid.NewGuid().ToString()) as WallType;
                        wt.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 100.0 / MathUtil.LinearScale, material.Id));

                        try
                        {
                            wall.WallType = wt;
                        }
                        catch
                        { }
                    }
                }

                if (elem is RoofBase)
                {
                    var roofBase = elem as RoofBase;
                    // A roof type without layers is treated the same way, using a copy of the
                    // first roof type that has a compound structure.
                    if (null == roofBase.RoofType.GetCompoundStructure())
                    {
                        var elemColelct = new FilteredElementCollector(doc);
                        var material = elemColelct.OfClass(typeof(Material)).FirstOrDefault();

                        elemColelct = new FilteredElementCollector(doc);
                        var rt = (from e in elemColelct.OfClass(typeof(RoofType)).ToElements().OfType<RoofType>()
                                  where null != e.GetCompoundStructure()
                                  select e).FirstOrDefault();
                        rt = rt.Duplicate(Guid.NewGuid().ToString()) as RoofType;
                        rt.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 100.0 / MathUtil.LinearScale, material.Id));

                        try
                        {
                            roofBase.RoofType = rt;
                        }
                        catch
                        { }
                    }
                }

                // Geometry joins and solid-solid cuts with other elements are removed one pair at
                // a time; a pair that fails is skipped so the rest are still removed.
                var joinIds = JoinGeometryUtils.GetJoinedElements(doc, elem);
                foreach (var id in joinIds)
                {
                    try
                    {
                        JoinGeometryUtils.UnjoinGeometry(doc, elem, doc.GetElement(id));
                    }
                    catch
                    { 
                    }
                }

                var cutIds = SolidSolidCutUtils.GetCuttingSolids(elem);
                foreach (var id in cutIds)
                {
                    try
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(doc, elem, doc.GetElement(id));
                    }
                    catch
                    { 
                    }
                }

                // Regenerating makes the read geometry reflect the temporary edits.
                doc.Regenerate();
                geoElem = GeometryUtil.GetGeometryElement(elem, null);

                // Rolling back undoes every temporary edit after the geometry is read.
                t.RollBack();
            }catch
            {
                if (t.GetStatus() == TransactionStatus.Started)
                {
                    t.RollBack();
                }
            }

            return geoElem;
        }
    }


    /// <summary>
    /// Serves check kinds that have no processor of their own and re-runs the check to see if the
    /// problem remains.
    /// </summary>
    public class GDefautProcessor : GProcessor
    {
        /// <summary>
        /// Returns false only when the checker still reports errors. A perfect result, a missing
        /// current element (Id -1), a deleted element or an empty conversion all count as true.
        /// </summary>
        public override bool Update(CheckResult result)
        {
            if (result.Perfect)
            {
                return true;
            }

            if (null == result.CurElement || result.CurElement.Id == -1)
            {
                return true;
            }

            Document doc = RevitModel.Current().CurDocument;
            Element element = doc.GetElement(new ElementId(result.CurElement.Id));
            if (null == element || !element.IsValidObject)
            {
                return true;
            }

            // The shared GDatabase instance is cleared, while the check itself uses the new local
            // database.
            GDatabase.Instance().Clear();

            GDatabase govm = new GDatabase();

            List<GDrawObject> drawObjects = Convert(result.CurElement);
            if (drawObjects.Count == 0)
            {
                return true;
            }

            // The current element's objects are added first, so DrawObjects[0] below comes from it
            // and selects the checker.
            govm.AddDrawObject(Convert(result.CurElement));

            foreach (CheckObject obj in result.Relations)
            {
                govm.AddDrawObject(Convert(obj));
            }


            GDrawObject gobj = govm.DrawObjects[0];
            GObjectChecker checker = GCheckerExecutor.Current().QueryChecker(gobj.ElementType);
            // Only the result's own check kind is run; any error it reports means the problem
            // still exists.
            IList<CheckResult> errors = checker.Check(gobj, govm, new CheckKind[] { result.CheckKind });

            if (null != errors && errors.Count > 0)
            {
                return false;
            }

            return true;
        }
    }
}
