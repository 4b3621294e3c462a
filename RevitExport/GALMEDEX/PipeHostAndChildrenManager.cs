/*
 * Exports pipe runs and their children for one system, with the exporter classes picked by the
 * type parameters: T1 for runs, T2 for flanges, T3 for other accessories and T4 for other hosted
 * elements. Export writes every merged run first and records its index, then exports accessory
 * groups and other elements against the run found for their host curve. Last, it writes a separate
 * run for each self-created accessory group and attaches that group's accessories to it. The new()
 * constraints let each exporter be built empty and given its host through Attach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Revit2GFCControls;

namespace RevitExport.GALMEDEX
{
    internal class PipeHostAndChildrenManager<T1, T2, T3, T4> : HostAndChildrenManager
        where T1 : GfcLineEntityExporter, new()
        where T2 : GfcHostRelaionPointExporter, new()
        where T3 : GfcHostRelaionPointExporter, new()
        where T4 : GfcHostRelaionPointExporter, new()
    {
        /// <summary>
        /// Two built-in parameters, referenced by raw id, whose displayed values must match for two
        /// pipes to combine.
        /// </summary>
        private const BuiltInParameter PipeCompareParameter1 = (BuiltInParameter)(-1140202);
        private const BuiltInParameter PipeCompareParameter2 = (BuiltInParameter)(-1140225);

        public PipeHostAndChildrenManager(List<Element> othersArgu, HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu, Document doc)
            : base(othersArgu, mepCurvesArgu, dicMepCurvesArgu, doc)
        {
            // The fitting set is replaced with pipe fittings and then widened with general
            // fittings, while the accessory set is replaced with pipe host accessories.
            setFittings = ConnectorContainer.GetPipeFittings();
            setAccessories = ConnectorContainer.GetPipeHostAccessory();
            setFittings.UnionWith(ConnectorContainer.GetFittings());
        }
        /// <summary>
        /// Pipes combine only when they share a pipe type id and both compared parameters give
        /// equal text; any pair that is not two pipes returns false.
        /// </summary>
        protected override bool CanCombaine(Element left, Element right)
        {
            if (left is Pipe && right is Pipe)
            {
                Pipe le = left as Pipe;
                Pipe ri = right as Pipe;
                string leftValue1 = RevitPublicFun.OutputPara(le.get_Parameter(PipeCompareParameter1));
                string rightValue1 = RevitPublicFun.OutputPara(ri.get_Parameter(PipeCompareParameter1));
                string leftValue2 = RevitPublicFun.OutputPara(le.get_Parameter(PipeCompareParameter2));
                string rightValue2 = RevitPublicFun.OutputPara(ri.get_Parameter(PipeCompareParameter2));
                if (le.PipeType.Id.IntegerValue == ri.PipeType.Id.IntegerValue
                    && leftValue1.Equals(rightValue1)
                    && leftValue2.Equals(rightValue2))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        protected override bool Export()
        {
            ExportProgressBar progressBar = ExportProgressBar.instanceSingle();
            progressBar.SetMin(0); progressBar.SetMax(this.dicGuid2MEPCurveExtend.Count);
            progressBar.SetTipText(ExportHost);
            int index = 0;
            // Runs are written first so that each has a recorded index before any child is
            // attached to it.
            foreach (KeyValuePair<string, MEPCurveExtend> value in dicGuid2MEPCurveExtend)
            {
                progressBar.SetPos(++index);
                T1 export = new T1();
                // Attach supplies the run's start and end before Export writes the host element.
                export.Attach(value.Value.Start, value.Value.End);
                export.Export(value.Value.Host);
                dicExtend2Index.Add(value.Value, export.GetEdoIndex());
            }
            progressBar.SetMin(0); progressBar.SetMax(this.dicHostAccessories2Host.Count);
            progressBar.SetTipText(ExportAccessoriesTitle);
            index = 0;
            foreach (KeyValuePair<IList<FamilyInstance>, IList<MEPCurve>> value in this.dicHostAccessories2Host)
            {
                progressBar.SetPos(++index);
                int parentedoindex = -1;
                MEPCurveExtend hostCurveEx = null;
                // The first curve of a group decides the host run and index, so each group needs
                // at least one curve.
                FindParentIndex(value.Value[0], ref hostCurveEx, ref parentedoindex);
                foreach (FamilyInstance fi in value.Key)
                {
                    // ConnectorContainer.IsFlange splits each group between the flange exporter T2
                    // and the accessory exporter T3.
                    if (ConnectorContainer.IsFlange(fi))
                    {
                        T2 exportFlange = new T2();
                        exportFlange.Attach(hostCurveEx, parentedoindex);
                        exportFlange.Export(fi);
                    }
                    else
                    {
                        T3 exportAccessory = new T3();
                        exportAccessory.Attach(hostCurveEx, parentedoindex);
                        exportAccessory.Export(fi);
                    }
                }
            }
            progressBar.SetMin(0); progressBar.SetMax(this.dicOthers2Host.Count);
            progressBar.SetTipText(ExportOthersTitle);
            index = 0;
            foreach (KeyValuePair<Element, MEPCurve> value in this.dicOthers2Host)
            {
                progressBar.SetPos(++index);
                int parentedoindex = -1;
                MEPCurveExtend hostCurveEx = null;
                // Each other element is attached to the run of the single curve recorded for it.
                FindParentIndex(value.Value, ref hostCurveEx, ref parentedoindex);
                T4 exportOther = new T4();
                exportOther.Attach(hostCurveEx, parentedoindex);
                exportOther.Export(value.Key);
            }
            // Self-created runs are not in dicExtend2Index; the index of the run just written is
            // passed straight to its accessories.
            foreach (KeyValuePair<IList<FamilyInstance>, MEPCurveExtend> value in this.dicAccessories2SelfCreate)
            {
                T1 export = new T1();
                export.Attach(value.Value.Start, value.Value.End);
                // The group's DN is set on the run before export, unlike the merged runs above.
                export.SetDN(value.Value.DN);
                export.Export(value.Value.Host);
                int selfHostIndex = export.GetEdoIndex();
                foreach (FamilyInstance fi in value.Key)
                {
                    if (ConnectorContainer.IsFlange(fi))
                    {
                        T2 exportFlange = new T2();
                        exportFlange.Attach(value.Value, selfHostIndex);
                        exportFlange.Export(fi);
                    }
                    else
                    {
                        T3 exportAccessory = new T3();
                        exportAccessory.Attach(value.Value, selfHostIndex);
                        exportAccessory.Export(fi);
                    }
                }
            }
            return true;
        }
    }
}
