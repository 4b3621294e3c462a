// Stand-in for the GFC2 schema's object classes: NGfc2Object (every object has an ID and a Name), NGfc2Entity
// (a model element with a Shape), the project, building, floor and build parameters.
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using System.Runtime.InteropServices;
using braletor.objectbufnet;

public class NGfc2Object : Entity
{
    private int? m_ID;
    private int? m_Name;

    public unsafe NGfc2Object()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setID(int value)
    {
        m_ID = value;
    }

    public int getID()
    {
        return m_ID.GetValueOrDefault();
    }

    public bool hasID()
    {
        return m_ID.HasValue;
    }

    public void setName(int value)
    {
        m_Name = value;
    }

    public int getName()
    {
        return m_Name.GetValueOrDefault();
    }

    public bool hasName()
    {
        return m_Name.HasValue;
    }
}

public class NGfc2BuildParams : NGfc2Object
{
    private int? m_Params;

    public void setParams(int value)
    {
        m_Params = value;
    }

    public int getParams()
    {
        return m_Params.GetValueOrDefault();
    }

    public bool hasParams()
    {
        return m_Params.HasValue;
    }
}

public class NGfc2Building : NGfc2Object
{
}

public class NGfc2Entity : NGfc2Object
{
    private int? m_Shape;

    public void setShape(int value)
    {
        m_Shape = value;
    }

    public int getShape()
    {
        return m_Shape.GetValueOrDefault();
    }

    public bool hasShape()
    {
        return m_Shape.HasValue;
    }
}

public class NGfc2Floor : NGfc2Object
{
    private bool? m_FirstFloorFlag;
    private int? m_FloorArea;
    private double? m_Height;
    private int? m_Remark;
    private int? m_SlabThickness;
    private int? m_StartFloorNo;
    private int? m_StdFloorCount;
    private double? m_StructuralElevation;

    public void setFirstFloorFlag(bool value)
    {
        m_FirstFloorFlag = value;
    }

    public bool getFirstFloorFlag()
    {
        return m_FirstFloorFlag.GetValueOrDefault();
    }

    public bool hasFirstFloorFlag()
    {
        return m_FirstFloorFlag.HasValue;
    }

    public void setFloorArea(int value)
    {
        m_FloorArea = value;
    }

    public int getFloorArea()
    {
        return m_FloorArea.GetValueOrDefault();
    }

    public bool hasFloorArea()
    {
        return m_FloorArea.HasValue;
    }

    public void setHeight(double value)
    {
        m_Height = value;
    }

    public double getHeight()
    {
        return m_Height.GetValueOrDefault();
    }

    public bool hasHeight()
    {
        return m_Height.HasValue;
    }

    public void setRemark(int value)
    {
        m_Remark = value;
    }

    public int getRemark()
    {
        return m_Remark.GetValueOrDefault();
    }

    public bool hasRemark()
    {
        return m_Remark.HasValue;
    }

    public void setSlabThickness(int value)
    {
        m_SlabThickness = value;
    }

    public int getSlabThickness()
    {
        return m_SlabThickness.GetValueOrDefault();
    }

    public bool hasSlabThickness()
    {
        return m_SlabThickness.HasValue;
    }

    public void setStartFloorNo(int value)
    {
        m_StartFloorNo = value;
    }

    public int getStartFloorNo()
    {
        return m_StartFloorNo.GetValueOrDefault();
    }

    public bool hasStartFloorNo()
    {
        return m_StartFloorNo.HasValue;
    }

    public void setStdFloorCount(int value)
    {
        m_StdFloorCount = value;
    }

    public int getStdFloorCount()
    {
        return m_StdFloorCount.GetValueOrDefault();
    }

    public bool hasStdFloorCount()
    {
        return m_StdFloorCount.HasValue;
    }

    public void setStructuralElevation(double value)
    {
        m_StructuralElevation = value;
    }

    public double getStructuralElevation()
    {
        return m_StructuralElevation.GetValueOrDefault();
    }

    public bool hasStructuralElevation()
    {
        return m_StructuralElevation.HasValue;
    }
}

public class NGfc2Project : NGfc2Object
{
    private NGfc2AseismicGrade? m_AseismicGrade;
    private double? m_EavesHeight;
    private double? m_GroundElev;
    private int? m_ProjectType;
    private NGfc2ProtectedIntensity? m_ProtectedIntensity;
    private NGfc2StructureType? m_StructureType;

    public void setAseismicGrade(NGfc2AseismicGrade value)
    {
        m_AseismicGrade = value;
    }

    public NGfc2AseismicGrade getAseismicGrade()
    {
        return m_AseismicGrade.GetValueOrDefault();
    }

    public bool hasAseismicGrade()
    {
        return m_AseismicGrade.HasValue;
    }

    public void setEavesHeight(double value)
    {
        m_EavesHeight = value;
    }

    public double getEavesHeight()
    {
        return m_EavesHeight.GetValueOrDefault();
    }

    public bool hasEavesHeight()
    {
        return m_EavesHeight.HasValue;
    }

    public void setGroundElev(double value)
    {
        m_GroundElev = value;
    }

    public double getGroundElev()
    {
        return m_GroundElev.GetValueOrDefault();
    }

    public bool hasGroundElev()
    {
        return m_GroundElev.HasValue;
    }

    public void setProjectType(int value)
    {
        m_ProjectType = value;
    }

    public int getProjectType()
    {
        return m_ProjectType.GetValueOrDefault();
    }

    public bool hasProjectType()
    {
        return m_ProjectType.HasValue;
    }

    public void setProtectedIntensity(NGfc2ProtectedIntensity value)
    {
        m_ProtectedIntensity = value;
    }

    public NGfc2ProtectedIntensity getProtectedIntensity()
    {
        return m_ProtectedIntensity.GetValueOrDefault();
    }

    public bool hasProtectedIntensity()
    {
        return m_ProtectedIntensity.HasValue;
    }

    public void setStructureType(NGfc2StructureType value)
    {
        m_StructureType = value;
    }

    public NGfc2StructureType getStructureType()
    {
        return m_StructureType.GetValueOrDefault();
    }

    public bool hasStructureType()
    {
        return m_StructureType.HasValue;
    }
}

/// <summary>
/// Hands a schema object to the native writer: the entity pointer a schema class passes on is a
/// weak GC handle to the object itself, from which the writer reads the set attributes.
/// </summary>
internal static class NativeEntity
{
    public static unsafe void* Pin(object entity)
    {
        return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(entity, GCHandleType.Weak));
    }
}
