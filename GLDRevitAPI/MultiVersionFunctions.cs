using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GLDRevitAPI
{
    /// <summary>
    /// The host calls whose form changed between host versions, behind one name each, so that
    /// the rest of the add-in is written once. This build targets the one host version at hand.
    /// </summary>
    public static class MultiVersionFunctions
    {
        public static XYZ GetPlanceFaceNormal(this PlanarFace face)
        {
            return face.FaceNormal;
        }

        /// <summary>
        /// The face's first and second axis directions, in that order.
        /// </summary>
        public static List<XYZ> GetPlanarFaceVector(PlanarFace face)
        {
            return new List<XYZ> { face.XVector, face.YVector };
        }

        /// <summary>
        /// The parameter of the element named so, or null when it has none.
        /// </summary>
        public static Parameter GetElementParameter(this Element element, string name)
        {
            return element.get_Parameter(name);
        }

        public static IList<CurveLoop> GetLoopsList(this Face face)
        {
            return face.GetEdgesAsCurveLoops();
        }

        public static Curve ReverseCurve(this Curve curve)
        {
            return curve.CreateReversed();
        }

        public static GridType GetGridType(this Grid grid)
        {
            return grid.Document.GetElement(grid.GetTypeId()) as GridType;
        }

        public static void ChangeGridType(Grid grid, GridType gridType)
        {
            grid.ChangeTypeId(gridType.Id);
        }

        public static Grid NewGrid(Document doc, Line line)
        {
            return Grid.Create(doc, line);
        }

        public static Grid NewGrid(Document doc, Arc arc)
        {
            return Grid.Create(doc, arc);
        }

        public static Plane CreatePlane(XYZ normal, XYZ origin)
        {
            return new Plane(normal, origin);
        }

        public static Solid CreateTransfomSolid(Solid solid, Transform transform)
        {
            return SolidUtils.CreateTransformed(solid, transform);
        }

        public static void SelectElements(UIDocument uiDoc, IEnumerable<Element> elements)
        {
            uiDoc.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
        }

        public static void SetVisibility(View view, Category category, bool visible)
        {
            view.SetCategoryHidden(category.Id, !visible);
        }

        /// <summary>
        /// Every built-in category of this host version, by its enum name (as the product
        /// configuration names categories).
        /// </summary>
        public static Dictionary<string, BuiltInCategory> GetCategoryMap()
        {
            Dictionary<string, BuiltInCategory> map = new Dictionary<string, BuiltInCategory>();
            foreach (BuiltInCategory category in Enum.GetValues(typeof(BuiltInCategory)))
            {
                map[category.ToString()] = category;
            }
            return map;
        }

        /// <summary>
        /// The family name of the element's type, as the host shows it.
        /// </summary>
        public static string FilterFamilyName(Element element)
        {
            ElementType elementType = element.Document.GetElement(element.GetTypeId()) as ElementType;
            return elementType.FamilyName;
        }
    }
}
