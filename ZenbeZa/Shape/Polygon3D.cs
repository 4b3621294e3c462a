/*
 * Holds a polygon's 3D vertices as a public ordered point list.
 */
using System.Collections.Generic;
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Shape
{
    public class Polygon3D :GProperty
    {
        public List<Point3D> Vertexs = new List<Point3D>();
    }
}
