/*
 * Turns a lintel element into drawable objects. AnalysisLineElement chooses an analysis method
 * from the base class and gathers cross-section faces and path curves. It falls back to one plain
 * GDrawObject of the whole element when gathering fails, yields no curves, or finds more than one
 * solid. Otherwise it stores the faces and curves in the public fields and calls createLintel,
 * which builds objects from them. createLintel reads only those fields, so AnalysisLineElement
 * must run first; the converter later edits the fields and calls createLintel again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitAnalyzer.RevitConverter.Converter
{
    public class GLintelAnalysiser : GLineDrawObjectAnalysiser
    {
        // 墙洞截面
        public List<PlanarFace> _crossSections;

        /// <summary>
        /// 这个字段是曲线集合，要生成几何体，必须知道弧长。
        /// </summary>
        public List<Curve> _actualCurves;

        public GLintelAnalysiser(GCacheObject obj) : base(obj)
        {
        }

        /// <summary>
        /// Builds draw objects from the stored fields, so the fields must be set before the call.
        /// With isReverse the fields themselves are reversed and their curves flipped in place, so
        /// a second call with true restores the original order.
        /// </summary>
        public List<GDrawObject> createLintel(bool isReverse)
        {
            //创建集合
            if (isReverse)
            {
                _crossSections.Reverse();
                _actualCurves.Reverse();
                for (int i = 0; i < _actualCurves.Count; i++)
                {
                    // Flipping each curve as well as reversing the list keeps the whole path
                    // continuous, running end to start.
                    _actualCurves[i] = _actualCurves[i].CreateReversed(); 
                }
            }
            //构造几何体
            var geos = createDrawObject(_actualCurves, _crossSections);

            //不规则的圆弧墙体需要给他具体化
            if (geos.Any(e => e is GLineDrawObject))
            {
                //强转处理
                var retTEst = new List<GDrawObject>();
                foreach (var itemRet in geos)
                {
                    if (itemRet is GLineDrawObject)
                    {
                        // The GLintel shares Origin and Geometries with the line object, and
                        // Convert copies the line object's remaining data into it.
                        var item = new GLintel(itemRet.Origin, itemRet.Geometries);
                        item.Convert(itemRet as GLineDrawObject);
                        // SectionWidth is taken from the GLintel's Profile after Convert.
                        item.SectionWidth = item.Profile.SectionWidth();
                        retTEst.Add(item);
                    }
                    else
                    {
                        retTEst.Add(itemRet);
                    }

                    
                }
                return retTEst;
            }

            // With no line objects the built list is returned unchanged.
            return geos;
        }

        public override List<GDrawObject> AnalysisLineElement()
        {
            List<GDrawObject> ret = new List<GDrawObject>();

            var method = getAnalysisMethod();

            //收取墙洞截面
            List<PlanarFace> crossSections = new List<PlanarFace>();
            List<Curve> actualCurves = new List<Curve>();
            Curve locationCurve = null;

            bool isSuccess = false;
            switch (method)
            {
                case AnalysisMethod.eCommonMethod:
                    // The common method yields one location curve rather than a list; it is
                    // appended to actualCurves below.
                    isSuccess = getCommomElementInfo(ref crossSections, ref locationCurve, true);
                    break;
                case AnalysisMethod.eSolidMethod:
                    // The solid method fills actualCurves directly and leaves locationCurve null.
                    isSuccess = getUnusualElementInfo(ref crossSections, ref actualCurves, true);
                    break;
                // Any other method leaves isSuccess false, which leads to the whole-element
                // fallback.
                default:
                    break;
            }

            if (isSuccess)
            {
                if (null != locationCurve)
                {
                    //补充额外参变曲线
                    actualCurves.Add(locationCurve);
                }
                //多个实体时按普通图元处理
                var geometrys = _curObj.GetGeometryObjects();
                var solidTests = geometrys.Where(e => e is Solid).Cast<Solid>().ToList();
                // More than one solid means the element is not treated as a single swept lintel.
                if (solidTests.Count > 1)
                {
                    ret.Clear();
                    ret.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                    return ret;
                }
            }
            else
            {
                ret.Clear();
                ret.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return ret;
            }

            // Reached when gathering succeeded but yielded no curve, for example a common-method
            // success with a null location curve.
            if (0 == actualCurves.Count)
            {
                ret.Clear();
                ret.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return ret;
            }

            // Stored in the fields because createLintel reads them, and the converter may reverse
            // them and rebuild.
            _crossSections = crossSections;
            _actualCurves = actualCurves;

            ret = createLintel(false);

            return ret;
        }
    }
}
