/*
 * Four overloads read one named parameter of an element through
 * MultiVersionFunctions.GetElementParameter and convert it to the type of the ref argument. When
 * no parameter is found, the ref value keeps whatever the caller passed in, so that value serves
 * as the default. Storage types that cannot be converted either leave it unchanged or set an empty
 * or invalid value, depending on the overload.
 */
using System;
using NORMERIXRevitAPI;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class ParameterOperation
    {
        /// <summary>
        /// 从元素的参数中查找目标double value if set the value
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">name</param>
        public static void GetParameterByName(Element element, string name, ref double dValue)
        {
            // Doubles are returned in the parameter's internal units and integers are widened. For
            // strings, TryParse always writes its out value, so text that is not a number sets
            // dValue to 0 instead of keeping the caller's value.
            Parameter parameter = MultiVersionFunctions.GetElementParameter(element, name);
            if (parameter == null) return;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    dValue = parameter.AsDouble();
                    break;
                case StorageType.Integer:
                    dValue = parameter.AsInteger();
                    break;
                case StorageType.String:
                    double.TryParse(parameter.AsString(), out dValue);
                    break;
                case StorageType.ElementId:
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// 从元素的参数中查找目标value if set the value
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">name</param>
        public static void GetParameterByName(Element element, string name, ref int nValue)
        {
            // Doubles are truncated toward zero: 2.9 becomes 2 and -2.9 becomes -2. A string that
            // fails to parse sets nValue to 0, because TryParse always assigns its out value.
            Parameter parameter = MultiVersionFunctions.GetElementParameter(element, name);
            if (parameter == null) return;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    nValue = (int)(parameter.AsDouble());
                    break;
                case StorageType.Integer:
                    nValue = parameter.AsInteger();
                    break;
                case StorageType.String:
                    int.TryParse(parameter.AsString(), out nValue);
                    break;
                case StorageType.ElementId:
                default:
                    break;
            }
            return;
        }
        /// <summary>
        /// 从元素的参数中查找目标value if set the value
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">name</param>
        public static void GetParameterByName(Element element, string name, ref string sValue)
        {
            // Numbers are formatted with the default ToString, which uses the current culture. An
            // ElementId parameter gives an empty string, and a string parameter's value is passed
            // through as AsString returns it.
            Parameter parameter = MultiVersionFunctions.GetElementParameter(element, name);
            if (parameter == null) return;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    sValue = parameter.AsDouble().ToString();
                    break;
                case StorageType.Integer:
                    sValue = parameter.AsInteger().ToString();
                    break;
                case StorageType.String:
                    sValue = parameter.AsString();
                    break;
                case StorageType.ElementId:
                    sValue = string.Empty;
                    break;
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// 从元素的参数中查找目标value if set the value
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">name</param>
        public static void GetParameterByName(Element element, string name, ref ElementId id)
        {
            // Only an ElementId parameter copies its value. Double, integer and string parameters
            // set InvalidElementId, so the caller can tell "found but not an id" apart from "not
            // found", which leaves id unchanged.
            Parameter parameter = MultiVersionFunctions.GetElementParameter(element, name);
            if (parameter == null) return;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                case StorageType.Integer:
                case StorageType.String:
                    id = ElementId.InvalidElementId;
                    break;
                case StorageType.ElementId:
                    id = parameter.AsElementId();
                    break;
                default:
                    break;
            }
            return;
        }
    }
}
