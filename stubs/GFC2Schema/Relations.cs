// Stand-in for the GFC2 schema's relationship classes, which tie written entities together by their ids.
// Outside code (the GFC2 schema library) that is not available here; written from the add-in's calls.
// Each attribute keeps its value in the object: setX stores it, getX returns it (a default, never
// null, while unset), hasX tells whether it was set; list attributes have addX, getX(i), getXCount.
// An attribute that refers to another entity holds the id its writing returned. When the entity is
// written, the native writer stand-in (stubs/ObjectBuf) reads the set attributes back.
using System.Collections.Generic;
using braletor.objectbufnet;

public class NGfc2RelAggregates : Entity
{
    private List<int> m_RelatedObjects = new List<int>();
    private int? m_RelatingObject;

    public unsafe NGfc2RelAggregates()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addRelatedObjects(int value)
    {
        m_RelatedObjects.Add(value);
    }

    public int getRelatedObjects(int index)
    {
        return m_RelatedObjects[index];
    }

    public int getRelatedObjectsCount()
    {
        return m_RelatedObjects.Count;
    }

    public void setRelatingObject(int value)
    {
        m_RelatingObject = value;
    }

    public int getRelatingObject()
    {
        return m_RelatingObject.GetValueOrDefault();
    }

    public bool hasRelatingObject()
    {
        return m_RelatingObject.HasValue;
    }
}

public class NGfc2RelAttach : Entity
{
    private List<int> m_RelatedObjects = new List<int>();
    private int? m_RelatingObject;

    public unsafe NGfc2RelAttach()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addRelatedObjects(int value)
    {
        m_RelatedObjects.Add(value);
    }

    public int getRelatedObjects(int index)
    {
        return m_RelatedObjects[index];
    }

    public int getRelatedObjectsCount()
    {
        return m_RelatedObjects.Count;
    }

    public void setRelatingObject(int value)
    {
        m_RelatingObject = value;
    }

    public int getRelatingObject()
    {
        return m_RelatingObject.GetValueOrDefault();
    }

    public bool hasRelatingObject()
    {
        return m_RelatingObject.HasValue;
    }
}

public class NGfc2RelDefinesByElement : Entity
{
    private List<int> m_RelatedObjects = new List<int>();
    private int? m_RelatingElement;

    public unsafe NGfc2RelDefinesByElement()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addRelatedObjects(int value)
    {
        m_RelatedObjects.Add(value);
    }

    public int getRelatedObjects(int index)
    {
        return m_RelatedObjects[index];
    }

    public int getRelatedObjectsCount()
    {
        return m_RelatedObjects.Count;
    }

    public void setRelatingElement(int value)
    {
        m_RelatingElement = value;
    }

    public int getRelatingElement()
    {
        return m_RelatingElement.GetValueOrDefault();
    }

    public bool hasRelatingElement()
    {
        return m_RelatingElement.HasValue;
    }
}

public class NGfc2RelNests : Entity
{
    private List<int> m_RelatedObjects = new List<int>();
    private int? m_RelatingObject;

    public unsafe NGfc2RelNests()
    {
        m_pEntity = NativeEntity.Pin(this);
    }

    public void addRelatedObjects(int value)
    {
        m_RelatedObjects.Add(value);
    }

    public int getRelatedObjects(int index)
    {
        return m_RelatedObjects[index];
    }

    public int getRelatedObjectsCount()
    {
        return m_RelatedObjects.Count;
    }

    public void setRelatingObject(int value)
    {
        m_RelatingObject = value;
    }

    public int getRelatingObject()
    {
        return m_RelatingObject.GetValueOrDefault();
    }

    public bool hasRelatingObject()
    {
        return m_RelatingObject.HasValue;
    }
}
