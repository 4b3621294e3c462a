/*
 * Builds a fire sprinkler entity from a family instance and writes it under its floor.
 * createEntity fills the entity's name, class, standard, system type and elevation above the
 * floor's structural level. exportEdo writes the entity and an aggregate relation linking it to
 * its floor index, while exportElement writes through GfcFireSprinkler2ElementMap and ClearEdoMap
 * empties that map.
 */
using Revit2GFCModel;
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
class FireSprinklerExporter : GfcPointEntityExporter
{
    public FireSprinklerExporter()
    {
 
    }
    /// <summary>
    /// 构件名称
   /// </summary>
    public override string NORMERIXType
    {
        get { return "Sprinkler(Fire)"; }
    }
    protected override NGfc2Entity createEntity(Element element)
    {
        // Elements that are not family instances produce no entity.
        if (!(element is FamilyInstance))
            return null;
        NGfc2FireSprinkler fireSprinkler = new NGfc2FireSprinkler();

        fireSprinkler.setOwnerID(element.Id.IntegerValue);
        fireSprinkler.setDescription(RevitWriter.WriteString(""));
        fireSprinkler.setName(RevitWriter.WriteString(element.Name));                                         
        // When no sub-type is found, the element name serves as the class.
        string classname = GetSubNormerixType(GfcExporter.CurData, element);
        if (!string.IsNullOrEmpty(classname))
        {
            fireSprinkler.setClass(RevitWriter.WriteString(classname));
        }
        else
            fireSprinkler.setClass(RevitWriter.WriteString(element.Name));
        fireSprinkler.setStander(RevitWriter.WriteString(element.Name ));
        fireSprinkler.setSystemType(RevitWriter.WriteString(RevitPublicFun.GetParameterValueByName(element, "System Type")));
        double devElev = 0.0;
        // With an insertion point, the floor is found by its Z in metres (feet × 0.3048). For
        // example, Z = 10 ft is 3.048 m; with a structural elevation of 3.0 the device elevation
        // is 0.048.
        if(InsertPt!=null)
        {
            NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048 , true);
            devElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - gfcFloor.getStructuralElevation();
        }
        else
        {
            // Without an insertion point, the floor is looked up from the element itself and the
            // height comes from its location point.
            NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(element, true );
            devElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) -gfcFloor.getStructuralElevation();
        }
        fireSprinkler.setDevElev(RevitWriter.WriteElev(devElev));
        return fireSprinkler;
    }
    /// <summary>
    /// Returns -1 for a null element. Otherwise it writes the entity, links it to its floor,
    /// remembers its index in edoIndex and returns that index.
    /// </summary>
    protected override int exportEdo(Element element, NGfc2Entity entity)
    {
        if (element == null)
            return -1;
        int floorIndex = NGFCFloorManager.FindFloor(element , true);
        int entityIndex = RevitWriter.WriteEntity(entity);
        // The aggregate relation makes the floor the relating object and the new entity a related
        // one.
        NGfc2RelAggregates rel = new NGfc2RelAggregates();
        rel.setRelatingObject(floorIndex);
        rel.addRelatedObjects(entityIndex);
        RevitWriter.WriteEntity(rel);
        edoIndex = entityIndex;
        return entityIndex;
    }
    /// <summary>
    /// Index comes from GfcFireSprinkler2ElementMap rather than a direct write.
    /// </summary>
    protected override int exportElement(NGfc2Entity entity)
    {
        return GfcFireSprinkler2ElementMap.FindEdoElement(entity);
    }
    public override void ClearEdoMap()
    {
        GfcFireSprinkler2ElementMap.Clear();
    }
}
}
