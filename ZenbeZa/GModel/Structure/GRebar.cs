/*
 * Defines rebar records exported as attributes. GRebar carries an ID and a BarInfo string, and
 * HoopBar adds an int Radius and a GIntSet of Pts for its vertex values.
 */
using System;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 钢筋类
    /// </summary>
    public class GRebar : GProperty
    {
        /// <summary>
        /// 钢筋ID
        /// </summary>
        [G(ExportType.Attribute)]
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 钢筋信息
        /// </summary>
        [G(ExportType.Attribute)]
        public string BarInfo
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 箍筋类
    /// </summary>
    public class HoopBar : GRebar
    {
        /// <summary>
        /// Pts starts as an empty GIntSet, whose ToString then gives an empty string, and Radius
        /// starts at int.MinValue.
        /// </summary>
        public HoopBar()
        {
            Pts = new ZenbeZa.Structure.GIntSet();
            Radius = int.MinValue;
        }

        /// <summary>
        /// 箍筋的角度
        /// </summary>
        [G(ExportType.Attribute)]
        public int Radius
        {
            get;
            set;
        }

        /// <summary>
        /// 箍筋的顶点集合
        /// </summary>
        [G(ExportType.Attribute)]
        public ZenbeZa.Structure.GIntSet Pts
        {
            get;
            set;
        }
       
    }
}
