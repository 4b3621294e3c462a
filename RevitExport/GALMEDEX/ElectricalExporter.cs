/*
 * Exports the electrical discipline of a Revit model. Export calls initialize first, then five
 * device categories in a fixed order, and the cable runs last. Each category step filters elements
 * by type name and by floor through NGFCFloorManager.CanExport, moves the shared progress bar from
 * 0 to the element count, and hands each element to an exporter for that category. For most device
 * categories, EquipConnect.CollectEquipmentShip first matches the family instance against
 * setElectricLine. It updates dicEletricCurve2Extend and setNewExtend by reference, so every step
 * works on the same shared collections.
 */
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 电气
    /// </summary>

    class ElectricalExporter : CableLineExporter
    {
        /// <summary>
        /// Status text passed with every progress bar update in this class.
        /// </summary>
        private const string strTip = "Exporting the elements for the Electrical System...";
        private const string strPrograTitle = "Please wait";

        public ElectricalExporter(RevitData RevitData)
            : base(RevitData)
        {
        }

        /// <summary>
        /// Passes the electrical pair of wire conduit and cable conduit type names to GetCable;
        /// FireFightingExporter passes the fire pair instead.
        /// </summary>
        protected override void initialize()
        {
            GetCable("Wire Conduit(Elec)", "Cable Conduit(Elec)");
        }

        public override void Export()
        {
            try
            {
                // The progress bar is one shared instance, so the title is set once here and each
                // step below only resets its range.
                ExportProgressBar.instanceSingle().Title = strPrograTitle;

                initialize();
                // All device steps run before ExportCable, so every CollectEquipmentShip call has
                // already updated the shared collections when the cables are exported.
                ExportLightingDevice();
                ExportSwitchDevice();
                ExportDistribution();
                ExportElectricalEquipment();
                ExportElectricalOtherEnts();
                // Any exception leaves the electrical export partly written and is passed on to
                // the caller.
                ExportCable<GfcElectricityPipeExporter, GfcCablePipeExporter>();
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region 电气导出
        /// <summary>
        /// Unlike the other categories in this class, lighting fixtures pass true to CanExport.
        /// </summary>
        private void ExportLightingDevice()
        {
            List<Element> elements = curData.FilterElementByGLDType("Lighting Fixture(Elec)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e, true)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            // The range is the filtered count and current is pre-incremented, so with 3 elements
            // the bar is set to 1, 2 and 3 and ends full; elements that are not family instances
            // still advance it.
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
                    // CollectEquipmentShip is relied on to set hostEle, because hostEle.Position
                    // is read right after; the call also adds to the curve map and new-extend set
                    // passed by reference.
                    EquipConnect.CollectEquipmentShip(family, this.setElectricLine, ref this.dicEletricCurve2Extend, ref hostEle, ref this.setNewExtend);

                    RevitExport.GALMEDEX.Electric.GfcLightingDevExporter exporter = new Electric.GfcLightingDevExporter();
                    // The position found for the device is attached before Export writes the
                    // element.
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Switches and sockets follow the same flow as lighting, with false passed to CanExport.
        /// </summary>
        private void ExportSwitchDevice()
        {
            List<Element> elements = curData.FilterElementByGLDType("Switch_Socket(Elec)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e, false)).ToList();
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
                    EquipConnect.CollectEquipmentShip(family, this.setElectricLine, ref this.dicEletricCurve2Extend, ref hostEle, ref this.setNewExtend);

                    RevitExport.GALMEDEX.Electric.GfcSwitchDevExporter exporter = new Electric.GfcSwitchDevExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Distribution boxes follow the same flow as switches.
        /// </summary>
        public void ExportDistribution()
        {
            List<Element> elements = curData.FilterElementByGLDType("Distribution Box(Elec)");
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
                    EquipConnect.CollectEquipmentShip(family, this.setElectricLine, ref this.dicEletricCurve2Extend, ref hostEle, ref this.setNewExtend); 
                    GfcDistributionExporter exporter = new GfcDistributionExporter();
                    exporter.Attach(hostEle.Position);
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Electrical equipment is still matched against the cable lines, so the shared collections
        /// get updated, but no position is attached before export.
        /// </summary>
        public void ExportElectricalEquipment()
        {
            List<Element> elements = curData.FilterElementByGLDType("Electrical Equipment(Elec)");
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
                    EquipConnect.CollectEquipmentShip(family, this.setElectricLine, ref this.dicEletricCurve2Extend, ref hostEle, ref this.setNewExtend); 
                    RevitExport.GALMEDEX.Electric.GfcElectricalEquipmentExporter exporter = new Electric.GfcElectricalEquipmentExporter();
                    exporter.Export(ele);
                }
            }
        }

        /// <summary>
        /// Other electrical elements skip both the family-instance check and the connection search;
        /// every element left after the floor filter is exported directly.
        /// </summary>
        public void ExportElectricalOtherEnts()
        {
            List<Element> elements = curData.FilterElementByGLDType("Others(Elec)");
            elements = elements.Where(e =>NGFCFloorManager.CanExport(e,false)).ToList();
            var bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(elements.Count);
            int current = 0;
            foreach (Element ele in elements)
            {
                bar.UpdateProgressBar(++current, strTip);
                RevitExport.GALMEDEX.Electric.GfcElectricalOtherEntsExporter exporter = new Electric.GfcElectricalOtherEntsExporter();
                exporter.Export(ele);
            }
        }

        /// <summary>
        /// 导出点式管网连接件
        /// </summary>
        private void ExportBridgePipeLink()
        {
            // TME cable tray fittings are exported only when SearchInfo, run against
            // setElectricLine, returns at least one entry with a curve.
            List<Element> elements = curData.FilterElementByGLDType("Cable Tray Fittings(generated by TME)");
            elements = elements.Where(e => NGFCFloorManager.CanExport(e,false)).ToList();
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
                    // Entries with a null ConnectCurve are dropped; if every returned entry is
                    // null, the count is 0 and the fitting is skipped.
                    linkInfo = linkInfo.Where(a => a.ConnectCurve != null).ToList(); 
                    if (linkInfo.Count > 0)
                    {
                        // The exporter receives the model data plus a fixed type id and the type
                        // name for electrical bridge fittings.
                        var exporter = new GfcCustomPointExporter(curData) { elementTypeID = 3190, strNORMERIXType = "Bridge Fittings(Electrical)" };
                        exporter.Export(ele);
                    }
                }
            }
        }

        #endregion
    }
}
