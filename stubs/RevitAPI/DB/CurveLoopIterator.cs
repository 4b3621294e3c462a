// Part of the stand-in for the host's API (Autodesk Revit): walks the curves of a CurveLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoopIterator : IEnumerator<Curve>
    {
        private readonly List<Curve> curves;
        private int index = -1;

        internal CurveLoopIterator(List<Curve> curves)
        {
            this.curves = curves;
        }

        public Curve Current => curves[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < curves.Count;

        public void Reset() => index = -1;

        public void Dispose()
        {
        }
    }
}
