/*
 * Collects the outline loops and triangulated vertices of an element's top faces, and looks up
 * stored results for an element. GetSumpHostCurves fills both lists on an instance the caller
 * supplies. FindSumpExtend reads a global table keyed by element id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class SumpExtend
    {
        public List<List<CurveLoop>> Loops { get; set; }
        public List<List<XYZ>> TopFacesXyz { get; set; } 

        /// <summary>
        /// sumpExtend must be non-null because both of its lists are replaced directly, and the
        /// method always returns true. TopFacesXyz gets one entry per top face, while Loops gets
        /// one entry per matched solid face, so the two lists need not line up by index.
        /// </summary>
        public static bool GetSumpHostCurves(Element elem, ref SumpExtend sumpExtend)
        {
            sumpExtend.Loops = new List<List<CurveLoop>>();
            sumpExtend.TopFacesXyz = new List<List<XYZ>>();
            List<Face> topfaces = FaceUtils.GetTopFaces(elem,false);
            foreach (var topface in topfaces)
            {
                sumpExtend.TopFacesXyz.Add(topface.Triangulate().Vertices.ToList());
                var to_parse_faces = new List<Face>();
                var planarFace = topface as PlanarFace;
                if (planarFace != null)
                {
                    var solids = FaceUtils.GetSolids(elem);
                    foreach (var solid in solids)
                    {
                        foreach (Face face in solid.Faces)
                        {
                            var plane = face as PlanarFace; 
                            
                            // A solid face matches a planar top face when both the normals and the
                            // origins are almost equal. Non-planar top faces add vertices but no
                            // loops.
                            if (plane != null && MultiVersionFunctions.GetPlanceFaceNormal(plane).IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(planarFace))
                                && plane.Origin.IsAlmostEqualTo(planarFace.Origin))
                            {

                                // The areas must also agree within 1e-06, unless there is a single
                                // top face; in that case every coplanar face with that origin is
                                // kept, once each.
                                if (MathUtil.IsAlmostEqual(plane.Area, planarFace.Area, 1e-06) ||
                                    topfaces.Count==1)
                                    //平面塌陷的一个刚体的底面可能有多个面流出来
                                {
                                    if (!to_parse_faces.Contains(face))
                                    {
                                        to_parse_faces.Add(face);
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (var to_parse_face in to_parse_faces)
                {
                    var faceLoops = new List<CurveLoop>();
                    faceLoops.AddRange(MultiVersionFunctions.GetLoopsList(to_parse_face));
                    sumpExtend.Loops.Add(faceLoops);
                }
            }


            return true;
        }

        public static SumpExtend FindSumpExtend(Element element)
        {
            // Returns null when the table has no entry for the element's integer id.
            if (GlobalDocumentVar.curSumpHostExtendTable.ContainsKey(element.Id.IntegerValue))
            {
                return GlobalDocumentVar.curSumpHostExtendTable[element.Id.IntegerValue];
            }
            return null;
        }
    }
}
