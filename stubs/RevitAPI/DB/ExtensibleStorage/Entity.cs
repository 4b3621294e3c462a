// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Values of a schema's fields. Length fields are kept in feet: Set and Get convert from and to
    /// the unit given. An unset field reads as its type's empty value.
    /// </summary>
    public class Entity
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        internal Entity(Entity other)
        {
            Schema = other.Schema;
            values = other.values.ToDictionary(v => v.Key, v => Copy(v.Value));
        }

        public Schema Schema { get; }

        public bool IsValid()
        {
            return Schema != null;
        }

        /// <summary>
        /// The field is not checked against this entity's schema, whereas the host rejects a field
        /// that belongs to a different schema.
        /// </summary>
        public T Get<T>(Field field)
        {
            CheckUnit(field, false);
            return (T)Read(field, typeof(T));
        }

        public T Get<T>(Field field, DisplayUnitType unit)
        {
            CheckUnit(field, true);
            return (T)Scale(Read(field, typeof(T)), 1.0 / Feet(unit));
        }

        public void Set<T>(string fieldName, T value)
        {
            Field field = FieldOf(fieldName);
            CheckUnit(field, false);
            Write(field, typeof(T), value);
        }

        public void Set<T>(string fieldName, T value, DisplayUnitType unit)
        {
            Field field = FieldOf(fieldName);
            CheckUnit(field, true);
            Write(field, typeof(T), Scale(value, Feet(unit)));
        }

        private Field FieldOf(string fieldName)
        {
            Field field = Schema?.GetField(fieldName);
            if (field == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The field " + fieldName + " is not in the schema.");
            }
            return field;
        }

        private static void CheckUnit(Field field, bool unitGiven)
        {
            if (unitGiven != (field.Unit != null))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(unitGiven ? "The field " + field.FieldName + " has no unit." : "The field " + field.FieldName + " needs a unit.");
            }
        }

        private static Type TypeOf(Field field)
        {
            return field.ContainerType == ContainerType.Map
                ? typeof(IDictionary<,>).MakeGenericType(field.KeyType, field.ValueType)
                : field.ValueType;
        }

        private object Read(Field field, Type asked)
        {
            Type type = TypeOf(field);
            if (asked != type)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The field " + field.FieldName + " holds " + type.Name + ", not " + asked.Name + ".");
            }
            if (values.TryGetValue(field.FieldName, out object value)) return Copy(value);
            if (field.ContainerType == ContainerType.Map) return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
            if (type == typeof(string)) return "";
            if (type == typeof(Entity)) return new Entity();
            if (type == typeof(ElementId)) return ElementId.InvalidElementId;
            if (type == typeof(XYZ)) return XYZ.Zero;
            if (type == typeof(UV)) return new UV(0, 0);
            return Activator.CreateInstance(type);
        }

        private void Write(Field field, Type given, object value)
        {
            Type type = TypeOf(field);
            if (given != type)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The field " + field.FieldName + " holds " + type.Name + ", not " + given.Name + ".");
            }
            if (value is Entity sub && sub.IsValid() && sub.Schema.GUID != field.SubSchemaGUID)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not of the field's sub-schema.");
            }
            values[field.FieldName] = Copy(value);
        }

        /// <summary>Feet per unit.</summary>
        private static double Feet(DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_MILLIMETERS: return 1.0 / 304.8;
                case DisplayUnitType.DUT_METERS: return 1.0 / 0.3048;
                // Any unit other than millimeters or meters is treated as feet, and its fit with
                // the field's unit type is never checked. The host converts every display unit
                // valid for that unit type and rejects the others.
                default: return 1.0;
            }
        }

        private static object Scale(object value, double factor)
        {
            switch (value)
            {
                case double d: return d * factor;
                case float f: return (float)(f * factor);
                case XYZ p: return p * factor;
                case UV uv: return new UV(uv.U * factor, uv.V * factor);
                default: return value;
            }
        }

        private static object Copy(object value)
        {
            switch (value)
            {
                case Entity e: return new Entity(e);
                case IDictionary<string, string> map: return new Dictionary<string, string>(map);
                case IDictionary<string, Entity> map: return map.ToDictionary(m => m.Key, m => new Entity(m.Value));
                default: return value;
            }
        }
    }
}
