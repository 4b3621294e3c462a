// Part of the stand-in for the host's API (Autodesk Revit): the model file a Document is opened from.
//
// A model file is one JSON object. Lengths are in feet, angles in radians, points are [x, y, z].
//   "title"       the document title (default: the file name without extension)
//   "categories"  { "OST_PipeFitting": "管件", ... }: category names as the host shows them
//                 (default: the id name without "OST_")
//   "projectInfo" a record (below) for the project information element
//   "activeView"  id of the active view (default: the first view; a "{3D}" view is made if none)
//   "levels", "grids", "materials", "families", "types", "elements": lists of records
//   "schemas"     ExtensibleStorage schemas, written by Save
// A record describes one element; every key is optional except "class" in "types"/"elements":
//   "id" (default: the next free id), "uniqueId", "class" (the API class name: Wall, Floor,
//   FamilyInstance, Pipe, WallType, FamilySymbol, View3D, ...; levels, grids, materials and
//   families default to Level, Grid, Material, Family), "name", "category" ("OST_Walls"; default:
//   its type's), "type", "level", "host" (element ids), "parameters" (below), "entities" (written
//   by Save), location: "line": [p0, p1] | "arc": {"start": p, "end": p, "mid": p} | "point": p
//   with "rotation", "extrusion": {"loops": [[p, p, ...], ...], "direction": [0, 0, 1], "depth": d}
//   (closed polygons, in model coordinates, also for family instances), "joined": [ids] (kept both
//   ways), "cutBy": [ids], "connectors": [{"id": 0, "origin": p, "direction": p, "shape":
//   "Round"|"Rectangular", "radius": r, "width": w, "height": h, "type": "End"|"Logical",
//   "connectedTo": [[elementId, connectorId], ...]}] (kept both ways).
// Keys of some classes: Level "elevation"; Wall "members" (of a stacked wall); WallType "kind";
//   wall, floor and roof types "layers": [{"function": "Structure", "width": w, "material": id}]
//   (exterior first) and "core": [first, last]; FamilySymbol "family" (id), "profile": [p, ...]
//   (a closed polygon of lines, its geometry, as a profile family's type has); Family "inPlace",
//   "document" (the family document: a model of its own, plus "familyTypes": [names]);
//   FamilyInstance "mirrored", "handFlipped", "canFlipHand", "structuralType" ("Beam"|"Column"),
//   "structuralMaterial", "subComponents"; MultiSegmentGrid "grids"; Opening "rect": [min, max] or
//   "boundary": [p, ...]; RoofBase "curtain"; Railing and TopRail "path": [{"line": ...} |
//   {"arc": ...}]; RailingType "topRailHeight"; GenericForm "solid"; WallSweep "hosts", "sweep":
//   {"type": "Sweep", "fixed", "profile", "offset", "side"}; MEPCurve "system" (id of an
//   MEPSystem); View "hidden", "template", "level"; ViewFamilyType "viewFamily";
//   FillPatternElement "solidFill"; RevitLinkInstance "link" (a model file, relative to this one)
//   with "point" and "rotation".
// A parameter is keyed by its BuiltInParameter name (or by the number the code casts, such as
// "-1140202"), or by its own name. Its value gives its storage type: 1.0 a double, 1 an integer,
// "text" a string, {"id": 5} an element id; the form {"value": 1, "display": "是"} also gives the
// text the host shows for it (AsValueString).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    internal static class ModelFile
    {
        private static readonly string[] Sections = { "levels", "grids", "materials", "families", "types", "elements" };
        private static readonly string[] SectionClasses = { "Level", "Grid", "Material", "Family", null, null };

        internal static string UniqueIdOf(int id)
        {
            return "00000000-0000-0000-0000-000000000000-" + id.ToString("x8");
        }

        public static Document Load(string path)
        {
            var root = (Dictionary<string, object>)new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.DeserializeObject(File.ReadAllText(path));
            Document doc = Build(root, Path.GetDirectoryName(Path.GetFullPath(path)));
            doc.path = Path.GetFullPath(path);
            doc.title = Str(root, "title") ?? Path.GetFileNameWithoutExtension(path);
            return doc;
        }

        /// <summary>The family document of a family: the model its record gives, with its types (default: the family's symbols).</summary>
        public static Document LoadFamily(Family family)
        {
            var root = family.familyDocument ?? new Dictionary<string, object>();
            Document doc = Build(root, null);
            doc.isFamily = true;
            doc.title = family.Name;
            var names = List(root, "familyTypes").Cast<string>().ToList();
            if (!root.ContainsKey("familyTypes"))
            {
                names = family.doc.elements.Values.OfType<FamilySymbol>().Where(s => s.familyId.IntegerValue == family.id).Select(s => s.Name).ToList();
            }
            doc.familyManager = new FamilyManager(names.Select(n => new FamilyType(n)).ToList());
            return doc;
        }

        private static Document Build(Dictionary<string, object> root, string folder)
        {
            Document doc = new Document { fileRoot = root };
            doc.Settings = new Settings(new Categories(Map(root, "categories")));
            foreach (var schema in List(root, "schemas").Cast<Dictionary<string, object>>()) ReadSchema(schema);

            var records = new List<KeyValuePair<Dictionary<string, object>, string>>();
            for (int s = 0; s < Sections.Length; s++)
            {
                foreach (Dictionary<string, object> r in List(root, Sections[s])) records.Add(new KeyValuePair<Dictionary<string, object>, string>(r, SectionClasses[s]));
            }
            if (root.ContainsKey("projectInfo")) records.Add(new KeyValuePair<Dictionary<string, object>, string>(Map(root, "projectInfo"), "ProjectInfo"));
            int next = records.Select(r => Int(r.Key, "id") ?? 0).DefaultIfEmpty(0).Max() + 1;
            foreach (var r in records)
            {
                Element e = Create(r.Key, Str(r.Key, "class") ?? r.Value, folder);
                e.doc = doc;
                e.id = Int(r.Key, "id") ?? next++;
                e.uniqueId = Str(r.Key, "uniqueId") ?? UniqueIdOf(e.id);
                doc.elements.Add(e.id, e);
                ReadParameters(e, Map(r.Key, "parameters"));
                foreach (Dictionary<string, object> entity in List(r.Key, "entities"))
                {
                    Entity read = ReadEntity(entity);
                    e.entities[read.Schema.GUID] = read;
                }
            }
            doc.nextId = next;
            foreach (Element e in doc.elements.Values)
            {
                if (e.categoryId == -1) e.categoryId = doc.GetElement(e.typeId)?.categoryId ?? -1;
                foreach (ElementId other in e.joined.ToList())
                {
                    Element o = doc.GetElement(other);
                    if (o != null && !o.joined.Contains(e.Id)) o.joined.Add(e.Id);
                }
            }
            foreach (Connector c in doc.elements.Values.SelectMany(e => e.connectors).ToList())
            {
                foreach (var to in c.connectedTo.ToList())
                {
                    Connector other = doc.GetElement(new ElementId(to.Key))?.connectors.FirstOrDefault(x => x.Id == to.Value);
                    var back = new KeyValuePair<int, int>(c.owner.id, c.Id);
                    if (other != null && !other.connectedTo.Contains(back)) other.connectedTo.Add(back);
                }
            }
            if (!doc.elements.Values.OfType<ProjectInfo>().Any()) Add(doc, new ProjectInfo());
            if (!doc.elements.Values.OfType<View>().Any()) Add(doc, new View3D { name = "{3D}" });
            doc.activeViewId = new ElementId(Int(root, "activeView") ?? doc.elements.Values.OfType<View>().First().id);
            Schema.openDocuments.Add(doc);
            return doc;
        }

        private static void Add(Document doc, Element e)
        {
            e.doc = doc;
            e.id = doc.nextId++;
            e.uniqueId = UniqueIdOf(e.id);
            doc.elements.Add(e.id, e);
        }

        /// <summary>Makes the element a record describes, with everything but its parameters and entities.</summary>
        private static Element Create(Dictionary<string, object> r, string className, string folder)
        {
            Type type = typeof(Element).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && typeof(Element).IsAssignableFrom(t));
            if (type == null) throw new InvalidDataException("Unknown element class in the model file: " + className);
            Element e = (Element)Activator.CreateInstance(type, true);
            e.name = Str(r, "name");
            e.record = r;
            string category = Str(r, "category") ?? (e is Level ? "OST_Levels" : e is Grid ? "OST_Grids" : null);
            if (category != null) e.categoryId = (int)(BuiltInCategory)System.Enum.Parse(typeof(BuiltInCategory), category);
            e.typeId = Id(r, "type");
            e.levelId = Id(r, "level");
            e.hostId = Id(r, "host");
            e.joined = Ids(r, "joined");
            e.cutBy = Ids(r, "cutBy");
            Curve curve = ReadCurve(r);
            if (curve != null) e.location = new LocationCurve(curve);
            if (r.ContainsKey("point")) e.location = new LocationPoint(Point(r["point"]), Num(r, "rotation") ?? 0.0);
            if (r.ContainsKey("extrusion"))
            {
                var x = Map(r, "extrusion");
                e.shape = new ExtrusionData { Direction = Point(x["direction"]), Depth = Num(x, "depth").Value };
                foreach (IList loop in List(x, "loops")) e.shape.Loops.Add(loop.Cast<object>().Select(Point).ToList());
            }
            foreach (Dictionary<string, object> c in List(r, "connectors"))
            {
                e.connectors.Add(new Connector
                {
                    owner = e,
                    Id = Int(c, "id") ?? e.connectors.Count,
                    Origin = Point(c["origin"]),
                    Direction = c.ContainsKey("direction") ? Point(c["direction"]) : XYZ.BasisZ,
                    Shape = Enum<ConnectorProfileType>(c, "shape") ?? ConnectorProfileType.Round,
                    Radius = Num(c, "radius") ?? 0.0,
                    Width = Num(c, "width") ?? 0.0,
                    Height = Num(c, "height") ?? 0.0,
                    ConnectorType = Enum<ConnectorType>(c, "type") ?? ConnectorType.End,
                    connectedTo = List(c, "connectedTo").Cast<IList>().Select(p => new KeyValuePair<int, int>(Convert.ToInt32(p[0]), Convert.ToInt32(p[1]))).ToList()
                });
            }
            switch (e)
            {
                case Level level:
                    level.elevation = Num(r, "elevation") ?? 0.0;
                    break;
                case Grid grid:
                    grid.curve = curve;
                    grid.location = null;
                    break;
                case Wall wall:
                    wall.stackedMembers = Ids(r, "members");
                    break;
                case MultiSegmentGrid multi:
                    multi.gridIds = Ids(r, "grids");
                    break;
                case HostObjAttributes hostType:
                    var layers = List(r, "layers").Cast<Dictionary<string, object>>()
                        .Select(l => new CompoundStructureLayer(Num(l, "width") ?? 0.0, Enum<MaterialFunctionAssignment>(l, "function") ?? MaterialFunctionAssignment.Structure, Id(l, "material"))).ToList();
                    if (layers.Count > 0)
                    {
                        hostType.structure = new CompoundStructure(layers);
                        if (r.ContainsKey("core"))
                        {
                            hostType.structure.firstCore = Convert.ToInt32(((IList)r["core"])[0]);
                            hostType.structure.lastCore = Convert.ToInt32(((IList)r["core"])[1]);
                        }
                    }
                    if (hostType is WallType wallType) wallType.kind = Enum<WallKind>(r, "kind") ?? WallKind.Basic;
                    break;
                case FamilySymbol symbol:
                    symbol.familyId = Id(r, "family");
                    if (r.ContainsKey("profile")) symbol.profile = List(r, "profile").Cast<object>().Select(Point).ToList();
                    break;
                case Family family:
                    family.isInPlace = Bool(r, "inPlace");
                    family.familyDocument = Map(r, "document");
                    break;
                case RevitLinkInstance link:
                    if (r.ContainsKey("link")) link.linkPath = Path.Combine(folder ?? "", Str(r, "link"));
                    break;
                case FamilyInstance instance:
                    instance.mirrored = Bool(r, "mirrored");
                    instance.handFlipped = Bool(r, "handFlipped");
                    instance.canFlipHand = Bool(r, "canFlipHand");
                    instance.structuralType = Enum<StructuralType>(r, "structuralType") ?? StructuralType.NonStructural;
                    instance.structuralMaterialId = Id(r, "structuralMaterial");
                    instance.subComponents = Ids(r, "subComponents");
                    break;
                case Opening opening:
                    if (r.ContainsKey("rect")) opening.boundaryRect = List(r, "rect").Cast<object>().Select(Point).ToList();
                    if (r.ContainsKey("boundary")) opening.boundary = List(r, "boundary").Cast<object>().Select(Point).ToList();
                    break;
                case RoofBase roof:
                    roof.isCurtain = Bool(r, "curtain");
                    break;
                case Railing railing:
                    railing.path = List(r, "path").Cast<Dictionary<string, object>>().Select(ReadCurve).ToList();
                    break;
                case ContinuousRail rail:
                    rail.path = List(r, "path").Cast<Dictionary<string, object>>().Select(ReadCurve).ToList();
                    break;
                case RailingType railingType:
                    railingType.topRailHeight = Num(r, "topRailHeight") ?? 0.0;
                    break;
                case GenericForm form:
                    form.isSolid = !r.ContainsKey("solid") || Bool(r, "solid");
                    break;
                case WallSweep sweep:
                    sweep.hostIds = Ids(r, "hosts");
                    var info = Map(r, "sweep");
                    if (info != null)
                    {
                        sweep.info = new WallSweepInfo(Enum<WallSweepType>(info, "type") ?? WallSweepType.Sweep, false)
                        {
                            IsFixed = Bool(info, "fixed"),
                            ProfileId = Id(info, "profile"),
                            WallOffset = Num(info, "offset") ?? 0.0,
                            WallSide = Enum<WallSide>(info, "side") ?? WallSide.Exterior
                        };
                    }
                    break;
                case MEPCurve mep:
                    mep.systemId = Id(r, "system");
                    break;
                case View view:
                    view.hidden = new HashSet<ElementId>(Ids(r, "hidden"));
                    view.isTemplate = Bool(r, "template");
                    break;
                case ViewFamilyType viewType:
                    viewType.viewFamily = Enum<ViewFamily>(r, "viewFamily") ?? ViewFamily.ThreeDimensional;
                    break;
                case FillPatternElement pattern:
                    pattern.solidFill = Bool(r, "solidFill");
                    break;
            }
            return e;
        }

        private static Curve ReadCurve(Dictionary<string, object> r)
        {
            if (r.ContainsKey("line"))
            {
                IList p = (IList)r["line"];
                return Line.CreateBound(Point(p[0]), Point(p[1]));
            }
            if (r.ContainsKey("arc"))
            {
                var a = Map(r, "arc");
                return Arc.Create(Point(a["start"]), Point(a["end"]), Point(a["mid"]));
            }
            return null;
        }

        private static void ReadParameters(Element e, Dictionary<string, object> parameters)
        {
            if (parameters == null) return;
            foreach (var p in parameters)
            {
                object value = p.Value;
                string display = null;
                if (value is Dictionary<string, object> d && d.ContainsKey("value"))
                {
                    display = Str(d, "display");
                    value = d["value"];
                }
                if (value is Dictionary<string, object> id) value = new ElementId(Convert.ToInt32(id["id"]));
                else if (value is decimal || value is double) value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                else if (value is long) value = Convert.ToInt32(value);
                e.parameters[p.Key] = new Parameter(e, p.Key, value, display, false);
            }
        }

        /// <summary>Writes the document back to a model file: the records it was read from, with the current elements, names, parameters, entities and schemas.</summary>
        public static void Save(Document doc, string path)
        {
            var root = new Dictionary<string, object>(doc.fileRoot ?? new Dictionary<string, object>());
            root["title"] = doc.title;
            var sections = Sections.ToDictionary(s => s, s => new List<object>());
            foreach (Element e in doc.elements.Values)
            {
                var r = Record(e);
                if (e is ProjectInfo && (e.record == null || root.ContainsKey("projectInfo"))) root["projectInfo"] = r;
                else sections[SectionOf(doc, e)].Add(r);
            }
            foreach (var s in sections) root[s.Key] = s.Value;
            var guids = new HashSet<Guid>(doc.elements.Values.SelectMany(e => e.entities.Values).SelectMany(SchemasOf));
            root["schemas"] = guids.Select(Schema.Lookup).Where(s => s != null).Select(WriteSchema).ToList<object>();
            var text = new StringBuilder();
            WriteJson(text, root, "");
            File.WriteAllText(path, text.ToString() + "\n");
        }

        private static string SectionOf(Document doc, Element e)
        {
            if (e.record != null)
            {
                foreach (string s in Sections)
                {
                    if (List(doc.fileRoot, s).Contains(e.record)) return s;
                }
            }
            return e is Level ? "levels" : e is Grid ? "grids" : e is Material ? "materials" : e is Family ? "families" : e is ElementType ? "types" : "elements";
        }

        private static Dictionary<string, object> Record(Element e)
        {
            var r = e.record != null ? new Dictionary<string, object>(e.record) : new Dictionary<string, object>();
            r["id"] = e.id;
            r["class"] = e.GetType().Name;
            if (e.name != null) r["name"] = e.name;
            if (e.categoryId != -1) r["category"] = ((BuiltInCategory)e.categoryId).ToString();
            if (e.typeId != ElementId.InvalidElementId) r["type"] = e.typeId.IntegerValue;
            var parameters = new Dictionary<string, object>();
            foreach (Parameter p in e.parameters.Values)
            {
                object value = p.Value is ElementId id ? new Dictionary<string, object> { { "id", id.IntegerValue } } : p.Value;
                parameters[p.key] = p.Display != null ? new Dictionary<string, object> { { "value", value }, { "display", p.Display } } : value;
            }
            if (parameters.Count > 0 || r.ContainsKey("parameters")) r["parameters"] = parameters;
            r.Remove("entities");
            if (e.entities.Count > 0) r["entities"] = e.entities.Values.Select(WriteEntity).ToList<object>();
            if (e is Grid grid && e.record == null)
            {
                r[grid.curve is Arc ? "arc" : "line"] = WriteCurve(grid.curve);
            }
            if (e is HostObjAttributes type && type.structure != null)
            {
                r["layers"] = type.structure.layers.Select(l => (object)new Dictionary<string, object>
                {
                    { "function", l.Function.ToString() }, { "width", l.Width }, { "material", l.MaterialId.IntegerValue }
                }).ToList();
                r["core"] = new List<object> { type.structure.firstCore, type.structure.lastCore };
            }
            return r;
        }

        private static object WriteCurve(Curve curve)
        {
            if (curve is Arc)
            {
                return new Dictionary<string, object> { { "start", P(curve.GetEndPoint(0)) }, { "end", P(curve.GetEndPoint(1)) }, { "mid", P(curve.Evaluate(0.5, true)) } };
            }
            return new List<object> { P(curve.GetEndPoint(0)), P(curve.GetEndPoint(1)) };
        }

        private static IEnumerable<Guid> SchemasOf(Entity e)
        {
            yield return e.Schema.GUID;
            foreach (object v in e.values.Values)
            {
                var subs = v is Entity sub ? new[] { sub } : v is IDictionary<string, Entity> map ? map.Values.ToArray() : new Entity[0];
                foreach (Entity s in subs.Where(s => s.IsValid()))
                {
                    foreach (Guid g in SchemasOf(s)) yield return g;
                }
            }
        }

        private static Dictionary<string, object> WriteSchema(Schema s)
        {
            return new Dictionary<string, object>
            {
                { "guid", s.GUID.ToString() }, { "name", s.SchemaName }, { "vendor", s.VendorId }, { "documentation", s.Documentation },
                { "fields", s.fields.Select(f => (object)new Dictionary<string, object>
                    {
                        { "name", f.FieldName }, { "container", f.ContainerType.ToString() }, { "keyType", f.KeyType?.FullName },
                        { "type", f.ValueType.FullName }, { "unit", f.Unit?.ToString() }, { "subSchema", f.SubSchemaGUID.ToString() }
                    }).ToList() }
            };
        }

        private static void ReadSchema(Dictionary<string, object> s)
        {
            Guid guid = new Guid(Str(s, "guid"));
            if (Schema.Lookup(guid) != null) return;
            SchemaBuilder builder = new SchemaBuilder(guid).SetSchemaName(Str(s, "name")).SetVendorId(Str(s, "vendor")).SetDocumentation(Str(s, "documentation"));
            foreach (Dictionary<string, object> f in List(s, "fields"))
            {
                Type type = TypeNamed(Str(f, "type"));
                FieldBuilder field = Str(f, "container") == "Map" ? builder.AddMapField(Str(f, "name"), TypeNamed(Str(f, "keyType")), type) : builder.AddSimpleField(Str(f, "name"), type);
                if (Str(f, "unit") != null) field.SetUnitType((UnitType)System.Enum.Parse(typeof(UnitType), Str(f, "unit")));
                field.SetSubSchemaGUID(new Guid(Str(f, "subSchema")));
            }
            builder.Finish();
        }

        private static Type TypeNamed(string name)
        {
            return typeof(Element).Assembly.GetType(name) ?? Type.GetType(name);
        }

        private static object WriteEntity(Entity e)
        {
            var fields = new Dictionary<string, object>();
            foreach (var v in e.values)
            {
                fields[v.Key] = WriteValue(v.Value);
            }
            return new Dictionary<string, object> { { "schema", e.Schema.GUID.ToString() }, { "fields", fields } };
        }

        private static object WriteValue(object value)
        {
            switch (value)
            {
                case Entity sub: return sub.IsValid() ? WriteEntity(sub) : null;
                case IDictionary<string, string> map: return map.ToDictionary(m => m.Key, m => (object)m.Value);
                case IDictionary<string, Entity> map: return map.ToDictionary(m => m.Key, m => WriteValue(m.Value));
                case XYZ p: return P(p);
                case UV uv: return new List<object> { uv.U, uv.V };
                case ElementId id: return id.IntegerValue;
                case Guid g: return g.ToString();
                case float f: return (double)f;
                case short s: return (int)s;
                case byte b: return (int)b;
                default: return value;
            }
        }

        private static Entity ReadEntity(Dictionary<string, object> r)
        {
            Schema schema = Schema.Lookup(new Guid(Str(r, "schema")));
            Entity e = new Entity(schema);
            foreach (var v in Map(r, "fields"))
            {
                Field field = schema.GetField(v.Key);
                e.values[v.Key] = field.ContainerType == ContainerType.Map
                    ? (field.ValueType == typeof(Entity)
                        ? ((Dictionary<string, object>)v.Value).ToDictionary(m => m.Key, m => ReadValue(field.ValueType, m.Value) as Entity)
                        : ((Dictionary<string, object>)v.Value).ToDictionary(m => m.Key, m => (string)m.Value))
                    : ReadValue(field.ValueType, v.Value);
            }
            return e;
        }

        private static object ReadValue(Type type, object value)
        {
            if (type == typeof(Entity)) return value == null ? new Entity() : ReadEntity((Dictionary<string, object>)value);
            if (type == typeof(XYZ)) return Point(value);
            if (type == typeof(UV)) return new UV(Convert.ToDouble(((IList)value)[0]), Convert.ToDouble(((IList)value)[1]));
            if (type == typeof(ElementId)) return new ElementId(Convert.ToInt32(value));
            if (type == typeof(Guid)) return new Guid((string)value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Writes JSON that keeps a double a double (1.0) when it is read back.</summary>
        private static void WriteJson(StringBuilder text, object value, string indent)
        {
            string inner = indent + "  ";
            switch (value)
            {
                case null:
                    text.Append("null");
                    break;
                case string s:
                    text.Append(new JavaScriptSerializer().Serialize(s));
                    break;
                case bool b:
                    text.Append(b ? "true" : "false");
                    break;
                case double d:
                    string n = d.ToString("R", CultureInfo.InvariantCulture);
                    text.Append(n.IndexOfAny(new[] { '.', 'E' }) < 0 ? n + ".0" : n);
                    break;
                case decimal m:
                    WriteJson(text, (double)m, indent);
                    break;
                case int _:
                case long _:
                    text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
                case IDictionary<string, object> map:
                    text.Append("{");
                    int i = 0;
                    foreach (var item in map)
                    {
                        text.Append(i++ > 0 ? "," : "").Append("\n").Append(inner).Append(new JavaScriptSerializer().Serialize(item.Key)).Append(": ");
                        WriteJson(text, item.Value, inner);
                    }
                    text.Append(map.Count > 0 ? "\n" + indent : "").Append("}");
                    break;
                case IEnumerable list:
                    var items = list.Cast<object>().ToList();
                    bool flat = items.All(x => !(x is IDictionary<string, object>) && !(x is IList));
                    text.Append("[");
                    for (int k = 0; k < items.Count; k++)
                    {
                        text.Append(k > 0 ? "," : "").Append(flat ? (k > 0 ? " " : "") : "\n" + inner);
                        WriteJson(text, items[k], inner);
                    }
                    text.Append(!flat && items.Count > 0 ? "\n" + indent : "").Append("]");
                    break;
                default:
                    throw new InvalidDataException("Cannot write " + value.GetType() + " to a model file.");
            }
        }

        private static List<object> P(XYZ p)
        {
            return new List<object> { p.X, p.Y, p.Z };
        }

        private static XYZ Point(object value)
        {
            IList p = (IList)value;
            return new XYZ(Convert.ToDouble(p[0]), Convert.ToDouble(p[1]), Convert.ToDouble(p[2]));
        }

        private static string Str(Dictionary<string, object> r, string key)
        {
            return r.TryGetValue(key, out object v) ? v as string : null;
        }

        private static int? Int(Dictionary<string, object> r, string key)
        {
            return r != null && r.TryGetValue(key, out object v) && v != null ? Convert.ToInt32(v) : null;
        }

        private static double? Num(Dictionary<string, object> r, string key)
        {
            return r.TryGetValue(key, out object v) && v != null ? Convert.ToDouble(v) : null;
        }

        private static bool Bool(Dictionary<string, object> r, string key)
        {
            return r.TryGetValue(key, out object v) && v is bool b && b;
        }

        private static T? Enum<T>(Dictionary<string, object> r, string key) where T : struct
        {
            return r.TryGetValue(key, out object v) && v is string s ? (T)System.Enum.Parse(typeof(T), s) : null;
        }

        private static ElementId Id(Dictionary<string, object> r, string key)
        {
            int? id = Int(r, key);
            return id == null ? ElementId.InvalidElementId : new ElementId(id.Value);
        }

        private static List<ElementId> Ids(Dictionary<string, object> r, string key)
        {
            return List(r, key).Cast<object>().Select(v => new ElementId(Convert.ToInt32(v))).ToList();
        }

        private static IList List(Dictionary<string, object> r, string key)
        {
            return r != null && r.TryGetValue(key, out object v) && v is IList l ? l : new object[0];
        }

        private static Dictionary<string, object> Map(Dictionary<string, object> r, string key)
        {
            return r != null && r.TryGetValue(key, out object v) ? v as Dictionary<string, object> : null;
        }
    }
}
