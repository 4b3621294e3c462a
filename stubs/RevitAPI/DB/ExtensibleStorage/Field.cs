// Part of the stand-in for the host's API (Autodesk Revit).
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A field of a schema: its name, container, key and value types, unit and sub-schema.</summary>
    public class Field
    {
        internal Field(string fieldName, ContainerType containerType, Type keyType, Type valueType)
        {
            FieldName = fieldName;
            ContainerType = containerType;
            KeyType = keyType;
            ValueType = valueType;
        }

        public string FieldName { get; }

        public ContainerType ContainerType { get; }

        internal Type KeyType { get; }

        public Type ValueType { get; }

        internal Guid SubSchemaGUID { get; set; }

        internal UnitType? Unit { get; set; }
    }
}
