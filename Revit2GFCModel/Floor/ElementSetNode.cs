/*
 * Stores named values of any type in a public string-keyed dictionary, with helpers to add,
 * update, read and copy them.
 */
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCModel.Floor
{
    public class ElementSetNode
    {
        public Dictionary<string, object> param = new Dictionary<string, object>();
        /// <summary>
        /// Inserts or overwrites, so a duplicate name never throws.
        /// </summary>
        public void AddProperty(string sPropName, object oValue)
        {
            if (!param.ContainsKey(sPropName))
            {
                param.Add(sPropName, oValue);
            }
            else
            {
                param[sPropName] = oValue;
            }
        }
        /// <summary>
        /// Changes only names already present; an unknown name is silently ignored.
        /// </summary>
        public void UpdateProperty(string sPropName, object oValue)
        {
            if (param.ContainsKey(sPropName))
            {
                param[sPropName] = oValue;
            }
        }
        /// <summary>
        /// Returns null for a missing name, which looks the same as a name stored with a null
        /// value.
        /// </summary>
        public object GetProperty(string sPropName)
        {
            if (param.ContainsKey(sPropName))
            {
                return param[sPropName];
            }
            return null;
        }
        /// <summary>
        /// Copies the keys into a new dictionary, but the values are the same object references, so
        /// a mutable value changed through the clone also changes in the original.
        /// </summary>
        public ElementSetNode Clone()
        {
            ElementSetNode retNode = new ElementSetNode();
            foreach (var kv in param)
            {
                retNode.AddProperty(kv.Key, kv.Value);
            }
            return retNode;
        }
    }
}
