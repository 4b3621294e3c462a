/*
 * Keeps one lazily created instance that maps each ResponseType to its handler and forwards
 * changed element ids to that handler. The add, delete and modify handlers are registered once in
 * the private constructor, so callers reach them only through Instance().Execute.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.Monitor
{
    public class GResponseExecutor
    {
        #region 单件实现
        private static GResponseExecutor _executor;
        private GResponseExecutor() 
        {
            // The responses field initializer runs before this constructor body, so the dictionary
            // already exists when handlers are added.
            responses.Add(ResponseType.eAdd, new GAddResponse());
            responses.Add(ResponseType.eDelete, new GDeleteResponse());
            responses.Add(ResponseType.eModify, new GModifyResponse());
        }
        public static GResponseExecutor Instance()
        {
            if (_executor == null)
            {
                _executor = new GResponseExecutor();
            }
            return _executor;
        }
        #endregion

        #region Public
        /// <summary>
        /// 执行对应类型的响应函数
        /// </summary>
        /// <param name="type"></param>
        public void Execute(ResponseType type, IList<ElementId> ids)
        {
            // A type with no registered handler is ignored without error.
            if (responses.ContainsKey(type))
            {
                responses[type].Response(ids);
            }
        }
        #endregion

        #region 数据
        /// <summary>
        /// 响应对象
        /// </summary>
        Dictionary<ResponseType, GResponse> responses = new Dictionary<ResponseType,GResponse>();
        #endregion
    }
}
