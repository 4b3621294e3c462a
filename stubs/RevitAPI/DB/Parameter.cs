// Part of the stand-in for the host's API (Autodesk Revit).
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A parameter of an element: a value of one storage type, under a built-in id or a name. The
    /// model file may give the text the host shows for it (AsValueString).
    /// </summary>
    public class Parameter
    {
        internal Element owner;
        internal readonly string key;
        private object value;
        private string display;
        private readonly bool readOnly;

        internal Parameter(Element owner, string key, object value, string display, bool readOnly)
        {
            this.owner = owner;
            this.key = key;
            this.value = value;
            this.display = display;
            this.readOnly = readOnly;
            Definition = new Definition(key);
            StorageType = value is int ? StorageType.Integer
                : value is double ? StorageType.Double
                : value is string ? StorageType.String
                : value is ElementId ? StorageType.ElementId
                : StorageType.None;
        }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        public bool HasValue => value != null;

        internal object Value => value;

        internal string Display => display;

        public double AsDouble()
        {
            return value is double d ? d : value is int i ? i : 0.0;
        }

        public int AsInteger()
        {
            return value is int i ? i : 0;
        }

        public string AsString()
        {
            return value as string;
        }

        public ElementId AsElementId()
        {
            return value as ElementId ?? ElementId.InvalidElementId;
        }

        public string AsValueString()
        {
            if (display != null) return display;
            switch (value)
            {
                // The stub always formats numbers this fixed way, while Revit formats the value by
                // the document's unit settings.
                case double d: return d.ToString("0.###", CultureInfo.InvariantCulture);
                case ElementId id: return owner.doc.GetElement(id)?.Name;
                default: return value?.ToString();
            }
        }

        public bool Set(double newValue)
        {
            return Assign(newValue, StorageType.Double);
        }

        public bool Set(int newValue)
        {
            return StorageType == StorageType.Double ? Assign((double)newValue, StorageType.Double) : Assign(newValue, StorageType.Integer);
        }

        public bool Set(string newValue)
        {
            return Assign(newValue, StorageType.String);
        }

        public bool Set(ElementId newValue)
        {
            return Assign(newValue, StorageType.ElementId);
        }

        /// <summary>Sets the shown text; a number or string parameter takes its value from it.</summary>
        public bool SetValueString(string text)
        {
            if (readOnly) return false;
            owner.Changing();
            if (StorageType == StorageType.Double && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) value = d;
            else if (StorageType == StorageType.Integer && int.TryParse(text, out int i)) value = i;
            else if (StorageType == StorageType.String) value = text;
            display = text;
            return true;
        }

        private bool Assign(object newValue, StorageType type)
        {
            if (readOnly || type != StorageType) return false;
            owner.Changing();
            value = newValue;
            display = null;
            return true;
        }

        internal Parameter Copy(Element newOwner)
        {
            Parameter copy = (Parameter)MemberwiseClone();
            copy.owner = newOwner;
            return copy;
        }
    }
}
