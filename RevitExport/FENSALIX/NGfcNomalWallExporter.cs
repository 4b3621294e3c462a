/*
 * Generic wall exporter for GDrawObject data. It writes no element attributes and produces a
 * single shape whose line is the wall's 2D location curve.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System;

namespace RevitExport.FENSALIX
{
    public class NGfcNomalWallExporter<TGfcElement, TGfcShape>: GfcObjectExporter<TGfcElement, TGfcShape>
    where TGfcElement:NGfc2Entity,ICloneable where TGfcShape : NGfc2Shape
    {
      
        #region Member Attributes
        private delegate void exportFun(GDrawObject obj);
        #endregion

        public NGfcNomalWallExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        #region GDrawObject转化

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement()
        {
        }

        /// <summary>
        /// One line shape along the wall's location curve.
        /// </summary>
        protected override System.Collections.Generic.List<TGfcShape> createShape()
        {
            // setLine is called by name through InvokeMethod, so TGfcShape needs a method of that
            // name. DrawObj must be a GWallBase, or the cast throws.
            TGfcShape shape = (TGfcShape)Activator.CreateInstance(typeof(TGfcShape));
            InvokeMethod(shape, "setLine", GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, ((GWallBase)DrawObj).Location));
            return new System.Collections.Generic.List<TGfcShape> { shape };
        }
        #endregion
    }
}
