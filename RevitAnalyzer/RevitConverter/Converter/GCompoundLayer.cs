/*
 * Holds one merged wall layer: a name that starts as an empty string, a kind (finish, insulation
 * or none), a total thickness, and an Interior flag. GetCompoundLayers sets Interior to true for
 * layers after the core and false for layers before it.
 */
using System;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace RevitAnalyzer.RevitConverter.Converter {
    class GCompoundLayer {
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public enum LayerType {
            Finish, //面层：例如墙体粉刷层，以及所有类型为finish的复合层
            Insulation,//保温：例如墙体保温层
            None
        };

        public GCompoundLayer.LayerType Style { get; set; }
        public double Thickness { get; set; }
        public bool Interior { get; set; }

        /// <summary>
        /// 名称默认是空字符串
        /// </summary>
        private string _name = String.Empty;
    }
}
