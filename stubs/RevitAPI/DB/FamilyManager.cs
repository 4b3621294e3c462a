// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The types of a family document.</summary>
    public class FamilyManager
    {
        private readonly List<FamilyType> types;

        internal FamilyManager(List<FamilyType> types)
        {
            this.types = types;
            CurrentType = types.FirstOrDefault();
        }

        public FamilyTypeSet Types => new FamilyTypeSet(types);

        public FamilyType CurrentType { get; set; }
    }
}
