// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder
    {
        private readonly Schema schema;

        public SchemaBuilder(Guid guid)
        {
            schema = new Schema(guid);
        }

        public static bool GUIDIsValid(Guid guid)
        {
            return guid != Guid.Empty;
        }

        /// <summary>
        /// Any string is taken as the name, whereas the host rejects names that are not valid
        /// identifiers.
        /// </summary>
        public SchemaBuilder SetSchemaName(string schemaName)
        {
            schema.SchemaName = schemaName;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            schema.VendorId = vendorId;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            schema.Documentation = documentation;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel)
        {
            schema.ReadAccessLevel = readAccessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel)
        {
            schema.WriteAccessLevel = writeAccessLevel;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            return Add(new Field(fieldName, ContainerType.Simple, null, fieldType));
        }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            return Add(new Field(fieldName, ContainerType.Map, keyType, valueType));
        }

        /// <summary>Registers the schema for the session; a different schema may not take a GUID already in use.</summary>
        public Schema Finish()
        {
            // This does not check that a schema name was set, which the host requires before it
            // will finish a schema.
            return Schema.Register(schema);
        }

        private FieldBuilder Add(Field field)
        {
            schema.fields.Add(field);
            return new FieldBuilder(field);
        }
    }
}
