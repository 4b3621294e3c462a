/*
 * Holds a native geometry pointer, hands it out untyped, and uses the standard dispose pattern.
 */
using System;

namespace GeometryGenerator
{
    public partial class GeoObject : IDisposable
    {
        unsafe ggp.CGeometry* m_pGeometryData;

        public unsafe void* GetGeometry()
        {
            return (void*)m_pGeometryData;
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after Dispose(true) keeps the finalizer from running again
            // on a disposed object.
            GC.SuppressFinalize(this);
        }
    }
}
