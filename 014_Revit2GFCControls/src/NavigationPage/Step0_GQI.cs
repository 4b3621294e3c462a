namespace Revit2GFCControls.NavigationPage
{
    /// <summary>
    /// Project details page of the MEP product (GQI); it asks for the same details as Step0.
    /// </summary>
    public class Step0_GQI : Step0
    {
    }
}
