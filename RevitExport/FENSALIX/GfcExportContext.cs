/*
 * Pairs a Revit element with an exporter that switchExporter picks during construction, and adds
 * any failure to the ExportReportUtil exception list instead of throwing. Export hands the element
 * to that exporter. ExportOrReport wraps any export action and reports exceptions under a given
 * kind. GfcAssitAxisContext picks a two-point or arc axis exporter for a grid, based on its curve.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCCore;
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;

namespace RevitExport.FENSALIX
{
    public abstract class GfcExportContext
    {
        protected Element m_Element;
        protected GfcModelExporter m_ModelExporter;

        protected IGfcExporter m_Exporter;
        protected object m_Property;

        public GfcExportContext(Element element, GfcModelExporter modelExporter)
        {
            // The outer catch swallows everything, including a failure while building the report
            // entry, so construction itself never throws.
            try
            {
                m_Element = element;
                m_ModelExporter = modelExporter;
                string gldType = m_ModelExporter.CurData.GetGLDType(element);
                try
                {
                    // switchExporter runs from the base constructor, so a derived constructor body
                    // has not yet run; GfcAssitAxisContext therefore rebuilds its exporter once
                    // bSetPos is assigned.
                    m_Exporter = switchExporter();
                    // When switchExporter returns null, this assignment throws, the general catch
                    // below records the failure, and m_Exporter stays null.
                    m_Exporter.AttachProperty = m_Property;
                }
                catch (GfcExportException e)
                {
                    if (!ExportReportUtil.Exceptions.Any(x => x.Compare(e)))
                        ExportReportUtil.Exceptions.Add(e);
                }
                catch (Exception e)
                {
                    string s = "";
                    if (element.Document.IsLinked)
                    {
                        s = "链接模型:" + Utility.GetProjectName(element.Document) + ":RevitID:" +
                            element.Id.IntegerValue + e.Message;
                    }
                    else
                    {
                        s = "主模型:RevitID:" + element.Id.IntegerValue + e.Message;
                    }
                    GfcExportException exception = new GfcExportException("导出异常", gldType, element.Document.IsLinked, s, element.Id.IntegerValue);
                    if (!ExportReportUtil.Exceptions.Any(x => x.Compare(exception)))
                    {
                        ExportReportUtil.Exceptions.Add(exception);
                    }
                    if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                    {
                        ExportReportUtil.GLDElementStatistics[gldType]++;
                    }
                    else
                    {
                        ExportReportUtil.AddGLDType(gldType, 1);
                    }
                }
            }
            catch
            { }
        }

        public void Export()
        {
            // Does nothing when construction left no exporter.
            if (m_Exporter != null)
            {
                m_Exporter.Export(m_Element);
            }
        }

        public void ExportOrReport(string kind)
        {
            ExportOrReport(m_Element, kind, Export);
        }

        /// <summary>
        /// Runs export for the element; a failure is listed in the export report under kind, and
        /// the caller goes on with the next element.
        /// </summary>
        public static void ExportOrReport(Element element, string kind, Action export)
        {
            try
            {
                export();
            }
            catch (Exception ex)
            {
                // Unlike the constructor, this appends without checking for an equal report entry.
                ExportReportUtil.Exceptions.Add(new GfcExportException("导出异常", kind, element.Document.IsLinked,
                    "RevitID:" + element.Id.IntegerValue + ex.Message, element.Id.IntegerValue));
            }
        }

        protected abstract IGfcExporter switchExporter();

        virtual protected bool IsAbnormitySolid()
        {
            return true;
        }
    }

    public class GfcAssitAxisContext : GfcExportContext
    {
        /// <summary>
        /// The base constructor's switchExporter call sees this initializer value true, not the
        /// isSetPos argument.
        /// </summary>
        bool bSetPos = true;

        public GfcAssitAxisContext(Element element, GfcModelExporter modelExporter, bool isSetPos)
            : base(element, modelExporter)
        {
            bSetPos = isSetPos;
            // Rebuilds only when the base constructor produced an exporter, so the new exporter
            // receives the real bSetPos.
            if (m_Exporter != null)
            {
                m_Exporter = switchExporter();
                m_Exporter.AttachProperty = m_Property;
            }
        }

        /// <summary>
        /// Returns null for a non-grid element or for a grid curve that is neither a line nor an
        /// arc.
        /// </summary>
        protected override IGfcExporter switchExporter()
        {
            Grid grid = m_Element as Grid;
            if (grid != null)
            {
                if (grid.Curve is Line)
                    return new GfcTwoPointAssitAxisExporter(m_ModelExporter, bSetPos);
                else if (grid.Curve is Arc)
                    return new GfcThreePointArcAssitAxisExporter(m_ModelExporter, bSetPos);
            }
            return null;
        }
    }
}
