// Stand-in for the GFC2 schema's building element classes (walls, slabs, beams, columns, foundations, ...).
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute the add-in reads but never sets has only getX, which gives that default.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using System.Collections.Generic;
using braletor.objectbufnet;

public class NGfc2Apron : NGfc2Entity
{
}

public class NGfc2AssitAxis : NGfc2Entity
{
}

public class NGfc2Beam : NGfc2Entity
{
    private NGfc2BeamType? m_BeamType;

    public void setBeamType(NGfc2BeamType value)
    {
        m_BeamType = value;
    }

    public NGfc2BeamType getBeamType()
    {
        return m_BeamType.GetValueOrDefault();
    }

    public bool hasBeamType()
    {
        return m_BeamType.HasValue;
    }
}

public class NGfc2Bedding : NGfc2Entity
{
}

public class NGfc2BrickAbnormityWall : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBtmElev;
    private int? m_Section;
    private int? m_StartPtBtmElev;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBtmElev(int value)
    {
        m_EndPtBtmElev = value;
    }

    public int getEndPtBtmElev()
    {
        return m_EndPtBtmElev.GetValueOrDefault();
    }

    public bool hasEndPtBtmElev()
    {
        return m_EndPtBtmElev.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setStartPtBtmElev(int value)
    {
        m_StartPtBtmElev = value;
    }

    public int getStartPtBtmElev()
    {
        return m_StartPtBtmElev.GetValueOrDefault();
    }

    public bool hasStartPtBtmElev()
    {
        return m_StartPtBtmElev.HasValue;
    }
}

public class NGfc2BrickNormalWall : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBtmElev;
    private int? m_EndPtTopElev;
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;
    private int? m_Material;
    private int? m_StartPtBtmElev;
    private int? m_StartPtTopElev;
    private double? m_Thickness;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBtmElev(int value)
    {
        m_EndPtBtmElev = value;
    }

    public int getEndPtBtmElev()
    {
        return m_EndPtBtmElev.GetValueOrDefault();
    }

    public bool hasEndPtBtmElev()
    {
        return m_EndPtBtmElev.HasValue;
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

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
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

    public void setStartPtBtmElev(int value)
    {
        m_StartPtBtmElev = value;
    }

    public int getStartPtBtmElev()
    {
        return m_StartPtBtmElev.GetValueOrDefault();
    }

    public bool hasStartPtBtmElev()
    {
        return m_StartPtBtmElev.HasValue;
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

public class NGfc2BrickWall : NGfc2Entity
{
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;
    private int? m_Material;

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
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
}

public class NGfc2Canopy : NGfc2Entity
{
}

public class NGfc2CartesianAxisGrid : NGfc2Entity
{
    private double? m_AxisAngle;
    private int? m_InsertPt;
    private int? m_OwnerID;
    private List<int> m_XKJ = new List<int>();
    private List<int> m_ZJS = new List<int>();

    public void setAxisAngle(double value)
    {
        m_AxisAngle = value;
    }

    public double getAxisAngle()
    {
        return m_AxisAngle.GetValueOrDefault();
    }

    public bool hasAxisAngle()
    {
        return m_AxisAngle.HasValue;
    }

    public void setInsertPt(int value)
    {
        m_InsertPt = value;
    }

    public int getInsertPt()
    {
        return m_InsertPt.GetValueOrDefault();
    }

    public bool hasInsertPt()
    {
        return m_InsertPt.HasValue;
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

    public void addXKJ(int value)
    {
        m_XKJ.Add(value);
    }

    public int getXKJ(int index)
    {
        return m_XKJ[index];
    }

    public int getXKJCount()
    {
        return m_XKJ.Count;
    }

    public void addZJS(int value)
    {
        m_ZJS.Add(value);
    }

    public int getZJS(int index)
    {
        return m_ZJS[index];
    }

    public int getZJSCount()
    {
        return m_ZJS.Count;
    }
}

public class NGfc2Ceiling : NGfc2Entity
{
    private double? m_Thickness;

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

public class NGfc2Column : NGfc2Entity
{
    private NGfc2ColumnType? m_ColumnType;

    public void setColumnType(NGfc2ColumnType value)
    {
        m_ColumnType = value;
    }

    public NGfc2ColumnType getColumnType()
    {
        return m_ColumnType.GetValueOrDefault();
    }

    public bool hasColumnType()
    {
        return m_ColumnType.HasValue;
    }
}

public class NGfc2ColumnBase : NGfc2Entity
{
}

public class NGfc2ColumnCap : NGfc2Entity
{
}

public class NGfc2Coping : NGfc2Entity
{
}

public class NGfc2CurtainWall : NGfc2Entity
{
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;
    private int? m_Material;

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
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
}

public class NGfc2CustomFace : NGfc2Entity
{
}

public class NGfc2CustomLine : NGfc2Entity
{
}

public class NGfc2CustomNormalFace : NGfc2Entity
{
    private int? m_ConcGrade;
    private double? m_Thickness;

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public double getThickness()
    {
        return m_Thickness.GetValueOrDefault();
    }
}

public class NGfc2CustomNormalLine : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_Section;

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }
}

public class NGfc2CustomNormalPoint : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_Section;

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }
}

public class NGfc2CustomPoint : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_OwnerID;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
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
}

public class NGfc2Dado : NGfc2Entity
{
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
    }
}

public class NGfc2Door : NGfc2Entity
{
}

public class NGfc2Dormer : NGfc2Entity
{
}

public class NGfc2Eave : NGfc2Entity
{
    private int? m_ConcGrade;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }
}

public class NGfc2FDBeam : NGfc2Entity
{
}

public class NGfc2FaceApron : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Material;
    private int? m_OriginalMaterial;
    private double? m_Thickness;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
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

public class NGfc2FaceBedding : NGfc2Entity
{
    private int? m_BeddingType;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_OriginalMaterial;
    private double? m_Thickness;
    private int? m_TopElev;

    public void setBeddingType(int value)
    {
        m_BeddingType = value;
    }

    public int getBeddingType()
    {
        return m_BeddingType.GetValueOrDefault();
    }

    public bool hasBeddingType()
    {
        return m_BeddingType.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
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

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2FaceCanopy : NGfc2Entity
{
    private int? m_TopElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_OriginalMaterial;
    private double? m_Thickness;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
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

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2FaceEave : NGfc2Entity
{
    private int? m_TopElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_OriginalMaterial;
    private double? m_Thickness;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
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

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2FaceFloorFinish : NGfc2Entity
{
    private double? m_FloorThickness;
    private double? m_Thickness;
    private int? m_TopElev;

    public void setFloorThickness(double value)
    {
        m_FloorThickness = value;
    }

    public double getFloorThickness()
    {
        return m_FloorThickness.GetValueOrDefault();
    }

    public bool hasFloorThickness()
    {
        return m_FloorThickness.HasValue;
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

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2FaceFootStep : NGfc2Entity
{
    private int? m_StepCount;
    private int? m_TopElev;
    private int? m_ConcGrade;
    private double? m_Height;
    private int? m_Material;
    private int? m_OriginalMaterial;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }

    public void setStepCount(int value)
    {
        m_StepCount = value;
    }

    public int getStepCount()
    {
        return m_StepCount.GetValueOrDefault();
    }

    public bool hasStepCount()
    {
        return m_StepCount.HasValue;
    }
}

public class NGfc2FaceHungCeiling : NGfc2Entity
{
    private double? m_AboveFloorHeight;

    public void setAboveFloorHeight(double value)
    {
        m_AboveFloorHeight = value;
    }

    public double getAboveFloorHeight()
    {
        return m_AboveFloorHeight.GetValueOrDefault();
    }

    public bool hasAboveFloorHeight()
    {
        return m_AboveFloorHeight.HasValue;
    }
}

public class NGfc2FaceRaftFD : NGfc2Entity
{
    private int? m_BottomElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_OriginalMaterial;
    private double? m_Thickness;
    private int? m_TopElev;

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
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

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2FaceSlab : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_OriginalMaterial;
    private NGfc2SlabType? m_SlabType;
    private double? m_Thickness;
    private int? m_TopElev;

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setSlabType(NGfc2SlabType value)
    {
        m_SlabType = value;
    }

    public NGfc2SlabType getSlabType()
    {
        return m_SlabType.GetValueOrDefault();
    }

    public bool hasSlabType()
    {
        return m_SlabType.HasValue;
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

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }
}

public class NGfc2FloorFinish : NGfc2Entity
{
}

public class NGfc2FootStep : NGfc2Entity
{
}

public class NGfc2ForceAbnormityWall : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_ConcGrade;
    private int? m_EndPtBtmElev;
    private int? m_Section;
    private int? m_StartPtBtmElev;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public void setEndPtBtmElev(int value)
    {
        m_EndPtBtmElev = value;
    }

    public int getEndPtBtmElev()
    {
        return m_EndPtBtmElev.GetValueOrDefault();
    }

    public bool hasEndPtBtmElev()
    {
        return m_EndPtBtmElev.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setStartPtBtmElev(int value)
    {
        m_StartPtBtmElev = value;
    }

    public int getStartPtBtmElev()
    {
        return m_StartPtBtmElev.GetValueOrDefault();
    }

    public bool hasStartPtBtmElev()
    {
        return m_StartPtBtmElev.HasValue;
    }
}

public class NGfc2ForceNormalWall : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtBtmElev;
    private int? m_EndPtTopElev;
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;
    private int? m_StartPtBtmElev;
    private int? m_StartPtTopElev;
    private double? m_Thickness;
    private int? m_TieBar;
    private int? m_VertDistributionBar;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setEndPtBtmElev(int value)
    {
        m_EndPtBtmElev = value;
    }

    public int getEndPtBtmElev()
    {
        return m_EndPtBtmElev.GetValueOrDefault();
    }

    public bool hasEndPtBtmElev()
    {
        return m_EndPtBtmElev.HasValue;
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

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
    }

    public void setStartPtBtmElev(int value)
    {
        m_StartPtBtmElev = value;
    }

    public int getStartPtBtmElev()
    {
        return m_StartPtBtmElev.GetValueOrDefault();
    }

    public bool hasStartPtBtmElev()
    {
        return m_StartPtBtmElev.HasValue;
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

    public int getTieBar()
    {
        return m_TieBar.GetValueOrDefault();
    }

    public int getVertDistributionBar()
    {
        return m_VertDistributionBar.GetValueOrDefault();
    }
}

public class NGfc2ForceWall : NGfc2Entity
{
    private int? m_ConcGrade;
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
    }
}

public class NGfc2Handrail : NGfc2Entity
{
}

public class NGfc2HungCeiling : NGfc2Entity
{
}

public class NGfc2InsulatingLayer : NGfc2Entity
{
}

public class NGfc2IsolatedFD : NGfc2Entity
{
}

public class NGfc2IsolatedFDUnit : NGfc2Entity
{
}

public class NGfc2LineBeam : NGfc2Entity
{
    private double? m_AxisOffset;
    private List<int> m_BeamSpans = new List<int>();
    private NGfc2BeamType? m_BeamType;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtTopElev;
    private int? m_Material;
    private int? m_Section;
    private int? m_StartPtTopElev;
    private double? m_VaryingSectionHeight;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void addBeamSpans(int value)
    {
        m_BeamSpans.Add(value);
    }

    public int getBeamSpans(int index)
    {
        return m_BeamSpans[index];
    }

    public int getBeamSpansCount()
    {
        return m_BeamSpans.Count;
    }

    public void setBeamType(NGfc2BeamType value)
    {
        m_BeamType = value;
    }

    public NGfc2BeamType getBeamType()
    {
        return m_BeamType.GetValueOrDefault();
    }

    public bool hasBeamType()
    {
        return m_BeamType.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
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

    public void setVaryingSectionHeight(double value)
    {
        m_VaryingSectionHeight = value;
    }

    public double getVaryingSectionHeight()
    {
        return m_VaryingSectionHeight.GetValueOrDefault();
    }

    public bool hasVaryingSectionHeight()
    {
        return m_VaryingSectionHeight.HasValue;
    }
}

public class NGfc2LineCoping : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtTopElev;
    private int? m_Material;
    private int? m_MortarGrade;
    private int? m_MortarType;
    private int? m_Section;
    private int? m_StartPtTopElev;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public int getMortarGrade()
    {
        return m_MortarGrade.GetValueOrDefault();
    }

    public int getMortarType()
    {
        return m_MortarType.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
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
}

public class NGfc2LineCurtainWall : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBtmElev;
    private int? m_EndPtTopElev;
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;
    private int? m_Material;
    private int? m_StartPtBtmElev;
    private int? m_StartPtTopElev;
    private double? m_Thickness;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBtmElev(int value)
    {
        m_EndPtBtmElev = value;
    }

    public int getEndPtBtmElev()
    {
        return m_EndPtBtmElev.GetValueOrDefault();
    }

    public bool hasEndPtBtmElev()
    {
        return m_EndPtBtmElev.HasValue;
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

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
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

    public void setStartPtBtmElev(int value)
    {
        m_StartPtBtmElev = value;
    }

    public int getStartPtBtmElev()
    {
        return m_StartPtBtmElev.GetValueOrDefault();
    }

    public bool hasStartPtBtmElev()
    {
        return m_StartPtBtmElev.HasValue;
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

public class NGfc2LineEave : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_OriginalMaterial;
    private int? m_Section;

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }
}

public class NGfc2LineFDBeam : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtTopElev;
    private int? m_Material;
    private int? m_Section;
    private int? m_StartPtTopElev;
    private double? m_VaryingSectionHeight;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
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

    public void setVaryingSectionHeight(double value)
    {
        m_VaryingSectionHeight = value;
    }

    public double getVaryingSectionHeight()
    {
        return m_VaryingSectionHeight.GetValueOrDefault();
    }

    public bool hasVaryingSectionHeight()
    {
        return m_VaryingSectionHeight.HasValue;
    }
}

public class NGfc2LineHandrail : NGfc2Entity
{
    private double? m_Distance;
    private int? m_EndPtBottomElev;
    private NGfc2HandRailType? m_HandRailType;
    private int? m_HandrailSection;
    private double? m_Height;
    private int? m_Material;
    private int? m_OriginalMaterial;
    private int? m_ParapetSection;
    private int? m_StartPtBottomElev;

    public void setDistance(double value)
    {
        m_Distance = value;
    }

    public double getDistance()
    {
        return m_Distance.GetValueOrDefault();
    }

    public bool hasDistance()
    {
        return m_Distance.HasValue;
    }

    public void setEndPtBottomElev(int value)
    {
        m_EndPtBottomElev = value;
    }

    public int getEndPtBottomElev()
    {
        return m_EndPtBottomElev.GetValueOrDefault();
    }

    public bool hasEndPtBottomElev()
    {
        return m_EndPtBottomElev.HasValue;
    }

    public void setHandRailType(NGfc2HandRailType value)
    {
        m_HandRailType = value;
    }

    public NGfc2HandRailType getHandRailType()
    {
        return m_HandRailType.GetValueOrDefault();
    }

    public bool hasHandRailType()
    {
        return m_HandRailType.HasValue;
    }

    public void setHandrailSection(int value)
    {
        m_HandrailSection = value;
    }

    public int getHandrailSection()
    {
        return m_HandrailSection.GetValueOrDefault();
    }

    public bool hasHandrailSection()
    {
        return m_HandrailSection.HasValue;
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

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setParapetSection(int value)
    {
        m_ParapetSection = value;
    }

    public int getParapetSection()
    {
        return m_ParapetSection.GetValueOrDefault();
    }

    public bool hasParapetSection()
    {
        return m_ParapetSection.HasValue;
    }

    public void setStartPtBottomElev(int value)
    {
        m_StartPtBottomElev = value;
    }

    public int getStartPtBottomElev()
    {
        return m_StartPtBottomElev.GetValueOrDefault();
    }

    public bool hasStartPtBottomElev()
    {
        return m_StartPtBottomElev.HasValue;
    }
}

public class NGfc2LineInsulatingLayer : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBtmElev;
    private int? m_EndPtTopElev;
    private int? m_Material;
    private int? m_OriginalMaterial;
    private int? m_StartPtBtmElev;
    private int? m_StartPtTopElev;
    private double? m_Thickness;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBtmElev(int value)
    {
        m_EndPtBtmElev = value;
    }

    public int getEndPtBtmElev()
    {
        return m_EndPtBtmElev.GetValueOrDefault();
    }

    public bool hasEndPtBtmElev()
    {
        return m_EndPtBtmElev.HasValue;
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

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setStartPtBtmElev(int value)
    {
        m_StartPtBtmElev = value;
    }

    public int getStartPtBtmElev()
    {
        return m_StartPtBtmElev.GetValueOrDefault();
    }

    public bool hasStartPtBtmElev()
    {
        return m_StartPtBtmElev.HasValue;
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

public class NGfc2LineLinkBeam : NGfc2Entity
{
    private double? m_AxisOffset;
    private List<int> m_BeamSpans = new List<int>();
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtTopElev;
    private int? m_Material;
    private int? m_Section;
    private int? m_StartPtTopElev;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void addBeamSpans(int value)
    {
        m_BeamSpans.Add(value);
    }

    public int getBeamSpans(int index)
    {
        return m_BeamSpans[index];
    }

    public int getBeamSpansCount()
    {
        return m_BeamSpans.Count;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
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
}

public class NGfc2LineParapet : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtBottomElev;
    private int? m_OriginalMaterial;
    private int? m_Section;
    private int? m_StartPtBottomElev;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setEndPtBottomElev(int value)
    {
        m_EndPtBottomElev = value;
    }

    public int getEndPtBottomElev()
    {
        return m_EndPtBottomElev.GetValueOrDefault();
    }

    public bool hasEndPtBottomElev()
    {
        return m_EndPtBottomElev.HasValue;
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setStartPtBottomElev(int value)
    {
        m_StartPtBottomElev = value;
    }

    public int getStartPtBottomElev()
    {
        return m_StartPtBottomElev.GetValueOrDefault();
    }

    public bool hasStartPtBottomElev()
    {
        return m_StartPtBottomElev.HasValue;
    }
}

public class NGfc2LineRibbonWin : NGfc2Entity
{
    private double? m_FrameThickness;

    public double getFrameThickness()
    {
        return m_FrameThickness.GetValueOrDefault();
    }
}

public class NGfc2LineSkirt : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBottomElev;
    private double? m_Height;
    private int? m_StartPtBottomElev;
    private double? m_Thickness;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBottomElev(int value)
    {
        m_EndPtBottomElev = value;
    }

    public int getEndPtBottomElev()
    {
        return m_EndPtBottomElev.GetValueOrDefault();
    }

    public bool hasEndPtBottomElev()
    {
        return m_EndPtBottomElev.HasValue;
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

    public void setStartPtBottomElev(int value)
    {
        m_StartPtBottomElev = value;
    }

    public int getStartPtBottomElev()
    {
        return m_StartPtBottomElev.GetValueOrDefault();
    }

    public bool hasStartPtBottomElev()
    {
        return m_StartPtBottomElev.HasValue;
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

public class NGfc2LineStripFD : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBottomElev;
    private int? m_StartPtBottomElev;
    private List<int> m_Units = new List<int>();

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBottomElev(int value)
    {
        m_EndPtBottomElev = value;
    }

    public int getEndPtBottomElev()
    {
        return m_EndPtBottomElev.GetValueOrDefault();
    }

    public bool hasEndPtBottomElev()
    {
        return m_EndPtBottomElev.HasValue;
    }

    public void setStartPtBottomElev(int value)
    {
        m_StartPtBottomElev = value;
    }

    public int getStartPtBottomElev()
    {
        return m_StartPtBottomElev.GetValueOrDefault();
    }

    public bool hasStartPtBottomElev()
    {
        return m_StartPtBottomElev.HasValue;
    }

    public void addUnits(int value)
    {
        m_Units.Add(value);
    }

    public int getUnits(int index)
    {
        return m_Units[index];
    }

    public int getUnitsCount()
    {
        return m_Units.Count;
    }
}

public class NGfc2LineStripFDUnit : NGfc2Entity
{
    private double? m_BottomElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Material;
    private int? m_MortarGrade;
    private int? m_MortarType;
    private double? m_Offset;
    private int? m_Section;

    public void setBottomElev(double value)
    {
        m_BottomElev = value;
    }

    public double getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public int getMortarGrade()
    {
        return m_MortarGrade.GetValueOrDefault();
    }

    public int getMortarType()
    {
        return m_MortarType.GetValueOrDefault();
    }

    public void setOffset(double value)
    {
        m_Offset = value;
    }

    public double getOffset()
    {
        return m_Offset.GetValueOrDefault();
    }

    public bool hasOffset()
    {
        return m_Offset.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }
}

public class NGfc2LineTieBeam : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_EndPtTopElev;
    private int? m_Material;
    private int? m_Section;
    private int? m_StartPtTopElev;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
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
}

public class NGfc2LineWallFaceFinish : NGfc2Entity
{
    private double? m_AxisOffset;
    private int? m_EndPtBottomElev;
    private int? m_EndPtTopElev;
    private NGfc2InnerOuterFlag? m_InnerOuterFlag;
    private int? m_Material;
    private int? m_OriginalMaterial;
    private int? m_StartPtBottomElev;
    private int? m_StartPtTopElev;
    private double? m_Thickness;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBottomElev(int value)
    {
        m_EndPtBottomElev = value;
    }

    public int getEndPtBottomElev()
    {
        return m_EndPtBottomElev.GetValueOrDefault();
    }

    public bool hasEndPtBottomElev()
    {
        return m_EndPtBottomElev.HasValue;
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

    public void setInnerOuterFlag(NGfc2InnerOuterFlag value)
    {
        m_InnerOuterFlag = value;
    }

    public NGfc2InnerOuterFlag getInnerOuterFlag()
    {
        return m_InnerOuterFlag.GetValueOrDefault();
    }

    public bool hasInnerOuterFlag()
    {
        return m_InnerOuterFlag.HasValue;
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

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setStartPtBottomElev(int value)
    {
        m_StartPtBottomElev = value;
    }

    public int getStartPtBottomElev()
    {
        return m_StartPtBottomElev.GetValueOrDefault();
    }

    public bool hasStartPtBottomElev()
    {
        return m_StartPtBottomElev.HasValue;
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

public class NGfc2LinkBeam : NGfc2Entity
{
}

public class NGfc2Lintel : NGfc2Entity
{
}

public class NGfc2MasonryColumn : NGfc2Entity
{
}

public class NGfc2NormalRoof : NGfc2Entity
{
    private double? m_AutoSlabThickness;
    private int? m_RoofAuto;
    private int? m_TopElev;

    public void setAutoSlabThickness(double value)
    {
        m_AutoSlabThickness = value;
    }

    public double getAutoSlabThickness()
    {
        return m_AutoSlabThickness.GetValueOrDefault();
    }

    public bool hasAutoSlabThickness()
    {
        return m_AutoSlabThickness.HasValue;
    }

    public void setRoofAuto(int value)
    {
        m_RoofAuto = value;
    }

    public int getRoofAuto()
    {
        return m_RoofAuto.GetValueOrDefault();
    }

    public bool hasRoofAuto()
    {
        return m_RoofAuto.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2Opening : NGfc2Entity
{
}

public class NGfc2ParametricColumnBase : NGfc2Entity
{
    private int? m_BottomElev;
    private int? m_ColumnBaseType;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private double? m_Height;
    private bool? m_IsEdge;
    private int? m_OriginalMaterial;
    private int? m_SectionHeight1;
    private int? m_SectionHeight2;
    private int? m_SectionWidth1;
    private int? m_SectionWidth2;
    private int? m_TopElev;

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setColumnBaseType(int value)
    {
        m_ColumnBaseType = value;
    }

    public int getColumnBaseType()
    {
        return m_ColumnBaseType.GetValueOrDefault();
    }

    public bool hasColumnBaseType()
    {
        return m_ColumnBaseType.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public void setIsEdge(bool value)
    {
        m_IsEdge = value;
    }

    public bool getIsEdge()
    {
        return m_IsEdge.GetValueOrDefault();
    }

    public bool hasIsEdge()
    {
        return m_IsEdge.HasValue;
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setSectionHeight1(int value)
    {
        m_SectionHeight1 = value;
    }

    public int getSectionHeight1()
    {
        return m_SectionHeight1.GetValueOrDefault();
    }

    public bool hasSectionHeight1()
    {
        return m_SectionHeight1.HasValue;
    }

    public void setSectionHeight2(int value)
    {
        m_SectionHeight2 = value;
    }

    public int getSectionHeight2()
    {
        return m_SectionHeight2.GetValueOrDefault();
    }

    public bool hasSectionHeight2()
    {
        return m_SectionHeight2.HasValue;
    }

    public void setSectionWidth1(int value)
    {
        m_SectionWidth1 = value;
    }

    public int getSectionWidth1()
    {
        return m_SectionWidth1.GetValueOrDefault();
    }

    public bool hasSectionWidth1()
    {
        return m_SectionWidth1.HasValue;
    }

    public void setSectionWidth2(int value)
    {
        m_SectionWidth2 = value;
    }

    public int getSectionWidth2()
    {
        return m_SectionWidth2.GetValueOrDefault();
    }

    public bool hasSectionWidth2()
    {
        return m_SectionWidth2.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2ParametricColumnCap : NGfc2Entity
{
    private int? m_ColumnCapType;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Height1;
    private int? m_Height2;
    private bool? m_IsEdge;
    private int? m_OriginalMaterial;
    private int? m_SectionHeight1;
    private int? m_SectionHeight2;
    private int? m_SectionHeight3;
    private int? m_SectionWidth1;
    private int? m_SectionWidth2;
    private int? m_SectionWidth3;
    private int? m_TopElev;

    public void setColumnCapType(int value)
    {
        m_ColumnCapType = value;
    }

    public int getColumnCapType()
    {
        return m_ColumnCapType.GetValueOrDefault();
    }

    public bool hasColumnCapType()
    {
        return m_ColumnCapType.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setHeight1(int value)
    {
        m_Height1 = value;
    }

    public int getHeight1()
    {
        return m_Height1.GetValueOrDefault();
    }

    public bool hasHeight1()
    {
        return m_Height1.HasValue;
    }

    public void setHeight2(int value)
    {
        m_Height2 = value;
    }

    public int getHeight2()
    {
        return m_Height2.GetValueOrDefault();
    }

    public bool hasHeight2()
    {
        return m_Height2.HasValue;
    }

    public void setIsEdge(bool value)
    {
        m_IsEdge = value;
    }

    public bool getIsEdge()
    {
        return m_IsEdge.GetValueOrDefault();
    }

    public bool hasIsEdge()
    {
        return m_IsEdge.HasValue;
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setSectionHeight1(int value)
    {
        m_SectionHeight1 = value;
    }

    public int getSectionHeight1()
    {
        return m_SectionHeight1.GetValueOrDefault();
    }

    public bool hasSectionHeight1()
    {
        return m_SectionHeight1.HasValue;
    }

    public void setSectionHeight2(int value)
    {
        m_SectionHeight2 = value;
    }

    public int getSectionHeight2()
    {
        return m_SectionHeight2.GetValueOrDefault();
    }

    public bool hasSectionHeight2()
    {
        return m_SectionHeight2.HasValue;
    }

    public void setSectionHeight3(int value)
    {
        m_SectionHeight3 = value;
    }

    public int getSectionHeight3()
    {
        return m_SectionHeight3.GetValueOrDefault();
    }

    public bool hasSectionHeight3()
    {
        return m_SectionHeight3.HasValue;
    }

    public void setSectionWidth1(int value)
    {
        m_SectionWidth1 = value;
    }

    public int getSectionWidth1()
    {
        return m_SectionWidth1.GetValueOrDefault();
    }

    public bool hasSectionWidth1()
    {
        return m_SectionWidth1.HasValue;
    }

    public void setSectionWidth2(int value)
    {
        m_SectionWidth2 = value;
    }

    public int getSectionWidth2()
    {
        return m_SectionWidth2.GetValueOrDefault();
    }

    public bool hasSectionWidth2()
    {
        return m_SectionWidth2.HasValue;
    }

    public void setSectionWidth3(int value)
    {
        m_SectionWidth3 = value;
    }

    public int getSectionWidth3()
    {
        return m_SectionWidth3.GetValueOrDefault();
    }

    public bool hasSectionWidth3()
    {
        return m_SectionWidth3.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2ParametricIsolatedFDUnit : NGfc2Entity
{
    private double? m_BottomElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Material;
    private int? m_MortarGrade;
    private int? m_MortarType;
    private int? m_Params;

    public void setBottomElev(double value)
    {
        m_BottomElev = value;
    }

    public double getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public int getMortarGrade()
    {
        return m_MortarGrade.GetValueOrDefault();
    }

    public int getMortarType()
    {
        return m_MortarType.GetValueOrDefault();
    }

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

public class NGfc2ParametricPileCapUnit : NGfc2Entity
{
    private double? m_BottomElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Material;
    private int? m_MortarGrade;
    private int? m_MortarType;
    private int? m_OriginalMaterial;
    private int? m_Params;

    public void setBottomElev(double value)
    {
        m_BottomElev = value;
    }

    public double getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public int getMortarGrade()
    {
        return m_MortarGrade.GetValueOrDefault();
    }

    public int getMortarType()
    {
        return m_MortarType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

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

public class NGfc2Parapet : NGfc2Entity
{
}

public class NGfc2Pile : NGfc2Entity
{
}

public class NGfc2PileCap : NGfc2Entity
{
}

public class NGfc2PileCapUnit : NGfc2Entity
{
}

public class NGfc2PointColumn : NGfc2Entity
{
    private int? m_BottomElev;
    private NGfc2ColumnType? m_ColumnType;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_NodeHoopBar;
    private int? m_Section;
    private int? m_TopElev;

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setColumnType(NGfc2ColumnType value)
    {
        m_ColumnType = value;
    }

    public NGfc2ColumnType getColumnType()
    {
        return m_ColumnType.GetValueOrDefault();
    }

    public bool hasColumnType()
    {
        return m_ColumnType.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public int getNodeHoopBar()
    {
        return m_NodeHoopBar.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2PointDoor : NGfc2Entity
{
    private double? m_AboveFloorHeight;
    private int? m_FrameOffset;
    private double? m_FrameThickness;
    private bool? m_ObliqueWithWall;
    private int? m_Section;

    public void setAboveFloorHeight(double value)
    {
        m_AboveFloorHeight = value;
    }

    public double getAboveFloorHeight()
    {
        return m_AboveFloorHeight.GetValueOrDefault();
    }

    public bool hasAboveFloorHeight()
    {
        return m_AboveFloorHeight.HasValue;
    }

    public void setFrameOffset(int value)
    {
        m_FrameOffset = value;
    }

    public int getFrameOffset()
    {
        return m_FrameOffset.GetValueOrDefault();
    }

    public bool hasFrameOffset()
    {
        return m_FrameOffset.HasValue;
    }

    public void setFrameThickness(double value)
    {
        m_FrameThickness = value;
    }

    public double getFrameThickness()
    {
        return m_FrameThickness.GetValueOrDefault();
    }

    public bool hasFrameThickness()
    {
        return m_FrameThickness.HasValue;
    }

    public void setObliqueWithWall(bool value)
    {
        m_ObliqueWithWall = value;
    }

    public bool getObliqueWithWall()
    {
        return m_ObliqueWithWall.GetValueOrDefault();
    }

    public bool hasObliqueWithWall()
    {
        return m_ObliqueWithWall.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }
}

public class NGfc2PointIsolatedFD : NGfc2Entity
{
    private int? m_BottomElev;
    private int? m_TopElev;
    private List<int> m_Units = new List<int>();

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }

    public void addUnits(int value)
    {
        m_Units.Add(value);
    }

    public int getUnits(int index)
    {
        return m_Units[index];
    }

    public int getUnitsCount()
    {
        return m_Units.Count;
    }
}

public class NGfc2PointLintel : NGfc2Entity
{
    private double? m_CenterAxisOffSet;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private double? m_EndPtLenInWall;
    private int? m_Material;
    private int? m_OriginalMaterial;
    private NGfc2LintelPosition? m_Position;
    private int? m_Section;
    private double? m_StartPtLenInWall;
    private int? m_TopElev;

    public void setCenterAxisOffSet(double value)
    {
        m_CenterAxisOffSet = value;
    }

    public double getCenterAxisOffSet()
    {
        return m_CenterAxisOffSet.GetValueOrDefault();
    }

    public bool hasCenterAxisOffSet()
    {
        return m_CenterAxisOffSet.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setEndPtLenInWall(double value)
    {
        m_EndPtLenInWall = value;
    }

    public double getEndPtLenInWall()
    {
        return m_EndPtLenInWall.GetValueOrDefault();
    }

    public bool hasEndPtLenInWall()
    {
        return m_EndPtLenInWall.HasValue;
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setPosition(NGfc2LintelPosition value)
    {
        m_Position = value;
    }

    public NGfc2LintelPosition getPosition()
    {
        return m_Position.GetValueOrDefault();
    }

    public bool hasPosition()
    {
        return m_Position.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setStartPtLenInWall(double value)
    {
        m_StartPtLenInWall = value;
    }

    public double getStartPtLenInWall()
    {
        return m_StartPtLenInWall.GetValueOrDefault();
    }

    public bool hasStartPtLenInWall()
    {
        return m_StartPtLenInWall.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2PointMasonryColumn : NGfc2Entity
{
    private int? m_BottomElev;
    private int? m_TopElev;
    private int? m_Section;

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }
}

public class NGfc2PointOpening : NGfc2Entity
{
    private double? m_AboveFloorHeight;
    private bool? m_ObliqueWithWall;
    private int? m_Section;

    public void setAboveFloorHeight(double value)
    {
        m_AboveFloorHeight = value;
    }

    public double getAboveFloorHeight()
    {
        return m_AboveFloorHeight.GetValueOrDefault();
    }

    public bool hasAboveFloorHeight()
    {
        return m_AboveFloorHeight.HasValue;
    }

    public void setObliqueWithWall(bool value)
    {
        m_ObliqueWithWall = value;
    }

    public bool getObliqueWithWall()
    {
        return m_ObliqueWithWall.GetValueOrDefault();
    }

    public bool hasObliqueWithWall()
    {
        return m_ObliqueWithWall.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }
}

public class NGfc2PointPileCap : NGfc2Entity
{
    private int? m_BottomElev;
    private int? m_TopElev;
    private List<int> m_Units = new List<int>();

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }

    public void addUnits(int value)
    {
        m_Units.Add(value);
    }

    public int getUnits(int index)
    {
        return m_Units[index];
    }

    public int getUnitsCount()
    {
        return m_Units.Count;
    }
}

public class NGfc2PointSlabHole : NGfc2Entity
{
    private int? m_Section;

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }
}

public class NGfc2PointTieColumn : NGfc2Entity
{
    private int? m_BottomElev;
    private int? m_TopElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Section;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }

    public void setBottomElev(int value)
    {
        m_BottomElev = value;
    }

    public int getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }
}

public class NGfc2PointWindow : NGfc2Entity
{
    private double? m_AboveFloorHeight;
    private int? m_FrameOffset;
    private double? m_FrameThickness;
    private bool? m_ObliqueWithWall;
    private int? m_Section;

    public void setAboveFloorHeight(double value)
    {
        m_AboveFloorHeight = value;
    }

    public double getAboveFloorHeight()
    {
        return m_AboveFloorHeight.GetValueOrDefault();
    }

    public bool hasAboveFloorHeight()
    {
        return m_AboveFloorHeight.HasValue;
    }

    public void setFrameOffset(int value)
    {
        m_FrameOffset = value;
    }

    public int getFrameOffset()
    {
        return m_FrameOffset.GetValueOrDefault();
    }

    public bool hasFrameOffset()
    {
        return m_FrameOffset.HasValue;
    }

    public void setFrameThickness(double value)
    {
        m_FrameThickness = value;
    }

    public double getFrameThickness()
    {
        return m_FrameThickness.GetValueOrDefault();
    }

    public bool hasFrameThickness()
    {
        return m_FrameThickness.HasValue;
    }

    public void setObliqueWithWall(bool value)
    {
        m_ObliqueWithWall = value;
    }

    public bool getObliqueWithWall()
    {
        return m_ObliqueWithWall.GetValueOrDefault();
    }

    public bool hasObliqueWithWall()
    {
        return m_ObliqueWithWall.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }
}

public class NGfc2PolarAxisGrid : NGfc2Entity
{
    private int? m_InsertPt;
    private int? m_OwnerID;
    private List<int> m_XKJ = new List<int>();
    private List<int> m_ZJS = new List<int>();

    public void setInsertPt(int value)
    {
        m_InsertPt = value;
    }

    public int getInsertPt()
    {
        return m_InsertPt.GetValueOrDefault();
    }

    public bool hasInsertPt()
    {
        return m_InsertPt.HasValue;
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

    public void addXKJ(int value)
    {
        m_XKJ.Add(value);
    }

    public int getXKJ(int index)
    {
        return m_XKJ[index];
    }

    public int getXKJCount()
    {
        return m_XKJ.Count;
    }

    public void addZJS(int value)
    {
        m_ZJS.Add(value);
    }

    public int getZJS(int index)
    {
        return m_ZJS[index];
    }

    public int getZJSCount()
    {
        return m_ZJS.Count;
    }
}

public class NGfc2RaftFD : NGfc2Entity
{
}

public class NGfc2Ramp : NGfc2Entity
{
}

public class NGfc2RibbonWin : NGfc2Entity
{
}

public class NGfc2Roof : NGfc2Entity
{
}

public class NGfc2SectionIsolatedFDUnit : NGfc2Entity
{
    private double? m_BottomElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private double? m_Height;
    private int? m_Material;
    private int? m_MortarGrade;
    private int? m_MortarType;
    private int? m_Section;

    public void setBottomElev(double value)
    {
        m_BottomElev = value;
    }

    public double getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public int getMortarGrade()
    {
        return m_MortarGrade.GetValueOrDefault();
    }

    public int getMortarType()
    {
        return m_MortarType.GetValueOrDefault();
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }
}

public class NGfc2SectionPileCapUnit : NGfc2Entity
{
    private double? m_BottomElev;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private double? m_Height;
    private int? m_Material;
    private int? m_MortarGrade;
    private int? m_MortarType;
    private int? m_OriginalMaterial;
    private int? m_Section;

    public void setBottomElev(double value)
    {
        m_BottomElev = value;
    }

    public double getBottomElev()
    {
        return m_BottomElev.GetValueOrDefault();
    }

    public bool hasBottomElev()
    {
        return m_BottomElev.HasValue;
    }

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public int getMortarGrade()
    {
        return m_MortarGrade.GetValueOrDefault();
    }

    public int getMortarType()
    {
        return m_MortarType.GetValueOrDefault();
    }

    public void setOriginalMaterial(int value)
    {
        m_OriginalMaterial = value;
    }

    public int getOriginalMaterial()
    {
        return m_OriginalMaterial.GetValueOrDefault();
    }

    public bool hasOriginalMaterial()
    {
        return m_OriginalMaterial.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }
}

public class NGfc2SectionSump : NGfc2Entity
{
    private double? m_BottomSlabThick;
    private int? m_ConcGrade;
    private int? m_ConcType;
    private int? m_Material;
    private double? m_Outside;
    private int? m_Section;
    private int? m_SlabTopElev;
    private int? m_SlopeInput;

    public void setBottomSlabThick(double value)
    {
        m_BottomSlabThick = value;
    }

    public double getBottomSlabThick()
    {
        return m_BottomSlabThick.GetValueOrDefault();
    }

    public bool hasBottomSlabThick()
    {
        return m_BottomSlabThick.HasValue;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
    }

    public int getMaterial()
    {
        return m_Material.GetValueOrDefault();
    }

    public void setOutside(double value)
    {
        m_Outside = value;
    }

    public double getOutside()
    {
        return m_Outside.GetValueOrDefault();
    }

    public bool hasOutside()
    {
        return m_Outside.HasValue;
    }

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setSlabTopElev(int value)
    {
        m_SlabTopElev = value;
    }

    public int getSlabTopElev()
    {
        return m_SlabTopElev.GetValueOrDefault();
    }

    public bool hasSlabTopElev()
    {
        return m_SlabTopElev.HasValue;
    }

    public void setSlopeInput(int value)
    {
        m_SlopeInput = value;
    }

    public int getSlopeInput()
    {
        return m_SlopeInput.GetValueOrDefault();
    }

    public bool hasSlopeInput()
    {
        return m_SlopeInput.HasValue;
    }
}

public class NGfc2SectionlPile : NGfc2Entity
{
    private int? m_ConcGrade;
    private int? m_ConcType;
    private double? m_Height;
    private int? m_Section;
    private int? m_TopElev;

    public void setConcGrade(int value)
    {
        m_ConcGrade = value;
    }

    public int getConcGrade()
    {
        return m_ConcGrade.GetValueOrDefault();
    }

    public bool hasConcGrade()
    {
        return m_ConcGrade.HasValue;
    }

    public int getConcType()
    {
        return m_ConcType.GetValueOrDefault();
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

    public void setSection(int value)
    {
        m_Section = value;
    }

    public int getSection()
    {
        return m_Section.GetValueOrDefault();
    }

    public bool hasSection()
    {
        return m_Section.HasValue;
    }

    public void setTopElev(int value)
    {
        m_TopElev = value;
    }

    public int getTopElev()
    {
        return m_TopElev.GetValueOrDefault();
    }

    public bool hasTopElev()
    {
        return m_TopElev.HasValue;
    }
}

public class NGfc2Skirt : NGfc2Entity
{
}

public class NGfc2Slab : NGfc2Entity
{
    private NGfc2SlabType? m_SlabType;

    public void setSlabType(NGfc2SlabType value)
    {
        m_SlabType = value;
    }

    public NGfc2SlabType getSlabType()
    {
        return m_SlabType.GetValueOrDefault();
    }

    public bool hasSlabType()
    {
        return m_SlabType.HasValue;
    }
}

public class NGfc2SlabHole : NGfc2Entity
{
}

public class NGfc2Stair : NGfc2Entity
{
}

public class NGfc2StripFD : NGfc2Entity
{
}

public class NGfc2StripFDUnit : NGfc2Entity
{
}

public class NGfc2Sump : NGfc2Entity
{
}

public class NGfc2SwingWin : NGfc2Entity
{
}

public class NGfc2ThreePointArcAssitAxis : NGfc2Entity
{
    private int? m_AxisNo;
    private NGfc2AxisNoPosEnum? m_AxisNoPos;
    private int? m_RefPoint1;
    private int? m_RefPoint2;
    private int? m_RefPoint3;

    public void setAxisNo(int value)
    {
        m_AxisNo = value;
    }

    public int getAxisNo()
    {
        return m_AxisNo.GetValueOrDefault();
    }

    public bool hasAxisNo()
    {
        return m_AxisNo.HasValue;
    }

    public void setAxisNoPos(NGfc2AxisNoPosEnum value)
    {
        m_AxisNoPos = value;
    }

    public NGfc2AxisNoPosEnum getAxisNoPos()
    {
        return m_AxisNoPos.GetValueOrDefault();
    }

    public bool hasAxisNoPos()
    {
        return m_AxisNoPos.HasValue;
    }

    public void setRefPoint1(int value)
    {
        m_RefPoint1 = value;
    }

    public int getRefPoint1()
    {
        return m_RefPoint1.GetValueOrDefault();
    }

    public bool hasRefPoint1()
    {
        return m_RefPoint1.HasValue;
    }

    public void setRefPoint2(int value)
    {
        m_RefPoint2 = value;
    }

    public int getRefPoint2()
    {
        return m_RefPoint2.GetValueOrDefault();
    }

    public bool hasRefPoint2()
    {
        return m_RefPoint2.HasValue;
    }

    public void setRefPoint3(int value)
    {
        m_RefPoint3 = value;
    }

    public int getRefPoint3()
    {
        return m_RefPoint3.GetValueOrDefault();
    }

    public bool hasRefPoint3()
    {
        return m_RefPoint3.HasValue;
    }
}

public class NGfc2TieBeam : NGfc2Entity
{
}

public class NGfc2TieColumn : NGfc2Entity
{
}

public class NGfc2TwoPointAssitAxis : NGfc2Entity
{
    private int? m_AxisNo;
    private NGfc2AxisNoPosEnum? m_AxisNoPos;

    public void setAxisNo(int value)
    {
        m_AxisNo = value;
    }

    public int getAxisNo()
    {
        return m_AxisNo.GetValueOrDefault();
    }

    public bool hasAxisNo()
    {
        return m_AxisNo.HasValue;
    }

    public void setAxisNoPos(NGfc2AxisNoPosEnum value)
    {
        m_AxisNoPos = value;
    }

    public NGfc2AxisNoPosEnum getAxisNoPos()
    {
        return m_AxisNoPos.GetValueOrDefault();
    }

    public bool hasAxisNoPos()
    {
        return m_AxisNoPos.HasValue;
    }
}

public class NGfc2WallFaceFinish : NGfc2Entity
{
}

public class NGfc2Window : NGfc2Entity
{
}

public class NGfc2LineDado : NGfc2Dado
{
    private double? m_AxisOffset;
    private int? m_EndPtBottomElev;
    private double? m_Height;
    private int? m_StartPtBottomElev;
    private double? m_Thickness;

    public void setAxisOffset(double value)
    {
        m_AxisOffset = value;
    }

    public double getAxisOffset()
    {
        return m_AxisOffset.GetValueOrDefault();
    }

    public bool hasAxisOffset()
    {
        return m_AxisOffset.HasValue;
    }

    public void setEndPtBottomElev(int value)
    {
        m_EndPtBottomElev = value;
    }

    public int getEndPtBottomElev()
    {
        return m_EndPtBottomElev.GetValueOrDefault();
    }

    public bool hasEndPtBottomElev()
    {
        return m_EndPtBottomElev.HasValue;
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

    public void setStartPtBottomElev(int value)
    {
        m_StartPtBottomElev = value;
    }

    public int getStartPtBottomElev()
    {
        return m_StartPtBottomElev.GetValueOrDefault();
    }

    public bool hasStartPtBottomElev()
    {
        return m_StartPtBottomElev.HasValue;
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
