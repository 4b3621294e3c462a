/*
 * Holds the exported floors in static state and matches Revit elements to them by height. Init
 * turns each saved floor into a floor entity, writes it through RevitWriter, and records the
 * written id and the export flag; every later lookup depends on that call. FindFloor and
 * FindFloorObject work out an element's height in meters and add the current document's Z offset.
 * They then pick a floor from the list, which is sorted highest first. CanExport returns the
 * chosen floor's export flag to decide whether an element is exported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Revit2GFCModel;
using Revit2GFCModel.Floor;

using Revit2GFCControls.NavigationPage;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 自定义比较器
    /// </summary>
    public class NGfc2FloorCompaer : IEqualityComparer<NGfc2Floor>
    {
        public bool Equals(NGfc2Floor  left, NGfc2Floor right)
        {
            if (left.getID() == right.getID())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Equality compares getID() only, and the constant hash puts every key in one bucket.
        /// Dictionaries using this comparer therefore match floors by getID() alone, and adding a
        /// second floor with the same getID() makes Dictionary.Add throw.
        /// </summary>
        public int GetHashCode(NGfc2Floor obj)
        {
            return -1;
        }
    }

    class NGFCFloorManager
    {
        private enum Status
        {
            Init=0,
            UnKnown,
        };

        //first floor
        static NGfc2FloorCompaer comparer = new NGfc2FloorCompaer();
        /// <summary>
        /// Init sets this to the last saved floor flagged as first. Init never clears it, so it
        /// keeps its earlier value when no floor in a new list is flagged.
        /// </summary>
        static NGfc2Floor curFirstFloor = null; 
        //single floor
        static List<NGfc2Floor> gfcFloors = new List<NGfc2Floor>(); 
        /// <summary>
        /// Maps each floor to the id RevitWriter returned for it; FindFloor, GetFloorIds and
        /// GetFirstFloorID read from here.
        /// </summary>
        static Dictionary<NGfc2Floor, int> dicGFCFloors = new Dictionary<NGfc2Floor, int>(comparer);        
        /// <summary>
        /// Holds the export flag of each floor, copied from its saved floor; CanExport returns this
        /// value.
        /// </summary>
        static Dictionary<NGfc2Floor, bool> dicGFCFloor2Export = new Dictionary<NGfc2Floor, bool>(comparer);
        
        /// <summary>
        /// Orders levels by ascending elevation. It never returns 0, so two equal elevations
        /// compare as 1 in either order.
        /// </summary>
        public static int LevelComparison(Autodesk.Revit.DB.Level left,Autodesk.Revit.DB.Level right)
        {
            if (left.Elevation < right.Elevation)
                return -1;
            else
                return 1;
        }     

        /// <summary>
        /// 对floor进行排序比较
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static int NGfcFloorComparison(NGfc2Floor left,NGfc2Floor right)
        {
            // Sorts with the highest floor first: floors at 0, 3 and 6 come out as 6, 3, 0, so
            // after sorting the last entry is the lowest floor.
            if(left.getStructuralElevation() < right.getStructuralElevation())
                return 1;
            else if(left.getStructuralElevation() > right.getStructuralElevation())
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// 首层
        /// </summary>
        /// <returns></returns>
        public static NGfc2Floor GetFirstFloor()
        {
            return curFirstFloor;
        }
       
        /// <summary>
        /// 查找楼层内码，revit经过xyz修正后的Level相对于gfc模型，每个层的seletctionHightup修正后的Level
        /// </summary>
        /// <param name="elevation">绝对高度</param>
        /// <param name="bGreater">设置true的话，代表吧构件分到其上层，跟默认false相反</param>
        /// <returns></returns>
        public static int FindFloor(Element element, bool bGreater = false)
        {
            // Height in meters. With no location it is the bounding-box mid-height. For a point
            // location it is the point's Z. For a curve it is the lower end's Z times
            // LinearScale/1000. Any other location kind leaves double.MinValue, which still lands
            // on the lowest floor.
            double elevation = double.MinValue;

            if (element.Location == null)
            {
                BoundingBoxXYZ bbox = element.get_BoundingBox(null);

                // get_BoundingBox(null) can return null for elements with no geometry; the
                // elevation then stays double.MinValue.
                if (bbox != null)
                    elevation = (bbox.Min.Z + bbox.Max.Z) / 2 * 0.3048;
            }
            else
                if (element.Location is LocationPoint)
                    elevation = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z);
                else if (element.Location is LocationCurve)
                {
                    LocationCurve lc = element.Location as LocationCurve;
                    XYZ start = lc.Curve.GetEndPoint(0);
                    XYZ end = lc.Curve.GetEndPoint(1);

                    //etabs lod200/300/400/500图纸,图元以下降为主
                    elevation = Math.Min(start.Z, end.Z) * ProjectSetting.LinearScale / 1000;
                }
            return FindFloor(elevation, bGreater);
        }

        /// <summary>
        /// 查找楼层内码，revit经过xyz修正后的Level相对于gfc模型，每个层的seletctionHightup修正后的Level
        /// </summary>
        /// <param name="elevation">绝对高度</param>
        /// <param name="bGreater">设置true的话，代表吧构件分到其上层,默认是false</param>
        /// <returns></returns>
        public static int FindFloor(double elevation, bool bGreater=false)
        {
            // Shifts the height by the Z of the current document's transform origin, converted
            // from feet with 0.3048. GfcExporter.Export sets that origin for each document before
            // any floor lookups.
            elevation += RevitWriter.xyz.Z * 0.3048;
            // -1 here means Init has not registered any floors.
            if (gfcFloors.Count < 1)
                return -1;

            // Sorting again on every call keeps the highest-first order that the checks below rely
            // on.
            gfcFloors.Sort(new Comparison<NGfc2Floor>(NGfcFloorComparison));

            // Heights below the lowest floor go to the lowest floor rather than to none. With
            // bGreater set, a height near-equal to the lowest floor also goes there.
            if (bGreater)
            {   
                if(RevitPublicFun.IsAlmostEqual(elevation,gfcFloors[gfcFloors.Count - 1].getStructuralElevation())
                    || elevation < gfcFloors[gfcFloors.Count-1].getStructuralElevation())
                    return dicGFCFloors[gfcFloors[gfcFloors.Count-1]];           
            }
            else
            {
                if(elevation < gfcFloors[gfcFloors.Count-1].getStructuralElevation())
                    return dicGFCFloors[gfcFloors[gfcFloors.Count-1]];           
            }
            // The scan runs from the top floor down. Take floors at 6, 3 and 0 and a height of
            // 3.0. By default, floor 3 matches through near-equality. With bGreater, the height
            // must exceed a floor by more than 0.001, so floors 6 and 3 are skipped and floor 0 is
            // returned.
            for (int i = 0; i < gfcFloors.Count; i++)
            {
                NGfc2Floor gfcFloor = gfcFloors[i];

                if (bGreater)
                {
                    if(elevation - gfcFloor.getStructuralElevation() > Math.Pow(10, -3))
                    {
                        if (dicGFCFloors.ContainsKey(gfcFloor))
                            return dicGFCFloors[gfcFloor];
                    }
                }
                else 
                {
                    if (RevitPublicFun.IsAlmostEqual(elevation, gfcFloor.getStructuralElevation())
                        || elevation > gfcFloor.getStructuralElevation())
                    {
                        if (dicGFCFloors.ContainsKey(gfcFloor))
                            return dicGFCFloors[gfcFloor];
                    }
                }
            }

            // -1 means no floor passed the checks above.
            return -1;
        }
                
        /// <summary>
        /// 根据revvit构件，查找所属层，以判定导出与否        
        /// </summary>
        /// <param name="element">revit构件</param>
        /// <param name="bGreater">设置true的话，代表吧构件分到其上层，跟默认false相反</param>
        /// <returns></returns>
        public static bool CanExport(Element element,bool bGreater=false)
        {
            if (element == null)
                return false;

            // False for a null element or when no floor is found. Otherwise it returns the export
            // flag that Init stored for the matched floor.
            NGfc2Floor floor = FindFloorObject(element, bGreater);

            if (floor == null)
                return false;

            return dicGFCFloor2Export[floor];
        }

        /// <summary>
        /// 根据revit构件，查找所属层
        /// </summary>
        /// <param name="element">revit构件</param>
        /// <param name="bGreater">设置true的话，代表吧构件分到其上层，跟默认false相反</param>
        /// <returns></returns>
        public static NGfc2Floor FindFloorObject(Element element, bool bGreater = false)
        {
            // Works out the height the same way as FindFloor(Element), but returns the floor
            // object instead of its written id.
            double elevation = double.MinValue;

            if (element.Location == null)
            {
                BoundingBoxXYZ bbox = element.get_BoundingBox(null);

                if (bbox != null)
                    elevation = (bbox.Min.Z + bbox.Max.Z) / 2 * 0.3048;
            }
            else
                if (element.Location is LocationPoint)
                    elevation = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z);
                else if (element.Location is LocationCurve)
                {
                    LocationCurve lc = element.Location as LocationCurve;
                    XYZ start = lc.Curve.GetEndPoint(0);
                    XYZ end = lc.Curve.GetEndPoint(1);

                    //etabs lod200/300/400/500图纸,图元以下降为主
                    elevation = Math.Min(start.Z, end.Z) * ProjectSetting.LinearScale / 1000;
                }

            return FindFloorObject(elevation, bGreater);
        }

        /// <summary>
        /// 查找楼层内码，revit经过xyz修正后的Level相对于gfc模型
        /// </summary>
        /// <param name="elevation"></param>
        /// <param name="bGreater">设置true的话，代表吧构件分到其上层,默认是false</param>
        /// <returns></returns>
        public static NGfc2Floor FindFloorObject(double elevation, bool bGreater = false)
        {
            // Here the document offset is scaled by LinearScale/1000 rather than 0.3048. The
            // selection rules are the same as in FindFloor(double), returning the floor itself
            // where that method returns an id, and null where it returns -1.
            elevation += RevitWriter.xyz.Z * ProjectSetting.LinearScale / 1000;
            if (gfcFloors.Count < 1)
                return null;

            gfcFloors.Sort(new Comparison<NGfc2Floor>(NGfcFloorComparison));

            if (bGreater)
            {
                if (RevitPublicFun.IsAlmostEqual(elevation, gfcFloors[gfcFloors.Count - 1].getStructuralElevation())
                    || elevation < gfcFloors[gfcFloors.Count - 1].getStructuralElevation())
                    return gfcFloors[gfcFloors.Count - 1];
            }
            else
            {
                if (elevation < gfcFloors[gfcFloors.Count - 1].getStructuralElevation())
                    return gfcFloors[gfcFloors.Count - 1];
            }
            for (int i = 0; i < gfcFloors.Count; i++)
            {
                NGfc2Floor gfcFloor = gfcFloors[i];

                if (bGreater)
                {
                    if (elevation - gfcFloor.getStructuralElevation() > Math.Pow(10, -3))
                    {
                        return gfcFloor;                       
                    }
                }
                else
                {
                    if (RevitPublicFun.IsAlmostEqual(elevation, gfcFloor.getStructuralElevation())
                        || elevation > gfcFloor.getStructuralElevation())
                    {
                        return gfcFloor;                       
                    }
                }
            }

            return null;
        }

        //set ngfc floor set
        #region

        public static NGfc2Floor CopyFrom(GFloor gFloor)
        {
            // Builds an unwritten floor entity from a saved floor, copying its name and order.
            // Floor area is set to 0, slab thickness to 150 and standard floor count to 1. The
            // elevation is rounded to three decimals (3.14159 becomes 3.142), and that rounded
            // value is what the floor lookups compare against.
            NGfc2Floor floor = new NGfc2Floor();
            floor.setName(RevitWriter.WriteString(gFloor.Description));
            if (gFloor.FirstFloor)
            {
                floor.setFirstFloorFlag(true);
            }
            else
            {
                floor.setFirstFloorFlag(false);
            }
            floor.setFloorArea(0);//没有考虑计算
            floor.setHeight(gFloor.Height);
            floor.setRemark(RevitWriter.WriteString(""));
            floor.setSlabThickness(150);//没有考虑计算
            floor.setStartFloorNo(gFloor.Order);
            floor.setStdFloorCount(1);
            floor.setStructuralElevation(Math.Round(gFloor.Elevation,3));

            return floor;
        }

        public static void Init(IList<GFloor> gFloors)
        {
            // Clearing all three collections first lets a new export start without floors left
            // over from an earlier one.
            gfcFloors.Clear();
            dicGFCFloors.Clear();
            dicGFCFloor2Export.Clear();
            //save gfc floor
            foreach (GFloor gFloor in gFloors)
            {
                NGfc2Floor floor = CopyFrom(gFloor);

                // If several saved floors are flagged as first, the last one wins.
                if (gFloor.FirstFloor)
                    curFirstFloor = floor;

                // WriteEntity needs an open RevitWriter. The id it returns is what FindFloor and
                // GetFloorIds hand out later.
                int id = RevitWriter.WriteEntity(floor);
                dicGFCFloors.Add(floor, id);
                gfcFloors.Add(floor);
                dicGFCFloor2Export.Add(floor, gFloor.ExportElement);
            }
        }

        /// <summary>
        /// 获取gfc楼层内码集合
        /// </summary>
        /// <returns></returns>
        public static IList<int> GetFloorIds()
        {
            // Ids come back in the dictionary's enumeration order; exportFloor attaches each of
            // them to the building.
            IList<int> ids = new List<int>();
            foreach (KeyValuePair<NGfc2Floor, int> pair in dicGFCFloors)
                ids.Add(pair.Value);
            return ids;
        }

        private static NGfc2Floor CreateFloor(string name, int code, double height, double bottomLevel)
        {
            NGfc2Floor floor = new NGfc2Floor();
            floor.setName(RevitWriter.WriteString(name));
            // Code 1 marks the first floor, and the code also becomes the start floor number. The
            // other fields are set as in CopyFrom, including the three-decimal rounding of the
            // bottom level.
            if (code == 1)   //首层
            {
                floor.setFirstFloorFlag(true);
            }
            else
            {
                floor.setFirstFloorFlag(false);
            }
            floor.setFloorArea(0);//没有考虑计算
            floor.setHeight(height);
            floor.setRemark(RevitWriter.WriteString(""));
            floor.setSlabThickness(150);//没有考虑计算
            floor.setStartFloorNo(code);
            floor.setStdFloorCount(1);
            floor.setStructuralElevation(Math.Round(bottomLevel,3));

            return floor;
        }

        /// <summary>
        /// 获取首层内码，如果没有返回-1
        /// </summary>
        /// <returns></returns>
        public static int GetFirstFloorID()
        {
            // -1 when no saved floor was flagged as first. Otherwise the written id is looked up
            // through the id-based comparer.
            if (curFirstFloor == null)
                return -1;

            return dicGFCFloors[curFirstFloor];
        }
        #endregion
    }
}
