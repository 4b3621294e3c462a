// Stand-in for the GFC2 schema's section classes (cross-section profiles of line and point elements).
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using braletor.objectbufnet;

public class NGfc2Section : Entity
{
    private int? m_InsertPt;
    private int? m_Poly;

    public unsafe NGfc2Section()
    {
        m_pEntity = NativeEntity.Pin(this);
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

public class NGfc2AbnormitySection : NGfc2Section
{
}

public class NGfc2CircleSection : NGfc2Section
{
    private double? m_Radius;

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

public class NGfc2RectangleSection : NGfc2Section
{
    private double? m_Height;
    private double? m_Width;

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
