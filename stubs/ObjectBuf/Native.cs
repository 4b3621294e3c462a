// Stand-in for the native structs of the braletor.objectbuf library, which braletor.objectbufnet holds by pointer.
using System;

namespace braletor.objectbuf
{
    /// <summary>
    /// The native writer: a handle to the open file's state, or zero while no file is open.
    /// </summary>
    public struct Writer
    {
        public IntPtr m_hFile;
    }

    /// <summary>
    /// The native entity. A schema object passes a GC handle to itself as this pointer, and the
    /// writer reads the entity's set attributes from that object.
    /// </summary>
    public struct Entity
    {
    }
}
