/*
 * Converts a lintel cache object and links it to a host opening and wall. convert runs
 * GLintelAnalysiser, then queries nearby doors, windows and openings. processParent picks one of
 * them and looks up its draw object in GDatabase, and that object's Parent id gives the wall. When
 * both opening and wall are specialised types, the opening's location and width and the wall's
 * thickness and curve are read. The lintels are rebuilt in reverse when a lintel curve runs
 * against the wall curve, and each result is stamped with the parent id and host data.
 */
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GLintelConverter : GChildConverter
    {
        /// <summary>
        /// Returns null when the lintel has no outline, there are no candidates, or the chosen
        /// candidate has no draw object in the database.
        /// </summary>
        private GDrawObject processParent(GDrawObject curConverterObj, List<GCacheObject> nearbyObjs)
        {
            var outline = curConverterObj.Origin.GetOutline();
            if (null == outline)
            {
                return null;
            }

            var database = GDatabase.Instance();

            GCacheObject bestObj = null;
            if (0 == nearbyObjs.Count)
            {
                return null;
            }

            // A single candidate is taken without any height or distance test.
            if (1 == nearbyObjs.Count)
            {
                bestObj = nearbyObjs.First();
            }

            if (null == bestObj)
            {
                //Z值高度修正
                List<GCacheObject> likelyObjs = new List<GCacheObject>();
                //第一步优先选中：如果规格都在门的上面的尺寸 这里并非强制尺寸，只是表示优先选择，后面如果不行就会选其他尺寸
                foreach (GCacheObject item in nearbyObjs)
                {
                    Autodesk.Revit.DB.Outline toOutline = item.GetOutline();
                    // Candidates whose bottom lies below the lintel's bottom are preferred; for
                    // example, an opening with min Z 0.0 qualifies for a lintel with min Z 2.1.
                    if (toOutline.MinimumPoint.Z < outline.MinimumPoint.Z)
                    {
                        likelyObjs.Add(item);
                    }
                }
                // With no candidate below the lintel, the first nearby object is used anyway.
                if (0 == likelyObjs.Count)
                {
                    bestObj = nearbyObjs.First();
                }
                else if(1 == likelyObjs.Count)
                {
                    bestObj = likelyObjs.First();
                }

                // Reached only when two or more candidates lie below the lintel; the one whose
                // bounding-box centre is nearest the lintel's centre wins.
                if (null == bestObj)
                {
                    //中点距离修正，刚才第一步未找到可用的必然门上的构件
                    //判断最佳的构件  因为要考量门垛 1、中点要尽量近
                    double shortestDistance = Double.MaxValue;

                    GCacheObject closest = null;
                    foreach (GCacheObject item in likelyObjs)
                    {
                        var toOutline = item.GetOutline();
                        double distanceTemp = RevitGeometryUtil.GeometryUtil.MidPoint(outline.MaximumPoint, outline.MinimumPoint).DistanceTo(RevitGeometryUtil.GeometryUtil.MidPoint(toOutline.MaximumPoint, toOutline.MinimumPoint));

                        // Strict less-than keeps the earliest candidate on equal distances.
                        if (distanceTemp < shortestDistance)
                        {
                            closest = item;
                            shortestDistance = distanceTemp;
                        }
                    }

                    bestObj = closest;
                }
            }
            if (null != bestObj)
            {
                var identify = bestObj.GetIdentify();
                // The candidate's identity is resolved to its draw object; the first match is
                // returned.
                var drawObj = database.Query(identify);
                if (0 == drawObj.Count)
                {
                    return null;
                }
                else
                {
                    return drawObj.FirstOrDefault();
                }
            }
            return null;
        }
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> ret = new List<GDrawObject>();

            // A null object or a missing Revit element gives an empty list, not a fallback object.
            if (null == obj || null == obj.RvtEle)
            {
                return ret;
            }
            GLintelAnalysiser intelAnalysiser = new GLintelAnalysiser(obj);
            ret = intelAnalysiser.AnalysisLineElement();

            //查询附近的门窗墙
            List<GElementType> types = new List<GElementType>(){ GElementType.Door, GElementType.Window, GElementType.Openning};
            // Only doors, windows and openings count as possible hosts here; the wall is reached
            // later through the host's Parent id.
            var nearbyObjs = QueryNearby(obj, 0.01, types.ToArray());


            GDrawObject closestParent = null;
            GDrawObject closestWall = null;
            //求最近的图元
            foreach (var itemGeo in ret)
            {
                // The loop ends at the first parent with a non-empty Parent id; if no wall is
                // found for that id, closestWall stays null. An empty ret skips the loop.
                closestParent = processParent(ret.First(), nearbyObjs.ToList());
                if (null != closestParent && !string.IsNullOrEmpty(closestParent.Parent))
                {
                    var cacheObjs = GDatabase.Instance().Query(closestParent.Parent);
                    if (cacheObjs.Count <= 0)
                    {
                        //父节点被删除了
                        break;
                    }

                    //这个左右更优化
                    closestWall = cacheObjs.FirstOrDefault();
                    break;
                }
            }

            bool isClosestParentNull = null == closestParent;
            bool isClosestWallNull = null == closestWall;
            // Without both parent and wall, ret is returned as analysed and no Parent id is set.
            if (isClosestParentNull || isClosestWallNull)
            {

            }
            else
            {
                Autodesk.Revit.DB.XYZ point = null;
                double hostWidth = 0;
                double hostWallWidth = 0;
                Autodesk.Revit.DB.Curve hostCurve = null;

                // The exact-type check matches only plain GDrawObject, not subclasses; the lintel
                // then becomes one plain object of its element, and hostCurve stays null.
                if (typeof(GDrawObject) == closestParent.GetType() ||
                    typeof(GDrawObject) == closestWall.GetType())
                {
                    ret.Clear();
                    ret.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
                }
                else
                {
                    //窗
                    var opening = closestParent as GOpening;
                    // The opening's location becomes the insert point and its profile section
                    // width the host width.
                    point = opening.Location;
                    hostWidth = opening.Profile.SectionWidth();

                    //墙
                    if (closestWall is GWall)
                    {
                        // A GWall supplies its thickness; a GSectionWall supplies its section
                        // width. Any other wall type leaves hostCurve null, which skips the
                        // direction check and the host data.
                        var wall = closestWall as GWall;
                        hostWallWidth = wall.Thickness;
                        hostCurve = wall.Location;
                    }
                    else if (closestWall is GSectionWall)
                    {
                        var wall = closestWall as GSectionWall;
                        hostWallWidth = wall.SectionWidth();
                        hostCurve = wall.Location;
                    }
                }
                bool isReverse = false;
                for (int i = 0; i < ret.Count; i++)
                {
                    //是过梁 且 曲线朝向不一样
                    if (typeof(GLintel) == ret[i].GetType() && null != hostCurve)
                    {
                        var liem = ret[i] as GLintel;
                        // With normalized parameters, 0.5 is the curve's midpoint, and BasisX is
                        // the tangent there.
                        var dir1 = hostCurve.ComputeDerivatives(0.5, true).BasisX;
                        var dir2 = liem.ActualCurve.ComputeDerivatives(0.5, true).BasisX;

                        // An angle over 90 degrees means opposite directions; for example, host
                        // tangent (1,0,0) and lintel tangent (-1,0,0) give π, so the lintel is
                        // reversed.
                        if (dir1.AngleTo(dir2) > Math.PI / 2)
                        {
                            liem.ActualCurve = liem.ActualCurve.CreateReversed();
                            isReverse = true;
                            // One opposed lintel is enough, because the rebuild below reverses
                            // every stored curve.
                            break;
                        }
                    }
                }

                if (isReverse)
                {
                    // This is the analyser's own list, so reversing it changes _crossSections in
                    // place.
                    List<Autodesk.Revit.DB.PlanarFace> crossSections = intelAnalysiser._crossSections;
                    List<Autodesk.Revit.DB.Curve> actualCurves = new List<Autodesk.Revit.DB.Curve>();


                    // Both of the analyser's lists are reversed here and each curve flipped, so
                    // the rebuild is asked for no reversal of its own, which would undo the order.
                    crossSections.Reverse();
                    intelAnalysiser._actualCurves.Reverse();
                    foreach (var item in intelAnalysiser._actualCurves)
                    {
                        var reversedCurve = item.CreateReversed();
                        actualCurves.Add(reversedCurve);
                    }
                    intelAnalysiser._actualCurves = actualCurves;

                    // The rebuilt objects replace ret entirely.
                    ret = intelAnalysiser.createLintel(false);


                }

                for (int i = 0; i < ret.Count; i++)
                {
                    // Every result gets the opening's id as Parent, including the plain fallback
                    // object.
                    ret[i].Parent = closestParent.UniqueId;

                    //赋值
                    if (typeof(GLintel) == ret[i].GetType() && null != hostCurve)
                    {
                        var liem = ret[i] as GLintel;
                        liem.HostInsertPt = point;
                        liem.HostWallThickness = hostWallWidth;
                        liem.HostWidth = hostWidth;
                        liem.HostCurve = hostCurve;
                    }
                }
            }

            return ret;
        }
    }
}
