/*
 * Models a column element whose section, elevations and bar settings are exposed as properties
 * tagged for export, and decides when two columns count as equal. Equality first needs the same
 * runtime type and OriginName. It then uses TypeDescriptor to list the properties tagged with the
 * Attribute export kind, and then those tagged with the Parameter kind, reading each value from
 * both objects and comparing the pairs. Section geometry and size are left out of that comparison.
 * Collection values such as BarSectionInfo go through SequenceEquals item by item.
 */
using System;
using System.ComponentModel;
using ZenbeZa.Shape;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.GModel
{
    /// <summary>
    /// 柱构建
    /// </summary>
    public class GColumnElement : GFCStructureElement
    {
        /// <summary>
        /// ElementTypeID 25 marks columns, and BarSectionInfo starts as an empty set, so two new
        /// columns match it through SequenceEquals.
        /// </summary>
        public GColumnElement()
        {
            ElementTypeID = 25;
            BarSectionInfo = new GPropertySet();
        }

        /// <summary>
        /// 柱类型
        /// </summary>
        [G(ExportType.Parameter)]
        public GCType Type { get; set;}

        /// <summary>
        /// 截面类型
        /// </summary>
        [G(ExportType.Parameter)]
        public ProfileType SectionType { get; set; }

        /// <summary>
        /// 截面信息，文本形式: 点序列
        /// </summary>
        [G(ExportType.Parameter)]
        public Polygon2D SectionInfo { get; set;}
        
        /// <summary>
        /// 截面宽度
        /// </summary>
        [G(ExportType.Parameter)]
        public int SectionWidth { get; set; }

        /// <summary>
        /// 截面高度
        /// </summary>
        [G(ExportType.Parameter)]
        public int SectionHeight { get; set; }
        
        /// <summary>
        /// 顶标高（结构层顶标高）
        /// </summary>
        [G(ExportType.Parameter)]
        public double TopElev { get; set; }

        /// <summary>
        /// 底标高（结构层底标高）
        /// </summary>
        [G(ExportType.Parameter)]
        public double BottomElev { get; set; }

         

        /// <summary>
        /// 节点箍筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string NodeHoopBar { get; set; }

        /// <summary>
        /// 截面配筋信息集合
        /// </summary>
        [G(ExportType.Parameter)]
        public GPropertySet BarSectionInfo { get; set; }

        /// <summary>
        /// 重新定义
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            GColumnElement pElement = obj as GColumnElement;

            if (pElement == null)
            {
                return false;
            }
            // The exact runtime types must match, so a subclass instance never equals a plain
            // GColumnElement even when every shared property agrees. This also lets the property
            // lists below, which are taken from the argument, be read from this object.
            if (!pElement.GetType().Equals(GetType()))
            {
                return false;
            }

            if (OriginName != pElement.OriginName)
                return false;

            GColumnElement pColumn = pElement;

            // Attribute-tagged properties, including those inherited from base classes, are
            // compared with the static object.Equals, which treats two nulls as equal. ElementID
            // and Description are skipped, so columns with different identities can still match.
            PropertyDescriptorCollection properCollection =
                TypeDescriptor.GetProperties(pColumn, new Attribute[] { new GAttribute(ExportType.Attribute) });

            foreach (PropertyDescriptor pp in properCollection)
            {
                if ((pp.Name == "ElementID") || (pp.Name == "Description"))
                        continue;
                object v1 = pp.GetValue(pElement);
                object v2 = pp.GetValue(this);
                if (!object.Equals(v1, v2))
                {
                    return false;
                }
            }

            PropertyDescriptorCollection propertyCollection =
                TypeDescriptor.GetProperties(pColumn, new Attribute[] { new GAttribute(ExportType.Parameter) });

            foreach (PropertyDescriptor pp in propertyCollection)
            {
                //由于截面信息是用多边形描述的不可以直接用等于来判断是否相等
                if ((pp.Name == "SectionInfo") || (pp.Name == "SectionWidth") || (pp.Name == "SectionHeight"))
                    continue;
                object v1 = pp.GetValue(pElement);
                object v2 = pp.GetValue(this);
                // When only one side is null, that side is not IEnumerable, so it falls through to
                // object.Equals and the columns differ.
                if (v1 == null && v2 == null)
                    continue;
                // Collection values such as BarSectionInfo are compared element by element.
                if (v1 is System.Collections.IEnumerable && v2 is System.Collections.IEnumerable && !(v1 is string))
                {
                    // List-based sets such as GPropertySet do not override Equals, so
                    // object.Equals would only compare references. Strings are excluded above
                    // because they enumerate as characters and already compare by value.
                    if (!SequenceEquals((System.Collections.IEnumerable)v1, (System.Collections.IEnumerable)v2))
                        return false;
                    continue;
                }
                if (!object.Equals(v1, v2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks both sequences in step and compares items with object.Equals, so each item's own
        /// Equals override decides. For [a, b] against [a], the second step advances only the first
        /// enumerator and returns false. Two empty sequences return true on the first step.
        /// </summary>
        private static bool SequenceEquals(System.Collections.IEnumerable a, System.Collections.IEnumerable b)
        {
            System.Collections.IEnumerator ea = a.GetEnumerator();
            System.Collections.IEnumerator eb = b.GetEnumerator();
            while (true)
            {
                bool ma = ea.MoveNext();
                bool mb = eb.MoveNext();
                if (ma != mb)
                    return false;
                if (!ma)
                    return true;
                if (!object.Equals(ea.Current, eb.Current))
                    return false;
            }
        }
    }
}
