/*
 * Holds the data of one column for conversion to and from database entities: end points, offset
 * insert point, oblique direction and matrix, section profile, rotation angle, the Revit element,
 * element type and a document id. It has only auto-properties and no checks, so keeping these
 * values consistent, such as the direction and the matrix, is up to the code that fills it.
 */
using System;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// 用于与数据库实体转换的帮助类
    /// </summary>
    public class NormalColumnData
    {
        /// <summary>
        /// 起点
        /// </summary>
        public XYZ StartPt
        {
            get;
            set;
        }

        /// <summary>
        /// 终点
        /// </summary>
        public XYZ EndPt
        {
            get;
            set;
        }

        /// <summary>
        /// 偏移中心点
        /// </summary>
        public XYZ InsertPt
        {
            get;
            set;
        }

        /// <summary>
        /// 斜向
        /// </summary>
        public XYZ ObliqueDir
        {
            get;
            set;
        }

        /// <summary>
        /// 斜向矩阵
        /// </summary>
        public Transform Mat
        {
            get;
            set;
        }

        /// <summary>
        /// 断面图
        /// </summary>
        public GSectionProfile SectionProfile
        {
            get;
            set;
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        public double Angle
        {
            get;
            set;
        }

        /// <summary>
        /// Element
        /// </summary>
        public Element element
        {
            get;
            set;
        }

        /// <summary>
        /// 元素类型
        /// </summary>
        public GElementType elementType
        {
            get;
            set;
        }

        /// <summary>
        /// Stored only as a plain integer; nothing here links it to the element property.
        /// </summary>
        public int DocId
        {
            get;
            set;
        }
    }
}
