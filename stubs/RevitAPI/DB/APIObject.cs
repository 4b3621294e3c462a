// Part of the stand-in for the host's API (Autodesk Revit): the base of the host's API objects.
using System;

namespace Autodesk.Revit.DB
{
    public class APIObject : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
