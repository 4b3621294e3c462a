/*
 * Exports the fire protection discipline of a Revit model in a fixed order. initialize registers
 * the fire pipes first. Then come distribution boxes, hydrants, fire equipment, fire devices and
 * sprinklers, followed by pipe hosts with their children, the cable runs, and last the extra pipe
 * segments. Every device step follows one pattern: filter by type name and floor, advance the
 * shared progress bar, let EquipConnect.CollectEquipmentShip find the host position, and attach it
 * to a category exporter. Distribution boxes are matched against setElectricLine, while the water
 * devices are matched against the fire pipes in setMEPCurves and dicMEPCurves. Every match passes
 * setNewExtend by reference, and Export writes that set out at the end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Revit2GFCControls;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 消防专业
    /// </summary>
    class FireFightingExporter : CableLineExporter
    {
        /// <summary>
        /// Status text passed with every progress bar update in this class.
        /// </summary>
        private const string strTip = "Exporting the elements for the Fire Protection System...";
        private const string strPrograTitle = "Please wait";

        public FireFightingExporter(RevitData RevitData)
            : base(RevitData)
        {
        }

        /// <summary>
        /// Registers every fire pipe in setMEPCurves and dicMEPCurves, then passes the fire pair of
        /// conduit type names to GetCable.
        /// </summary>
        protected override void initialize()
        {
            var elements = curData.FilterElementByGLDType("Pipe(Fire)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e, false)).ToList();
            // Only Pipe instances are kept; other elements carrying the Pipe(Fire) type name are
            // ignored, and this local set uses default equality.
            var curves = new HashSet<MEPCurve>();
            foreach (var element in elements)
            {
                if (element is Pipe)
                {
                    curves.Add(element as MEPCurve);
                }
            }

            foreach (var curve in curves)
            {
                this.setMEPCurves.Add(curve);
                // dicMEPCurves is keyed through curveComparer; a pipe the comparer already finds
                // keeps its first MEPCurveExtend, and this check keeps Add from throwing.
                if (!this.dicMEPCurves.ContainsKey(curve))
                {
                    // The MEPCurveExtend receives the pipe's location-curve end points 0 and 1.
                    Curve curveLine = (curve.Location as LocationCurve).Curve;
                    this.dicMEPCurves.Add(curve, new MEPCurveExtend(curve, curveLine.GetEndPoint(0), curveLine.GetEndPoint(1)));
                }
            }
            GetCable("Wire Conduit(Fire)", "Cable Conduit(Fire)");

        }
        public override void Export()
        {
            try
            {
                ExportProgressBar.instanceSingle().Title = strPrograTitle;

                // initialize must run first: the water-device steps and ExportFirePipeAndChildren
                // read setMEPCurves and dicMEPCurves, and initialize is what fills them.
                this.initialize();
                ExportDistribution();
                ExportFireHydrant();
                ExportFireDevices();
                ExportFireProtection();
                ExportFireSprinkler();
                // Runs after the device steps, so the manager gets the pipe map after every
                // CollectEquipmentShip call has updated it.
                ExportFirePipeAndChildren();
                // The type arguments select the fire-specific exporter classes, in place of the
                // electrical pair that ElectricalExporter uses.
                ExportCable<GfcFireElectPipeExporter, GfcFireCablePipeExporter>();

                // Runs last, so it sees every extend the device steps added. setNewExtend uses
                // MEPCurveExtendComparer, so extends that compare equal are written once. Each one
                // is exported as a fire service pipe from Start to End, with its DN, on its Host
                // element.
                foreach (var newIndex in this.setNewExtend)
                {
                    var exporter = new GfcFireServicePipeExporter();
                    exporter.Attach(newIndex.Start, newIndex.End);
                    exporter.SetDN(newIndex.DN);
                    exporter.Export(newIndex.Host);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ExportFirePipeAndChildren()
        {
            // The manager gets the floor-filtered Others(Fire) elements together with the fire
            // pipe set, the pipe map and the document, and Run does the rest.
            FirePipeHostAndChildrenManager firePipeManager = new FirePipeHostAndChildrenManager(
                curData.FilterElementByGLDType("Others(Fire)").Where(e => NGFCFloorManager.CanExport(e, false)).ToList(),
                this.setMEPCurves, this.dicMEPCurves, this.m_doc);
            firePipeManager.Run();
        }

        #region 消防导出
        /// <summary>
        /// Fire distribution boxes are matched against the cable collections setElectricLine and
        /// dicEletricCurve2Extend, not the fire pipes.
        /// </summary>
        public void ExportDistribution()
        {
            List<Element> elements = curData.FilterElementByGLDType("Distribution Box(Fire)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                // With N filtered elements the bar steps from 1 to N; elements that are not family
                // instances still advance it but export nothing.
                bar.UpdateProgressBar(++current, strTip);
                if (ele is FamilyInstance)
                {
                    var family = ele as FamilyInstance;
                    //获取设备属性，并且创建了设备Extend对象
                    EquipmentExtend hostEle = null;
                    // CollectEquipmentShip is relied on to set hostEle, whose Position is read two
                    // lines below.
                    EquipConnect.CollectEquipmentShip(family, this.setElectricLine, ref this.dicEletricCurve2Extend, ref hostEle, ref this.setNewExtend);
                    FireDistributionExporter exporter = new FireDistributionExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Hydrants use their own type name and, like the devices after them, are matched against
        /// the fire pipes.
        /// </summary>
        public void ExportFireHydrant()
        {
            List<Element> elements = curData.FilterElementByGLDType("消火栓(消)");
            elements = elements.Where(e =>NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                if (ele is FamilyInstance)
                {
                    var family = ele as FamilyInstance;
                    //获取设备属性，并且创建了设备Extend对象
                    EquipmentExtend hostEle = null;
                    // The pipe set and map from initialize take the place of the cable collections
                    // used for distribution boxes.
                    EquipConnect.CollectEquipmentShip(family, this.setMEPCurves, ref this.dicMEPCurves, ref hostEle, ref this.setNewExtend);
                    FireHydrantExporter exporter = new FireHydrantExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Fire equipment uses the same pipe-based flow as hydrants.
        /// </summary>
        public void ExportFireDevices()
        {
            List<Element> elements = curData.FilterElementByGLDType("Fire Equipment(Fire)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                if (ele is FamilyInstance)
                {
                    var family = ele as FamilyInstance;
                    //获取设备属性，并且创建了设备Extend对象
                    EquipmentExtend hostEle = null;
                    EquipConnect.CollectEquipmentShip(family, this.setMEPCurves, ref this.dicMEPCurves, ref hostEle, ref this.setNewExtend);
                    FireDevicesExporter exporter = new FireDevicesExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Fire devices use the same pipe-based flow as hydrants.
        /// </summary>
        public void ExportFireProtection()
        {
            List<Element> elements = curData.FilterElementByGLDType("Fire Device(Fire)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                if (ele is FamilyInstance)
                {
                    var family = ele as FamilyInstance;
                    //获取设备属性，并且创建了设备Extend对象
                    EquipmentExtend hostEle = null;
                    EquipConnect.CollectEquipmentShip(family, this.setMEPCurves, ref this.dicMEPCurves, ref hostEle, ref this.setNewExtend);
                    FireProtectionExporter exporter = new FireProtectionExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Sprinklers are the only fire category that passes true to CanExport.
        /// </summary>
        public void ExportFireSprinkler()
        {
            List<Element> elements = curData.FilterElementByGLDType("Sprinkler(Fire)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e, true)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                if (ele is FamilyInstance)
                {
                    var family = ele as FamilyInstance;
                    //获取设备属性，并且创建了设备Extend对象
                    EquipmentExtend hostEle = null;
                    EquipConnect.CollectEquipmentShip(family, this.setMEPCurves, ref this.dicMEPCurves, ref hostEle, ref this.setNewExtend);
                    FireSprinklerExporter exporter = new FireSprinklerExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }
        /// <summary>
        /// 导出点式管网连接件
        /// </summary>
        private void ExportWarterPipeLink()
        {
            // TME pipe fittings are exported only when SearchInfo, run against the fire pipes,
            // returns at least one entry whose ConnectCurve is not null.
            List<Element> elements =  curData.FilterElementByGLDType("Pipe Fittings(generated by TME)");
            elements = elements.Where(e =>NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                var family = ele as FamilyInstance;
                if (family != null)
                {
                    IList<ConnectUnit> linkInfo = new List<ConnectUnit>();
                    EquipConnect.SearchInfo(family, this.setMEPCurves, ref linkInfo);
                    linkInfo = linkInfo.Where(a => a.ConnectCurve != null).ToList();
                    if (linkInfo.Count > 0)
                    {
                        // Fixed type id and type name for fire pipe fittings.
                        var exporter = new GfcCustomPointExporter(curData) { elementTypeID = 3191, strNORMERIXType = "Pipe Fittings(Fire)" };
                        exporter.Export(ele);
                    }
                }
            }
        }

        /// <summary>
        /// 导出点式管网连接件
        /// </summary>
        private void ExportBridgePipeLink()
        {
            // Same check as for pipe fittings, but for TME cable tray fittings, searched against
            // setElectricLine.
            List<Element> elements = curData.FilterElementByGLDType("Cable Tray Fittings(generated by TME)");
            elements = elements.Where(e =>NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                var family = ele as FamilyInstance;
                if (family != null)
                {
                    IList<ConnectUnit> linkInfo = new List<ConnectUnit>();
                    EquipConnect.SearchInfo(family, this.setElectricLine, ref linkInfo);
                    linkInfo = linkInfo.Where(a => a.ConnectCurve != null).ToList();
                    if (linkInfo.Count > 0)
                    {
                        // Fixed type id and type name for fire bridge fittings.
                        var exporter = new GfcCustomPointExporter(curData) { elementTypeID = 3196, strNORMERIXType = "Bridge Fittings(Fire)" };
                        exporter.Export(ele);
                    }
                }
            }
        }
        #endregion
    }
}
