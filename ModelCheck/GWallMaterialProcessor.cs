/*
 * Re-checks and locates the finding that a wall type's core layer has no material. queryOriginName
 * recovers the type name recorded in the result's description. Update and Location both drop the
 * result when the type or all related elements are gone, or when the type has been renamed since
 * the check. Update reads the core layer of the type's compound structure. Location picks or
 * creates a 3D view, saves each related element's original fill overrides into the model once,
 * paints the elements solid red and frames them with a section box.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GLDRevitAPI;
using RevitGeometryUtil;
using Revit2GFCModel;
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelCheck
{

    class GWallMaterialProcessor : GProcessor
    {
        /// <summary>
        /// Reads the name between the GLD type and the Content suffix, dropping one character on
        /// each side. For Descript "Wall[Basic 200]no material", Content "no material" and GLDType
        /// "Wall": the last Content starts at 15, leaving "Wall[Basic 200]"; cutting through "Wall"
        /// leaves "[Basic 200]", and Substring(1, 9) gives "Basic 200". Content must occur in
        /// Descript with GLDType before it, or Substring throws.
        /// </summary>
        private string queryOriginName(CheckResult result)
        {
            // A null or empty description gives an empty name for the comparisons in Update and
            // Location.
            if(string.IsNullOrEmpty(result.Descript))
            {
                return string.Empty;
            }

            string des = result.Descript;
            // LastIndexOf is used so that a Content string also appearing inside the name does not
            // cut the text too early.
            int gldTypeIdx = des.LastIndexOf(result.Content);

            des = des.Substring(0, gldTypeIdx);
            gldTypeIdx = des.IndexOf(result.GLDType);
            des = des.Substring(gldTypeIdx + result.GLDType.Length);
            return des.Substring(1, des.Length-2);
        }
        /// <summary>
        /// Returns true when the finding no longer applies, and false only when the type still
        /// exists under its recorded name, is a WallType with a compound structure, and its first
        /// core layer has no material.
        /// </summary>
        public override bool Update(CheckResult result)
        {
            CheckObject parent = result.Relations.FirstOrDefault();
            // The first relation's Document picks the model data, and with it the document in
            // which the type is looked up; no matching data counts as resolved.
            var datas = from e in RevitModel.Current().RevitDataCollection where e.UniqueID == parent.Document select e;
            if(datas.Count() < 1)
            {
                return true;
            }
            Revit2GFCModel.RevitData revitData = datas.FirstOrDefault();
            Document doc = revitData.Document;
            // CurElement names the type itself, so anything that is not an ElementType, including
            // a deleted one, ends the check.
            ElementType type = doc.GetElement(new ElementId(result.CurElement.Id)) as ElementType;
            if(type == null)
            {
                return true;
            }

            // If every related element has been deleted there is nothing left to report.
            if(result.Relations.All(e=>{return doc.GetElement(new ElementId(e.Id)) == null;}))
            {
                return true;
            }

            // A type renamed since the check no longer matches the recorded name and is treated as
            // a different type.
            if( string.Compare(queryOriginName(result), type.Name) != 0)
            {
                return true;
            }

            if(!(type is WallType))
            {
                return true;
            }
            WallType wType = type as WallType;
            CompoundStructure cs = wType.GetCompoundStructure();
            if(cs == null)
            {
                return true;
            }
            // Only the first core layer's material is tested; an invalid id there means no
            // material is assigned, so the finding still stands.
            int cIndex = cs.GetFirstCoreLayerIndex();
            ElementId matId = cs.GetMaterialId(cIndex);

            if (matId.IntegerValue != ElementId.InvalidElementId.IntegerValue)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns false when nothing can be shown; on success it stores the id of the view used in
        /// the result, then highlights, boxes, zooms to and selects the related elements.
        /// </summary>
        public override bool Location(CheckResult result, UIDocument uiDoc, CheckResultModel model)
        {
            if(!result.CanLocation)
            {
                return false;
            }

            Document curDoc = uiDoc.Document;
            ElementType elemType = curDoc.GetElement(new ElementId(result.CurElement.Id)) as ElementType;
            if (elemType == null)
            {
                return false;
            }

            if (result.Relations.All(e => { return curDoc.GetElement(new ElementId(e.Id)) == null; }))
            {
                return false;
            }

            if (string.Compare(queryOriginName(result), elemType.Name) != 0)
            {
                return false;
            }

            FilteredElementCollector collector = new FilteredElementCollector(curDoc);
        
            UIView uiView = null;
            View3D view = null;
            // With no active view, an already open 3D view is reused and every other open view is
            // closed; no view is created in this branch.
            if (uiDoc.ActiveView == null)
            {
                IList<UIView> views = uiDoc.GetOpenUIViews();
                foreach(UIView e in views)
                {
                    View v = uiDoc.Document.GetElement(e.ViewId) as View;
                    if(v!= null && v is View3D)
                    {
                        view = v as View3D;
                        uiView = e;
                        break;
                    }

                }

                if(view  == null)
                {
                    TaskDialog.Show("提示", "当前没有活动的三维视图!\n\r请切换到三维视图进行定位或者使用Revit 2015及其以上版本");
                    return true;//打开视图出错，不能定位
                }

                foreach(UIView e in views)
                {
                    if(e.ViewId.IntegerValue != uiView.ViewId.IntegerValue)
                    {
                        e.Close();
                    }
                }
            }
            else
            {
                // A view with this exact name is reused across locates, so repeated locates do not
                // pile up new views.
                IEnumerable<View3D> views = collector.OfClass(typeof(View3D)).OfType<View3D>();
                foreach (View3D v in views)
                {
                    if (v != null && v.IsTemplate == false && v.ViewName == "模型检查三维视图")
                    {
                        view = v;
                        break;
                    }
                }

                if (view == null)
                {
                    using (Transaction tx = new Transaction(curDoc, "Create View3D"))
                    {
                        try
                        {
                            tx.Start();

                            // The first ThreeDimensional view family type is used; First throws if
                            // the document has none, and the catch turns that into a null view.
                            IEnumerable<ViewFamilyType> ThreeDviewTypes =
                            from elem in new FilteredElementCollector(curDoc).OfClass(typeof(ViewFamilyType))
                            let type = elem as ViewFamilyType
                            where type.ViewFamily == ViewFamily.ThreeDimensional
                            select type;

                            ViewFamilyType type3D = ThreeDviewTypes.First();

                            // The type's default template parameter is looked up by its localized
                            // name and cleared, so the new view starts without a template.
                            Parameter templateId = MultiVersionFunctions.GetElementParameter(type3D, "查看应用到新视图的样板");
                            templateId.Set(ElementId.InvalidElementId);

                            view = View3D.CreateIsometric(curDoc, ThreeDviewTypes.First().Id);
                            view.ViewName = "模型检查三维视图";
                            if (view != null)
                            {
                                // Looks from (10,10,10) toward +Y with +Z up; the up and forward
                                // vectors are perpendicular, as ViewOrientation3D requires.
                                XYZ eye = new XYZ(10, 10, 10);
                                XYZ upDir = new XYZ(0, 0, 1);
                                XYZ viewDir = new XYZ(0, 1, 0);
                                ViewOrientation3D mOrientation = new ViewOrientation3D(eye, upDir, viewDir);
                                view.SetOrientation(mOrientation);
                                view.DetailLevel = ViewDetailLevel.Fine;
                                view.DisplayStyle = DisplayStyle.Realistic;
                                Parameter disc = view.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE);
                                if(disc != null)
                                {
                                    disc.SetValueString("协调");
                                }
                            }

                            tx.Commit();
                        }
                        catch (Exception)
                        {
                            // A failure while creating the view leaves view null;
                            // the null check below then aborts the locate.
                            if (tx.GetStatus() == TransactionStatus.Started)
                            {
                                tx.RollBack();
                            }
                            view = null;
                        }

                    }
                }

                if (view == null)
                {
                    return false;
                }

                // Activating the view opens it, after which its UIView can be found among the open
                // views for zooming.
                uiDoc.ActiveView = view;

                IList<UIView> openViews = uiDoc.GetOpenUIViews();
                foreach(UIView e in openViews)
                {
                    if(e.ViewId.IntegerValue == view.Id.IntegerValue)
                    {
                        uiView = e;
                        break;
                    }
                }
            }

            if(view == null || uiView == null)
            {
                return false;
            }

            result.ViewId = view.Id.IntegerValue;

            

            // The first solid-fill pattern found is used for highlighting; if the document has
            // none, setting it below throws, and the catch rolls back and returns false.
            FillPatternElement pattern = null;
          
            
            collector = new FilteredElementCollector(curDoc);
            IList < Element> patterns = collector.OfClass(typeof(FillPatternElement)).ToElements();

            foreach(Element elem in patterns)
            {

                if(elem is FillPatternElement)
                {
                    FillPatternElement patElem = elem as FillPatternElement;
                    if (patElem.GetFillPattern().IsSolidFill)
                    {
                        pattern = patElem;
                        break;
                    }
                }

            }
            // Only related elements that still resolve in the document are highlighted and framed;
            // with none left, locating fails.
            List<Element> suspecteds = new List<Element>();
            foreach(ElementId id in result.RelationIDs())
            {
                Element e = curDoc.GetElement(id);
                if (e != null)
                {
                    suspecteds.Add(e);
                }
            }
            if(suspecteds.Count < 1)
            {
                return false;
            }

            using (Transaction tx = new Transaction(uiDoc.Document, "Locaion Result"))
            {
                try
                {
                    tx.Start();
                    // Resolved or perfect results are framed and selected but not painted.
                    if(result.State != RepairState.OK && !result.Perfect)
                    {
                        foreach(Element e in suspecteds)
                        {
                            OverrideGraphicSettings oSetting = new OverrideGraphicSettings(view.GetElementOverrides(e.Id));
                            // Originals are saved only the first time an element is seen, so a
                            // second locate does not overwrite them with the red override; a
                            // colour is saved only when it is valid and a pattern only when one is
                            // set.
                            if(!model.ExsitGraphic(e.Id.IntegerValue))
                            {
                                CheckGraphic cg = new CheckGraphic();
                                cg.ValidColor = oSetting.ProjectionFillColor.IsValid;
                                if(cg.ValidColor)
                                {
                                    cg.Red = oSetting.ProjectionFillColor.Red;
                                    cg.Blue = oSetting.ProjectionFillColor.Blue;
                                    cg.Green = oSetting.ProjectionFillColor.Green;
                                }
                                if(oSetting.ProjectionFillPatternId != ElementId.InvalidElementId)
                                {
                                    cg.FillPatternId = oSetting.ProjectionFillPatternId.IntegerValue;
                                }

                                model.AddGraphic(e.Id.IntegerValue, cg);
                            }
                            oSetting.SetProjectionFillColor(new Color(0xFF, 0x00, 0x00));
                            oSetting.SetProjectionFillPatternId(pattern.Id);
                            view.SetElementOverrides(e.Id, oSetting);
                        }
                    }

                    ElementSet set = new ElementSet();
                    foreach(Element e in suspecteds)
                    {
                        set.Insert(e);
                    }

                    // The section box comes from GeometryUtil's box around all related elements,
                    // called with 0.5.
                    BoundingBoxXYZ box = GeometryUtil.GetBoundingBox(suspecteds, 0.5);
                    view.SetSectionBox(box);
                    view.DisplayStyle = DisplayStyle.Realistic;

                    //调整构件隐藏显示
                    IList<ElementId> ids = new List<ElementId>();
                    foreach(Element e in suspecteds)
                    {
                        ids.Add(e.Id);
                    }
                    view.UnhideElements(ids);
                    tx.Commit();

                    // Zooming happens after the commit; refreshing and selecting happen only when
                    // an active view exists.
                    uiView.ZoomAndCenterRectangle(box.Min, box.Max);
                    if (uiDoc.ActiveView != null)
                    {
                        uiDoc.RefreshActiveView();
                        MultiVersionFunctions.SelectElements(uiDoc, suspecteds);
                    }
                }
                catch
                {
                    // A failure before the commit undoes the overrides, the section box and the
                    // unhiding, and locating reports false.
                    tx.RollBack();
                    return false;
                }
            }

            return true;
              
             
        }
    }
}
