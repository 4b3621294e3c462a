/*
 * Describes a slab element with an int Thickness and a TopElev tagged as parameters. It also
 * defines a VertBar rebar type whose position is a PointShape2D attribute.
 */
using System;
using ZenbeZa.Shape;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 楼板构建类
    /// </summary>
    public class GSlabElement : GFCStructureElement
    {
        public GSlabElement()
        {
            // ElementTypeID 19 marks slab elements; no other field gets a starting value here.
            ElementTypeID = 19;
        }

         

        /// <summary>
        /// 板厚
        /// </summary>
        [G(ExportType.Parameter)]
        public int Thickness { get; set; }

        /// <summary>
        ///  板表面标高
        /// </summary>
        [G(ExportType.Parameter)]
        public double TopElev { get; set; }
        
    }

    /// <summary>
    /// 竖向钢筋
    /// </summary>
    public class VertBar : GRebar
    {
        /// <summary>
        /// 作标点位置,以楼板上表面为起点，用2D坐标定义,通过二维点定义钢筋位置,坐标以整数表示，单位不变。
        /// </summary>
        [G(ExportType.Attribute)]
        public PointShape2D Pt
        {
            get;
            set;
        }
    }
}
