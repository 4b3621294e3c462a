namespace RevitAnalyzer.Monitor
{
    /// <summary>
    /// 对响应类型进行定义
    /// </summary>
    public enum ResponseType
    {
        /// <summary>
        /// 增加构件响应
        /// </summary>
        eAdd = 0,
        /// <summary>
        /// 删除构件响应
        /// </summary>
        eDelete = 1,
        /// <summary>
        /// 改变构件响应
        /// </summary>
        eModify = 2,
    }
}
