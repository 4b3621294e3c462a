// Stand-in for the GFC2 schema's small value entities: strings, axis data items, beam spans, sump slopes.
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using braletor.objectbufnet;

public class NGfc2AxisDataItem : Entity
{
    private int? m_AxisNo;
    private NGfc2AxisNoPosEnum? m_AxisNoPos;
    private double? m_Distance;
    private int? m_Level;

    public unsafe NGfc2AxisDataItem()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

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

    public void setLevel(int value)
    {
        m_Level = value;
    }

    public int getLevel()
    {
        return m_Level.GetValueOrDefault();
    }

    public bool hasLevel()
    {
        return m_Level.HasValue;
    }
}

public class NGfc2BeamSpan : Entity
{
    private int? m_A1;
    private int? m_A2;
    private int? m_A3;
    private int? m_A4;
    private int? m_HaunchingLength;
    private int? m_HaunchingWidth;
    private double? m_Length;

    public unsafe NGfc2BeamSpan()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setA1(int value)
    {
        m_A1 = value;
    }

    public int getA1()
    {
        return m_A1.GetValueOrDefault();
    }

    public bool hasA1()
    {
        return m_A1.HasValue;
    }

    public void setA2(int value)
    {
        m_A2 = value;
    }

    public int getA2()
    {
        return m_A2.GetValueOrDefault();
    }

    public bool hasA2()
    {
        return m_A2.HasValue;
    }

    public void setA3(int value)
    {
        m_A3 = value;
    }

    public int getA3()
    {
        return m_A3.GetValueOrDefault();
    }

    public bool hasA3()
    {
        return m_A3.HasValue;
    }

    public void setA4(int value)
    {
        m_A4 = value;
    }

    public int getA4()
    {
        return m_A4.GetValueOrDefault();
    }

    public bool hasA4()
    {
        return m_A4.HasValue;
    }

    public void setHaunchingLength(int value)
    {
        m_HaunchingLength = value;
    }

    public int getHaunchingLength()
    {
        return m_HaunchingLength.GetValueOrDefault();
    }

    public bool hasHaunchingLength()
    {
        return m_HaunchingLength.HasValue;
    }

    public void setHaunchingWidth(int value)
    {
        m_HaunchingWidth = value;
    }

    public int getHaunchingWidth()
    {
        return m_HaunchingWidth.GetValueOrDefault();
    }

    public bool hasHaunchingWidth()
    {
        return m_HaunchingWidth.HasValue;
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
}

public class NGfc2String : Entity
{
    private string m_Value;

    public unsafe NGfc2String()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setValue(string value)
    {
        m_Value = value;
    }

    public string getValue()
    {
        return m_Value ?? string.Empty;
    }

    public bool hasValue()
    {
        return m_Value != null;
    }
}

public class NGfc2SumpWideSlopeInput : Entity
{
    private double? m_BottomWide;

    public unsafe NGfc2SumpWideSlopeInput()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void setBottomWide(double value)
    {
        m_BottomWide = value;
    }

    public double getBottomWide()
    {
        return m_BottomWide.GetValueOrDefault();
    }

    public bool hasBottomWide()
    {
        return m_BottomWide.HasValue;
    }
}
