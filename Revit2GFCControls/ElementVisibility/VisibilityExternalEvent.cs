/*
 * Applies queued show and hide requests to the active graphical view in one Revit transaction,
 * with Execute called through Revit's external event mechanism. Callers fill the ShowElements and
 * HideElements sets first. Execute turns each valid, hideable element into ids, including
 * curtain-grid mullions and panels for walls that have a grid. It unhides and then hides those ids
 * and zooms the matching UIView. Both sets are cleared once the transaction ends. While Execute
 * runs, the shared ApplicationEventResponse singleton has Enable set to false.
 */
namespace Revit2GFCControls.ElementVisibility
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Revit2GFCControls.DocumentChanged;
    using Revit2GFCModel;
    #endregion

    public class VisibilityExternalEvent : IExternalEventHandler
    {
        /// <summary>
        /// Membership is decided by ElementComparer.Comparer rather than by reference, so adding an
        /// element the comparer treats as equal to one already queued has no effect.
        /// </summary>
        private HashSet<Element> showElements = new HashSet<Element>(ElementComparer.Comparer);
        private HashSet<Element> hideElements = new HashSet<Element>(ElementComparer.Comparer);

        /// <summary>
        /// Returns the live set, so callers add to it directly; its contents last only until the
        /// next Execute whose transaction is still open when it finishes.
        /// </summary>
        public HashSet<Element> ShowElements
        {
            get
            {
                return showElements;
            }
        }

        public HashSet<Element> HideElements
        {
            get
            {
                return hideElements;
            }
        }

        public void Execute(UIApplication app)
        {
            #region 设置document_changed的反应为不响应
            // Switched off before any model change so the visibility edits below run with the flag
            // off; it is switched back on after the transaction.
            ApplicationEventResponse.GetInstance().Enable = false;
            #endregion

            #region 查找当前视图对应的UIView
            IList<UIView> uiviews = app.ActiveUIDocument.GetOpenUIViews();
            View av = app.ActiveUIDocument.ActiveGraphicalView;
            UIView actview = null;
            // Matching is by integer id value; if no open UIView matches, actview stays null and
            // the zoom step is skipped.
            foreach (UIView puv in uiviews)
            {
                if (puv.ViewId.IntegerValue == av.Id.IntegerValue)
                {
                    actview = puv;
                    break;
                }
            }
            #endregion

            Document doc = app.ActiveUIDocument.Document;
            using (Transaction trans = new Transaction(doc, "Visible Elements"))
            {
                trans.Start();
                try
                {
                    #region 设置视图DetailLevel

                    // The current detail level is kept so it can be restored after the edits; the
                    // view stays at Coarse only while elements are hidden and unhidden.
                    ViewDetailLevel detalLevel = av.DetailLevel;

                    av.DetailLevel = ViewDetailLevel.Coarse;

                    #endregion
                    #region 显示与隐藏元素

                    #region 显示ShowElements
                    List<ElementId> showIds;
                    if (ShowElements.Count > 0)
                    {
                        showIds = new List<ElementId>();
                        foreach (Element e in showElements)
                        {
                            // Deleted elements and ones that cannot be hidden in this view are
                            // skipped silently. For a curtain wall with 4 panels and 6 mullions,
                            // 11 ids are queued: the panels, the mullions and the wall.
                            if (e.IsValidObject && e.CanBeHidden(av))
                            {
                                if (e is Wall)
                                {
                                    Wall w = e as Wall;
                                    if (w.CurtainGrid != null)
                                    {
                                        CurtainGrid cg = w.CurtainGrid;
                                        showIds.AddRange(cg.GetMullionIds());
                                        showIds.AddRange(cg.GetPanelIds());
                                        // 对于玻璃幕墙的特殊处理
                                    }
                                }
                                showIds.Add(e.Id);
                            }
                        }

                        // UnhideElements is only called with a non-empty list.
                        if (showIds.Count > 0)
                        {
                            av.UnhideElements(showIds);
                        }
                    }

                    #endregion

                    #region 隐藏HideElements

                    // Hiding runs after showing, so an element placed in both sets ends up hidden.
                    if (HideElements.Count > 0)
                    {
                        List<ElementId> hideIds = new List<ElementId>();
                        foreach (Element e in HideElements)
                        {
                            if (e.IsValidObject && e.CanBeHidden(av))
                            {
                                if (e is Wall)
                                {
                                    Wall w = e as Wall;
                                    if (w.CurtainGrid != null)
                                    {
                                        CurtainGrid cg = w.CurtainGrid;
                                        hideIds.AddRange(cg.GetMullionIds());
                                        hideIds.AddRange(cg.GetPanelIds());
                                        // 对于玻璃幕墙的特殊处理
                                    }
                                }
                                hideIds.Add(e.Id);
                            }
                        }

                        if (hideIds.Count > 0)
                        {
                            av.HideElements(hideIds);
                        }
                    }

                    #endregion

                    #region 最后缩放视口
                    // A zoom factor of 1.0 is applied only when a UIView for the active view was
                    // found.
                    if (actview != null)
                    {
                        actview.Zoom(1.0);
                    }
                    #endregion
                    #endregion

                    #region 恢复显示细节
                    av.DetailLevel = detalLevel;
                    #endregion
                }
                catch (Exception)
                {
                    // On failure, rolling back discards every change in this transaction,
                    // including the detail-level switch. Both queues are cleared, and the
                    // exception is not rethrown.
                    if (trans.GetStatus() == TransactionStatus.Started)
                    {
                        trans.RollBack();
                        showElements.Clear();
                        hideElements.Clear();
                    }
                }
                finally
                {
                    // Runs after the catch as well, but a rolled-back transaction is no longer
                    // Started, so Commit happens only when no exception occurred.
                    if (trans.GetStatus() == TransactionStatus.Started)
                    {
                        trans.Commit();
                        showElements.Clear();
                        hideElements.Clear();
                    }
                }
            }

            #region 恢复document_changed的响应
            // Reached on both success and caught failure, so responses resume either way.
            ApplicationEventResponse.GetInstance().Enable = true;
            #endregion
        }

        /// <summary>
        /// Returns a fixed identifier for this handler.
        /// </summary>
        public string GetName()
        {
            return "VisibilityExternalEvent";
        }
    }


}
