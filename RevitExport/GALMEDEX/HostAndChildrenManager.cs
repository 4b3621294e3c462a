using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCControls;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// Host, Children管理器类，用于梳理host和children关系
    /// </summary>
    abstract class HostAndChildrenManager
    {
        public HostAndChildrenManager(List<Element> othersArgu, HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu, Document doc)
        {
            RevitPublicFun.ConvertList2Set<Element>(othersArgu, ref setOthersEnt);
            setMEPCurves = mepCurvesArgu;
            dicMepCurves = dicMepCurvesArgu;
            m_doc = doc;

            ShipFittingTitle = "Building the relationship of the pipe fitting and pipe...";
            ShipAccessoriesTitle = "Building the relationship of the valve and pipe...";
            ExportHost = "Exporting the pipe...";
            ExportAccessoriesTitle = "Exporting the pipe accessory...";
            ExportOthersTitle = "Building the relationship of the other element and pipe...";
            HandOthersTitle = "Processing the other elements...";
            HandAccessoryTitle = "Processing the valve...";
            HandleFittingsTitle = "Processing the fitting...";
        }

        #region -- 公开字段
        public string ShipAccessoriesTitle
        {
            get; set;
        }

        public string ShipFittingTitle
        {
            get; set;
        }

        public string ExportHost
        {
            get; set;
        }

        public string ExportAccessoriesTitle
        {
            get; set;
        }

        public string ExportOthersTitle
        {
            get; set;
        }

        public string HandOthersTitle
        {
            get; set;
        }

        public string HandAccessoryTitle
        {
            get; set;
        }

        public string HandleFittingsTitle
        {
            get; set;
        }

        #endregion

        #region -- 公开
        public void Run()
        {
            dicMepCurve2Guid.Clear();
            dicGuid2MEPCurveExtend.Clear();

            foreach(var item in dicMepCurves)
            {
                if(!dicMepCurve2Guid.ContainsKey(item.Key))
                {
                    dicMepCurve2Guid.Add(item.Key, item.Value.GUID);
                    if(!dicGuid2MEPCurveExtend.ContainsKey(item.Value.GUID))
                    {
                        dicGuid2MEPCurveExtend.Add(item.Value.GUID, item.Value);
                    }
                }
            }

            // 第一步，装配host和children关系
            ExportProgressBar exportProgressBar = ExportProgressBar.instanceSingle();
            int nProgress = 0;

            HashSet<FamilyInstance> allFittingsNext = new HashSet<FamilyInstance>(insComparer);
            allFittingsNext.UnionWith(setFittings);
            allFittingsNext.UnionWith(setAccessories);
            HashSet<FamilyInstance> setAllRelateAlready = new HashSet<FamilyInstance>(insComparer);

            exportProgressBar.SetMin(0);
            exportProgressBar.SetMax(allFittingsNext.Count);
            exportProgressBar.SetTipText(ShipFittingTitle);
            foreach (FamilyInstance ins in allFittingsNext)
            {
                exportProgressBar.SetPos(++nProgress);
                if (setAllRelateAlready.Contains(ins))
                    continue;
                HashSet<MEPCurve> hosts = new HashSet<MEPCurve>(comparer);
                HashSet<FamilyInstance> fittings = new HashSet<FamilyInstance>(insComparer);
                HashSet<FamilyInstance> accessories = new HashSet<FamilyInstance>(insComparer);
                CollectShipInfo(ins, ref hosts, ref fittings, ref accessories);
                if(hosts.Count > 0)
                {
                    foreach (var item in fittings)
                    {
                        setFittingsAlready.Add(item);
                    }
                    foreach (var item in accessories)
                    {
                        setHostAccessoriesAlready.Add(item);
                    }

                    setAllRelateAlready.UnionWith(setFittingsAlready);
                    setAllRelateAlready.UnionWith(setHostAccessoriesAlready);
                }
                setAllRelateAlready.Add(ins);
                BuildShip(hosts, fittings, accessories);
            }
            HandleOthers();
            HandleAccessory();
            HandleFittings();

            // 第三步，遍历每一个集合，循环导出这些构件
            try
            {
                Export();
            }
            catch
            { }

            finalize();
        }

        protected void finalize()
        {
            setFittings.ExceptWith(setFittingsAlready);
            setAccessories.ExceptWith(setHostAccessoriesAlready);
        }
        #endregion

        #region -- 内部方法
        /// <summary>
        /// 构造每一个构件的管段
        /// </summary>
        private void BuildShip(HashSet<MEPCurve> hosts, HashSet<FamilyInstance> fittings, HashSet<FamilyInstance> accessories)
        {
            AddInSetChildren(fittings);
            AddInSetChildren(accessories);
            if (hosts.Count > 0)
            {
                if (accessories.Count > 0)
                {
                    if(selfCreate && fittings.Count > 0 && hosts.Count < 3)
                    {
                        SelfCreatePipe(accessories, fittings, hosts);
                    }
                    else
                        dicHostAccessories2Host.Add(RevitPublicFun.ConvertSet2List<FamilyInstance>(accessories), RevitPublicFun.ConvertSet2List<MEPCurve>(hosts));
                }
                else if (fittings.Count > 0)
                {
                    dicFittings2Host.Add(RevitPublicFun.ConvertSet2List<FamilyInstance>(fittings), RevitPublicFun.ConvertSet2List<MEPCurve>(hosts));
                }
            }
            else
            {
                setHostAccessoriesAlready.ExceptWith(accessories);
                return;
            }
        }

        private void AddInSetChildren(IEnumerable<FamilyInstance> ins)
        {
            foreach (var item in ins)
            {
                setChildren.Add(item);
            }
        }

        /// <summary>
        /// 处理管附件数据
        /// </summary>
        private void HandleAccessory()
        {
            ExportProgressBar exportProgressBar = ExportProgressBar.instanceSingle();
            exportProgressBar.SetMin(0);
            exportProgressBar.SetMax(dicHostAccessories2Host.Count);
            exportProgressBar.SetTipText(HandAccessoryTitle);
            int nProgress = 0;

            foreach (var item in dicHostAccessories2Host)
            {
                exportProgressBar.SetPos(++nProgress);

                CombainMEPCurves(item.Value);
            }
        }

        private void HandleFittings()
        {
            ExportProgressBar exportProgressBar = ExportProgressBar.instanceSingle();
            exportProgressBar.SetMin(0);
            exportProgressBar.SetMax(dicFittings2Host.Count);
            exportProgressBar.SetTipText(HandleFittingsTitle);
            int nProgress = 0;

            foreach (var item in dicFittings2Host)
            {
                exportProgressBar.SetPos(++nProgress);

                ExtendMEPCurves(item.Value);
            }
        }

        /// <summary>
        /// 处理管附件，先计算每一个MEPCurve依附关系，
        /// 注意，这里不调整本元素的坐标，都是将前面的元素往后面移动，也就是在生成的GFC文件后面增加一些元素，这样生成的模型不会变
        /// 只要对numberlist，lengthlist，angleList，noderelationship数据中将该设备包含的管道数据合并一下就可以了
        /// </summary>
        /// <param name="curves">所有依附在该管道上的一组管道信息</param>
        protected void CombainMEPCurves(IList<MEPCurve> curves)
        {
            if (null == curves || curves.Count < 1)
                return;

            if (curves.Count == 1)                      // 仅仅有一个管道，那么组合本身
            {
                MEPCurve mepTest = curves[0];
                FindMEPCurveExtend(mepTest);
            }
            else
            {
                if(curves.Count > 2)
                {
                    ExtendMEPCurves(curves);
                    return;
                }
                MEPCurveExtend extend0 = FindMEPCurveExtend(curves[0]);
                MEPCurveExtend extend1 = FindMEPCurveExtend(curves[1]);
                if(!CanCombaine(curves[0], curves[1]) || MEPCurveExtendFun.CalLineAngle(extend0, extend1) > 0.08726646259971647)
                {
                    ExtendMEPCurves(curves);
                    return;
                }

                MEPCurveExtend extendNew = MEPCurveExtendFun.CombainMepCurve(extend0, extend1, -1);
                if (null == extendNew)
                    return;

                dicGuid2MEPCurveExtend.Remove(dicMepCurve2Guid[curves[0]]);
                dicGuid2MEPCurveExtend.Remove(dicMepCurve2Guid[curves[1]]);
                dicGuid2MEPCurveExtend.Add(extendNew.GUID, extendNew);

                IList<MEPCurve> list = new List<MEPCurve>();
                foreach (var item in dicMepCurve2Guid)
                {
                    if (item.Value.Equals(dicMepCurve2Guid[curves[0]]))
                        list.Add(item.Key);
                }
                foreach (MEPCurve item in list)
                {
                    dicMepCurve2Guid[item] = extendNew.GUID;
                }

                list.Clear();
                foreach (var item in dicMepCurve2Guid)
                {
                    if (item.Value.Equals(dicMepCurve2Guid[curves[1]]))
                        list.Add(item.Key);
                }
                foreach (MEPCurve item in list)
                {
                    dicMepCurve2Guid[item] = extendNew.GUID;
                }
            }
        }

        protected void ExtendMEPCurves(IList<MEPCurve> curves)
        {
            if (null == curves || curves.Count < 1)
                return;

            if (curves.Count == 1)                      // 仅仅有一个管道
            {
                MEPCurve mepTest = curves[0];
                XYZ start = new XYZ();
                XYZ end = new XYZ();
                RevitPublicFun.GetMEPCurvePt(mepTest, ref start, ref end);
                MEPCurveExtend extend = FindMEPCurveExtend(mepTest);
            }
            else
            {
                IList<MEPCurveExtend> extends = new List<MEPCurveExtend>();
                foreach (MEPCurve mepTest in curves)
                {
                    extends.Add(FindMEPCurveExtend(mepTest));
                }

                XYZ mid = GetExtendPoint(extends);
                if (null == mid)
                    return;
                for (int i = 0; i < extends.Count; i++)
                {
                    MEPCurveExtend extend = extends[i];
                    MEPCurveExtendFun.ExtendCurve(mid, ref extend);
                    if (dicMepCurve2Guid.ContainsKey(extend.Host))
                    {
                        string originalGuid = dicMepCurve2Guid[extend.Host];
                        dicGuid2MEPCurveExtend.Remove(originalGuid);
                        dicGuid2MEPCurveExtend.Add(extend.GUID, extend);
                        dicMepCurve2Guid[extend.Host] = extend.GUID;
                    }
                    else
                    {
                        dicGuid2MEPCurveExtend.Add(extend.GUID, extend);
                        dicMepCurve2Guid[extend.Host] = extend.GUID;
                    }
                }
            }
        }

        /// <summary>
        /// 处理其他构件, 其他构件是要依附于某一个MEPCurve的，并不独立存在的
        /// </summary>
        protected virtual void HandleOthers()
        {
            ExportProgressBar exportProgressBar = ExportProgressBar.instanceSingle();
            exportProgressBar.SetMin(0);
            exportProgressBar.SetMax(setOthersEnt.Count);
            exportProgressBar.SetTipText(HandOthersTitle);
            int nProgress = 0;

            foreach (Element element in setOthersEnt)
            {
                exportProgressBar.SetPos(++nProgress);

                BoundingBoxXYZ boundXYZ = element.get_BoundingBox(null);
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(boundXYZ.Min, boundXYZ.Max));
                IList<Element> elements = new FilteredElementCollector(m_doc).WherePasses(filter).ToElements();
                bool bBinding = false;
                foreach (Element e in elements)
                {
                    if (e.Id.IntegerValue == element.Id.IntegerValue)
                        continue;

                    if (e is MEPCurve)
                    {
                        MEPCurve mepCurveHost = e as MEPCurve;

                        if (setMEPCurves.Contains(mepCurveHost))
                        {
                            dicOthers2Host.Add(element, mepCurveHost);
                            FindMEPCurveExtend(mepCurveHost);
                            bBinding = true;
                            break;
                        }
                    }
                }

                if (!bBinding)
                {
                    dicOthers2Host.Add(element, null);
                }
            }
        }

        /// <summary>
        /// 找出一个标准的管道
        /// 1. 本身是管段
        /// 2. 管段上是连接三种类型的构件
        ///    2.1 管道
        ///    2.2 管件
        ///    2.3 阀门（包括水表，健身房也算）
        /// </summary>
        private bool CollectShipInfo(FamilyInstance ins, ref HashSet<MEPCurve> hosts, ref HashSet<FamilyInstance> fittings, ref HashSet<FamilyInstance> accessories)
        {
            if (setChildren.Contains(ins))
                return false;
            if(BoxInsect(ins, ref hosts))           // 用嵌套的方式判断，处理第3种情况，即管道上包含胶卷管，这种管道不能找到host
            {
                if (setAccessories.Contains(ins))
                    accessories.Add(ins);
                else if (setFittings.Contains(ins))
                    fittings.Add(ins);
                return true;
            }

            if (null == ins.MEPModel || null == ins.MEPModel.ConnectorManager)
                return false;
            foreach (Connector conConnector in ins.MEPModel.ConnectorManager.Connectors)
            {
                SearchHost(conConnector, ref accessories, ref fittings, ref hosts);
            }

            if (accessories.Count < 1 && setAccessories.Contains(ins))
                accessories.Add(ins);

            return true;
        }

        protected void SearchHost(Connector con, ref HashSet<FamilyInstance> setHostAccessoriesArgu, ref HashSet<FamilyInstance> setFittingsArgu, ref HashSet<MEPCurve> setMepCurvesArgu)
        {
            foreach (Connector connectRef in con.AllRefs)
            {
                Element ownerRef = connectRef.ConnectorManager.Owner;
                if (connectRef.ConnectorManager.Owner is MEPCurve)
                {
                    if (connectRef.ConnectorType == ConnectorType.Reference)
                        continue;
                    setChildren.Add(con.ConnectorManager.Owner as FamilyInstance);
                    if (setAccessories.Contains(con.ConnectorManager.Owner as FamilyInstance))
                        setHostAccessoriesArgu.Add(con.ConnectorManager.Owner as FamilyInstance);
                    else if (setFittings.Contains(con.ConnectorManager.Owner as FamilyInstance))
                        setFittingsArgu.Add(con.ConnectorManager.Owner as FamilyInstance);
                    else
                        break;

                    if (setMEPCurves.Contains(ownerRef as MEPCurve))
                        setMepCurvesArgu.Add(ownerRef as MEPCurve);
                }
                else if (ownerRef is FamilyInstance)
                {
                    if (setChildren.Contains(ownerRef as FamilyInstance))
                        continue;
                    setChildren.Add(ownerRef as FamilyInstance);
                    if (setAccessories.Contains(ownerRef as FamilyInstance))
                        setHostAccessoriesArgu.Add(ownerRef as FamilyInstance);
                    else if (setFittings.Contains(ownerRef as FamilyInstance))
                        setFittingsArgu.Add(ownerRef as FamilyInstance);
                    else
                        break;

                    foreach (Connector otherCon in connectRef.ConnectorManager.Connectors)
                    {
                        if (connectRef.ConnectorType == ConnectorType.Reference)
                            continue;
                        SearchHost(otherCon, ref setHostAccessoriesArgu, ref setFittingsArgu, ref setMepCurvesArgu);
                    }
                }
            }
        }

        protected virtual bool CanCombaine(Element left, Element right)
        {
            return false;
        }

        protected virtual bool Export()
        {
            return false;
        }
        #endregion

        #region -- 内部方法
        protected bool BoxInsect(Element element, ref HashSet<MEPCurve> setMEPCurvesArgu)
        {
            if (!(element is FamilyInstance))
                return false;

            FamilyInstance ins = element as FamilyInstance;

            // 统计一下连接件的个数如果小于2个的话，做一个包围盒的相交判断
            int nConnectCount = 0;
            if (null != ins.MEPModel && null != ins.MEPModel.ConnectorManager)
            {
                foreach (Connector cs in ins.MEPModel.ConnectorManager.Connectors)
                {
                    if (cs.IsConnected)
                        nConnectCount++;
                }
            }
            if (nConnectCount > 1)
                return false;
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }
#if Revit2016
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
#else
            BoundingBoxXYZExtents ext = new BoundingBoxXYZExtents(box);
            Outline insOutline = new Outline(ext.MinimumPoint, ext.MaximumPoint);

            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(insOutline);
#endif
            IList<Element> eles = new FilteredElementCollector(m_doc).WherePasses(filter).ToElements();

            foreach (Element ele in eles)
            {
                if (ele is MEPCurve)
                {
                    if (setMEPCurves.Contains(ele as MEPCurve))
                        setMEPCurvesArgu.Add(ele as MEPCurve);
                }
            }

            if(setMEPCurvesArgu.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// 创建一个MEPCurveExtend对象
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <returns></returns>
        private MEPCurveExtend FindMEPCurveExtend(MEPCurve mepCurve)
        {
            MEPCurveExtend extend = null;
            if(dicMepCurve2Guid.ContainsKey(mepCurve))
            {
                string guid = dicMepCurve2Guid[mepCurve];
                extend = dicGuid2MEPCurveExtend[guid];
            }
            else
            {
                XYZ start = new XYZ();
                XYZ end = new XYZ();
                RevitPublicFun.GetMEPCurvePt(mepCurve, ref start, ref end);
                extend = new MEPCurveExtend(mepCurve, start, end);
                dicMepCurve2Guid.Add(mepCurve, extend.GUID);
                dicGuid2MEPCurveExtend.Add(extend.GUID, extend);
            }
            return extend;
        }

        protected void FindParentIndex(MEPCurve curve, ref MEPCurveExtend extend, ref int nIndex)
        {
            if(null == curve)
            {
                extend = null;
                nIndex = -1;
                return;
            }

            if (dicMepCurve2Guid.ContainsKey(curve))
            {
                string guid = dicMepCurve2Guid[curve];
                extend = dicGuid2MEPCurveExtend[guid];
            }

            if (dicExtend2Index.ContainsKey(extend))
                nIndex = dicExtend2Index[extend];
        }
         #endregion

        public static void ExportPipeAccessoryWithoutHost()
        {
            HashSet<FamilyInstance> accessories = ConnectorContainer.GetPipeHostAccessory();
            foreach(FamilyInstance fi in accessories)
            {
                if(ConnectorContainer.IsFlange(fi))
                {
                    GfcValveExporter exporter = new GfcValveExporter();
                    exporter.Attach(null, -1);
                    exporter.Export(fi);
                }
                else
                {
                    GfcPipeAttachmentExporter exporter = new GfcPipeAttachmentExporter();
                    exporter.Attach(null, -1);
                    exporter.Export(fi);
                }
            }
        }

        public XYZ GetExtendPoint(IList<MEPCurveExtend> listExtend)
        {
            if(listExtend.Count < 2)
                return null;

            IList<XYZ> XYZList = new List<XYZ>();
            MEPCurveExtend extendTest = listExtend[0];
            foreach(MEPCurveExtend extend in listExtend)
            {
                if(extend.Host.Id.IntegerValue != extendTest.Host.Id.IntegerValue)
                {
                    XYZ xyzCross = null;
                    try
                    {
                        xyzCross = MEPCurveExtendFun.GetLineCrossPoint(extendTest, extend);
                    }
                    catch
                    {
                        continue;
                    }
                    if (null != xyzCross)
                        XYZList.Add(xyzCross);
                }
            }

            if (XYZList.Count < 1)
                return null;

            double x = 0;
            double y = 0;
            double z = 0;
            foreach (XYZ xyz in XYZList)
            {
                x += xyz.X;
                y += xyz.Y;
                z += xyz.Z;
            }
            return new XYZ(x / XYZList.Count, y / XYZList.Count, z / XYZList.Count);
        }

        public void SelfCreatePipe(HashSet<FamilyInstance> accessories, HashSet<FamilyInstance> fittings, HashSet<MEPCurve> hosts)
        {
            Element eAcceData = accessories.ElementAt(0);
            Location lc = eAcceData.Location;
            XYZ location = null;
            if (null == lc)
            {
                BoundingBoxXYZ bXYZ = eAcceData.get_BoundingBox(null);
                XYZ min = bXYZ.Min;
                XYZ max = bXYZ.Max;
                location = min + (max - min) / 2;
            }
            else if (lc is LocationPoint)
            {
                location = (lc as LocationPoint).Point;
            }

            if (hosts.Count == 1)
            {
                MEPCurve mepHost = hosts.ElementAt(0);
                Line line = (mepHost.Location as LocationCurve).Curve as Line;
                double dLength = 0;
                foreach (FamilyInstance fi in fittings)
                {
                    dLength += GeometryUtil.GetLengthByDirection(fi, line.Direction);
                }
                foreach (FamilyInstance fi in accessories)
                {
                    dLength += GeometryUtil.GetLengthByDirection(fi, line.Direction);
                }
                XYZ projectXYZ = null;
                MEPCurveExtend extend0 = MEPCurveExtend.CreateByOthers(location, mepHost, dLength, ref projectXYZ);
                string sDN = RevitPublicFun.GetParameterValueByContainsName(eAcceData, "公称直径");
                int nDN = -1;
                int.TryParse(sDN, out nDN);
                extend0.DN = nDN;
                dicAccessories2SelfCreate.Add(RevitPublicFun.ConvertSet2List<FamilyInstance>(accessories), extend0);
            }
            else if (hosts.Count == 2)
            {
                MEPCurve mepHost0 = hosts.ElementAt(0);
                XYZ point0 = ((mepHost0.Location as LocationCurve).Curve as Line).Project(location).XYZPoint;
                XYZ point1 = ((hosts.ElementAt(1).Location as LocationCurve).Curve as Line).Project(location).XYZPoint;
                MEPCurveExtend extend0 = new MEPCurveExtend(mepHost0, point0, point1);
                string sDN = RevitPublicFun.GetParameterValueByContainsName(eAcceData, "公称直径");
                int nDN = -1;
                int.TryParse(sDN, out nDN);
                extend0.DN = nDN;
                dicAccessories2SelfCreate.Add(RevitPublicFun.ConvertSet2List<FamilyInstance>(accessories), extend0);
            }
        }
        #region -- 成员变量
        protected bool selfCreate = true;
        protected HashSet<FamilyInstance> setFittings = new HashSet<FamilyInstance>(insComparer);                           // 管段、设备的配件
        protected HashSet<FamilyInstance> setAccessories = new HashSet<FamilyInstance>(insComparer);                        // 管段、设备的附件
        protected HashSet<Element> setOthersEnt = new HashSet<Element>(eleComparer);                                     // 其他构件，并不依附于管段和设备的装配
        protected HashSet<MEPCurve> setMEPCurves;                                   // 所有的管道的集合
        protected HashSet<FamilyInstance> setHostAccessoriesAlready = new HashSet<FamilyInstance>(insComparer);
        public HashSet<FamilyInstance> setFittingsAlready = new HashSet<FamilyInstance>(insComparer);
        protected HashSet<FamilyInstance> setChildren = new HashSet<FamilyInstance>(insComparer);                          // 设置的元素，确保唯一性

        protected IDictionary<IList<FamilyInstance>, IList<MEPCurve>> dicHostAccessories2Host = new Dictionary<IList<FamilyInstance>, IList<MEPCurve>>();      // 管件依附的引用的管道，可能是多个
        protected IDictionary<IList<FamilyInstance>, IList<MEPCurve>> dicFittings2Host = new Dictionary<IList<FamilyInstance>, IList<MEPCurve>>();           // 阀门、设备等依附的管道，可能是多个, hash码，设备，配件集合
        protected IDictionary<Element, MEPCurve> dicOthers2Host = new Dictionary<Element, MEPCurve>(eleComparer);                                        // 其他非匹配，非依附构件和host之间的关系
        protected Dictionary<MEPCurve, string> dicMepCurve2Guid = new Dictionary<MEPCurve, string>(comparer);
        protected Dictionary<string, MEPCurveExtend> dicGuid2MEPCurveExtend = new Dictionary<string, MEPCurveExtend>();
        protected Dictionary<MEPCurve, MEPCurveExtend> dicMepCurves;
        protected Dictionary<MEPCurveExtend, int> dicExtend2Index = new Dictionary<MEPCurveExtend, int>(extendComparer);
        protected Dictionary<IList<FamilyInstance>, MEPCurveExtend> dicAccessories2SelfCreate = new Dictionary<IList<FamilyInstance>, MEPCurveExtend>();
        protected Document m_doc;

        protected static MEPCurveComparer comparer = new MEPCurveComparer();
        protected static MEPCurveExtendComparer extendComparer = new MEPCurveExtendComparer();
        protected static FamilyInstaceComparer insComparer = new FamilyInstaceComparer();
        protected static ElementComparer eleComparer = new ElementComparer();
        #endregion
    }
}
