// Stand-in for the native functions of the braletor.objectbuf library that braletor.objectbufnet calls through
// Module1: new/delete, the writer's constructor (zm), open (zo), write (zq), close (zp) and
// destructor (zn), and the entity type test (zf).
// The file it writes is plain text, so that tests and tries can read it back (the binary flag is
// not followed):
//   FILE_SCHEMA('GFC2X0');
//   PRODUCT_CODE('...');
//   #1=NGfc2String(Value='1F');
//   #2=NGfc2Floor(ID=0,Name=1,Height=3000);
// One line per entity in write order, numbered from 1 in each file; the number is what writing
// returns. The line names the schema class and lists its set attributes (strings quoted, booleans
// .T./.F., enums .NAME., lists in parentheses); an attribute that refers to another entity holds
// that entity's number.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using braletor.objectbuf;

// The natives are the library's own; only its managed wrapper, braletor.objectbufnet, calls them.
[assembly: InternalsVisibleTo("braletor.objectbufnet")]

internal static unsafe class Module1
{
    private class OpenFile
    {
        public StreamWriter Stream;
        public int LastId;
    }

    internal static void* @new(long size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)size);
    }

    internal static void delete(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    internal static Writer* zm(Writer* pThis)
    {
        pThis->m_hFile = IntPtr.Zero;
        return pThis;
    }

    internal static void zn(Writer* pThis)
    {
        zp(pThis);
    }

    /// <summary>
    /// Opens the file and writes the header; fails when a file is already open or the file cannot
    /// be created.
    /// </summary>
    internal static bool zo(Writer* pThis, char* pFileName, bool bIsBinary, char* pFileSchema, char* pProductCode)
    {
        if (pThis->m_hFile != IntPtr.Zero || pFileName == null)
        {
            return false;
        }
        OpenFile file = new OpenFile();
        try
        {
            file.Stream = new StreamWriter(new string(pFileName), false, new UTF8Encoding(false));
        }
        catch (Exception)
        {
            return false;
        }
        file.Stream.WriteLine("FILE_SCHEMA(" + Text(pFileSchema) + ");");
        file.Stream.WriteLine("PRODUCT_CODE(" + Text(pProductCode) + ");");
        pThis->m_hFile = GCHandle.ToIntPtr(GCHandle.Alloc(file));
        return true;
    }

    /// <summary>
    /// Writes one entity line and returns the entity's number, or -1 when no file is open or the
    /// pointer holds no entity.
    /// </summary>
    internal static int zq(Writer* pThis, Entity* pEntity)
    {
        if (pThis->m_hFile == IntPtr.Zero || pEntity == null)
        {
            return -1;
        }
        OpenFile file = (OpenFile)GCHandle.FromIntPtr(pThis->m_hFile).Target;
        object entity = GCHandle.FromIntPtr((IntPtr)pEntity).Target;
        Type schemaType = SchemaType(entity.GetType());
        List<string> values = new List<string>();
        for (Type type = schemaType; type.Assembly == schemaType.Assembly; type = type.BaseType)
        {
            values.InsertRange(0, Attributes(entity, type));
        }
        file.LastId++;
        file.Stream.WriteLine("#" + file.LastId + "=" + schemaType.Name + "(" + string.Join(",", values) + ");");
        return file.LastId;
    }

    /// <summary>
    /// Flushes and closes the open file; nothing happens when no file is open.
    /// </summary>
    internal static void zp(Writer* pThis)
    {
        if (pThis->m_hFile == IntPtr.Zero)
        {
            return;
        }
        GCHandle handle = GCHandle.FromIntPtr(pThis->m_hFile);
        ((OpenFile)handle.Target).Stream.Close();
        handle.Free();
        pThis->m_hFile = IntPtr.Zero;
    }

    /// <summary>
    /// Whether the entity is of the schema class with type id nTypeId (its metadata token) or of a
    /// class derived from it.
    /// </summary>
    internal static bool zf(Entity* pEntity, int nTypeId)
    {
        if (pEntity == null)
        {
            return false;
        }
        Type schemaType = SchemaType(GCHandle.FromIntPtr((IntPtr)pEntity).Target.GetType());
        for (Type type = schemaType; type.Assembly == schemaType.Assembly; type = type.BaseType)
        {
            if (type.MetadataToken == nTypeId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The schema class of an entity: its own class, or the nearest base class from the schema
    /// library when the add-in derives from a schema class. The schema library is the one whose
    /// classes derive from braletor.objectbufnet.Entity.
    /// </summary>
    private static Type SchemaType(Type type)
    {
        Type root = type;
        while (root.BaseType.FullName != "braletor.objectbufnet.Entity")
        {
            root = root.BaseType;
        }
        while (type.Assembly != root.Assembly)
        {
            type = type.BaseType;
        }
        return type;
    }

    /// <summary>
    /// The set attributes a schema class declares, in declaration order: "X=value" for each hasX
    /// that is true, "X=(v0,v1,...)" for each non-empty list (getXCount and getX(i)).
    /// </summary>
    private static List<string> Attributes(object entity, Type type)
    {
        List<string> values = new List<string>();
        MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        foreach (MethodInfo method in methods.OrderBy(m => m.MetadataToken))
        {
            if (method.GetParameters().Length != 0)
            {
                continue;
            }
            if (method.Name.StartsWith("has"))
            {
                string name = method.Name.Substring(3);
                if ((bool)method.Invoke(entity, null))
                {
                    values.Add(name + "=" + Value(type.GetMethod("get" + name, Type.EmptyTypes).Invoke(entity, null)));
                }
            }
            else if (method.Name.StartsWith("get") && method.Name.EndsWith("Count"))
            {
                string name = method.Name.Substring(3, method.Name.Length - 8);
                MethodInfo item = type.GetMethod("get" + name, new Type[] { typeof(int) });
                if (item == null)
                {
                    // A plain attribute whose name ends in Count; its hasX reports it.
                    continue;
                }
                int count = (int)method.Invoke(entity, null);
                List<string> items = new List<string>();
                for (int i = 0; i < count; i++)
                {
                    items.Add(Value(item.Invoke(entity, new object[] { i })));
                }
                if (count > 0)
                {
                    values.Add(name + "=(" + string.Join(",", items) + ")");
                }
            }
        }
        return values;
    }

    private static string Value(object value)
    {
        if (value is string)
        {
            return "'" + ((string)value).Replace("'", "''") + "'";
        }
        if (value is bool)
        {
            return (bool)value ? ".T." : ".F.";
        }
        if (value is Enum)
        {
            return "." + value + ".";
        }
        if (value is double)
        {
            return ((double)value).ToString("R", CultureInfo.InvariantCulture);
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static string Text(char* p)
    {
        return Value(p == null ? string.Empty : new string(p));
    }
}
