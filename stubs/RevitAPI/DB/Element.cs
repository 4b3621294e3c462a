// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of the model. Its data comes from the model file (see ModelFile.cs); the state
    /// that transactions change is kept in fields, so that Snapshot/Restore can roll it back.
    /// </summary>
    public class Element
    {
        internal Document doc;
        internal int id;
        internal string uniqueId;
        internal string name;
        internal int categoryId = -1;
        internal ElementId typeId = ElementId.InvalidElementId;
        internal ElementId levelId = ElementId.InvalidElementId;
        internal ElementId hostId = ElementId.InvalidElementId;
        internal Location location;
        internal ExtrusionData shape;
        internal Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
        internal Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();
        internal List<ElementId> joined = new List<ElementId>();
        internal List<ElementId> cutBy = new List<ElementId>();
        internal List<Connector> connectors = new List<Connector>();
        internal Dictionary<string, object> record;

        internal Element()
        {
        }

        public ElementId Id => new ElementId(id);

        public string UniqueId => uniqueId;

        public Document Document => doc;

        public string Name
        {
            get
            {
                if (name != null) return name;
                Element type = doc?.GetElement(typeId);
                return type != null && type != this ? type.Name : "";
            }
            set
            {
                Changing();
                name = value;
            }
        }

        public Category Category => categoryId == -1 ? null : doc.Settings.Categories.Find(categoryId);

        public Location Location => location;

        public ElementId LevelId => levelId;

        public bool IsValidObject => doc != null && doc.elements.TryGetValue(id, out Element e) && e == this;

        public ParameterSet Parameters
        {
            get
            {
                ParameterSet set = new ParameterSet();
                foreach (Parameter p in parameters.Values) set.Insert(p);
                return set;
            }
        }

        public ElementId GetTypeId()
        {
            return typeId;
        }

        public ElementId ChangeTypeId(ElementId typeId)
        {
            Changing();
            this.typeId = typeId;
            return Id;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            if (parameters.TryGetValue(parameterId.ToString(), out Parameter p)) return p;
            return BuiltInValue(parameterId);
        }

        public Parameter get_Parameter(string name)
        {
            return parameters.Values.FirstOrDefault(p => p.Definition.Name == name);
        }

        /// <summary>A built-in parameter the host works out itself when the model file does not give it.</summary>
        internal virtual Parameter BuiltInValue(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.ELEM_TYPE_PARAM && typeId != ElementId.InvalidElementId)
            {
                return new Parameter(this, parameterId.ToString(), typeId, null, true);
            }
            return null;
        }

        /// <summary>
        /// The view argument is ignored here, so the box is always built from the shape, the
        /// location curve or the location point; Revit, given a view, returns the element's box for
        /// that view.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            List<XYZ> points = new List<XYZ>();
            if (shape != null)
            {
                foreach (List<XYZ> loop in shape.Loops)
                {
                    foreach (XYZ p in loop)
                    {
                        points.Add(p);
                        points.Add(p + shape.Direction * shape.Depth);
                    }
                }
            }
            else if (location is LocationCurve lc)
            {
                points.AddRange(lc.Curve.Tessellate());
            }
            else if (location is LocationPoint lp)
            {
                points.Add(lp.Point);
            }
            if (points.Count == 0) return null;
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            box.Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            box.Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
            return box;
        }

        public GeometryElement get_Geometry(Options options)
        {
            return Geometry(options);
        }

        /// <summary>
        /// The options are not read here, and CreateSolid puts references on every face and edge;
        /// Revit reads the options and adds references only when ComputeReferences is set.
        /// </summary>
        internal virtual GeometryElement Geometry(Options options)
        {
            Solid solid = CreateSolid(Transform.Identity);
            return solid == null ? null : new GeometryElement(new GeometryObject[] { solid });
        }

        /// <summary>The element's extrusion, taken through the transform, with references on its faces and edges.</summary>
        internal Solid CreateSolid(Transform toLocal)
        {
            if (shape == null) return null;
            List<CurveLoop> loops = new List<CurveLoop>();
            foreach (List<XYZ> points in shape.Loops)
            {
                CurveLoop loop = new CurveLoop();
                for (int i = 0; i < points.Count; i++)
                {
                    loop.Append(Line.CreateBound(toLocal.OfPoint(points[i]), toLocal.OfPoint(points[(i + 1) % points.Count])));
                }
                loops.Add(loop);
            }
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(loops, toLocal.OfVector(shape.Direction), shape.Depth);
            foreach (Face face in solid.Faces)
            {
                face.Reference = new Reference(this, face);
            }
            foreach (Edge edge in solid.Edges)
            {
                edge.Reference = new Reference(this, edge);
            }
            return solid;
        }

        /// <summary>The loops of the element's shape as curve arrays.</summary>
        internal CurveArrArray ShapeLoops()
        {
            CurveArrArray profile = new CurveArrArray();
            foreach (List<XYZ> loop in shape.Loops)
            {
                CurveArray curves = new CurveArray();
                for (int i = 0; i < loop.Count; i++)
                {
                    curves.Append(Line.CreateBound(loop[i], loop[(i + 1) % loop.Count]));
                }
                profile.Append(curves);
            }
            return profile;
        }

        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            return reference.GeometryObject;
        }

        /// <summary>
        /// The view argument is ignored here: any element with a category, other than a type,
        /// counts as one that can be hidden, whereas Revit answers for the given view.
        /// </summary>
        public bool CanBeHidden(View view)
        {
            return categoryId != -1 && !(this is ElementType);
        }

        public Entity GetEntity(Schema schema)
        {
            return entities.TryGetValue(schema.GUID, out Entity e) ? new Entity(e) : new Entity();
        }

        public void SetEntity(Entity entity)
        {
            Changing();
            entities[entity.Schema.GUID] = new Entity(entity);
        }

        public bool DeleteEntity(Schema schema)
        {
            Changing();
            return entities.Remove(schema.GUID);
        }

        public IList<Guid> GetEntitySchemaGuids()
        {
            return entities.Keys.ToList();
        }

        /// <summary>Called before the element changes, inside a transaction (the host allows changes there only).</summary>
        internal void Changing()
        {
            doc.Changing(this);
        }

        /// <summary>A copy of the element's state, for a transaction to roll back to.</summary>
        internal Element Snapshot()
        {
            Element copy = (Element)MemberwiseClone();
            copy.CopyState();
            return copy;
        }

        /// <summary>Gives a snapshot its own copies of the containers the element changes in place.</summary>
        internal virtual void CopyState()
        {
            parameters = parameters.ToDictionary(p => p.Key, p => p.Value.Copy(this));
            entities = new Dictionary<Guid, Entity>(entities);
            joined = new List<ElementId>(joined);
            cutBy = new List<ElementId>(cutBy);
        }

        /// <summary>Puts the state of a snapshot back into this element.</summary>
        internal void Restore(Element snapshot)
        {
            for (Type t = GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, f.GetValue(snapshot));
                }
            }
            foreach (Parameter p in parameters.Values) p.owner = this;
        }
    }

    /// <summary>The extrusion the model file gives an element: closed polygon loops, a direction and a depth, in feet.</summary>
    internal class ExtrusionData
    {
        public List<List<XYZ>> Loops = new List<List<XYZ>>();
        public XYZ Direction;
        public double Depth;
    }
}
