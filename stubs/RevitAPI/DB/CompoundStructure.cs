// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The layers of a wall, floor or roof type, exterior first. The core runs from the first to
    /// the last structure layer (all layers when none is structure), unless the model file says.
    /// </summary>
    public class CompoundStructure
    {
        internal List<CompoundStructureLayer> layers;
        internal int firstCore;
        internal int lastCore;
        internal List<WallSweepInfo> sweeps = new List<WallSweepInfo>();
        internal bool verticallyCompound;

        internal CompoundStructure(IEnumerable<CompoundStructureLayer> layers, int firstCore, int lastCore)
        {
            this.layers = layers.ToList();
            this.firstCore = firstCore;
            this.lastCore = lastCore;
        }

        internal CompoundStructure(IEnumerable<CompoundStructureLayer> layers)
            : this(layers, 0, 0)
        {
            List<int> structure = Enumerable.Range(0, this.layers.Count).Where(i => this.layers[i].Function == MaterialFunctionAssignment.Structure).ToList();
            firstCore = structure.Count > 0 ? structure.First() : 0;
            lastCore = structure.Count > 0 ? structure.Last() : this.layers.Count - 1;
        }

        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment layerFunction, double width, ElementId materialId)
        {
            return new CompoundStructure(new[] { new CompoundStructureLayer(width, layerFunction, materialId) }, 0, 0);
        }

        public bool IsVerticallyCompound => verticallyCompound;

        public IList<CompoundStructureLayer> GetLayers()
        {
            return layers.Select(l => l.Copy()).ToList();
        }

        public int GetFirstCoreLayerIndex()
        {
            return firstCore;
        }

        public int GetLastCoreLayerIndex()
        {
            return lastCore;
        }

        public double GetLayerWidth(int layerIdx)
        {
            return layers[layerIdx].Width;
        }

        public ElementId GetMaterialId(int layerIdx)
        {
            return layers[layerIdx].MaterialId;
        }

        public double GetWidth()
        {
            return layers.Sum(l => l.Width);
        }

        public IList<WallSweepInfo> GetWallSweepsInfo(WallSweepType sweepType)
        {
            return sweeps.Where(s => s.WallSweepType == sweepType).ToList();
        }

        public void ClearWallSweeps(WallSweepType sweepType)
        {
            sweeps.RemoveAll(s => s.WallSweepType == sweepType);
        }

        internal CompoundStructure Copy()
        {
            CompoundStructure copy = new CompoundStructure(layers.Select(l => l.Copy()), firstCore, lastCore);
            copy.sweeps = new List<WallSweepInfo>(sweeps);
            copy.verticallyCompound = verticallyCompound;
            return copy;
        }
    }
}
