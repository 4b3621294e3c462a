// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Category
    {
        internal Category(BuiltInCategory builtIn, string name)
        {
            Id = new ElementId((int)builtIn);
            Name = name;
            // Only these four categories are Annotation here; Revit also counts others, such as
            // text notes, as Annotation.
            bool annotation = builtIn == BuiltInCategory.OST_Grids || builtIn == BuiltInCategory.OST_Levels
                || builtIn == BuiltInCategory.OST_RoomTags || builtIn == BuiltInCategory.OST_ElevationMarks;
            CategoryType = annotation ? CategoryType.Annotation : CategoryType.Model;
        }

        public ElementId Id { get; }

        public string Name { get; }

        public CategoryType CategoryType { get; }

        public Category Parent => null;
    }
}
