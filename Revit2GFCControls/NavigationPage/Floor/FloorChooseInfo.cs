namespace Revit2GFCControls.NavigationPage.Floor
{
    /// <summary>
    /// A floor offered in GFloorSelect; bChoosed is set when the user picks it.
    /// </summary>
    public class FloorChooseInfo
    {
        public int FloorLevelId { get; set; }

        public string FloorName { get; set; }

        public bool bChoosed { get; set; }
    }
}
