namespace ModelCheck
{
    /// <summary>
    /// Values start at 0 and follow declaration order, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum ImageSourceCategory:int
    {
        eLocate = 0,
        eRefresh, // 校验
        ePostRefresh, // 重新校验
        eIgnore, // 忽略
        ePostIgnore, // 重新忽略
        eAutoCorrect, // 自动修复
        ePostAutoCorrect // 重新自动修复
    }
}
