// Part of the stand-in for the host's API (Autodesk Revit).
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder
    {
        internal readonly Field field;

        internal FieldBuilder(Field field)
        {
            this.field = field;
        }

        /// <summary>
        /// Any field type is accepted here, while the host allows a unit type only on
        /// floating-point and vector fields.
        /// </summary>
        public FieldBuilder SetUnitType(UnitType unitType)
        {
            field.Unit = unitType;
            return this;
        }

        public FieldBuilder SetSubSchemaGUID(Guid guid)
        {
            field.SubSchemaGUID = guid;
            return this;
        }
    }
}
