// Stand-in for the GFC2 schema's MEP element classes (plumbing, electrical, fire-fighting, HVAC, weak current).
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute the add-in reads but never sets has only getX, which gives that default.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using braletor.objectbufnet;

public class NGfc2CablePipe : NGfc2Entity
{
    private int? m_BridgeMaterial;
    private int? m_CircuitNumber;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_ElectricalWireStander;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LayType;
    private int? m_LevelType;
    private int? m_MetalRacewayMaterial;
    private int? m_OwnerID;
    private int? m_PipeMaterial;
    private int? m_StartPtTopElev;
    private int? m_SystemType;
    private int? m_Type;

    public void setBridgeMaterial(int value)
    {
        m_BridgeMaterial = value;
    }

    public int getBridgeMaterial()
    {
        return m_BridgeMaterial.GetValueOrDefault();
    }

    public bool hasBridgeMaterial()
    {
        return m_BridgeMaterial.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setElectricalWireStander(int value)
    {
        m_ElectricalWireStander = value;
    }

    public int getElectricalWireStander()
    {
        return m_ElectricalWireStander.GetValueOrDefault();
    }

    public bool hasElectricalWireStander()
    {
        return m_ElectricalWireStander.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMetalRacewayMaterial(int value)
    {
        m_MetalRacewayMaterial = value;
    }

    public int getMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.GetValueOrDefault();
    }

    public bool hasMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeMaterial(int value)
    {
        m_PipeMaterial = value;
    }

    public int getPipeMaterial()
    {
        return m_PipeMaterial.GetValueOrDefault();
    }

    public bool hasPipeMaterial()
    {
        return m_PipeMaterial.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2Distribution : NGfc2Entity
{
    private int? m_CalcWidth;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_LayType;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_SystemType;
    private double? m_Thickness;

    public void setCalcWidth(int value)
    {
        m_CalcWidth = value;
    }

    public int getCalcWidth()
    {
        return m_CalcWidth.GetValueOrDefault();
    }

    public bool hasCalcWidth()
    {
        return m_CalcWidth.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setThickness(double value)
    {
        m_Thickness = value;
    }

    public double getThickness()
    {
        return m_Thickness.GetValueOrDefault();
    }

    public bool hasThickness()
    {
        return m_Thickness.HasValue;
    }
}

public class NGfc2ElectricalEquipment : NGfc2Entity
{
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2ElectricalOtherEnts : NGfc2Entity
{
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2ElectricityPipe : NGfc2Entity
{
    private int? m_BridgeMaterial;
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_ElectricalWireStander;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LayType;
    private int? m_LevelType;
    private int? m_MetalRacewayMaterial;
    private int? m_OwnerID;
    private int? m_PipeMaterial;
    private int? m_StartPtTopElev;
    private int? m_Type;

    public void setBridgeMaterial(int value)
    {
        m_BridgeMaterial = value;
    }

    public int getBridgeMaterial()
    {
        return m_BridgeMaterial.GetValueOrDefault();
    }

    public bool hasBridgeMaterial()
    {
        return m_BridgeMaterial.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setElectricalWireStander(int value)
    {
        m_ElectricalWireStander = value;
    }

    public int getElectricalWireStander()
    {
        return m_ElectricalWireStander.GetValueOrDefault();
    }

    public bool hasElectricalWireStander()
    {
        return m_ElectricalWireStander.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMetalRacewayMaterial(int value)
    {
        m_MetalRacewayMaterial = value;
    }

    public int getMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.GetValueOrDefault();
    }

    public bool hasMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeMaterial(int value)
    {
        m_PipeMaterial = value;
    }

    public int getPipeMaterial()
    {
        return m_PipeMaterial.GetValueOrDefault();
    }

    public bool hasPipeMaterial()
    {
        return m_PipeMaterial.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2FireAttachment : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2FireCablePipe : NGfc2Entity
{
    private int? m_BridgeMaterial;
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_ElectricalWireStander;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LayType;
    private int? m_LevelType;
    private int? m_MetalRacewayMaterial;
    private int? m_OwnerID;
    private int? m_PipeMaterial;
    private int? m_StartPtTopElev;
    private int? m_Type;

    public void setBridgeMaterial(int value)
    {
        m_BridgeMaterial = value;
    }

    public int getBridgeMaterial()
    {
        return m_BridgeMaterial.GetValueOrDefault();
    }

    public bool hasBridgeMaterial()
    {
        return m_BridgeMaterial.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setElectricalWireStander(int value)
    {
        m_ElectricalWireStander = value;
    }

    public int getElectricalWireStander()
    {
        return m_ElectricalWireStander.GetValueOrDefault();
    }

    public bool hasElectricalWireStander()
    {
        return m_ElectricalWireStander.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMetalRacewayMaterial(int value)
    {
        m_MetalRacewayMaterial = value;
    }

    public int getMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.GetValueOrDefault();
    }

    public bool hasMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeMaterial(int value)
    {
        m_PipeMaterial = value;
    }

    public int getPipeMaterial()
    {
        return m_PipeMaterial.GetValueOrDefault();
    }

    public bool hasPipeMaterial()
    {
        return m_PipeMaterial.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2FireDevice : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2FireDistribution : NGfc2Entity
{
    private int? m_CalcWidth;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_LayType;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_SystemType;
    private double? m_Thickness;

    public void setCalcWidth(int value)
    {
        m_CalcWidth = value;
    }

    public int getCalcWidth()
    {
        return m_CalcWidth.GetValueOrDefault();
    }

    public bool hasCalcWidth()
    {
        return m_CalcWidth.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setThickness(double value)
    {
        m_Thickness = value;
    }

    public double getThickness()
    {
        return m_Thickness.GetValueOrDefault();
    }

    public bool hasThickness()
    {
        return m_Thickness.HasValue;
    }
}

public class NGfc2FireElectPipe : NGfc2Entity
{
    private int? m_BridgeMaterial;
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_ElectricalWireStander;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LayType;
    private int? m_LevelType;
    private int? m_MetalRacewayMaterial;
    private int? m_OwnerID;
    private int? m_PipeMaterial;
    private int? m_StartPtTopElev;
    private int? m_Type;

    public void setBridgeMaterial(int value)
    {
        m_BridgeMaterial = value;
    }

    public int getBridgeMaterial()
    {
        return m_BridgeMaterial.GetValueOrDefault();
    }

    public bool hasBridgeMaterial()
    {
        return m_BridgeMaterial.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setElectricalWireStander(int value)
    {
        m_ElectricalWireStander = value;
    }

    public int getElectricalWireStander()
    {
        return m_ElectricalWireStander.GetValueOrDefault();
    }

    public bool hasElectricalWireStander()
    {
        return m_ElectricalWireStander.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMetalRacewayMaterial(int value)
    {
        m_MetalRacewayMaterial = value;
    }

    public int getMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.GetValueOrDefault();
    }

    public bool hasMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeMaterial(int value)
    {
        m_PipeMaterial = value;
    }

    public int getPipeMaterial()
    {
        return m_PipeMaterial.GetValueOrDefault();
    }

    public bool hasPipeMaterial()
    {
        return m_PipeMaterial.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2FireHydrant : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2FireOtherEnts : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private double? m_Diameter;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeLen;
    private int? m_PipeType;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeLen(int value)
    {
        m_PipeLen = value;
    }

    public int getPipeLen()
    {
        return m_PipeLen.GetValueOrDefault();
    }

    public bool hasPipeLen()
    {
        return m_PipeLen.HasValue;
    }

    public void setPipeType(int value)
    {
        m_PipeType = value;
    }

    public int getPipeType()
    {
        return m_PipeType.GetValueOrDefault();
    }

    public bool hasPipeType()
    {
        return m_PipeType.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2FireProtection : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2FireServicePipe : NGfc2Entity
{
    private int? m_Description;
    private int? m_EndPtTopElev;
    private int? m_LevelType;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_StartPtTopElev;
    private int? m_SystemNumber;
    private int? m_SystemType;
    private int? m_WaterPipeDiameter;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemNumber(int value)
    {
        m_SystemNumber = value;
    }

    public int getSystemNumber()
    {
        return m_SystemNumber.GetValueOrDefault();
    }

    public bool hasSystemNumber()
    {
        return m_SystemNumber.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setWaterPipeDiameter(int value)
    {
        m_WaterPipeDiameter = value;
    }

    public int getWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.GetValueOrDefault();
    }

    public bool hasWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.HasValue;
    }
}

public class NGfc2FireSprinkler : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2FireValve : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2Fixture : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2FuelGasDevice : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2HeatOtherEnts : NGfc2Entity
{
    private int? m_Description;
    private int? m_DevElev;
    private double? m_Diameter;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeLen;
    private int? m_PipeType;
    private int? m_SystemType;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeLen(int value)
    {
        m_PipeLen = value;
    }

    public int getPipeLen()
    {
        return m_PipeLen.GetValueOrDefault();
    }

    public bool hasPipeLen()
    {
        return m_PipeLen.HasValue;
    }

    public void setPipeType(int value)
    {
        m_PipeType = value;
    }

    public int getPipeType()
    {
        return m_PipeType.GetValueOrDefault();
    }

    public bool hasPipeType()
    {
        return m_PipeType.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2HeatingDevice : NGfc2Entity
{
    private int? m_BackWaterStyle;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private double? m_Length;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SubtractLength;
    private int? m_SystemType;

    public void setBackWaterStyle(int value)
    {
        m_BackWaterStyle = value;
    }

    public int getBackWaterStyle()
    {
        return m_BackWaterStyle.GetValueOrDefault();
    }

    public bool hasBackWaterStyle()
    {
        return m_BackWaterStyle.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setLength(double value)
    {
        m_Length = value;
    }

    public double getLength()
    {
        return m_Length.GetValueOrDefault();
    }

    public bool hasLength()
    {
        return m_Length.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSubtractLength(int value)
    {
        m_SubtractLength = value;
    }

    public int getSubtractLength()
    {
        return m_SubtractLength.GetValueOrDefault();
    }

    public bool hasSubtractLength()
    {
        return m_SubtractLength.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2HeatingOtherDevice : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2HeatingPipe : NGfc2Entity
{
    private int? m_Description;
    private int? m_EndPtTopElev;
    private int? m_LevelType;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_StartPtTopElev;
    private int? m_SystemNumber;
    private int? m_SystemType;
    private int? m_WaterPipeDiameter;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemNumber(int value)
    {
        m_SystemNumber = value;
    }

    public int getSystemNumber()
    {
        return m_SystemNumber.GetValueOrDefault();
    }

    public bool hasSystemNumber()
    {
        return m_SystemNumber.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setWaterPipeDiameter(int value)
    {
        m_WaterPipeDiameter = value;
    }

    public int getWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.GetValueOrDefault();
    }

    public bool hasWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.HasValue;
    }
}

public class NGfc2HeatingPipeAttachment : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2HeatingValve : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2LightDevice : NGfc2Entity
{
    private int? m_CeilingLightModel;
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SystemType;
    private int? m_Type;

    public void setCeilingLightModel(int value)
    {
        m_CeilingLightModel = value;
    }

    public int getCeilingLightModel()
    {
        return m_CeilingLightModel.GetValueOrDefault();
    }

    public bool hasCeilingLightModel()
    {
        return m_CeilingLightModel.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2PipeAttachment : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2PipeDevice : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2SwitchDevice : NGfc2Entity
{
    private int? m_CircuitNumber;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SwitchType;
    private int? m_SystemType;
    private int? m_Type;

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSwitchType(int value)
    {
        m_SwitchType = value;
    }

    public int getSwitchType()
    {
        return m_SwitchType.GetValueOrDefault();
    }

    public bool hasSwitchType()
    {
        return m_SwitchType.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2Valve : NGfc2Entity
{
    private int? m_AnticorrosiveType;
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setAnticorrosiveType(int value)
    {
        m_AnticorrosiveType = value;
    }

    public int getAnticorrosiveType()
    {
        return m_AnticorrosiveType.GetValueOrDefault();
    }

    public bool hasAnticorrosiveType()
    {
        return m_AnticorrosiveType.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2VentWaterPipeParts : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_LinkType;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2VentilationDevice : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2VentilationParts : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_PipeDevElev;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeDevElev(int value)
    {
        m_PipeDevElev = value;
    }

    public int getPipeDevElev()
    {
        return m_PipeDevElev.GetValueOrDefault();
    }

    public bool hasPipeDevElev()
    {
        return m_PipeDevElev.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2VentilationPipe : NGfc2Entity
{
    private int? m_AnticorrosiveType;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LevelType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_StartPtTopElev;
    private int? m_SystemNumber;
    private int? m_SystemType;
    private int? m_Type;

    public void setAnticorrosiveType(int value)
    {
        m_AnticorrosiveType = value;
    }

    public int getAnticorrosiveType()
    {
        return m_AnticorrosiveType.GetValueOrDefault();
    }

    public bool hasAnticorrosiveType()
    {
        return m_AnticorrosiveType.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemNumber(int value)
    {
        m_SystemNumber = value;
    }

    public int getSystemNumber()
    {
        return m_SystemNumber.GetValueOrDefault();
    }

    public bool hasSystemNumber()
    {
        return m_SystemNumber.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2VentilationWaterPipe : NGfc2Entity
{
    private int? m_Description;
    private int? m_EndPtTopElev;
    private int? m_LevelType;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_RefrigerantDiameter;
    private int? m_StartPtTopElev;
    private int? m_SystemNumber;
    private int? m_SystemType;
    private int? m_Type;
    private int? m_WaterPipeDiameter;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setRefrigerantDiameter(int value)
    {
        m_RefrigerantDiameter = value;
    }

    public int getRefrigerantDiameter()
    {
        return m_RefrigerantDiameter.GetValueOrDefault();
    }

    public bool hasRefrigerantDiameter()
    {
        return m_RefrigerantDiameter.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemNumber(int value)
    {
        m_SystemNumber = value;
    }

    public int getSystemNumber()
    {
        return m_SystemNumber.GetValueOrDefault();
    }

    public bool hasSystemNumber()
    {
        return m_SystemNumber.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }

    public void setWaterPipeDiameter(int value)
    {
        m_WaterPipeDiameter = value;
    }

    public int getWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.GetValueOrDefault();
    }

    public bool hasWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.HasValue;
    }
}

public class NGfc2WaterOtherEnts : NGfc2Entity
{
    private int? m_Description;
    private int? m_DevElev;
    private double? m_Diameter;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeLen;
    private int? m_PipeType;
    private int? m_SystemType;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeLen(int value)
    {
        m_PipeLen = value;
    }

    public int getPipeLen()
    {
        return m_PipeLen.GetValueOrDefault();
    }

    public bool hasPipeLen()
    {
        return m_PipeLen.HasValue;
    }

    public void setPipeType(int value)
    {
        m_PipeType = value;
    }

    public int getPipeType()
    {
        return m_PipeType.GetValueOrDefault();
    }

    public bool hasPipeType()
    {
        return m_PipeType.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2WaterPipe : NGfc2Entity
{
    private int? m_Description;
    private int? m_EndPtTopElev;
    private int? m_LevelType;
    private int? m_LinkType;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_ProtectLayerMaterial;
    private int? m_ProtectMaterial;
    private double? m_ProtectThickness;
    private int? m_StartPtTopElev;
    private int? m_SystemNumber;
    private int? m_SystemType;
    private int? m_WaterPipeDiameter;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setLinkType(int value)
    {
        m_LinkType = value;
    }

    public int getLinkType()
    {
        return m_LinkType.GetValueOrDefault();
    }

    public bool hasLinkType()
    {
        return m_LinkType.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setProtectLayerMaterial(int value)
    {
        m_ProtectLayerMaterial = value;
    }

    public int getProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.GetValueOrDefault();
    }

    public bool hasProtectLayerMaterial()
    {
        return m_ProtectLayerMaterial.HasValue;
    }

    public void setProtectMaterial(int value)
    {
        m_ProtectMaterial = value;
    }

    public int getProtectMaterial()
    {
        return m_ProtectMaterial.GetValueOrDefault();
    }

    public bool hasProtectMaterial()
    {
        return m_ProtectMaterial.HasValue;
    }

    public void setProtectThickness(double value)
    {
        m_ProtectThickness = value;
    }

    public double getProtectThickness()
    {
        return m_ProtectThickness.GetValueOrDefault();
    }

    public bool hasProtectThickness()
    {
        return m_ProtectThickness.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemNumber(int value)
    {
        m_SystemNumber = value;
    }

    public int getSystemNumber()
    {
        return m_SystemNumber.GetValueOrDefault();
    }

    public bool hasSystemNumber()
    {
        return m_SystemNumber.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setWaterPipeDiameter(int value)
    {
        m_WaterPipeDiameter = value;
    }

    public int getWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.GetValueOrDefault();
    }

    public bool hasWaterPipeDiameter()
    {
        return m_WaterPipeDiameter.HasValue;
    }
}

public class NGfc2WeakCurrentCablePipe : NGfc2Entity
{
    private int? m_BridgeMaterial;
    private int? m_CircuitNumber;
    private int? m_Class;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_ElectricalWireStander;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LayType;
    private int? m_LevelType;
    private int? m_MetalRacewayMaterial;
    private int? m_OwnerID;
    private int? m_PipeMaterial;
    private int? m_StartPtTopElev;
    private int? m_Type;

    public void setBridgeMaterial(int value)
    {
        m_BridgeMaterial = value;
    }

    public int getBridgeMaterial()
    {
        return m_BridgeMaterial.GetValueOrDefault();
    }

    public bool hasBridgeMaterial()
    {
        return m_BridgeMaterial.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setElectricalWireStander(int value)
    {
        m_ElectricalWireStander = value;
    }

    public int getElectricalWireStander()
    {
        return m_ElectricalWireStander.GetValueOrDefault();
    }

    public bool hasElectricalWireStander()
    {
        return m_ElectricalWireStander.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMetalRacewayMaterial(int value)
    {
        m_MetalRacewayMaterial = value;
    }

    public int getMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.GetValueOrDefault();
    }

    public bool hasMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeMaterial(int value)
    {
        m_PipeMaterial = value;
    }

    public int getPipeMaterial()
    {
        return m_PipeMaterial.GetValueOrDefault();
    }

    public bool hasPipeMaterial()
    {
        return m_PipeMaterial.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2WeakCurrentDevice : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2WeakCurrentPipe : NGfc2Entity
{
    private int? m_BridgeMaterial;
    private int? m_CircuitNumber;
    private int? m_Description;
    private double? m_Diameter;
    private int? m_ElectricalWireStander;
    private int? m_EndPtTopElev;
    private double? m_EntHeight;
    private int? m_LayType;
    private int? m_LevelType;
    private int? m_MetalRacewayMaterial;
    private int? m_OwnerID;
    private int? m_PipeMaterial;
    private int? m_StartPtTopElev;
    private int? m_SystemType;
    private int? m_Type;

    public void setBridgeMaterial(int value)
    {
        m_BridgeMaterial = value;
    }

    public int getBridgeMaterial()
    {
        return m_BridgeMaterial.GetValueOrDefault();
    }

    public bool hasBridgeMaterial()
    {
        return m_BridgeMaterial.HasValue;
    }

    public void setCircuitNumber(int value)
    {
        m_CircuitNumber = value;
    }

    public int getCircuitNumber()
    {
        return m_CircuitNumber.GetValueOrDefault();
    }

    public bool hasCircuitNumber()
    {
        return m_CircuitNumber.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setElectricalWireStander(int value)
    {
        m_ElectricalWireStander = value;
    }

    public int getElectricalWireStander()
    {
        return m_ElectricalWireStander.GetValueOrDefault();
    }

    public bool hasElectricalWireStander()
    {
        return m_ElectricalWireStander.HasValue;
    }

    public void setEndPtTopElev(int value)
    {
        m_EndPtTopElev = value;
    }

    public int getEndPtTopElev()
    {
        return m_EndPtTopElev.GetValueOrDefault();
    }

    public bool hasEndPtTopElev()
    {
        return m_EndPtTopElev.HasValue;
    }

    public void setEntHeight(double value)
    {
        m_EntHeight = value;
    }

    public double getEntHeight()
    {
        return m_EntHeight.GetValueOrDefault();
    }

    public bool hasEntHeight()
    {
        return m_EntHeight.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setLevelType(int value)
    {
        m_LevelType = value;
    }

    public int getLevelType()
    {
        return m_LevelType.GetValueOrDefault();
    }

    public bool hasLevelType()
    {
        return m_LevelType.HasValue;
    }

    public void setMetalRacewayMaterial(int value)
    {
        m_MetalRacewayMaterial = value;
    }

    public int getMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.GetValueOrDefault();
    }

    public bool hasMetalRacewayMaterial()
    {
        return m_MetalRacewayMaterial.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeMaterial(int value)
    {
        m_PipeMaterial = value;
    }

    public int getPipeMaterial()
    {
        return m_PipeMaterial.GetValueOrDefault();
    }

    public bool hasPipeMaterial()
    {
        return m_PipeMaterial.HasValue;
    }

    public void setStartPtTopElev(int value)
    {
        m_StartPtTopElev = value;
    }

    public int getStartPtTopElev()
    {
        return m_StartPtTopElev.GetValueOrDefault();
    }

    public bool hasStartPtTopElev()
    {
        return m_StartPtTopElev.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2WeakCurrentUtensil : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;
    private int? m_Type;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setType(int value)
    {
        m_Type = value;
    }

    public int getType()
    {
        return m_Type.GetValueOrDefault();
    }

    public bool hasType()
    {
        return m_Type.HasValue;
    }
}

public class NGfc2WeakDistribution : NGfc2Entity
{
    private int? m_CalcWidth;
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_LayType;
    private int? m_OwnerID;
    private int? m_SelfHeight;
    private int? m_SystemType;
    private double? m_Thickness;

    public void setCalcWidth(int value)
    {
        m_CalcWidth = value;
    }

    public int getCalcWidth()
    {
        return m_CalcWidth.GetValueOrDefault();
    }

    public bool hasCalcWidth()
    {
        return m_CalcWidth.HasValue;
    }

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setLayType(int value)
    {
        m_LayType = value;
    }

    public int getLayType()
    {
        return m_LayType.GetValueOrDefault();
    }

    public bool hasLayType()
    {
        return m_LayType.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setSelfHeight(int value)
    {
        m_SelfHeight = value;
    }

    public int getSelfHeight()
    {
        return m_SelfHeight.GetValueOrDefault();
    }

    public bool hasSelfHeight()
    {
        return m_SelfHeight.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }

    public void setThickness(double value)
    {
        m_Thickness = value;
    }

    public double getThickness()
    {
        return m_Thickness.GetValueOrDefault();
    }

    public bool hasThickness()
    {
        return m_Thickness.HasValue;
    }
}

public class NGfc2WeakOtherEnts : NGfc2Entity
{
    private int? m_Class;
    private int? m_Description;
    private int? m_DevElev;
    private int? m_OwnerID;
    private int? m_Stander;
    private int? m_SystemType;

    public void setClass(int value)
    {
        m_Class = value;
    }

    public int getClass()
    {
        return m_Class.GetValueOrDefault();
    }

    public bool hasClass()
    {
        return m_Class.HasValue;
    }

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setStander(int value)
    {
        m_Stander = value;
    }

    public int getStander()
    {
        return m_Stander.GetValueOrDefault();
    }

    public bool hasStander()
    {
        return m_Stander.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}

public class NGfc2WindOtherEnts : NGfc2Entity
{
    private int? m_Description;
    private int? m_DevElev;
    private double? m_Diameter;
    private int? m_Material;
    private int? m_OwnerID;
    private int? m_PipeLen;
    private int? m_PipeType;
    private int? m_SystemType;

    public void setDescription(int value)
    {
        m_Description = value;
    }

    public int getDescription()
    {
        return m_Description.GetValueOrDefault();
    }

    public bool hasDescription()
    {
        return m_Description.HasValue;
    }

    public void setDevElev(int value)
    {
        m_DevElev = value;
    }

    public int getDevElev()
    {
        return m_DevElev.GetValueOrDefault();
    }

    public bool hasDevElev()
    {
        return m_DevElev.HasValue;
    }

    public void setDiameter(double value)
    {
        m_Diameter = value;
    }

    public double getDiameter()
    {
        return m_Diameter.GetValueOrDefault();
    }

    public bool hasDiameter()
    {
        return m_Diameter.HasValue;
    }

    public void setMaterial(int value)
    {
        m_Material = value;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public bool hasMaterial()
    {
        return m_Material.HasValue;
    }

    public void setOwnerID(int value)
    {
        m_OwnerID = value;
    }

    public int getOwnerID()
    {
        return m_OwnerID.GetValueOrDefault();
    }

    public bool hasOwnerID()
    {
        return m_OwnerID.HasValue;
    }

    public void setPipeLen(int value)
    {
        m_PipeLen = value;
    }

    public int getPipeLen()
    {
        return m_PipeLen.GetValueOrDefault();
    }

    public bool hasPipeLen()
    {
        return m_PipeLen.HasValue;
    }

    public void setPipeType(int value)
    {
        m_PipeType = value;
    }

    public int getPipeType()
    {
        return m_PipeType.GetValueOrDefault();
    }

    public bool hasPipeType()
    {
        return m_PipeType.HasValue;
    }

    public void setSystemType(int value)
    {
        m_SystemType = value;
    }

    public int getSystemType()
    {
        return m_SystemType.GetValueOrDefault();
    }

    public bool hasSystemType()
    {
        return m_SystemType.HasValue;
    }
}
