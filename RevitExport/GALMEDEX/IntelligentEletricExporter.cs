/*
 * Exports weak-current elements through the CableLineExporter base. initialize gathers cable
 * curves of two type strings, then distribution boxes, utensils, devices and small components are
 * exported in turn, and the cables come last. The three connected categories pass setElectricLine,
 * dicEletricCurve2Extend and setNewExtend to CollectEquipmentShip, the last two by ref, so the
 * inherited state they change reaches ExportCable. Every step reads only elements that pass
 * NGFCFloorManager.CanExport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;
using RevitExport.GALMEDEX.WeakElectric;


namespace RevitExport.GALMEDEX
{
    //智能化
    class IntelligentEletricExporter : CableLineExporter
    {
        public IntelligentEletricExporter(RevitData RevitData)
            : base(RevitData)
        {
        }
        /// <summary>
        /// Calls GetCable with the two conduit type strings, and Export runs it before any device
        /// step.
        /// </summary>
        protected override void initialize()
        {
            GetCable("电线导管(弱)", "电缆导管(弱)");
        }
        /// <summary>
        /// Cables are exported last so the segments added to setNewExtend by the device exports are
        /// included; any exception ends the export and is passed to the caller.
        /// </summary>
        public override void Export()
        {
            try
            {
                ExportProgressBar.instanceSingle().Title = "导出采弱电专业";
                initialize();
                ExportDistribution();
                ExportWeakCurrentUtensil();
                ExportWeakCurrentDevice();
                ExportWeakOtherEnts();

                ExportCable<GfcWeakCurrentPipeExporter, GfcWeakCurrentCablePipeExporter>();
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Links each FamilyInstance distribution box to the cable curves and exports it at the
        /// Position that CollectEquipmentShip returns by ref. Other elements only advance the
        /// progress bar, which runs from 0 to the filtered count.
        /// </summary>
        public void ExportDistribution()
        {
            List<Element> lstDis = curData.FilterElementByGLDType("配电箱柜(弱)").Where(e=>NGFCFloorManager.CanExport(e)).ToList();
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDis.Count);
            int iCount = 0;
            foreach (Element e in lstDis)
            {
                bar.UpdateProgressBar(++iCount, "配电箱柜(弱)...");
                if (e is FamilyInstance)
                {
                    FamilyInstance instance = e as FamilyInstance;
                    EquipmentExtend extend = null;
                    // dicEletricCurve2Extend, extend and setNewExtend are passed by ref, so
                    // changes made here stay in the inherited fields that ExportCable uses
                    // afterwards.
                    EquipConnect.CollectEquipmentShip(instance, setElectricLine, ref dicEletricCurve2Extend, ref extend, ref setNewExtend);

                    WeakDistributionExporter exporter = new WeakDistributionExporter();
                    exporter.Attach(extend.Position);
                    exporter.Export(e);
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as ExportDistribution for the utensil type string, using
        /// WeakCurrentUtensilExporter.
        /// </summary>
        public void ExportWeakCurrentUtensil()
        {
            List<Element> lstDis = curData.FilterElementByGLDType("弱电器具(弱)").Where(e=>NGFCFloorManager.CanExport(e)).ToList();
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDis.Count);
            int iCount = 0;
            foreach (Element e in lstDis)
            {
                bar.UpdateProgressBar(++iCount, "弱电器具(弱)...");
                if (e is FamilyInstance)
                {
                    FamilyInstance instance = e as FamilyInstance;
                    EquipmentExtend extend = null;
                    EquipConnect.CollectEquipmentShip(instance, setElectricLine, ref dicEletricCurve2Extend, ref extend, ref setNewExtend);

                    WeakCurrentUtensilExporter exporter = new WeakCurrentUtensilExporter();
                    exporter.Attach(extend.Position);
                    exporter.Export(e);
                }
            }
        }
        /// <summary>
        /// Follows the same pattern again for the device type string, using
        /// WeakCurrentDeviceExporter.
        /// </summary>
        public void ExportWeakCurrentDevice()
        {
            List<Element> lstDis = curData.FilterElementByGLDType("弱电设备(弱)").Where(e=>NGFCFloorManager.CanExport(e)).ToList();
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDis.Count);
            int iCount = 0;
            foreach (Element e in lstDis)
            {
                bar.UpdateProgressBar(++iCount, "弱电设备(弱)...");
                if (e is FamilyInstance)
                {
                    FamilyInstance instance = e as FamilyInstance;
                    EquipmentExtend extend = null;
                    EquipConnect.CollectEquipmentShip(instance, setElectricLine, ref dicEletricCurve2Extend, ref extend, ref setNewExtend);

                    WeakCurrentDeviceExporter exporter = new WeakCurrentDeviceExporter();
                    exporter.Attach(extend.Position);
                    exporter.Export(e);
                }
            }
        }

        /// <summary>
        /// Unlike the other steps, this exports every filtered element whatever its class, with no
        /// connection search and no Attach call. These components therefore neither read nor change
        /// setNewExtend.
        /// </summary>
        public void ExportWeakOtherEnts()
        {
            List<Element> lstDis = curData.FilterElementByGLDType("零星构件(弱)").Where(e=>NGFCFloorManager.CanExport(e)).ToList();
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDis.Count);
            int iCount = 0;
            foreach (Element e in lstDis)
            {
                bar.UpdateProgressBar(++iCount, "零星构件(弱)...");
                WeakOtherEntsExporter exporter = new WeakOtherEntsExporter();
                exporter.Export(e); 
            }
        }
    };
}
