/*
 * Exports the axis grids of one RevitData: polar grids first, then straight (Cartesian) grids,
 * then each remaining grid line as a separate assist axis. AxisExporter analyses the document and
 * sorts the grids. One polar exporter and one Cartesian exporter are reused, each loaded with an
 * axis before writing it. Assist-axis exporters are created per grid and told whether to export
 * the axis-number position.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
using Revit2GFCOperation;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    public class GfcAxisGridExporter : ICommonExporter
    {
        protected GfcModelExporter m_ModelExporter;
        public GfcAxisGridExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;

        }
        /// <summary>
        /// Returns without writing anything when Utility.IsLinkCheck rejects the data.
        /// </summary>
        public void Export(RevitData data)
        {
            //轴网导出
            if (!Utility.IsLinkCheck(data))
                return;
            AxisExporter axisExporter = new AxisExporter(data.Document);
            // Analysis must run before the axis arrays and assist lists below are read.
            axisExporter.Analysis();
            int iCount = 0;
           //导出圆弧轴网
            PolarAxisGridExporter gfc2PolarAxisGridExpoter = new PolarAxisGridExporter(m_ModelExporter);
            CartesianAxisGridExporter gfc2PCartesianAxisGridExporter = new CartesianAxisGridExporter(m_ModelExporter);
            GfcAxis gfcAxis = null;
            // This loop has no exception handling, so a polar axis that throws ends Export and the
            // straight and assist axes are not written.
            for (; iCount < axisExporter.PolarAxisArray.Count; iCount++)
            {
                gfcAxis = axisExporter.PolarAxisArray[iCount];
                gfc2PolarAxisGridExpoter.LoadData(gfcAxis);
                gfc2PolarAxisGridExpoter.Export(data);

            }
            //导出直线轴网
            iCount = 0;
            for (; iCount < axisExporter.LineAxisArray.Count; iCount++)
            {
                // A straight grid that throws is skipped, and the loop goes on with the next one.
                try
                {
                gfcAxis = axisExporter.LineAxisArray[iCount];
                gfc2PCartesianAxisGridExporter.LoadData(gfcAxis);
                gfc2PCartesianAxisGridExporter.Export(data);
                }
                catch (System.Exception)
                {
                    continue;
                }
            }
            List<Autodesk.Revit.DB.Element> labelGrids = new List<Autodesk.Revit.DB.Element>();
            List<Autodesk.Revit.DB.Element> unLabelGrids = new List<Autodesk.Revit.DB.Element>();
            // Axes in labelGrids get positions exported; those in unLabelGrids get null positions.
            axisExporter.GetAssistAxisList(ref labelGrids,ref unLabelGrids);
            // Only Line and Arc curves are handled; any other curve type, and any element that is
            // not a Grid, is skipped.
            foreach (Autodesk.Revit.DB.Element elem in labelGrids)
            {
                Grid grid = elem as Grid;
                if (grid != null)
                {
                    if (grid.Curve is Line)
                    {
                        // A new exporter is made per grid; its constructor copies the current
                        // RevitData's Transform, which is applied to the curve before writing.
                        GfcTwoPointAssitAxisExporter exporter = new GfcTwoPointAssitAxisExporter(m_ModelExporter,true);
                        exporter.Export(grid);
                    }
                    else if (grid.Curve is Arc)
                    {
                        GfcThreePointArcAssitAxisExporter exporter = new GfcThreePointArcAssitAxisExporter(m_ModelExporter,true);
                        exporter.Export(grid);
                    }
                }
            }
            // Same dispatch as above, but with isSetPos false, so the axis-number position is
            // written as NGFC2UNDEFINED.
            foreach (Autodesk.Revit.DB.Element elem in unLabelGrids)
            {
                Grid grid = elem as Grid;
                if (grid != null)
                {
                    if (grid.Curve is Line)
                    {
                        GfcTwoPointAssitAxisExporter exporter = new GfcTwoPointAssitAxisExporter(m_ModelExporter, false);
                        exporter.Export(grid);
                    }
                    else if (grid.Curve is Arc)
                    {
                        GfcThreePointArcAssitAxisExporter exporter = new GfcThreePointArcAssitAxisExporter(m_ModelExporter, false);
                        exporter.Export(grid);
                    }
                }
            }
        }

    }
}
