/*
 * Keeps static, shared sets of fittings, accessories and flanges sorted by kind, so any exporter
 * can ask whether an element belongs to one kind. Initialize empties every set and refills it from
 * the element lists passed in, keeping only family instances. It then builds two combined sets:
 * g_Fitting from pipe and duct fittings, and g_SetHostAccessories from pipe accessories and
 * flanges. The getters and Is* checks read these sets, so they only reflect the model after
 * Initialize has run.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class ConnectorContainer
    {
        /// <summary>
        /// All sets share this comparer, so membership follows its notion of equality rather than
        /// object identity.
        /// </summary>
        protected static FamilyInstaceComparer insComparer = new FamilyInstaceComparer();

        /// <summary>
        /// Union of pipe and duct fittings; electric fittings are kept out, so IsFitting is false
        /// for them.
        /// </summary>
        public static HashSet<FamilyInstance> g_Fitting = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetDuctFitting = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetDuctAccessories = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetFittings = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetElectricFitting = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetFlange = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetAccessory = new HashSet<FamilyInstance>(insComparer);

        protected static HashSet<FamilyInstance> g_SetHostAccessories = new HashSet<FamilyInstance>(insComparer);

        /// <summary>
        /// Each getter hands back the shared set itself, so anything a caller adds or removes
        /// changes what every other reader sees.
        /// </summary>
        public static HashSet<FamilyInstance> GetDuctFittings()
        {
            return g_SetDuctFitting;
        }

        public static HashSet<FamilyInstance> GetFittings()
        {
            return g_Fitting;
        }

        public static HashSet<FamilyInstance> GetPipeFittings()
        {
            return g_SetFittings;
        }

        public static HashSet<FamilyInstance> GetPipeHostAccessory()
        {
            return g_SetHostAccessories;
        }

        public static HashSet<FamilyInstance> GetDuctAccessory()
        {
            return g_SetDuctAccessories;
        }

        public static HashSet<FamilyInstance> GetElectricFittings()
        {
            return g_SetElectricFitting;
        }

        public static bool IsFlange(FamilyInstance ins)
        {
            if (g_SetFlange.Contains(ins))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 返回元素是否在附件列表中
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsFitting(Element element)
        {
            if (element is FamilyInstance)
            {
                FamilyInstance ins = element as FamilyInstance;
                return g_Fitting.Contains(ins);
            }
            return false;
        }
        /// <summary>
        /// 返回元素是否在配件列表
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsAccessory(Element element)
        {
            if (element is FamilyInstance)
            {
                FamilyInstance ins = element as FamilyInstance;
                return g_SetHostAccessories.Contains(ins);
            }
            return false;
        }
        public static void Initialize(IList<Element> insPipeFittings, IList<Element> insCable, IList<Element> insConduit, IList<Element> insDuct, IList<Element> insFlange, IList<Element> insPipeAccessory, IList<Element> insDuctAccessory)
        {
            // Clearing first keeps a second call from mixing in elements of an earlier model.
            g_SetFittings.Clear();
            g_SetElectricFitting.Clear();
            g_SetDuctFitting.Clear();

            g_SetFlange.Clear();
            g_SetAccessory.Clear();
            g_SetHostAccessories.Clear();
            g_SetDuctAccessories.Clear();

            g_Fitting.Clear();

            g_SetFittings.UnionWith(ConvertELement2FamilyInstance(insPipeFittings));
            g_SetElectricFitting.UnionWith(ConvertELement2FamilyInstance(insCable));
            // Cable tray and conduit fittings go into one electric set.
            g_SetElectricFitting.UnionWith(ConvertELement2FamilyInstance(insConduit));
            g_SetDuctFitting.UnionWith(ConvertELement2FamilyInstance(insDuct));

            g_SetFlange.UnionWith(ConvertELement2FamilyInstance(insFlange));
            g_SetAccessory.UnionWith(ConvertELement2FamilyInstance(insPipeAccessory));
            g_SetDuctAccessories.UnionWith(ConvertELement2FamilyInstance(insDuctAccessory));

            // The combined sets are filled last, after their source sets, otherwise they would
            // miss this call's elements.
            g_SetHostAccessories.UnionWith(g_SetAccessory);
            g_SetHostAccessories.UnionWith(g_SetFlange);

            g_Fitting.UnionWith(g_SetFittings);
            g_Fitting.UnionWith(g_SetDuctFitting);
        }
        /// <summary>
        /// Elements that are not family instances, nulls included, are dropped silently; a null
        /// list makes the foreach throw.
        /// </summary>
        public static IList<FamilyInstance> ConvertELement2FamilyInstance(IEnumerable<Element> listEle)
        {
            IList<FamilyInstance> listInstance = new List<FamilyInstance>();
            foreach (Element curEle in listEle)
            {
                if (curEle is FamilyInstance)
                {
                    listInstance.Add(curEle as FamilyInstance);
                }
            }
            return listInstance;
        }
    }
}
