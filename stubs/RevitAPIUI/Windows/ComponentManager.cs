namespace Autodesk.Windows
{
    public class ComponentManager
    {
    }
}
