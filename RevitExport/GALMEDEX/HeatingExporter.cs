/*
 * Exports heating elements. Pipes of one filtered type are collected first as curves keyed to
 * their endpoint records. Three device categories are then exported, each linking its family
 * instances to those curves, and small components with their host pipes are handed to
 * HeatingHostAndChildrenManager. The curve set, the curve dictionary and setNewExtend are
 * inherited state shared by every step. The device steps receive the dictionary and setNewExtend
 * by ref, so initialize must run before them and the final pipe loop must run after them. Every
 * step reads only elements that pass NGFCFloorManager.CanExport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Revit2GFCControls;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    internal class HeatingExporter : GQIExporter
    {
        public HeatingExporter(RevitData data) : base(data){}

        const string strTip = "Exporting the elements for the Heating System...";
        const string strPrograTitle = "Please wait";

        /// <summary>
        /// Fills setMEPCurves and dicMEPCurves from the heating pipes, skipping elements of that
        /// type that are not Pipe. Each dictionary entry records the pipe with its location curve's
        /// start (end point 0) and end (end point 1).
        /// </summary>
        protected override void initialize()
        {
            List<Element> lstPipe = curData.FilterElementByGLDType("管道(暖)").ToList().Where(e => NGFCFloorManager.CanExport(e)).ToList();
            foreach (var item in lstPipe)
            {
                if (item is Pipe)
                {
                    setMEPCurves.Add(item as MEPCurve);
                    // The check stops a curve already in the dictionary from being added a second
                    // time, so its existing record is kept.
                    if (!dicMEPCurves.ContainsKey(item as MEPCurve))
                    {
                        Curve pipeCurve = (item.Location as LocationCurve).Curve;
                        dicMEPCurves.Add(item as MEPCurve, new MEPCurveExtend(item as MEPCurve, pipeCurve.GetEndPoint(0), pipeCurve.GetEndPoint(1)));
                    }
                }
            }
        }

        /// <summary>
        /// The catch rethrows any exception unchanged, so a failure in one step stops the steps
        /// after it.
        /// </summary>
        public override void Export()
        {
            try
            {
                ExportProgressBar.instanceSingle().Title = strPrograTitle; 
                initialize();

                ExportHeatingDevice();
                ExportFuleGasDevice();
                ExportHeatingOtherDevice();
                exportPipeAndChildren();

                // Each record left in setNewExtend after the device and component steps becomes a
                // heating pipe. The pipe runs between the record's Start and End, takes its DN and
                // is exported against its Host element.
                foreach (MEPCurveExtend extend in setNewExtend)
                {
                    GfcHeatingPipeExporter pipeM = new GfcHeatingPipeExporter();
                    pipeM.Attach(extend.Start, extend.End);
                    pipeM.SetDN(extend.DN);
                    pipeM.Export(extend.Host);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Exports one device category. The progress bar runs from 0 to the filtered count and
        /// advances once per element, including elements that are not FamilyInstance, which are
        /// skipped without export.
        /// </summary>
        void ExportHeatingDevice()
        {
            List<Element> lstDev = curData.FilterElementByGLDType("供暖器具(暖)").ToList().Where(e => NGFCFloorManager.CanExport(e)).ToList();
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDev.Count);
            int iCount = 0;
            foreach (Element device in lstDev)
            {
                bar.UpdateProgressBar(++iCount, "供暖器具(暖)...");
                if (device is FamilyInstance)
                {
                    FamilyInstance instance = device as FamilyInstance;
                    GfcHeatingDevExporter devM = new GfcHeatingDevExporter();
                    EquipmentExtend equipExtend = null;
                    // CollectEquipmentShip receives the pipe dictionary, the result record and
                    // setNewExtend by ref. The record's Position is then where the device is
                    // attached.
                    EquipConnect.CollectEquipmentShip(instance, setMEPCurves, ref dicMEPCurves, ref equipExtend, ref setNewExtend);
                    devM.Attach(equipExtend.Position);
                    devM.Export(device);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as ExportHeatingDevice for a different type string, using
        /// GfcFuelGasDevExporter.
        /// </summary>
        void ExportFuleGasDevice()
        {
            List<Element> lstDev = curData.FilterElementByGLDType("燃气器具(暖)").ToList().Where(e => NGFCFloorManager.CanExport(e)).ToList(); ;
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDev.Count);
            int iCount = 0;
            foreach (Element device in lstDev)
            {
                bar.UpdateProgressBar(++iCount, "燃气器具(暖)...");
                if (device is FamilyInstance)
                {
                    FamilyInstance instance = device as FamilyInstance;
                    GfcFuelGasDevExporter devM = new GfcFuelGasDevExporter();
                    EquipmentExtend equipExtend = null;
                    EquipConnect.CollectEquipmentShip(instance, setMEPCurves, ref dicMEPCurves, ref equipExtend, ref setNewExtend);
                    devM.Attach(equipExtend.Position);
                    devM.Export(device);
                }
            }
        }

        /// <summary>
        /// Follows the same steps again for another type string, using
        /// GfcHeatingOtherDeviceExporter.
        /// </summary>
        void ExportHeatingOtherDevice()
        {
            List<Element> lstDev = curData.FilterElementByGLDType("设备(暖)").ToList().Where(e => NGFCFloorManager.CanExport(e)).ToList();
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lstDev.Count);
            int iCount = 0;
            foreach (Element device in lstDev)
            {
                bar.UpdateProgressBar(++iCount, "设备(暖)...");
                if (device is FamilyInstance)
                {
                    FamilyInstance instance = device as FamilyInstance;
                    GfcHeatingOtherDeviceExporter devM = new GfcHeatingOtherDeviceExporter();
                    EquipmentExtend equipExtend = null;
                    EquipConnect.CollectEquipmentShip(instance, setMEPCurves, ref dicMEPCurves, ref equipExtend, ref setNewExtend);
                    devM.Attach(equipExtend.Position);
                    devM.Export(device);
                }
            }
        }

        /// <summary>
        /// Passes the filtered small components, the collected pipes, the curve dictionary and the
        /// document to HeatingHostAndChildrenManager, whose Run does this step's export.
        /// </summary>
        void exportPipeAndChildren()
        {
            List<Element> lizheng = curData.FilterElementByGLDType("零星构件(暖)").Where(e=>NGFCFloorManager.CanExport(e)).ToList();
            HeatingHostAndChildrenManager HHACM = new HeatingHostAndChildrenManager( lizheng, setMEPCurves, dicMEPCurves, m_doc);
            HHACM.Run();
        }

        /// <summary>
        /// Exports a fitting as a custom point only when SearchInfo finds at least one connect unit
        /// with a ConnectCurve among the collected pipes. The element type id and type name are set
        /// on the exporter before Export.
        /// </summary>
        void exportHeatingPipeLink()
        {
            List<Element> lst = curData.FilterElementByGLDType("Pipe Fittings(generated by TME)").ToList().Where(e => NGFCFloorManager.CanExport(e)).ToList(); ;
            ExportProgressBar bar = ExportProgressBar.instanceSingle();
            bar.SetMin(0);
            bar.SetMax(lst.Count);
            int iCount = 0;
            foreach (Element e in lst)
            {
                bar.UpdateProgressBar(++iCount, strTip);
                if (e is FamilyInstance)
                {
                    FamilyInstance instance = e as FamilyInstance;
                    IList<ConnectUnit> lstCU = new List<ConnectUnit>();
                    EquipConnect.SearchInfo(instance, setMEPCurves, ref lstCU);
                    lstCU = lstCU.Where(a => a.ConnectCurve != null).ToList();
                    if (lstCU.Count > 0)
                    {
                        GfcCustomPointExporter exporter = new GfcCustomPointExporter(curData);
                        exporter.elementTypeID = 3189;
                        exporter.strNORMERIXType = "Pipe Fittings(Heating)";
                        exporter.Export(e);
                    }
                }
            }
        }
    }
}
