// Stand-in for the GFC2 schema's geometry classes: points, vectors, curves, surfaces, faces, loops and bodies.
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using System.Collections.Generic;
using braletor.objectbufnet;

public class NGfc2Arc2d : Entity
{
    private int? m_CenterPt;
    private int? m_ClockSign;
    private double? m_Radius;
    private int? m_Range;

    public unsafe NGfc2Arc2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCenterPt(int value)
    {
        m_CenterPt = value;
    }

    public int getCenterPt()
    {
        return m_CenterPt.GetValueOrDefault();
    }

    public bool hasCenterPt()
    {
        return m_CenterPt.HasValue;
    }

    public void setClockSign(int value)
    {
        m_ClockSign = value;
    }

    public int getClockSign()
    {
        return m_ClockSign.GetValueOrDefault();
    }

    public bool hasClockSign()
    {
        return m_ClockSign.HasValue;
    }

    public void setRadius(double value)
    {
        m_Radius = value;
    }

    public double getRadius()
    {
        return m_Radius.GetValueOrDefault();
    }

    public bool hasRadius()
    {
        return m_Radius.HasValue;
    }

    public void setRange(int value)
    {
        m_Range = value;
    }

    public int getRange()
    {
        return m_Range.GetValueOrDefault();
    }

    public bool hasRange()
    {
        return m_Range.HasValue;
    }
}

public class NGfc2Bevel : Entity
{
    private int? m_Coord;
    private int? m_Curve;
    private double? m_Height;
    private int? m_RangeV;

    public unsafe NGfc2Bevel()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCoord(int value)
    {
        m_Coord = value;
    }

    public int getCoord()
    {
        return m_Coord.GetValueOrDefault();
    }

    public bool hasCoord()
    {
        return m_Coord.HasValue;
    }

    public void setCurve(int value)
    {
        m_Curve = value;
    }

    public int getCurve()
    {
        return m_Curve.GetValueOrDefault();
    }

    public bool hasCurve()
    {
        return m_Curve.HasValue;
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

    public void setRangeV(int value)
    {
        m_RangeV = value;
    }

    public int getRangeV()
    {
        return m_RangeV.GetValueOrDefault();
    }

    public bool hasRangeV()
    {
        return m_RangeV.HasValue;
    }
}

public class NGfc2Box3d : Entity
{
    private int? m_Max;
    private int? m_Min;

    public unsafe NGfc2Box3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setMax(int value)
    {
        m_Max = value;
    }

    public int getMax()
    {
        return m_Max.GetValueOrDefault();
    }

    public bool hasMax()
    {
        return m_Max.HasValue;
    }

    public void setMin(int value)
    {
        m_Min = value;
    }

    public int getMin()
    {
        return m_Min.GetValueOrDefault();
    }

    public bool hasMin()
    {
        return m_Min.HasValue;
    }
}

public class NGfc2BrepBody : Entity
{
    private List<int> m_Edges = new List<int>();
    private List<int> m_Faces = new List<int>();

    public unsafe NGfc2BrepBody()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addEdges(int value)
    {
        m_Edges.Add(value);
    }

    public int getEdges(int index)
    {
        return m_Edges[index];
    }

    public int getEdgesCount()
    {
        return m_Edges.Count;
    }

    public void addFaces(int value)
    {
        m_Faces.Add(value);
    }

    public int getFaces(int index)
    {
        return m_Faces[index];
    }

    public int getFacesCount()
    {
        return m_Faces.Count;
    }
}

public class NGfc2CoedgeList : Entity
{
    private List<int> m_Coedges = new List<int>();

    public unsafe NGfc2CoedgeList()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addCoedges(int value)
    {
        m_Coedges.Add(value);
    }

    public int getCoedges(int index)
    {
        return m_Coedges[index];
    }

    public int getCoedgesCount()
    {
        return m_Coedges.Count;
    }
}

public class NGfc2Coordinates2d : Entity
{
    private int? m_Origin;
    private int? m_X;
    private int? m_Y;

    public unsafe NGfc2Coordinates2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setOrigin(int value)
    {
        m_Origin = value;
    }

    public int getOrigin()
    {
        return m_Origin.GetValueOrDefault();
    }

    public bool hasOrigin()
    {
        return m_Origin.HasValue;
    }

    public void setX(int value)
    {
        m_X = value;
    }

    public int getX()
    {
        return m_X.GetValueOrDefault();
    }

    public bool hasX()
    {
        return m_X.HasValue;
    }

    public void setY(int value)
    {
        m_Y = value;
    }

    public int getY()
    {
        return m_Y.GetValueOrDefault();
    }

    public bool hasY()
    {
        return m_Y.HasValue;
    }
}

public class NGfc2Coordinates3d : Entity
{
    private int? m_Origin;
    private int? m_X;
    private int? m_Y;
    private int? m_Z;

    public unsafe NGfc2Coordinates3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setOrigin(int value)
    {
        m_Origin = value;
    }

    public int getOrigin()
    {
        return m_Origin.GetValueOrDefault();
    }

    public bool hasOrigin()
    {
        return m_Origin.HasValue;
    }

    public void setX(int value)
    {
        m_X = value;
    }

    public int getX()
    {
        return m_X.GetValueOrDefault();
    }

    public bool hasX()
    {
        return m_X.HasValue;
    }

    public void setY(int value)
    {
        m_Y = value;
    }

    public int getY()
    {
        return m_Y.GetValueOrDefault();
    }

    public bool hasY()
    {
        return m_Y.HasValue;
    }

    public void setZ(int value)
    {
        m_Z = value;
    }

    public int getZ()
    {
        return m_Z.GetValueOrDefault();
    }

    public bool hasZ()
    {
        return m_Z.HasValue;
    }
}

public class NGfc2Cylinder : Entity
{
    private int? m_Coord;
    private int? m_Curve;
    private int? m_RangeV;

    public unsafe NGfc2Cylinder()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCoord(int value)
    {
        m_Coord = value;
    }

    public int getCoord()
    {
        return m_Coord.GetValueOrDefault();
    }

    public bool hasCoord()
    {
        return m_Coord.HasValue;
    }

    public void setCurve(int value)
    {
        m_Curve = value;
    }

    public int getCurve()
    {
        return m_Curve.GetValueOrDefault();
    }

    public bool hasCurve()
    {
        return m_Curve.HasValue;
    }

    public void setRangeV(int value)
    {
        m_RangeV = value;
    }

    public int getRangeV()
    {
        return m_RangeV.GetValueOrDefault();
    }

    public bool hasRangeV()
    {
        return m_RangeV.HasValue;
    }
}

public class NGfc2Edge : Entity
{
    private int? m_CoedgeIndex1;
    private int? m_CoedgeIndex2;
    private int? m_Curve;
    private int? m_FaceIndex1;
    private int? m_FaceIndex2;
    private int? m_LoopIndex1;
    private int? m_LoopIndex2;

    public unsafe NGfc2Edge()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCoedgeIndex1(int value)
    {
        m_CoedgeIndex1 = value;
    }

    public int getCoedgeIndex1()
    {
        return m_CoedgeIndex1.GetValueOrDefault();
    }

    public bool hasCoedgeIndex1()
    {
        return m_CoedgeIndex1.HasValue;
    }

    public void setCoedgeIndex2(int value)
    {
        m_CoedgeIndex2 = value;
    }

    public int getCoedgeIndex2()
    {
        return m_CoedgeIndex2.GetValueOrDefault();
    }

    public bool hasCoedgeIndex2()
    {
        return m_CoedgeIndex2.HasValue;
    }

    public void setCurve(int value)
    {
        m_Curve = value;
    }

    public int getCurve()
    {
        return m_Curve.GetValueOrDefault();
    }

    public bool hasCurve()
    {
        return m_Curve.HasValue;
    }

    public void setFaceIndex1(int value)
    {
        m_FaceIndex1 = value;
    }

    public int getFaceIndex1()
    {
        return m_FaceIndex1.GetValueOrDefault();
    }

    public bool hasFaceIndex1()
    {
        return m_FaceIndex1.HasValue;
    }

    public void setFaceIndex2(int value)
    {
        m_FaceIndex2 = value;
    }

    public int getFaceIndex2()
    {
        return m_FaceIndex2.GetValueOrDefault();
    }

    public bool hasFaceIndex2()
    {
        return m_FaceIndex2.HasValue;
    }

    public void setLoopIndex1(int value)
    {
        m_LoopIndex1 = value;
    }

    public int getLoopIndex1()
    {
        return m_LoopIndex1.GetValueOrDefault();
    }

    public bool hasLoopIndex1()
    {
        return m_LoopIndex1.HasValue;
    }

    public void setLoopIndex2(int value)
    {
        m_LoopIndex2 = value;
    }

    public int getLoopIndex2()
    {
        return m_LoopIndex2.GetValueOrDefault();
    }

    public bool hasLoopIndex2()
    {
        return m_LoopIndex2.HasValue;
    }
}

public class NGfc2EdgeData : Entity
{
    private int? m_BaseType;
    private int? m_EdgeIndex;
    private int? m_LoopIndex;
    private int? m_Param;
    private int? m_Type;

    public unsafe NGfc2EdgeData()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setBaseType(int value)
    {
        m_BaseType = value;
    }

    public int getBaseType()
    {
        return m_BaseType.GetValueOrDefault();
    }

    public bool hasBaseType()
    {
        return m_BaseType.HasValue;
    }

    public void setEdgeIndex(int value)
    {
        m_EdgeIndex = value;
    }

    public int getEdgeIndex()
    {
        return m_EdgeIndex.GetValueOrDefault();
    }

    public bool hasEdgeIndex()
    {
        return m_EdgeIndex.HasValue;
    }

    public void setLoopIndex(int value)
    {
        m_LoopIndex = value;
    }

    public int getLoopIndex()
    {
        return m_LoopIndex.GetValueOrDefault();
    }

    public bool hasLoopIndex()
    {
        return m_LoopIndex.HasValue;
    }

    public void setParam(int value)
    {
        m_Param = value;
    }

    public int getParam()
    {
        return m_Param.GetValueOrDefault();
    }

    public bool hasParam()
    {
        return m_Param.HasValue;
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

public class NGfc2EdgeInfo : Entity
{
}

public class NGfc2Ellipse2d : Entity
{
    private int? m_CenterPt;
    private int? m_ClockSign;
    private int? m_MajorAxis;
    private int? m_Range;
    private double? m_dMajorRad;
    private double? m_dMinorRad;

    public unsafe NGfc2Ellipse2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCenterPt(int value)
    {
        m_CenterPt = value;
    }

    public int getCenterPt()
    {
        return m_CenterPt.GetValueOrDefault();
    }

    public bool hasCenterPt()
    {
        return m_CenterPt.HasValue;
    }

    public void setClockSign(int value)
    {
        m_ClockSign = value;
    }

    public int getClockSign()
    {
        return m_ClockSign.GetValueOrDefault();
    }

    public bool hasClockSign()
    {
        return m_ClockSign.HasValue;
    }

    public void setMajorAxis(int value)
    {
        m_MajorAxis = value;
    }

    public int getMajorAxis()
    {
        return m_MajorAxis.GetValueOrDefault();
    }

    public bool hasMajorAxis()
    {
        return m_MajorAxis.HasValue;
    }

    public void setRange(int value)
    {
        m_Range = value;
    }

    public int getRange()
    {
        return m_Range.GetValueOrDefault();
    }

    public bool hasRange()
    {
        return m_Range.HasValue;
    }

    public void setdMajorRad(double value)
    {
        m_dMajorRad = value;
    }

    public double getdMajorRad()
    {
        return m_dMajorRad.GetValueOrDefault();
    }

    public bool hasdMajorRad()
    {
        return m_dMajorRad.HasValue;
    }

    public void setdMinorRad(double value)
    {
        m_dMinorRad = value;
    }

    public double getdMinorRad()
    {
        return m_dMinorRad.GetValueOrDefault();
    }

    public bool hasdMinorRad()
    {
        return m_dMinorRad.HasValue;
    }
}

public class NGfc2ExtrudedBody : Entity
{
    private int? m_Coordinate;
    private double? m_Length;
    private int? m_Section;

    public unsafe NGfc2ExtrudedBody()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCoordinate(int value)
    {
        m_Coordinate = value;
    }

    public int getCoordinate()
    {
        return m_Coordinate.GetValueOrDefault();
    }

    public bool hasCoordinate()
    {
        return m_Coordinate.HasValue;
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

public class NGfc2Face : Entity
{
    private int? m_Box;
    private int? m_Index;
    private List<int> m_LoopExs = new List<int>();
    private bool? m_SameDir;
    private int? m_Surface;

    public unsafe NGfc2Face()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setBox(int value)
    {
        m_Box = value;
    }

    public int getBox()
    {
        return m_Box.GetValueOrDefault();
    }

    public bool hasBox()
    {
        return m_Box.HasValue;
    }

    public void setIndex(int value)
    {
        m_Index = value;
    }

    public int getIndex()
    {
        return m_Index.GetValueOrDefault();
    }

    public bool hasIndex()
    {
        return m_Index.HasValue;
    }

    public void addLoopExs(int value)
    {
        m_LoopExs.Add(value);
    }

    public int getLoopExs(int index)
    {
        return m_LoopExs[index];
    }

    public int getLoopExsCount()
    {
        return m_LoopExs.Count;
    }

    public void setSameDir(bool value)
    {
        m_SameDir = value;
    }

    public bool getSameDir()
    {
        return m_SameDir.GetValueOrDefault();
    }

    public bool hasSameDir()
    {
        return m_SameDir.HasValue;
    }

    public void setSurface(int value)
    {
        m_Surface = value;
    }

    public int getSurface()
    {
        return m_Surface.GetValueOrDefault();
    }

    public bool hasSurface()
    {
        return m_Surface.HasValue;
    }
}

public class NGfc2FaceArchInfo : Entity
{
    private int? m_AxialLine;
    private bool? m_CheckInnerChord;
    private double? m_Chord;
    private bool? m_DefineByRadius;
    private double? m_Height;
    private double? m_Radius;

    public unsafe NGfc2FaceArchInfo()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setAxialLine(int value)
    {
        m_AxialLine = value;
    }

    public int getAxialLine()
    {
        return m_AxialLine.GetValueOrDefault();
    }

    public bool hasAxialLine()
    {
        return m_AxialLine.HasValue;
    }

    public void setCheckInnerChord(bool value)
    {
        m_CheckInnerChord = value;
    }

    public bool getCheckInnerChord()
    {
        return m_CheckInnerChord.GetValueOrDefault();
    }

    public bool hasCheckInnerChord()
    {
        return m_CheckInnerChord.HasValue;
    }

    public void setChord(double value)
    {
        m_Chord = value;
    }

    public double getChord()
    {
        return m_Chord.GetValueOrDefault();
    }

    public bool hasChord()
    {
        return m_Chord.HasValue;
    }

    public void setDefineByRadius(bool value)
    {
        m_DefineByRadius = value;
    }

    public bool getDefineByRadius()
    {
        return m_DefineByRadius.GetValueOrDefault();
    }

    public bool hasDefineByRadius()
    {
        return m_DefineByRadius.HasValue;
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

    public void setRadius(double value)
    {
        m_Radius = value;
    }

    public double getRadius()
    {
        return m_Radius.GetValueOrDefault();
    }

    public bool hasRadius()
    {
        return m_Radius.HasValue;
    }
}

public class NGfc2FaceConeInfo : Entity
{
    private int? m_CenterPoint;
    private double? m_Chord;
    private double? m_Height;

    public unsafe NGfc2FaceConeInfo()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setCenterPoint(int value)
    {
        m_CenterPoint = value;
    }

    public int getCenterPoint()
    {
        return m_CenterPoint.GetValueOrDefault();
    }

    public bool hasCenterPoint()
    {
        return m_CenterPoint.HasValue;
    }

    public void setChord(double value)
    {
        m_Chord = value;
    }

    public double getChord()
    {
        return m_Chord.GetValueOrDefault();
    }

    public bool hasChord()
    {
        return m_Chord.HasValue;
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
}

public class NGfc2HermiteCtrlPt2d : Entity
{
    private double? m_Parameter;
    private int? m_Point;
    private int? m_Tangent;

    public unsafe NGfc2HermiteCtrlPt2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setParameter(double value)
    {
        m_Parameter = value;
    }

    public double getParameter()
    {
        return m_Parameter.GetValueOrDefault();
    }

    public bool hasParameter()
    {
        return m_Parameter.HasValue;
    }

    public void setPoint(int value)
    {
        m_Point = value;
    }

    public int getPoint()
    {
        return m_Point.GetValueOrDefault();
    }

    public bool hasPoint()
    {
        return m_Point.HasValue;
    }

    public void setTangent(int value)
    {
        m_Tangent = value;
    }

    public int getTangent()
    {
        return m_Tangent.GetValueOrDefault();
    }

    public bool hasTangent()
    {
        return m_Tangent.HasValue;
    }
}

public class NGfc2HermiteCtrlPt3d : Entity
{
    private double? m_Parameter;
    private int? m_Point;
    private int? m_Tangent;

    public unsafe NGfc2HermiteCtrlPt3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setParameter(double value)
    {
        m_Parameter = value;
    }

    public double getParameter()
    {
        return m_Parameter.GetValueOrDefault();
    }

    public bool hasParameter()
    {
        return m_Parameter.HasValue;
    }

    public void setPoint(int value)
    {
        m_Point = value;
    }

    public int getPoint()
    {
        return m_Point.GetValueOrDefault();
    }

    public bool hasPoint()
    {
        return m_Point.HasValue;
    }

    public void setTangent(int value)
    {
        m_Tangent = value;
    }

    public int getTangent()
    {
        return m_Tangent.GetValueOrDefault();
    }

    public bool hasTangent()
    {
        return m_Tangent.HasValue;
    }
}

public class NGfc2HermiteCurve2d : Entity
{
    private List<int> m_CtrlPts = new List<int>();

    public unsafe NGfc2HermiteCurve2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addCtrlPts(int value)
    {
        m_CtrlPts.Add(value);
    }

    public int getCtrlPts(int index)
    {
        return m_CtrlPts[index];
    }

    public int getCtrlPtsCount()
    {
        return m_CtrlPts.Count;
    }
}

public class NGfc2HermiteCurve3d : Entity
{
    private List<int> m_CtrlPts = new List<int>();

    public unsafe NGfc2HermiteCurve3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addCtrlPts(int value)
    {
        m_CtrlPts.Add(value);
    }

    public int getCtrlPts(int index)
    {
        return m_CtrlPts[index];
    }

    public int getCtrlPtsCount()
    {
        return m_CtrlPts.Count;
    }
}

public class NGfc2Intervald : Entity
{
    private double? m_Max;
    private double? m_Min;

    public unsafe NGfc2Intervald()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setMax(double value)
    {
        m_Max = value;
    }

    public double getMax()
    {
        return m_Max.GetValueOrDefault();
    }

    public bool hasMax()
    {
        return m_Max.HasValue;
    }

    public void setMin(double value)
    {
        m_Min = value;
    }

    public double getMin()
    {
        return m_Min.GetValueOrDefault();
    }

    public bool hasMin()
    {
        return m_Min.HasValue;
    }
}

public class NGfc2Line2d : Entity
{
    private int? m_EndPt;
    private int? m_StartPt;

    public unsafe NGfc2Line2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setEndPt(int value)
    {
        m_EndPt = value;
    }

    public int getEndPt()
    {
        return m_EndPt.GetValueOrDefault();
    }

    public bool hasEndPt()
    {
        return m_EndPt.HasValue;
    }

    public void setStartPt(int value)
    {
        m_StartPt = value;
    }

    public int getStartPt()
    {
        return m_StartPt.GetValueOrDefault();
    }

    public bool hasStartPt()
    {
        return m_StartPt.HasValue;
    }
}

public class NGfc2Line3d : Entity
{
    private int? m_EndPt;
    private int? m_StartPt;

    public unsafe NGfc2Line3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setEndPt(int value)
    {
        m_EndPt = value;
    }

    public int getEndPt()
    {
        return m_EndPt.GetValueOrDefault();
    }

    public bool hasEndPt()
    {
        return m_EndPt.HasValue;
    }

    public void setStartPt(int value)
    {
        m_StartPt = value;
    }

    public int getStartPt()
    {
        return m_StartPt.GetValueOrDefault();
    }

    public bool hasStartPt()
    {
        return m_StartPt.HasValue;
    }
}

public class NGfc2LineArcInfo : Entity
{
    private double? m_ArchHeight;
    private int? m_BasePoint;
    private bool? m_DefineByRadius;
    private double? m_HalfChordLength;
    private double? m_Radius;

    public unsafe NGfc2LineArcInfo()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setArchHeight(double value)
    {
        m_ArchHeight = value;
    }

    public double getArchHeight()
    {
        return m_ArchHeight.GetValueOrDefault();
    }

    public bool hasArchHeight()
    {
        return m_ArchHeight.HasValue;
    }

    public void setBasePoint(int value)
    {
        m_BasePoint = value;
    }

    public int getBasePoint()
    {
        return m_BasePoint.GetValueOrDefault();
    }

    public bool hasBasePoint()
    {
        return m_BasePoint.HasValue;
    }

    public void setDefineByRadius(bool value)
    {
        m_DefineByRadius = value;
    }

    public bool getDefineByRadius()
    {
        return m_DefineByRadius.GetValueOrDefault();
    }

    public bool hasDefineByRadius()
    {
        return m_DefineByRadius.HasValue;
    }

    public void setHalfChordLength(double value)
    {
        m_HalfChordLength = value;
    }

    public double getHalfChordLength()
    {
        return m_HalfChordLength.GetValueOrDefault();
    }

    public bool hasHalfChordLength()
    {
        return m_HalfChordLength.HasValue;
    }

    public void setRadius(double value)
    {
        m_Radius = value;
    }

    public double getRadius()
    {
        return m_Radius.GetValueOrDefault();
    }

    public bool hasRadius()
    {
        return m_Radius.HasValue;
    }
}

public class NGfc2NurbsCtrlPt2d : Entity
{
    private int? m_Point;
    private double? m_Weight;

    public unsafe NGfc2NurbsCtrlPt2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setPoint(int value)
    {
        m_Point = value;
    }

    public int getPoint()
    {
        return m_Point.GetValueOrDefault();
    }

    public bool hasPoint()
    {
        return m_Point.HasValue;
    }

    public void setWeight(double value)
    {
        m_Weight = value;
    }

    public double getWeight()
    {
        return m_Weight.GetValueOrDefault();
    }

    public bool hasWeight()
    {
        return m_Weight.HasValue;
    }
}

public class NGfc2NurbsCtrlPt3d : Entity
{
    private int? m_Point;
    private double? m_Weight;

    public unsafe NGfc2NurbsCtrlPt3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setPoint(int value)
    {
        m_Point = value;
    }

    public int getPoint()
    {
        return m_Point.GetValueOrDefault();
    }

    public bool hasPoint()
    {
        return m_Point.HasValue;
    }

    public void setWeight(double value)
    {
        m_Weight = value;
    }

    public double getWeight()
    {
        return m_Weight.GetValueOrDefault();
    }

    public bool hasWeight()
    {
        return m_Weight.HasValue;
    }
}

public class NGfc2NurbsCurve2d : Entity
{
    private List<int> m_CtrlPts = new List<int>();
    private int? m_Degree;
    private List<double> m_Knots = new List<double>();

    public unsafe NGfc2NurbsCurve2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addCtrlPts(int value)
    {
        m_CtrlPts.Add(value);
    }

    public int getCtrlPts(int index)
    {
        return m_CtrlPts[index];
    }

    public int getCtrlPtsCount()
    {
        return m_CtrlPts.Count;
    }

    public void setDegree(int value)
    {
        m_Degree = value;
    }

    public int getDegree()
    {
        return m_Degree.GetValueOrDefault();
    }

    public bool hasDegree()
    {
        return m_Degree.HasValue;
    }

    public void addKnots(double value)
    {
        m_Knots.Add(value);
    }

    public double getKnots(int index)
    {
        return m_Knots[index];
    }

    public int getKnotsCount()
    {
        return m_Knots.Count;
    }
}

public class NGfc2NurbsCurve3d : Entity
{
    private List<int> m_CtrlPts = new List<int>();
    private int? m_Degree;
    private List<double> m_Knots = new List<double>();

    public unsafe NGfc2NurbsCurve3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addCtrlPts(int value)
    {
        m_CtrlPts.Add(value);
    }

    public int getCtrlPts(int index)
    {
        return m_CtrlPts[index];
    }

    public int getCtrlPtsCount()
    {
        return m_CtrlPts.Count;
    }

    public void setDegree(int value)
    {
        m_Degree = value;
    }

    public int getDegree()
    {
        return m_Degree.GetValueOrDefault();
    }

    public bool hasDegree()
    {
        return m_Degree.HasValue;
    }

    public void addKnots(double value)
    {
        m_Knots.Add(value);
    }

    public double getKnots(int index)
    {
        return m_Knots[index];
    }

    public int getKnotsCount()
    {
        return m_Knots.Count;
    }
}

public class NGfc2Plane : Entity
{
    private int? m_DirU;
    private int? m_DirV;
    private int? m_Pos;
    private int? m_RangeU;
    private int? m_RangeV;

    public unsafe NGfc2Plane()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setDirU(int value)
    {
        m_DirU = value;
    }

    public int getDirU()
    {
        return m_DirU.GetValueOrDefault();
    }

    public bool hasDirU()
    {
        return m_DirU.HasValue;
    }

    public void setDirV(int value)
    {
        m_DirV = value;
    }

    public int getDirV()
    {
        return m_DirV.GetValueOrDefault();
    }

    public bool hasDirV()
    {
        return m_DirV.HasValue;
    }

    public void setPos(int value)
    {
        m_Pos = value;
    }

    public int getPos()
    {
        return m_Pos.GetValueOrDefault();
    }

    public bool hasPos()
    {
        return m_Pos.HasValue;
    }

    public void setRangeU(int value)
    {
        m_RangeU = value;
    }

    public int getRangeU()
    {
        return m_RangeU.GetValueOrDefault();
    }

    public bool hasRangeU()
    {
        return m_RangeU.HasValue;
    }

    public void setRangeV(int value)
    {
        m_RangeV = value;
    }

    public int getRangeV()
    {
        return m_RangeV.GetValueOrDefault();
    }

    public bool hasRangeV()
    {
        return m_RangeV.HasValue;
    }
}

public class NGfc2PlaneCoef : Entity
{
    private double? m_A;
    private double? m_B;
    private double? m_C;
    private double? m_D;

    public unsafe NGfc2PlaneCoef()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setA(double value)
    {
        m_A = value;
    }

    public double getA()
    {
        return m_A.GetValueOrDefault();
    }

    public bool hasA()
    {
        return m_A.HasValue;
    }

    public void setB(double value)
    {
        m_B = value;
    }

    public double getB()
    {
        return m_B.GetValueOrDefault();
    }

    public bool hasB()
    {
        return m_B.HasValue;
    }

    public void setC(double value)
    {
        m_C = value;
    }

    public double getC()
    {
        return m_C.GetValueOrDefault();
    }

    public bool hasC()
    {
        return m_C.HasValue;
    }

    public void setD(double value)
    {
        m_D = value;
    }

    public double getD()
    {
        return m_D.GetValueOrDefault();
    }

    public bool hasD()
    {
        return m_D.HasValue;
    }
}

public class NGfc2PlaneCurve3d : Entity
{
    private int? m_Plane;
    private int? m_PlaneCurve;

    public unsafe NGfc2PlaneCurve3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setPlane(int value)
    {
        m_Plane = value;
    }

    public int getPlane()
    {
        return m_Plane.GetValueOrDefault();
    }

    public bool hasPlane()
    {
        return m_Plane.HasValue;
    }

    public void setPlaneCurve(int value)
    {
        m_PlaneCurve = value;
    }

    public int getPlaneCurve()
    {
        return m_PlaneCurve.GetValueOrDefault();
    }

    public bool hasPlaneCurve()
    {
        return m_PlaneCurve.HasValue;
    }
}

public class NGfc2PlaneInfo : Entity
{
    private int? m_DirX;
    private int? m_DirY;
    private int? m_Pos;

    public unsafe NGfc2PlaneInfo()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setDirX(int value)
    {
        m_DirX = value;
    }

    public int getDirX()
    {
        return m_DirX.GetValueOrDefault();
    }

    public bool hasDirX()
    {
        return m_DirX.HasValue;
    }

    public void setDirY(int value)
    {
        m_DirY = value;
    }

    public int getDirY()
    {
        return m_DirY.GetValueOrDefault();
    }

    public bool hasDirY()
    {
        return m_DirY.HasValue;
    }

    public void setPos(int value)
    {
        m_Pos = value;
    }

    public int getPos()
    {
        return m_Pos.GetValueOrDefault();
    }

    public bool hasPos()
    {
        return m_Pos.HasValue;
    }
}

public class NGfc2Polygon : Entity
{
    public unsafe NGfc2Polygon()
    {
        m_pEntity = NativeEntity.Pin(this);
    }
}

public class NGfc2PolyhedralEdge : Entity
{
    private int? m_EndVertexIndex;
    private int? m_StartVertexIndex;

    public unsafe NGfc2PolyhedralEdge()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setEndVertexIndex(int value)
    {
        m_EndVertexIndex = value;
    }

    public int getEndVertexIndex()
    {
        return m_EndVertexIndex.GetValueOrDefault();
    }

    public bool hasEndVertexIndex()
    {
        return m_EndVertexIndex.HasValue;
    }

    public void setStartVertexIndex(int value)
    {
        m_StartVertexIndex = value;
    }

    public int getStartVertexIndex()
    {
        return m_StartVertexIndex.GetValueOrDefault();
    }

    public bool hasStartVertexIndex()
    {
        return m_StartVertexIndex.HasValue;
    }
}

public class NGfc2PolyhedralFace : Entity
{
    private List<int> m_Loops = new List<int>();
    private int? m_Plane;

    public unsafe NGfc2PolyhedralFace()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addLoops(int value)
    {
        m_Loops.Add(value);
    }

    public int getLoops(int index)
    {
        return m_Loops[index];
    }

    public int getLoopsCount()
    {
        return m_Loops.Count;
    }

    public void setPlane(int value)
    {
        m_Plane = value;
    }

    public int getPlane()
    {
        return m_Plane.GetValueOrDefault();
    }

    public bool hasPlane()
    {
        return m_Plane.HasValue;
    }
}

public class NGfc2PolyhedralLoop : Entity
{
    private List<int> m_Edges = new List<int>();

    public unsafe NGfc2PolyhedralLoop()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addEdges(int value)
    {
        m_Edges.Add(value);
    }

    public int getEdges(int index)
    {
        return m_Edges[index];
    }

    public int getEdgesCount()
    {
        return m_Edges.Count;
    }
}

public class NGfc2PolyhedronBody : Entity
{
    private List<int> m_Faces = new List<int>();
    private List<int> m_Vertexes = new List<int>();

    public unsafe NGfc2PolyhedronBody()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addFaces(int value)
    {
        m_Faces.Add(value);
    }

    public int getFaces(int index)
    {
        return m_Faces[index];
    }

    public int getFacesCount()
    {
        return m_Faces.Count;
    }

    public void addVertexes(int value)
    {
        m_Vertexes.Add(value);
    }

    public int getVertexes(int index)
    {
        return m_Vertexes[index];
    }

    public int getVertexesCount()
    {
        return m_Vertexes.Count;
    }
}

public class NGfc2PreimageCurve2d : Entity
{
    private int? m_Base;
    private int? m_Curve;
    private int? m_Range;
    private bool? m_Reversed;
    private double? m_Tolerance;

    public unsafe NGfc2PreimageCurve2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setBase(int value)
    {
        m_Base = value;
    }

    public int getBase()
    {
        return m_Base.GetValueOrDefault();
    }

    public bool hasBase()
    {
        return m_Base.HasValue;
    }

    public void setCurve(int value)
    {
        m_Curve = value;
    }

    public int getCurve()
    {
        return m_Curve.GetValueOrDefault();
    }

    public bool hasCurve()
    {
        return m_Curve.HasValue;
    }

    public void setRange(int value)
    {
        m_Range = value;
    }

    public int getRange()
    {
        return m_Range.GetValueOrDefault();
    }

    public bool hasRange()
    {
        return m_Range.HasValue;
    }

    public void setReversed(bool value)
    {
        m_Reversed = value;
    }

    public bool getReversed()
    {
        return m_Reversed.GetValueOrDefault();
    }

    public bool hasReversed()
    {
        return m_Reversed.HasValue;
    }

    public void setTolerance(double value)
    {
        m_Tolerance = value;
    }

    public double getTolerance()
    {
        return m_Tolerance.GetValueOrDefault();
    }

    public bool hasTolerance()
    {
        return m_Tolerance.HasValue;
    }
}

public class NGfc2RuledSurface : Entity
{
    private int? m_ApexIndex;
    private int? m_Directrix1;
    private int? m_Directrix2;
    private int? m_RangeU;
    private int? m_RangeV;

    public unsafe NGfc2RuledSurface()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setApexIndex(int value)
    {
        m_ApexIndex = value;
    }

    public int getApexIndex()
    {
        return m_ApexIndex.GetValueOrDefault();
    }

    public bool hasApexIndex()
    {
        return m_ApexIndex.HasValue;
    }

    public void setDirectrix1(int value)
    {
        m_Directrix1 = value;
    }

    public int getDirectrix1()
    {
        return m_Directrix1.GetValueOrDefault();
    }

    public bool hasDirectrix1()
    {
        return m_Directrix1.HasValue;
    }

    public void setDirectrix2(int value)
    {
        m_Directrix2 = value;
    }

    public int getDirectrix2()
    {
        return m_Directrix2.GetValueOrDefault();
    }

    public bool hasDirectrix2()
    {
        return m_Directrix2.HasValue;
    }

    public void setRangeU(int value)
    {
        m_RangeU = value;
    }

    public int getRangeU()
    {
        return m_RangeU.GetValueOrDefault();
    }

    public bool hasRangeU()
    {
        return m_RangeU.HasValue;
    }

    public void setRangeV(int value)
    {
        m_RangeV = value;
    }

    public int getRangeV()
    {
        return m_RangeV.GetValueOrDefault();
    }

    public bool hasRangeV()
    {
        return m_RangeV.HasValue;
    }
}

public class NGfc2SimpleLoop : Entity
{
    private List<int> m_Vertexes = new List<int>();

    public unsafe NGfc2SimpleLoop()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addVertexes(int value)
    {
        m_Vertexes.Add(value);
    }

    public int getVertexes(int index)
    {
        return m_Vertexes[index];
    }

    public int getVertexesCount()
    {
        return m_Vertexes.Count;
    }
}

public class NGfc2SimpleVertex : Entity
{
    private int? m_Point;

    public unsafe NGfc2SimpleVertex()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setPoint(int value)
    {
        m_Point = value;
    }

    public int getPoint()
    {
        return m_Point.GetValueOrDefault();
    }

    public bool hasPoint()
    {
        return m_Point.HasValue;
    }
}

public class NGfc2SpiralLine2d : Entity
{
    private int? m_ClockSign;
    private int? m_Coord;
    private double? m_Radius;
    private double? m_RadiusCoef;
    private int? m_Range;

    public unsafe NGfc2SpiralLine2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setClockSign(int value)
    {
        m_ClockSign = value;
    }

    public int getClockSign()
    {
        return m_ClockSign.GetValueOrDefault();
    }

    public bool hasClockSign()
    {
        return m_ClockSign.HasValue;
    }

    public void setCoord(int value)
    {
        m_Coord = value;
    }

    public int getCoord()
    {
        return m_Coord.GetValueOrDefault();
    }

    public bool hasCoord()
    {
        return m_Coord.HasValue;
    }

    public void setRadius(double value)
    {
        m_Radius = value;
    }

    public double getRadius()
    {
        return m_Radius.GetValueOrDefault();
    }

    public bool hasRadius()
    {
        return m_Radius.HasValue;
    }

    public void setRadiusCoef(double value)
    {
        m_RadiusCoef = value;
    }

    public double getRadiusCoef()
    {
        return m_RadiusCoef.GetValueOrDefault();
    }

    public bool hasRadiusCoef()
    {
        return m_RadiusCoef.HasValue;
    }

    public void setRange(int value)
    {
        m_Range = value;
    }

    public int getRange()
    {
        return m_Range.GetValueOrDefault();
    }

    public bool hasRange()
    {
        return m_Range.HasValue;
    }
}

public class NGfc2SpiralLine3d : Entity
{
    private int? m_ClockSign;
    private int? m_Coord;
    private double? m_HeightCoef;
    private double? m_Radius;
    private double? m_RadiusCoef;
    private int? m_Range;

    public unsafe NGfc2SpiralLine3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setClockSign(int value)
    {
        m_ClockSign = value;
    }

    public int getClockSign()
    {
        return m_ClockSign.GetValueOrDefault();
    }

    public bool hasClockSign()
    {
        return m_ClockSign.HasValue;
    }

    public void setCoord(int value)
    {
        m_Coord = value;
    }

    public int getCoord()
    {
        return m_Coord.GetValueOrDefault();
    }

    public bool hasCoord()
    {
        return m_Coord.HasValue;
    }

    public void setHeightCoef(double value)
    {
        m_HeightCoef = value;
    }

    public double getHeightCoef()
    {
        return m_HeightCoef.GetValueOrDefault();
    }

    public bool hasHeightCoef()
    {
        return m_HeightCoef.HasValue;
    }

    public void setRadius(double value)
    {
        m_Radius = value;
    }

    public double getRadius()
    {
        return m_Radius.GetValueOrDefault();
    }

    public bool hasRadius()
    {
        return m_Radius.HasValue;
    }

    public void setRadiusCoef(double value)
    {
        m_RadiusCoef = value;
    }

    public double getRadiusCoef()
    {
        return m_RadiusCoef.GetValueOrDefault();
    }

    public bool hasRadiusCoef()
    {
        return m_RadiusCoef.HasValue;
    }

    public void setRange(int value)
    {
        m_Range = value;
    }

    public int getRange()
    {
        return m_Range.GetValueOrDefault();
    }

    public bool hasRange()
    {
        return m_Range.HasValue;
    }
}

public class NGfc2Vector2d : Entity
{
    private double? m_X;
    private double? m_Y;

    public unsafe NGfc2Vector2d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setX(double value)
    {
        m_X = value;
    }

    public double getX()
    {
        return m_X.GetValueOrDefault();
    }

    public bool hasX()
    {
        return m_X.HasValue;
    }

    public void setY(double value)
    {
        m_Y = value;
    }

    public double getY()
    {
        return m_Y.GetValueOrDefault();
    }

    public bool hasY()
    {
        return m_Y.HasValue;
    }
}

public class NGfc2Vector3d : Entity
{
    private double? m_X;
    private double? m_Y;
    private double? m_Z;

    public unsafe NGfc2Vector3d()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setX(double value)
    {
        m_X = value;
    }

    public double getX()
    {
        return m_X.GetValueOrDefault();
    }

    public bool hasX()
    {
        return m_X.HasValue;
    }

    public void setY(double value)
    {
        m_Y = value;
    }

    public double getY()
    {
        return m_Y.GetValueOrDefault();
    }

    public bool hasY()
    {
        return m_Y.HasValue;
    }

    public void setZ(double value)
    {
        m_Z = value;
    }

    public double getZ()
    {
        return m_Z.GetValueOrDefault();
    }

    public bool hasZ()
    {
        return m_Z.HasValue;
    }
}

public class NGfc2CommonPolygon : NGfc2Polygon
{
    private List<int> m_Loops = new List<int>();

    public void addLoops(int value)
    {
        m_Loops.Add(value);
    }

    public int getLoops(int index)
    {
        return m_Loops[index];
    }

    public int getLoopsCount()
    {
        return m_Loops.Count;
    }
}

public class NGfc2SimplePolygon : NGfc2Polygon
{
    private List<int> m_Loops = new List<int>();

    public void addLoops(int value)
    {
        m_Loops.Add(value);
    }

    public int getLoops(int index)
    {
        return m_Loops[index];
    }

    public int getLoopsCount()
    {
        return m_Loops.Count;
    }
}
