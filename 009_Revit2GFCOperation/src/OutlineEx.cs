/*
 * A tree node for one face edge loop: it holds the loop's curves, their bounding Outline, a Parent
 * and the loops whose boxes lie inside it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    class OutlineEx
    {
        public OutlineEx Parent { set; get; }
        public Outline Outline { set; get; }
        public CurveArray Edges { set; get; }
        public IList<OutlineEx> Children
        {
            get { return _children; }
        }
        private IList<OutlineEx> _children = new List<OutlineEx>();
    }
}
