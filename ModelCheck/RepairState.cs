namespace ModelCheck
{
    /// <summary>
    /// Auto is 0, so a state that is never set reads as Auto.
    /// </summary>
    public enum RepairState:int
    {
        Auto = 0, //自动修复状态;
        Manual,   //需要手动修复状态;
        OK,       //正确数据状态;
    }
}
