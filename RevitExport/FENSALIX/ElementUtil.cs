/*
 * Reads and writes Revit element parameters by name or by built-in id, and finds the elements
 * whose bounding boxes meet a given element's box. The name-based setter and getter use the same
 * lookup. They scan the instance parameters first, case-insensitively by default, then fall back
 * to the parameters of the element's type, and the first match wins. Values travel as text and are
 * converted according to the parameter's StorageType. The class is static and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public static class ElementUtil
    {
        #region 模型参数赋值与获取
        /// <summary>
        /// 指定参数赋值
        /// 
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="name">参数名</param>
        /// <param name="sValue">参数值</param>
        /// <returns>是否成功</returns>
        public static bool SetParaValue(Element element, string name, String sValue, bool ignoreCase = true)
        {
            if (element == null)
            {
                return false;
            }

            Parameter para = null;
            // An instance parameter hides a type parameter of the same name. With ignoreCase true,
            // "Width" and "WIDTH" match the same parameter, and the first one in enumeration order
            // is taken.
            foreach (Parameter p in element.Parameters)
            {
                if (String.Compare(p.Definition.Name, name, ignoreCase) == 0)
                {
                    para = p;
                    break;
                }
            }

            if (para == null)
            {
                // An element whose type id resolves to no ElementType gives null here, and the
                // method returns false.
                ElementType type = element.Document.GetElement(element.GetTypeId()) as ElementType;
                if (type == null)
                {
                    return false;
                }

                foreach (Parameter p in type.Parameters)
                {
                    if (String.Compare(p.Definition.Name, name, ignoreCase) == 0)
                    {
                        para = p;
                        break;
                    }
                }
            }

            if (para == null)
            {
                return false;
            }
            // Setting a value changes the model, so this must run inside an open Revit
            // transaction. The bool returned by Set is not inspected, so true is reported once a
            // writable storage type is reached.
            switch (para.StorageType)
            {
                case StorageType.Double:
                    double dValue = 0;
                    // The text is parsed with the current culture and taken as Revit internal
                    // units. Unparsable text such as "abc" leaves dValue at 0, and 0 is written.
                    double.TryParse(sValue, out dValue);
                    para.Set(dValue);
                    break;
                // ElementId and None parameters are left unchanged and report false.
                case StorageType.ElementId:
                    return false;
                case StorageType.Integer:
                    int iValue = 0;
                    // Same parsing rule as for doubles: "12.5" or "x" fails integer parsing, and 0
                    // is written.
                    int.TryParse(sValue, out iValue);
                    para.Set(iValue);
                    break;
                case StorageType.None:
                    return false;
                case StorageType.String:
                    para.Set(sValue);
                    break;
                default:
                    break;
            }
            return true;

        }

        /// <summary>
        /// 根据BuiltInParameter获取参数值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static string GetParaValueByBuiltInPara(Element element, BuiltInParameter name, bool ignoreCase = true)
        {
            if (element == null)
            {
                return "";
            }
            // Only the element itself is queried; unlike the name-based methods, there is no
            // fallback to the type's parameters.
            Parameter para = element.get_Parameter(name);
            if (para == null)
            {
                return "";
            }
            string sValue = "";
            switch (para.StorageType)
            {
                case StorageType.Double:
                    // Doubles come back in Revit internal units and are formatted with the current
                    // culture.
                    sValue = para.AsDouble().ToString();
                    break;
                // ElementId values are not resolved here and give an empty string, whereas
                // GetParaValueByName returns the referenced element's name.
                case StorageType.ElementId:
                    break;
                case StorageType.Integer:
                    sValue = para.AsInteger().ToString();
                    break;
                case StorageType.None:
                    break;
                case StorageType.String:
                    sValue = para.AsString();
                    break;
                default:
                    break;
            }
            // AsString can return null for an unset string parameter, so callers get an empty
            // string instead of null.
            if (sValue == null)
            {
                sValue = "";
            }
            return sValue;
        }

        /// <summary>
        /// 根据Name获取参数值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static string GetParaValueByName(Element element, string name, bool ignoreCase = true)
        {
            if (element == null)
            {
                return "";
            }
            Parameter para = null;
            // Same instance-then-type lookup as SetParaValue, ending in an empty string when
            // neither level has the name.
            foreach (Parameter p in element.Parameters)
            {
                if (String.Compare(p.Definition.Name, name, ignoreCase) == 0)
                {
                    para = p;
                    break;
                }
            }
            if (para == null)
            {
                ElementType type = element.Document.GetElement(element.GetTypeId()) as ElementType;
                if (type == null)
                {
                    return "";
                }
                foreach (Parameter p in type.Parameters)
                {
                    if (String.Compare(p.Definition.Name, name, ignoreCase) == 0)
                    {
                        para = p;
                        break;
                    }
                }
            }
            if (para == null)
            {
                return "";
            }
            string sValue = "";
            switch (para.StorageType)
            {
                case StorageType.Double:
                    sValue = para.AsDouble().ToString();
                    break;
                case StorageType.ElementId:
                    // The id is resolved to the referenced element, and that element's Name is
                    // returned. An id that resolves to nothing leaves the empty string.
                    Element elem = element.Document.GetElement(para.AsElementId());
                    if (elem != null)
                    {
                        sValue = elem.Name;
                    }
                    break;
                case StorageType.Integer:
                    sValue = para.AsInteger().ToString();
                    break;
                case StorageType.None:
                    break;
                case StorageType.String:
                    sValue = para.AsString();
                    break;
                default:
                    break;
            }
            if (sValue == null)
            {
                sValue = "";
            }
            return sValue;
        }
        #endregion
        /// <summary>
        /// BoxInserct
        /// </summary>
        /// <remarks>
        ///Description:包盒相交过滤器,求给定范围(用ExitingBox表示)与哪些构件相交
        ///过滤器需要2个参数:一是要搜索的范围，另外tolerance允许的误差
        ///以下代码的获取构件范围，并以此构造过滤器，然后搜索它所相交的构件
        /// </remarks>
        public static IList<Element> BoxInserct(Element element,double tolerance=0)
        {
            Document document = element.Document;
            // Passing null asks for the model bounding box. The element must be non-null and must
            // have such a box, because bim is used directly to build an axis-aligned Outline in
            // model coordinates.
            BoundingBoxXYZ bim = element.get_BoundingBox(null);
            Outline outlineXYZ = new Outline(bim.Min, bim.Max);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outlineXYZ, tolerance);
            // The collector spans the whole document with no category or class restriction, so any
            // element whose box passes the filter is returned, the source element included.
            FilteredElementCollector Collector= new FilteredElementCollector(document);
            Collector.WherePasses(filter);
            return Collector.ToElements();
        }

    }
}
