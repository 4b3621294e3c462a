/*
 * Acts as the default converter: the public Convert calls the overridable convert. The base
 * convert wraps all of the object's geometry objects into a single draw object. The base version
 * expects obj to be non-null, while the beam override checks for null first.
 */
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    public class GConverter
    {
        /// <summary>
        /// 转换函数
        /// </summary>
        protected virtual List<Entity.GDrawObject> convert(CommonEntity.GCacheObject obj)
        {
            List<Entity.GDrawObject> _results = new List<Entity.GDrawObject>();

            Entity.GDrawObject _result = new Entity.GDrawObject(obj, obj.GetGeometryObjects());
            _results.Add(_result);

            return _results;
        }

        /// <summary>
        /// 提取三维图形数据
        /// </summary>
        public List<Entity.GDrawObject> Convert(CommonEntity.GCacheObject obj)
        {
            return convert(obj);
        }
    }
}
