// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
        public RoofType RoofType
        {
            get { return doc.GetElement(typeId) as RoofType; }
            set
            {
                Changing();
                typeId = value.Id;
            }
        }

        /// <summary>Null unless the roof's type is a curtain-system type (the model file's "curtain": true).</summary>
        public CurtainGridSet CurtainGrids => isCurtain ? new CurtainGridSet(new CurtainGrid(this)) : null;

        internal bool isCurtain;
    }
}
