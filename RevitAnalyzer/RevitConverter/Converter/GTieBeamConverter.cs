/*
 * Turns a tie beam element into GTieBeam draw objects, falling back to a plain GDrawObject of the
 * raw geometry when the shape cannot be analysed. GTieBeamConverter only guards against a missing
 * element and hands the work to GTieBeamAnalysiser. The analyser reuses the line-element analysis
 * inherited from GLineDrawObjectAnalysiser, then swaps each resulting GLineDrawObject for a
 * GTieBeam.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GTieBeamConverter : GConverter
    {
        override protected List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> list = new List<GDrawObject>();
            if (obj == null || obj.RvtEle == null)
            {
                return list;
            }

            GTieBeamAnalysiser fa = new GTieBeamAnalysiser(obj);
            return fa.AnalysisLineElement();
        }
    }

    public class GTieBeamAnalysiser : GLineDrawObjectAnalysiser
    {
        public GTieBeamAnalysiser(GCacheObject obj):base(obj)
        {
            
        }

        /// <summary>
        /// The chosen analysis method decides how the shape is read: the common method yields faces
        /// and one middle curve, the solid method yields faces and a curve list. Any other method
        /// leaves isNormalPart false, so the element falls back to raw geometry, as it also does
        /// when it has more than one solid.
        /// </summary>
        public override List<GDrawObject> AnalysisLineElement()
        {
            List<GDrawObject> list = new List<GDrawObject>();

            //获取测量简化方式
            var analysisMethod = getAnalysisMethod();

            //根据测量方式获取外包面或长方体
            List<PlanarFace> faces = new List<PlanarFace>();
            List<Curve> curves = new List<Curve>();
            Curve middleCurve = null;

            bool isNormalPart = false;
            switch (analysisMethod)
            {
                case AnalysisMethod.eCommonMethod:
                    isNormalPart = getCommomElementInfo(ref faces, ref middleCurve, true);
                    break;
                case AnalysisMethod.eSolidMethod:
                    isNormalPart = getUnusualElementInfo(ref faces, ref curves, true);
                    break;
            }

            if (isNormalPart)
            {
                if (middleCurve != null)
                {
                    curves.Add(middleCurve);
                }

                var solids = _curObj.GetGeometryObjects().Where(e => e is Solid).Cast<Solid>().ToList();
                if (solids.Count > 1)
                {
                    list.Clear();
                    list.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                    return list;
                }
            }
            else
            {
                list.Clear();
                list.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return list;
            }

            list = createDrawObject(curves, faces);

            // Each GLineDrawObject is replaced by a GTieBeam with the same origin and geometries,
            // filled from it by Convert; other objects keep their place in the list. With no line
            // objects, the list is returned unchanged.
            if (list.Any(e => e is GLineDrawObject))
            {
                var newDrawObject = new List<GDrawObject>();
                foreach (var drawObject in list)
                {
                    if (drawObject is GLineDrawObject)
                    {
                        var tie = new GTieBeam(drawObject.Origin, drawObject.Geometries);
                        tie.Convert(drawObject as GLineDrawObject);
                        newDrawObject.Add(tie);
                        continue;
                    }

                    newDrawObject.Add(drawObject);
                }

                return newDrawObject;
            }

            return list;
        }
    }
}
