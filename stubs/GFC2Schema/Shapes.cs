// Stand-in for the GFC2 schema's shape classes, which place an element's geometry.
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using System.Collections.Generic;
using braletor.objectbufnet;

public class NGfc2Shape : Entity
{
    public unsafe NGfc2Shape()
    {
        m_pEntity = NativeEntity.Pin(this);
    }
}

public class NGfc2CustomPointShape : NGfc2Shape
{
    private double? m_Angle;
    private int? m_Body;
    private int? m_InsertPt;
    private int? m_LocalCoordinate;
    private bool? m_MirrorFlag;

    public void setAngle(double value)
    {
        m_Angle = value;
    }

    public double getAngle()
    {
        return m_Angle.GetValueOrDefault();
    }

    public bool hasAngle()
    {
        return m_Angle.HasValue;
    }

    public void setBody(int value)
    {
        m_Body = value;
    }

    public int getBody()
    {
        return m_Body.GetValueOrDefault();
    }

    public bool hasBody()
    {
        return m_Body.HasValue;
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

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }

    public void setMirrorFlag(bool value)
    {
        m_MirrorFlag = value;
    }

    public bool getMirrorFlag()
    {
        return m_MirrorFlag.GetValueOrDefault();
    }

    public bool hasMirrorFlag()
    {
        return m_MirrorFlag.HasValue;
    }
}

public class NGfc2FaceShape : NGfc2Shape
{
    private int? m_FaceInfo;
    private int? m_LocalCoordinate;
    private int? m_Poly;
    private double? m_Thickness;

    public void setFaceInfo(int value)
    {
        m_FaceInfo = value;
    }

    public int getFaceInfo()
    {
        return m_FaceInfo.GetValueOrDefault();
    }

    public bool hasFaceInfo()
    {
        return m_FaceInfo.HasValue;
    }

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }

    public void setPoly(int value)
    {
        m_Poly = value;
    }

    public int getPoly()
    {
        return m_Poly.GetValueOrDefault();
    }

    public bool hasPoly()
    {
        return m_Poly.HasValue;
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

public class NGfc2LineShape : NGfc2Shape
{
    private int? m_ArcInfo;
    private double? m_E_S_Elevation;
    private double? m_EndPtHeight;
    private double? m_LeftWidth;
    private int? m_Line;
    private int? m_LocalCoordinate;
    private double? m_StartPtHeight;
    private double? m_Width;

    public void setArcInfo(int value)
    {
        m_ArcInfo = value;
    }

    public int getArcInfo()
    {
        return m_ArcInfo.GetValueOrDefault();
    }

    public bool hasArcInfo()
    {
        return m_ArcInfo.HasValue;
    }

    public void setE_S_Elevation(double value)
    {
        m_E_S_Elevation = value;
    }

    public double getE_S_Elevation()
    {
        return m_E_S_Elevation.GetValueOrDefault();
    }

    public bool hasE_S_Elevation()
    {
        return m_E_S_Elevation.HasValue;
    }

    public void setEndPtHeight(double value)
    {
        m_EndPtHeight = value;
    }

    public double getEndPtHeight()
    {
        return m_EndPtHeight.GetValueOrDefault();
    }

    public bool hasEndPtHeight()
    {
        return m_EndPtHeight.HasValue;
    }

    public void setLeftWidth(double value)
    {
        m_LeftWidth = value;
    }

    public double getLeftWidth()
    {
        return m_LeftWidth.GetValueOrDefault();
    }

    public bool hasLeftWidth()
    {
        return m_LeftWidth.HasValue;
    }

    public void setLine(int value)
    {
        m_Line = value;
    }

    public int getLine()
    {
        return m_Line.GetValueOrDefault();
    }

    public bool hasLine()
    {
        return m_Line.HasValue;
    }

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }

    public void setStartPtHeight(double value)
    {
        m_StartPtHeight = value;
    }

    public double getStartPtHeight()
    {
        return m_StartPtHeight.GetValueOrDefault();
    }

    public bool hasStartPtHeight()
    {
        return m_StartPtHeight.HasValue;
    }

    public void setWidth(double value)
    {
        m_Width = value;
    }

    public double getWidth()
    {
        return m_Width.GetValueOrDefault();
    }

    public bool hasWidth()
    {
        return m_Width.HasValue;
    }
}

public class NGfc2LineShape2d : NGfc2Shape
{
    private int? m_Line;
    private int? m_LocalCoordinate;

    public void setLine(int value)
    {
        m_Line = value;
    }

    public int getLine()
    {
        return m_Line.GetValueOrDefault();
    }

    public bool hasLine()
    {
        return m_Line.HasValue;
    }

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }
}

public class NGfc2PointShape : NGfc2Shape
{
    private double? m_Angle;
    private double? m_Height;
    private int? m_InsertPt;
    private bool? m_MirrorFlag;
    private int? m_ObliqueDir;

    public void setAngle(double value)
    {
        m_Angle = value;
    }

    public double getAngle()
    {
        return m_Angle.GetValueOrDefault();
    }

    public bool hasAngle()
    {
        return m_Angle.HasValue;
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

    public void setMirrorFlag(bool value)
    {
        m_MirrorFlag = value;
    }

    public bool getMirrorFlag()
    {
        return m_MirrorFlag.GetValueOrDefault();
    }

    public bool hasMirrorFlag()
    {
        return m_MirrorFlag.HasValue;
    }

    public void setObliqueDir(int value)
    {
        m_ObliqueDir = value;
    }

    public int getObliqueDir()
    {
        return m_ObliqueDir.GetValueOrDefault();
    }

    public bool hasObliqueDir()
    {
        return m_ObliqueDir.HasValue;
    }
}

public class NGfc2PointShape2d : NGfc2Shape
{
    private double? m_Angle;
    private int? m_Elev;
    private int? m_InsertPt;
    private int? m_LocalCoordinate;
    private bool? m_MirrorFlag;

    public void setAngle(double value)
    {
        m_Angle = value;
    }

    public double getAngle()
    {
        return m_Angle.GetValueOrDefault();
    }

    public bool hasAngle()
    {
        return m_Angle.HasValue;
    }

    public void setElev(int value)
    {
        m_Elev = value;
    }

    public int getElev()
    {
        return m_Elev.GetValueOrDefault();
    }

    public bool hasElev()
    {
        return m_Elev.HasValue;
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

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }

    public void setMirrorFlag(bool value)
    {
        m_MirrorFlag = value;
    }

    public bool getMirrorFlag()
    {
        return m_MirrorFlag.GetValueOrDefault();
    }

    public bool hasMirrorFlag()
    {
        return m_MirrorFlag.HasValue;
    }
}

public class NGfc2SectionLineShape : NGfc2Shape
{
    private double? m_Angle;
    private double? m_E_S_Elevation;
    private double? m_LeftWidth;
    private int? m_Line;
    private int? m_LocalCoordinate;
    private bool? m_MirrorFlag;
    private double? m_Width;

    public void setAngle(double value)
    {
        m_Angle = value;
    }

    public double getAngle()
    {
        return m_Angle.GetValueOrDefault();
    }

    public bool hasAngle()
    {
        return m_Angle.HasValue;
    }

    public void setE_S_Elevation(double value)
    {
        m_E_S_Elevation = value;
    }

    public double getE_S_Elevation()
    {
        return m_E_S_Elevation.GetValueOrDefault();
    }

    public bool hasE_S_Elevation()
    {
        return m_E_S_Elevation.HasValue;
    }

    public void setLeftWidth(double value)
    {
        m_LeftWidth = value;
    }

    public double getLeftWidth()
    {
        return m_LeftWidth.GetValueOrDefault();
    }

    public bool hasLeftWidth()
    {
        return m_LeftWidth.HasValue;
    }

    public void setLine(int value)
    {
        m_Line = value;
    }

    public int getLine()
    {
        return m_Line.GetValueOrDefault();
    }

    public bool hasLine()
    {
        return m_Line.HasValue;
    }

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }

    public void setMirrorFlag(bool value)
    {
        m_MirrorFlag = value;
    }

    public bool getMirrorFlag()
    {
        return m_MirrorFlag.GetValueOrDefault();
    }

    public bool hasMirrorFlag()
    {
        return m_MirrorFlag.HasValue;
    }

    public void setWidth(double value)
    {
        m_Width = value;
    }

    public double getWidth()
    {
        return m_Width.GetValueOrDefault();
    }

    public bool hasWidth()
    {
        return m_Width.HasValue;
    }
}

public class NGfc2SectionPointShape : NGfc2Shape
{
    private double? m_Angle;
    private List<int> m_EdgeDatas = new List<int>();
    private int? m_InsertPt;
    private int? m_LocalCoordinate;
    private bool? m_MirrorFlag;
    private int? m_Poly;

    public void setAngle(double value)
    {
        m_Angle = value;
    }

    public double getAngle()
    {
        return m_Angle.GetValueOrDefault();
    }

    public bool hasAngle()
    {
        return m_Angle.HasValue;
    }

    public void addEdgeDatas(int value)
    {
        m_EdgeDatas.Add(value);
    }

    public int getEdgeDatas(int index)
    {
        return m_EdgeDatas[index];
    }

    public int getEdgeDatasCount()
    {
        return m_EdgeDatas.Count;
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

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }

    public void setMirrorFlag(bool value)
    {
        m_MirrorFlag = value;
    }

    public bool getMirrorFlag()
    {
        return m_MirrorFlag.GetValueOrDefault();
    }

    public bool hasMirrorFlag()
    {
        return m_MirrorFlag.HasValue;
    }

    public void setPoly(int value)
    {
        m_Poly = value;
    }

    public int getPoly()
    {
        return m_Poly.GetValueOrDefault();
    }

    public bool hasPoly()
    {
        return m_Poly.HasValue;
    }
}

public class NGfc2SolidShape : NGfc2Shape
{
    private int? m_Body;
    private int? m_LocalCoordinate;

    public void setBody(int value)
    {
        m_Body = value;
    }

    public int getBody()
    {
        return m_Body.GetValueOrDefault();
    }

    public bool hasBody()
    {
        return m_Body.HasValue;
    }

    public void setLocalCoordinate(int value)
    {
        m_LocalCoordinate = value;
    }

    public int getLocalCoordinate()
    {
        return m_LocalCoordinate.GetValueOrDefault();
    }

    public bool hasLocalCoordinate()
    {
        return m_LocalCoordinate.HasValue;
    }
}
