/*
 * Collects duct runs and their attached parts and exports them in stages. Merged duct runs go
 * first, each with its written index recorded, then accessories grouped with their host curves,
 * then selected duct accessories that were never placed on a host. Terminals are matched to a duct
 * through connector links or, failing that, through bounding-box overlap, and are exported with
 * that duct as host or with none. CanCombaine decides which ducts may merge into one run, and the
 * constructor swaps in duct fittings, duct accessories and duct progress titles before any stage
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Revit2GFCControls;

namespace RevitExport.GALMEDEX
{
    internal class HVACDuctHostAndChildrenManager : HostAndChildrenManager
    {
        HashSet<FamilyInstance> setTerminals = new HashSet<FamilyInstance>(insComparer);
        /// <summary>
        /// Terminals for which SearchDuctHost found no managed duct; they are exported with no
        /// host.
        /// </summary>
        HashSet<FamilyInstance> setTerrminalsNoHost = new HashSet<FamilyInstance>(insComparer);
        /// <summary>
        /// Maps each terminal to the managed duct it attaches to; a later match for the same
        /// terminal replaces the earlier one.
        /// </summary>
        Dictionary<FamilyInstance, MEPCurve> dicTerminal2Duct = new Dictionary<FamilyInstance, MEPCurve>(insComparer);
        public HVACDuctHostAndChildrenManager(HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu,Document doc)
            : base(null, mepCurvesArgu, dicMepCurvesArgu,doc)
        {
            // Duct accessories are added to whatever the base already holds, while the fitting set
            // is replaced outright.
            setAccessories.UnionWith(ConnectorContainer.GetDuctAccessory());
            setFittings = ConnectorContainer.GetDuctFittings();
            HandAccessoryTitle = "Processing the duct accessory...";
            HandleFittingsTitle = "Processing the duct fitting...";
            ShipFittingTitle = "Building the relationship of the duct fitting and duct...";
            ShipAccessoriesTitle = "Building the relationship of the duct accessory and duct...";
            ExportAccessoriesTitle = "Exporting the duct accessory...";
            ExportHost = "Exporting the duct...";
            selfCreate = false;
        }
        /// <summary>
        /// Two ducts combine only when both are Duct instances with the same name, equal "材质"
        /// parameter text and equal connector height, depth and width text; a null or non-duct
        /// argument never combines.
        /// </summary>
        protected override bool CanCombaine(Element left, Element right)
        {
            if (left == null
                || right == null)
            {
                return false;
            }

            if (left is Duct == false ||
                right is Duct == false)
            {
                return false;
            }
            Duct le = left as Duct;
            Duct ri = right as Duct;
            bool isty = le.Name.Equals(ri.Name);
            bool isma = RevitPublicFun.GetParameterValueByName(left, "材质").Equals(RevitPublicFun.GetParameterValueByName(right, "材质"));
            bool h1 = (RevitPublicFun.OutputPara(le.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM)).Equals(RevitPublicFun.OutputPara(ri.get_Parameter(BuiltInParameter.RBS_CONNECTOR_HEIGHT_PARAM))));
            bool h2 = (RevitPublicFun.OutputPara(le.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DEPTH_PARAM)).Equals(RevitPublicFun.OutputPara(ri.get_Parameter(BuiltInParameter.RBS_CONNECTOR_DEPTH_PARAM))));
            bool h3 = (RevitPublicFun.OutputPara(le.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM)).Equals(RevitPublicFun.OutputPara(ri.get_Parameter(BuiltInParameter.RBS_CONNECTOR_WIDTH_PARAM))));
            if (isma && isty
                && h1 && h2 && h3)
            {
                return true;
            }
            return false;
        }
        protected override bool Export()
        {
            ExportProgressBar progressBar = ExportProgressBar.instanceSingle();
            progressBar.SetMin(0); progressBar.SetMax(this.dicGuid2MEPCurveExtend.Count);
            progressBar.SetTipText(ExportHost);
            int index = 0;
            // Hosts are written first and their indices stored in dicExtend2Index, so the
            // accessory stages below attach children to runs that already exist.
            foreach (KeyValuePair<string, MEPCurveExtend> value in dicGuid2MEPCurveExtend)
            {
                progressBar.SetPos(++index);
                GfcVentilationPipeExporter export = new GfcVentilationPipeExporter(value.Value.Start, value.Value.End);
                export.Export(value.Value.Host);
                dicExtend2Index.Add(value.Value, export.GetEdoIndex());
            }
            progressBar.SetMin(0); progressBar.SetMax(this.dicHostAccessories2Host.Count);
            progressBar.SetTipText(ExportAccessoriesTitle);
            index = 0;
            foreach (KeyValuePair<IList<FamilyInstance>, IList<MEPCurve>> value in this.dicHostAccessories2Host)
            {
                progressBar.SetPos(++index);
                MEPCurveExtend hostCurveEx = null; int parentedoindex = -1;
                // The first curve of each group picks the host run and its index, so the list must
                // not be empty.
                FindParentIndex(value.Value[0], ref hostCurveEx, ref parentedoindex);
                foreach (FamilyInstance fi in value.Key)
                {
                    // Only instances in the duct accessory set are exported; other members of the
                    // group are skipped here.
                    if (setAccessories.Contains(fi))
                    {
                        GfcVentilationPartsExporter exportAccessory = new GfcVentilationPartsExporter(hostCurveEx, parentedoindex);
                        exportAccessory.Export(fi);
                    }
                }
            }
            progressBar.SetMin(0); progressBar.SetMax(ConnectorContainer.GetDuctAccessory().Count);
            progressBar.SetTipText("Exporting the duct accessory without duct...");
            index = 0;
            var connector = ConnectorContainer.GetDuctAccessory();
            // Collects the selected family instances so that only selected duct accessories are
            // considered for export without a host.
            HashSet<FamilyInstance> hashSet = new HashSet<FamilyInstance>(FamilyInstaceComparer.Comparer);
            foreach (Autodesk.Revit.DB.Element elem in GfcExporter.CurData.SelectElement)
            {
                if ((elem is FamilyInstance))
                    hashSet.Add(elem as FamilyInstance);
            }
            connector.IntersectWith(hashSet);
            foreach (FamilyInstance fi in connector)
            {
                // Accessories already exported with a host are skipped, and the rest go out with a
                // null host and index -1.
                if (!setHostAccessoriesAlready.Contains(fi) && setAccessories.Contains(fi))
                {
                    GfcVentilationPartsExporter exportAccessory = new GfcVentilationPartsExporter(null, -1);
                    exportAccessory.Export(fi);
                }
            }

            return true;
        }
        /// <summary>
        /// Runs in two passes. First every terminal is searched for a host, which fills
        /// dicTerminal2Duct or setTerrminalsNoHost; then hosted terminals are exported against
        /// their duct's run and unhosted ones with no host.
        /// </summary>
        protected bool HandleTerminals()
        {
            ExportProgressBar progressBar = ExportProgressBar.instanceSingle();
            progressBar.SetMin(0); progressBar.SetMax(this.setTerminals.Count);
            progressBar.SetTipText("Building the relationship of the air grille and duct...");
            int index = 0;
            foreach (FamilyInstance fi in setTerminals)
            {
                progressBar.SetPos(++index);
                if (!this.SearchDuctHost(fi))
                {
                    this.setTerrminalsNoHost.Add(fi);
                }
            }
            progressBar.SetMin(0); progressBar.SetMax(this.dicTerminal2Duct.Count);
            progressBar.SetTipText("Exporting the air grille...");
            index = 0;
            foreach (KeyValuePair<FamilyInstance, MEPCurve> kvp in dicTerminal2Duct)
            {
                progressBar.SetPos(++index);
                MEPCurveExtend hostCurveEx=null; int parentedoindex = -1;
                // The recorded duct is mapped to its merged run and written index before the
                // grille is exported.
                FindParentIndex(kvp.Value, ref hostCurveEx, ref parentedoindex);
                GfcVentilationPartsExporter exportAccessory = new GfcVentilationPartsExporter(hostCurveEx, parentedoindex);
                exportAccessory.Export(kvp.Key);
            }
            foreach (FamilyInstance fi in setTerrminalsNoHost)
            {
                GfcVentilationPartsExporter exportAccessory = new GfcVentilationPartsExporter(null, -1);
                exportAccessory.Export(fi);
            }
            return true;
        }
        /// <summary>
        /// Returns true when a managed duct host is found, first through connector links and then
        /// through bounding-box overlap, and records it in dicTerminal2Duct; an input that is not a
        /// FamilyInstance returns true without recording anything.
        /// </summary>
        protected bool SearchDuctHost(Element terminal)
        {
            if (terminal is FamilyInstance == false)
            {
                return true;
            }
            FamilyInstance fi = terminal as FamilyInstance;
            bool find = false;
            if (fi.MEPModel != null
                && fi.MEPModel.ConnectorManager != null)
            {
                foreach (Connector connector in fi.MEPModel.ConnectorManager.Connectors)
                {
                    if (connector.IsConnected)
                    {
                        // break leaves only this inner loop, so a later connector can find another
                        // duct and overwrite the entry; the last match wins.
                        foreach (Connector refConnector in connector.AllRefs)
                        {
                            if (refConnector.ConnectorManager.Owner is MEPCurve)
                            {
                                MEPCurve duct = refConnector.ConnectorManager.Owner as MEPCurve;
                                // Only ducts handled by this manager count as hosts.
                                if (setMEPCurves.Contains(duct))
                                {
                                    if (dicTerminal2Duct.ContainsKey(fi))
                                    {
                                        dicTerminal2Duct[fi] = duct;
                                    }
                                    else
                                    {
                                        dicTerminal2Duct.Add(fi, duct);
                                    }
                                    find = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (find)
            {
                return true;
            }
            // The bounding-box match records the first overlapping managed duct in
            // dicTerminal2Duct, so HandleTerminals exports such a grille with that host.
            BoundingBoxXYZ bbxyz = terminal.get_BoundingBox(null);
            // The terminal's model bounding box becomes the search outline, and elements of any
            // category in m_doc whose boxes intersect it are collected.
            BoundingBoxIntersectsFilter bbiFilter = new BoundingBoxIntersectsFilter(new Outline(bbxyz.Min, bbxyz.Max));
            IList<Element> elements = new FilteredElementCollector(m_doc).WherePasses(bbiFilter).ToElements();
            IList<MEPCurve> list = new List<MEPCurve>();
            foreach (Element elem in elements)
            {
                if (elem is MEPCurve && setMEPCurves.Contains(elem as MEPCurve))
                {
                    list.Add(elem as MEPCurve);
                    dicTerminal2Duct[fi] = elem as MEPCurve;
                    find = true;
                    break;
                }
            }
            if (find)
            {
                return true;
            }
            return false;
        }
    }
}
