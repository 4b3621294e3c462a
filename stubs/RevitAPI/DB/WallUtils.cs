// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public static class WallUtils
    {
        /// <summary>Stops the wall joining others at that end (0 or 1).</summary>
        public static void DisallowWallJoinAtEnd(Wall wall, int end)
        {
            wall.Changing();
            wall.joinDisallowed[end] = true;
        }
    }
}
