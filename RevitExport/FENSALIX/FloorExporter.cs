using System.Collections.Generic;
using Revit2GFCModel;
using Revit2GFCModel.Floor;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Writes the floors in the order of the floor list (top down) and aggregates them under the
    /// building. Each GFloor then carries its id in the file.
    /// </summary>
    public class FloorExporter
    {
        /// <summary>
        /// Id of the floor flagged first; -1 until one is written.
        /// </summary>
        public static int firstFloorId = -1;

        private GfcModelExporter m_ModelExporter;

        public FloorExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        public void Export(int buildingId)
        {
            firstFloorId = -1;
            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(buildingId);
            List<GFloor> floors = GFloorManager.Instance().GFloors;
            int index = floors.FindIndex(floor => floor.FirstFloor);
            for (int j = 0; j < floors.Count; ++j)
            {
                // Floor numbers as GfcExporter gives them: the lowest floor (last) 0, the first
                // floor 1, those above it 2, 3 ..., those below it -1, -2 ...
                int startId = 1;
                if (j == floors.Count - 1)
                {
                    startId = 0;
                }
                else if (j < index)
                {
                    startId = index - j + 1;
                }
                else if (j > index)
                {
                    startId = -(j - index);
                }

                GFloor floor = floors[j];
                NGfc2Floor gfcFloor = new NGfc2Floor();
                gfcFloor.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, floor.Description));
                gfcFloor.setHeight(floor.Height);
                gfcFloor.setStructuralElevation(floor.Elevation);
                gfcFloor.setStdFloorCount(floor.StdFloorCount);
                gfcFloor.setFloorArea(0);
                gfcFloor.setRemark(GfcCommonExporter.ExportString(m_ModelExporter.Writer, ""));
                gfcFloor.setSlabThickness(150);
                gfcFloor.setFirstFloorFlag(floor.FirstFloor);
                gfcFloor.setStartFloorNo(startId);
                floor.Id = m_ModelExporter.Writer.WriteEntity(gfcFloor);
                if (floor.FirstFloor)
                {
                    firstFloorId = floor.Id;
                }

                // The floor keys of every model's floor table take the id in the file.
                foreach (RevitData revitData in m_ModelExporter.ListData)
                {
                    foreach (GFloor key in revitData.FloorBelongTable.Keys)
                    {
                        if (key.Equals(floor))
                        {
                            key.Id = floor.Id;
                        }
                    }
                }
                relAggregates.addRelatedObjects(floor.Id);
            }
            m_ModelExporter.Writer.WriteEntity(relAggregates);
            m_ModelExporter.PassValueClass.FirstFloorId = firstFloorId;
        }
    }
}
