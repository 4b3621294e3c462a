using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Explicit values keep the numeric codes fixed if members are reordered.
    /// </summary>
    public enum SurfaceType
    {
        Finish = 0,//饰面层
        Insulation = 1,//保温层
        eFloorFinish = 2,//地面装饰层
        eCeiling = 3,//天花装饰层
        Roof = 4//屋面层
    }
}
