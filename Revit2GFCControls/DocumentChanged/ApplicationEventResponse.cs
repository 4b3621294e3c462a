/*
 * Hooks Revit application and UI events for one shared instance and turns them into updates of the
 * add-in's model data, ribbon buttons and dockable panes. Subscribe must run first, since it
 * stores the application that the open, save, view and close handlers need before they do any
 * work. DocumentChanged sorts changed ids into add, delete and name-change responses and runs them
 * through ChangedResponseFactory. It then passes the id lists to GResponseExecutor. Every document
 * and view handler returns at once while Enable is false or the document is a family. The Idling
 * handler clears Enable around its one-off conflict resolution, so its own edits are not
 * reprocessed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Windows;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Revit2GFCModel;
using Revit2GFCModel.DataStorager;
using RevitAnalyzer;
using RevitAnalyzer.Monitor;
using RevitAnalyzer.RevitMonitor;
using Revit2GFCControls.ElementVisibility;
using Revit2GFCControls.ModelCheckReport.Utility;
using Autodesk.Revit.DB.Events;
using Revit2GFCControls.ModelCheckReport.Views;
using System.IO;
using Autodesk.Revit.UI.Events;
using Revit2GFCControls.ModelCheckReport.Helper;

namespace Revit2GFCControls.DocumentChanged
{
    public class ApplicationEventResponse
    {
        /// <summary>
        /// Created lazily by GetInstance and kept for the rest of the process.
        /// </summary>
        private static ApplicationEventResponse g_EventResponse = null;
        private UIControlledApplication uiApp = null;
        /// <summary>
        /// When false, the document and view handlers return without doing anything; Idling clears
        /// it temporarily and then restores it.
        /// </summary>
        private bool _enable = true;
        /// <summary>
        /// Starts true, so the first Idling call that finds a current document runs the old-version
        /// conflict resolution; Idling then sets it false.
        /// </summary>
        private bool _isNeedResolve = true;
        private ApplicationEventResponse()
        {
        }

        /// <summary>
        /// Creates the instance on the first call only; later calls return the same object, so
        /// Enable, IsNeedResolve and IsFamilyDocument are shared by all callers.
        /// </summary>
        public static ApplicationEventResponse GetInstance()
        {
            if (g_EventResponse == null)
            {
                g_EventResponse = new ApplicationEventResponse();
            }
            return g_EventResponse;
        }

        public bool Enable 
        {
            get { return _enable; }
            set { _enable = value; }
        }



        /// <summary>
        /// Registers the seven handlers and stores application; the handlers skip their work while
        /// uiApp is null. C# events are multicast, so calling this twice registers each handler
        /// twice and Revit would call it twice per event.
        /// </summary>
        public void Subscribe(UIControlledApplication application)
        {
            uiApp = application;
            uiApp.ControlledApplication.DocumentOpened += new EventHandler<DocumentOpenedEventArgs>(ControlledApplication_DocumentOpened);
            uiApp.ViewActivated += new EventHandler<ViewActivatedEventArgs>(UIControlledApplication_ViewActivated);
            uiApp.ControlledApplication.DocumentClosed += new EventHandler<DocumentClosedEventArgs>(ControlledApplication_DocumentClosed);
            uiApp.ControlledApplication.DocumentSaving += new EventHandler<DocumentSavingEventArgs>(ControlledApplication_DocumentSaving);
            uiApp.ControlledApplication.DocumentSavingAs += new EventHandler<DocumentSavingAsEventArgs>(ControlledApplication_DocumentSavingAs);
            uiApp.ControlledApplication.DocumentChanged += new EventHandler<DocumentChangedEventArgs>(ControlledApplication_DocumentChanged);
            uiApp.Idling += UIControlledApplication_Idling;
        }

        /// <summary>
        /// C# delegate removal matches on target and method, so these new delegate instances detach
        /// the ones that Subscribe added.
        /// </summary>
        public void UnSubscribe(UIControlledApplication application)
        {
            uiApp = application;
            uiApp.ControlledApplication.DocumentOpened -= new EventHandler<DocumentOpenedEventArgs>(ControlledApplication_DocumentOpened);
            uiApp.ViewActivated -= new EventHandler<ViewActivatedEventArgs>(UIControlledApplication_ViewActivated);
            uiApp.ControlledApplication.DocumentClosed -= new EventHandler<DocumentClosedEventArgs>(ControlledApplication_DocumentClosed);
            uiApp.ControlledApplication.DocumentSaving -= new EventHandler<DocumentSavingEventArgs>(ControlledApplication_DocumentSaving);
            uiApp.ControlledApplication.DocumentSavingAs -=new EventHandler<DocumentSavingAsEventArgs>(ControlledApplication_DocumentSavingAs);
            uiApp.ControlledApplication.DocumentChanged -= new EventHandler<DocumentChangedEventArgs>(ControlledApplication_DocumentChanged);
            uiApp.Idling -= UIControlledApplication_Idling;
        }

        /// <summary>
        /// Set from the triggering document by every handler except DocumentClosed and Idling;
        /// DocumentClosed reads whatever value the last event left here.
        /// </summary>
        public bool IsFamilyDocument { get; set; }

        /// <summary>
        /// Turns one transaction's changes into model updates: additions in the tracked or extra
        /// categories, every deletion, and modifications that reach instances whose type key is
        /// missing from the symbol table.
        /// </summary>
        private void ControlledApplication_DocumentChanged(Object sender, DocumentChangedEventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            IsFamilyDocument = e.GetDocument().IsFamilyDocument;
            if (IsFamilyDocument)
            {
                return;
            }
            try
            {
                // One category filter per category the model tracks; these select the modified
                // elements and part of the added ones.
                List<ElementFilter> filters = new List<ElementFilter>();
                foreach (BuiltInCategory bic in RevitModel.Current().Categories)
                {
                    filters.Add(new ElementCategoryFilter(bic));
                }
                LogicalOrFilter filter1 = new LogicalOrFilter(filters);

                List<ElementFilter> filters1 = new List<ElementFilter>();
                // Second filter set, used for added elements only: annotation and analytical model
                // categories, each replaced by its top-level parent, plus imports and link
                // instances.
                foreach (Category category in e.GetDocument().Settings.Categories)
                {
                    Category c = category;
                    if (c.CategoryType == CategoryType.Annotation ||
                        c.CategoryType == CategoryType.AnalyticalModel)
                    {
                        // The category with this id is left out of the annotation and analytical
                        // set.
                        if (c.Id.IntegerValue == -2000301)
                            continue;

                        // Walks up to the root category, so a subcategory contributes its top
                        // parent's id, and the cast yields a built-in category value for the
                        // filter.
                        while (c.Parent != null)
                        {
                            c = c.Parent;
                        }
                        filters1.Add(new ElementCategoryFilter((BuiltInCategory)c.Id.IntegerValue));
                    }
                }

                filters1.Add(new ElementClassFilter(typeof(ImportInstance)));
                filters1.Add(new ElementClassFilter(typeof(RevitLinkInstance)));//重载链接

                List<ElementFilter> addedFilters = new List<ElementFilter>();
                addedFilters.AddRange(filters);
                addedFilters.AddRange(filters1);
                FilteredElementCollector collector = null;

                {
                    ChangedResponseFactory factory = new ChangedResponseFactory();
                    GResponseExecutor exe = GResponseExecutor.Instance();                    

                    LogicalOrFilter addedfilter2 = new LogicalOrFilter(addedFilters);
                    // An added id must match a tracked category or the second filter set.
                    ICollection<ElementId> addedElementIds = e.GetAddedElementIds(addedfilter2);
                    if (addedElementIds.Count > 0)
                    {
                        // Re-collecting over just these ids drops element types, so only instances
                        // reach the Add response; the reassigned, filtered list is also what the
                        // executor receives below.
                        collector = new FilteredElementCollector(e.GetDocument(), addedElementIds);
                        addedElementIds = collector.WhereElementIsNotElementType().ToElementIds();
                        if (addedElementIds.Count > 0)
                        {
                            factory.CreateResponse(DocumentChangedType.Add, addedElementIds);
                        }
                    }

                    // Every deleted id goes to the Delete response whatever its category,
                    // including ids the model never tracked.
                    ICollection<ElementId> deletedElementIds = e.GetDeletedElementIds();
                    if (deletedElementIds.Count > 0)
                    {
                        factory.CreateResponse(DocumentChangedType.Delete, deletedElementIds);
                    }

                    LogicalOrFilter filter2 = new LogicalOrFilter(filters);
                    // Modifications count only in tracked categories; the second filter set is not
                    // applied here.
                    ICollection<ElementId> modifiedElementIds = e.GetModifiedElementIds(filter2);
                    if (modifiedElementIds.Count > 0)
                    {
                        // ElementComparer keeps each element once when several modified types, or
                        // a type and one of its instances, lead to the same element.
                        HashSet<Element> eSET = new HashSet<Element>(ElementComparer.Comparer);
                        foreach (ElementId id in modifiedElementIds)
                        {
                            Element ele = e.GetDocument().GetElement(id);
                            // A changed type stands for all its instances: every non-type element
                            // in the document whose type id equals it is added, which scans the
                            // whole document once per modified type.
                            if (ele is ElementType)
                            {
                                collector = new FilteredElementCollector(e.GetDocument()).WhereElementIsNotElementType();
                                var eles = collector.Where(cur => cur.GetTypeId().IntegerValue == id.IntegerValue);
                                eSET.UnionWith(eles);
                            }
                            else
                            {
                                eSET.Add(ele);
                            }
                        }

                        // Needs at least one RevitData entry; with an empty collection the indexer
                        // throws and the outer catch ends the handler before any response runs.
                        RevitData data = RevitModel.Current().RevitDataCollection[0];
                        var lst = new List<ElementId>();

                        // Elements whose type key from RevitModel.ElementType is absent from
                        // SymbolTable are queued as name changes; if two modified instances share
                        // such a key, both ids go in the list.
                        foreach (Element ele in eSET)
                        {
                            var typeid = RevitModel.ElementType(ele);
                            if (!data.SymbolTable.ContainsKey(typeid))
                                lst.Add(ele.Id);
                        }
                        if (lst.Count > 0)
                        {
                            factory.CreateResponse(DocumentChangedType.NameChanged, lst);
                        }
                    }

                    try
                    {
                        // Factory responses update the model data first. The executor then gets
                        // the added ids after type filtering, all deleted ids, and the modified
                        // ids before type expansion. An exception here is caught, so the link
                        // bookkeeping below still runs.
                        factory.Run();

                        exe.Execute(ResponseType.eAdd, addedElementIds.ToList().ToList());
                        exe.Execute(ResponseType.eDelete, deletedElementIds.ToList().ToList());
                        exe.Execute(ResponseType.eModify, modifiedElementIds.ToList().ToList());
                    }
                    catch (Exception)
                    {
                    }

                    {
                        // Link instances added or modified in this transaction are appended to
                        // RevitLinks; the HashSet counts an id that was both added and modified
                        // only once.
                        HashSet<ElementId> ids = new HashSet<ElementId>();
                        ids.UnionWith(e.GetModifiedElementIds(new ElementClassFilter(typeof(RevitLinkInstance))));
                        ids.UnionWith(e.GetAddedElementIds(new ElementClassFilter(typeof(RevitLinkInstance))));
                        RevitModel.Current().RevitLinks.AddRange(ids);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does not look at the closing document; it relies on the IsFamilyDocument value left by
        /// the previous event, then clears the model-check report view model and closes the report.
        /// </summary>
        private void ControlledApplication_DocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            if (IsFamilyDocument)
            {
                return;
            }
            try
            {
                if (uiApp != null)
                {
                    ModelCheckReport.Views.ModelCheckReportView.MCReportMainViewModel.Clear();
                    ExportReportUtil.CloseReport();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs before Revit saves. It writes the change flag, the project id and the model-check
        /// data for this document through DocumentStoragerMananger and ModelCheckDataManager, then
        /// calls UpLoad(true).
        /// </summary>
        private void ControlledApplication_DocumentSaving(object sender, DocumentSavingEventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            IsFamilyDocument = e.Document.IsFamilyDocument;
            if (IsFamilyDocument)
            {
                return;
            }
            try
            {
                if (uiApp != null)
                {
                    // When no project id is set, it falls back to GetMD5HashFromFile on the
                    // document's PathName; unlike ViewActivated, it does not store that fallback
                    // back into ProjectSetting.
                    var projectId = ProjectSetting.ProjectId;
                    if (string.IsNullOrEmpty(projectId))
                    {
                        UserTrackingAction action = UserTrackingAction.GetInstance();
                        projectId = action.GetMD5HashFromFile(e.Document.PathName);
                    }

                    var dataManager = new DocumentStoragerMananger(e.Document);
                    dataManager.SetIsDocumentChanged(RevitModel.Current().DocumentChanged);
                    dataManager.SetProjectId(projectId);
                    ModelCheckDataManager.WriteData(e.Document);

                    ElementVisibilityPage.Current().UpLoad(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same steps as DocumentSaving, run for Save As.
        /// </summary>
        private void ControlledApplication_DocumentSavingAs(object sender, DocumentSavingAsEventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            IsFamilyDocument = e.Document.IsFamilyDocument;
            if (IsFamilyDocument)
            {
                return;
            }
            try
            {
                if (uiApp != null)
                {
                    var projectId = ProjectSetting.ProjectId;
                    if (string.IsNullOrEmpty(projectId))
                    {
                        UserTrackingAction action = UserTrackingAction.GetInstance();
                        projectId = action.GetMD5HashFromFile(e.Document.PathName);
                    }

                    var dataManager = new DocumentStoragerMananger(e.Document);
                    dataManager.SetIsDocumentChanged(RevitModel.Current().DocumentChanged);
                    dataManager.SetProjectId(projectId);
                    ModelCheckDataManager.WriteData(e.Document);

                    ElementVisibilityPage.Current().UpLoad(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares the add-in for a newly opened project. It uploads visibility data for the
        /// previous current document, hides the main pane and reloads configuration. It then
        /// initialises the document and sets the ribbon buttons and the visibility pane from the
        /// document's stored state.
        /// </summary>
        private void ControlledApplication_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            IsFamilyDocument = e.Document.IsFamilyDocument;
            if (IsFamilyDocument)
            {
                return;
            }
            try
            {
                if (uiApp != null)
                {
                    // Uploads only when model data exists and the remembered current document is
                    // still a valid object.
                    if (RevitModel.Current().RevitDataCollection.Count > 0)
                    {
                        if (RevitModel.Current().CurDocument != null &&
                            RevitModel.Current().CurDocument.IsValidObject)
                        {
                            ElementVisibilityPage.Current().UpLoad(true);
                        }
                    }

                    DockablePaneId id = Globals.GetCurrentPaneId(RevitModel.Current().ProductType);
                    DockablePane pane = uiApp.GetDockablePane(id);
                    if (pane != null)
                    {
                        pane.Hide();
                    }

                    // Location is the assembly file itself, so Parent.Parent is two levels above
                    // it: for Root/Bin/Plugin.dll, Init receives Root.
                    var path = Assembly.GetExecutingAssembly().Location;
                    System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);
                    Revit2GFCCore.Global.Current().Init(info.Parent.Parent.FullName);
                    Revit2GFCCore.ConfigUtil.ReadConfig();

                    Revit2GFCControlsAPI.DocumnetInit(e.Document);

                    bool isSettingState = true;
                    var manager = new DocumentStoragerMananger(e.Document);
                    // When GetIsFirstOpen is true, only the project settings button is enabled.
                    // When it is false, export, model check and element visibility are enabled
                    // too, and ExportReportUtil adjusts the report button for the document.
                    isSettingState = manager.GetIsFirstOpen();
                    var path1 = e.Document.PathName;
                    
                    if (!isSettingState)
                    {
                        MenuData.ProjectSetBtn.Item.Enabled = true;
                        MenuData.ProjectSetBtn.IsSetted = true;

                        MenuData.ExportBtn.Item.Enabled = true;
                        MenuData.ExportBtn.IsSetted = true;

                        MenuData.ModelCheckBtn.Item.Enabled = true;
                        MenuData.ModelCheckBtn.IsSetted = true;

                        MenuData.ElementVisibilityBtn.Item.Enabled = true;
                        MenuData.ElementVisibilityBtn.IsSetted = true;
                        ExportReportUtil.ReportRibbonChange(e.Document);
                    }
                    else
                    {
                        MenuData.ProjectSetBtn.Item.Enabled = true;
                        MenuData.ProjectSetBtn.IsSetted = true;
                        MenuData.ExportBtn.Item.Enabled = false;
                        MenuData.ExportBtn.IsSetted = false;

                        MenuData.ModelCheckBtn.Item.Enabled = false;
                        MenuData.ModelCheckBtn.IsSetted = false;
                        MenuData.ElementVisibilityBtn.Item.Enabled = false;
                        MenuData.ElementVisibilityBtn.IsSetted = false;
                        MenuData.ExportReport.Item.Enabled = false;
                        MenuData.ExportReport.IsSetted = false;
                    }
                    // Restores the flag that SetIsDocumentChanged wrote during a save.
                    RevitModel.Current().DocumentChanged = manager.GetIsDocumentChanged();
                    ElementVisibilityPage.Current().LoadData();
                    DockablePane pane2 = uiApp.GetDockablePane(ElementVisibilityPage.VISIBILITYPANEID);
                    if (pane2 != null)
                    {
                        // The visibility pane stays hidden while the project is unset, when there
                        // is no model data, or when the first data set's FloorBelongTable is
                        // empty.
                        if (isSettingState || RevitModel.Current().RevitDataCollection.Count == 0 ||
                            RevitModel.Current().RevitDataCollection[0].FloorBelongTable.Count == 0)
                        {
                            pane2.Hide();
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on every view activation. The reset work happens only on the first activation or
        /// when the new view's document version differs from the previous one; LoadData at the end
        /// runs every time.
        /// </summary>
        private void UIControlledApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (!_enable)
            {
                return;
            }
            IsFamilyDocument = e.CurrentActiveView.Document.IsFamilyDocument;
            if (IsFamilyDocument)
            {
                return;
            }
            try
            {
                if (uiApp != null)
                {
                    // Reloads the project id from the activated document each time; when the
                    // document holds none, a PathName-based hash is stored in ProjectSetting so
                    // later saves reuse it.
                    var manager = new DocumentStoragerMananger(e.Document);
                    ProjectSetting.ProjectId = manager.GetProjectId();


                    var projectId = ProjectSetting.ProjectId;
                    if (string.IsNullOrEmpty(projectId))
                    {
                        UserTrackingAction action = UserTrackingAction.GetInstance();
                        projectId = action.GetMD5HashFromFile(e.Document.PathName);
                        ProjectSetting.ProjectId = projectId;
                    }

                    View currentView = e.CurrentActiveView;
                    View previousView = e.PreviousActiveView;

                    // Documents with equal DocumentVersion values are treated as the same
                    // document, and the reset below is skipped for them.
                    if (previousView == null || !Document.GetDocumentVersion(currentView.Document)
                       .IsEqual(Document.GetDocumentVersion(previousView.Document)))
                    {
                        if (previousView != null)
                        {
                            // Writes the model-check data of the document being left before the
                            // monitor database and RevitModel are cleared.
                            ModelCheckDataManager.WriteData(previousView.Document);
                        }

                        GMonitorDatabase.Instance().Clear();
                        if (RevitModel.Current().RevitDataCollection.Count > 0)
                        {
                            if (RevitModel.Current().CurDocument != null &&
                                RevitModel.Current().CurDocument.IsValidObject)
                            {
                                ElementVisibilityPage.Current().UpLoad(true);
                            }
                        }

                        {
                            DockablePaneId id = Globals.GetCurrentPaneId(RevitModel.Current().ProductType);
                            DockablePane pane = uiApp.GetDockablePane(id);

                            // Unlike the outer test, a missing previous view skips the hide here,
                            // so the first activation leaves the main pane as it is.
                            if (pane != null && previousView != null && currentView != null &&
                                !Document.GetDocumentVersion(currentView.Document)
                            .IsEqual(Document.GetDocumentVersion(previousView.Document)))
                            {
                                pane.Hide();
                            }
                        }
                        // RevitModel is cleared only after the upload above, which needs its
                        // current document; configuration and DocumnetInit then run for the
                        // activated document.
                        RevitModel.Current().Clear();

                        var path = Assembly.GetExecutingAssembly().Location;
                        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);
                        Revit2GFCCore.Global.Current().Init(info.Parent.Parent.FullName);
                        Revit2GFCCore.ConfigUtil.ReadConfig();

                        bool isSettingState = true;
                        Revit2GFCControlsAPI.DocumnetInit(e.Document);

                        // Same first-open rule as in DocumentOpened: an unset project enables only
                        // the project settings button.
                        isSettingState = manager.GetIsFirstOpen();
                        var path1 = e.Document.PathName;

                        

                        if (!isSettingState)
                        {
                            MenuData.ProjectSetBtn.Item.Enabled = true;
                            MenuData.ProjectSetBtn.IsSetted = true;

                            MenuData.ExportBtn.Item.Enabled = true;
                            MenuData.ExportBtn.IsSetted = true;

                            MenuData.ModelCheckBtn.Item.Enabled = true;
                            MenuData.ModelCheckBtn.IsSetted = true;

                            MenuData.ElementVisibilityBtn.Item.Enabled = true;
                            MenuData.ElementVisibilityBtn.IsSetted = true;
                            ExportReportUtil.ReportRibbonChange(e.Document);
                        }
                        else
                        {
                            MenuData.ProjectSetBtn.Item.Enabled = true;
                            MenuData.ProjectSetBtn.IsSetted = true;

                            MenuData.ExportBtn.Item.Enabled = false;
                            MenuData.ExportBtn.IsSetted = false;

                            MenuData.ModelCheckBtn.Item.Enabled = false;
                            MenuData.ModelCheckBtn.IsSetted = false;

                            MenuData.ElementVisibilityBtn.Item.Enabled = false;
                            MenuData.ElementVisibilityBtn.IsSetted = false;
                            MenuData.ExportReport.Item.Enabled = false;
                            MenuData.ExportReport.IsSetted = false;
                        }

                        DockablePane pane2 = uiApp.GetDockablePane(ElementVisibilityPage.VISIBILITYPANEID);
                        if (pane2 != null)
                        {
                            if (isSettingState)
                            {
                                pane2.Hide();
                            }
                            else
                            {
                                if (pane2.IsShown())
                                {
                                    pane2.Show();
                                }
                            }
                        }
                    }
                    ElementVisibilityPage.Current().LoadData();
                }
            }
            catch (Exception)
            {
            }
        }
       
        /// <summary>
        /// Set true to run the conflict resolution again on the next Idling call that has a current
        /// document.
        /// </summary>
        public bool IsNeedResolve 
        {
            get { return _isNeedResolve; }
            set { _isNeedResolve = value; }
        }

        /// <summary>
        /// Runs ResolveOldVersionConflict once on the current document. Enable is cleared during
        /// the call so DocumentChanged ignores the edits it makes, then it is restored to its
        /// earlier value. IsNeedResolve becomes false even if the call throws, so it is not retried
        /// until set true again.
        /// </summary>
        public void UIControlledApplication_Idling(object sender, IdlingEventArgs e)
        {
            if (_isNeedResolve && RevitModel.Current().CurDocument != null)
            {
                bool oldstats = _enable;
                _enable = false;
                try
                {
                    DocumentStoragerMananger.ResolveOldVersionConflict(RevitModel.Current().CurDocument);
                }
                catch (Exception)
                { }

                _isNeedResolve = false;
                _enable = oldstats;
            }
        }
    }
}
