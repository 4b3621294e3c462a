// Part of the stand-in for the host's API (Autodesk Revit): the identifier of a unit (see UnitTypeId).
namespace Autodesk.Revit.DB
{
    public class ForgeTypeId
    {
        public ForgeTypeId(string typeId)
        {
            TypeId = typeId;
        }

        public string TypeId { get; }

        public override bool Equals(object obj) => obj is ForgeTypeId other && other.TypeId == TypeId;

        public override int GetHashCode() => TypeId == null ? 0 : TypeId.GetHashCode();

        public static bool operator ==(ForgeTypeId left, ForgeTypeId right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);

        public static bool operator !=(ForgeTypeId left, ForgeTypeId right) => !(left == right);

        public override string ToString() => TypeId;
    }
}
