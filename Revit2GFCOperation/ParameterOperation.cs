/*
 * Reads a named parameter, found through MultiVersionFunctions.GetElementParameter, into a ref
 * variable of the caller's type, converting from the parameter's storage type. A missing parameter
 * leaves the ref value untouched, so callers set a default first. A storage type with no matching
 * case, such as ElementId for the numeric overloads, also leaves it untouched.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;

namespace Revit2GFCOperation
{
    public class ParameterOperation
    {
        /// <summary>
        /// 获取参数value(Double:ConvertToInternal)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <param name="dValue"></param>
        public static void GetParameterByName(Element element, string name, ref double dValue)
        {
            Parameter param = MultiVersionFunctions.GetElementParameter(element, name);
            if (null == param)
            {
                return;
            }
            switch (param.StorageType)
            {
                case StorageType.Double:
                    {
                        // AsDouble returns the value in Revit's internal units, and no unit
                        // conversion is applied here.
                        dValue = param.AsDouble();
                    }
                    break;
                case StorageType.Integer:
                    {
                        dValue = param.AsInteger();
                    }
                    break;
                case StorageType.String:
                    {
                        // TryParse always overwrites its out argument, so a string that does not
                        // parse sets dValue to 0 instead of keeping the caller's default.
                        double.TryParse(param.AsString(), out dValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// 获取参数value
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <param name="nValue"></param>
        public static void GetParameterByName(Element element, string name, ref int nValue)
        {
            Parameter param = MultiVersionFunctions.GetElementParameter(element, name);
            if (null == param)
            {
                return;
            }
            switch (param.StorageType)
            {
                case StorageType.Double:
                    {
                        // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2;
                        // the double is still in internal units.
                        nValue = (int)param.AsDouble();
                    }
                    break;
                case StorageType.Integer:
                    {
                        nValue = param.AsInteger();
                    }
                    break;
                case StorageType.String:
                    {
                        // A string that does not parse sets nValue to 0, discarding the caller's
                        // default.
                        int.TryParse(param.AsString(), out nValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// 获取参数value
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <param name="sValue"></param>
        public static void GetParameterByName(Element element, string name, ref string sValue)
        {
            Parameter param = MultiVersionFunctions.GetElementParameter(element, name);
            if (null == param)
            {
                return;
            }
            switch (param.StorageType)
            {
                case StorageType.Double:
                    {
                        // ToString formats with the current culture, so the decimal separator
                        // depends on the machine's settings.
                        sValue = param.AsDouble().ToString();
                    }
                    break;
                case StorageType.Integer:
                    {
                        sValue = param.AsInteger().ToString();
                    }
                    break;
                case StorageType.String:
                    {
                        sValue = param.AsString();
                    }
                    break;
                case StorageType.ElementId:
                    {
                        // ElementId parameters yield an empty string rather than any text form of
                        // the id.
                        sValue = string.Empty;
                    }
                    break;
            }
        }

        /// <summary>
        /// 获取参数value(ElementID)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <param name="id"></param>
        public static void GetParameterByName(Element element, string name, ref ElementId id)
        {
            Parameter param = MultiVersionFunctions.GetElementParameter(element, name);
            if (null == param)
            {
                return;
            }
            switch (param.StorageType)
            {
                case StorageType.Double:
                case StorageType.Integer:
                case StorageType.String:
                    {
                        // Any non-ElementId storage sets id to InvalidElementId, while a missing
                        // parameter leaves the caller's id unchanged.
                        id = ElementId.InvalidElementId;
                    }
                    break;
                case StorageType.ElementId:
                    {
                        id = param.AsElementId();
                    }
                    break;
            }
        }
    }
}
