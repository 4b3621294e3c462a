// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// A data layout for entities. Schemas live for the whole session, as in the host; opening a
    /// model file registers the schemas stored in it.
    /// </summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        internal static readonly List<Document> openDocuments = new List<Document>();
        internal readonly List<Field> fields = new List<Field>();

        internal Schema(Guid guid)
        {
            GUID = guid;
        }

        public Guid GUID { get; }

        public string SchemaName { get; internal set; }

        internal string VendorId { get; set; }

        internal string Documentation { get; set; }

        internal AccessLevel ReadAccessLevel { get; set; } = AccessLevel.Public;

        internal AccessLevel WriteAccessLevel { get; set; } = AccessLevel.Public;

        public static Schema Lookup(Guid guid)
        {
            return registry.TryGetValue(guid, out Schema s) ? s : null;
        }

        public static IList<Schema> ListSchemas()
        {
            return registry.Values.ToList();
        }

        /// <summary>Removes the schema and its entities from every open document.</summary>
        public static void EraseSchemaAndAllEntities(Schema schema, bool overrideWriteAccessWithUserPermission)
        {
            foreach (Document doc in openDocuments.Where(d => d.IsValidObject))
            {
                foreach (Element e in doc.elements.Values.Where(e => e.entities.ContainsKey(schema.GUID)))
                {
                    if (doc.openTransaction != null) e.Changing();
                    e.entities.Remove(schema.GUID);
                }
            }
            registry.Remove(schema.GUID);
        }

        public IList<Field> ListFields()
        {
            return new List<Field>(fields);
        }

        public Field GetField(string fieldName)
        {
            return fields.FirstOrDefault(f => f.FieldName == fieldName);
        }

        internal static Schema Register(Schema schema)
        {
            if (registry.TryGetValue(schema.GUID, out Schema existing))
            {
                if (existing.SchemaName == schema.SchemaName && existing.Layout() == schema.Layout()) return existing;
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A different Schema with the same GUID already exists.");
            }
            registry[schema.GUID] = schema;
            return schema;
        }

        private string Layout()
        {
            return string.Join(";", fields.Select(f => f.FieldName + ":" + f.ContainerType + ":" + f.KeyType + ":" + f.ValueType));
        }
    }
}
