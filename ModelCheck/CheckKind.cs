/*
 * Lists the kinds of model check. Each checker's CheckKind property returns one of them, and
 * CheckKindUtil.ToString turns it into a result's Content text.
 */
namespace ModelCheck
{
    /// <summary>
    /// Values after 0 are implicit, so inserting a member renumbers every later one. For example,
    /// ConnectorLost is 14 and ConnectorInfoLost is 18.
    /// </summary>
    public enum CheckKind:int
    {
        SameKindInside = 0, 
        SameKindIntersects, 
        CenterLineNotCross, 
        NotSplitAsFloor,
        OpenningAndHost,
        SurfaceAndStructureLayer,//表面与构造层厚对比不一致
        SumpAndFoundation, //集水坑不能和基坑base相交;
        SectionDisplace, //族尺寸小于项目标准
        SizeCheck, //尺寸大于标准要求
        SolidException, //族solid异常
        ContinuousBeamException, //连续梁线条异常
        BeamAndOpenningOverlay, //梁与开洞重叠
        WallMaterialIsNull, //墙材质为空
        BoundaryRange, // 墙体范围异出标高预留设置
        ConnectorLost, // 桥架管线丢失
        PipeOverlay, // 线缆桥架完全与另外的线缆桥架/电缆导管重叠
        ConnectorNotLink, // 设备连接点未连接管线
        ConnectorAndHost, // 连接件对应的线缆桥架需连接至构件
        ConnectorInfoLost,
        Others
    }
}
