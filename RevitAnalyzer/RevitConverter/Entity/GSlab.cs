/*
 * Represents slabs, and roofs derived from them, as drawn objects with elevations, a top-face
 * normal, a thickness, outline loops, a geometry kind and optional kind-specific extra data.
 * Construction either maps the cached element type to its normal counterpart or copies another
 * slab's fields. ApplyTransform moves the loops, the normal and the elevations together. Serialize
 * and Deserialize round-trip the fields through a string map. GSlabChild adds a decoration name,
 * and GRoof reuses the slab data under a roof element type.
 */
namespace RevitAnalyzer.RevitConverter.Entity
{
    using RevitAnalyzer.CommonEntity;
    using RevitAnalyzer.Utility;
    using RevitGeometryUtil;
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using System.Linq.Expressions;

/// <summary>
/// Defines the <see cref="GSlab" />
/// </summary>
public class GSlab : GDrawObject
{
    /// <summary>
    /// 创建GSlab子类型的构造函数
    /// </summary>
    public GSlab(GCacheObject cacheObj, IList<GeometryObject> geometies)
        : base(cacheObj, geometies)
    {
        // Each listed cached type maps to its Normal_ counterpart; any other type, Roof included,
        // gives None, which GRoof then overwrites.
        switch (cacheObj.ElementType)
        {
            case GElementType.BeamSlab:
                ElementType = GElementType.Normal_BeamSlab;
                break;
            case GElementType.NoBeamSlab:
                ElementType = GElementType.Normal_NoBeamSlab;
                break;
            case GElementType.FlatSlab:
                ElementType = GElementType.Normal_FlatSlab;
                break;
            case GElementType.ArchSlab:
                ElementType = GElementType.Normal_ArchSlab;
                break;
            case GElementType.CantileverSlab:
                ElementType = GElementType.Normal_CantileverSlab;
                break;
            case GElementType.AirSlab:
                ElementType = GElementType.Normal_AirSlab;
                break;
            case GElementType.RaftFD:
                ElementType = GElementType.Normal_RaftFD;
                break;
            case GElementType.Bedding:
                ElementType = GElementType.Normal_Bedding;
                break;
            default:
                ElementType = GElementType.None;
                break;
        }
    }

    public GSlab(GSlab gslab)
        : base(gslab.Origin, gslab.Geometries)
    {
        // Fields are copied by assignment, so reference values such as the CurveLoops list and the
        // ObliqueMatrix transform are shared with the source slab rather than duplicated.
        this.TopfaceNormal = gslab.TopfaceNormal;
        this.TopFaceMaxElev = gslab.TopFaceMaxElev;
        this.TopFaceMinElev = gslab.TopFaceMinElev;
        this.BottomFaceMinElev = gslab.BottomFaceMinElev;
        Thickness = gslab.Thickness;
        ObliqueMatrix = gslab.ObliqueMatrix;
        this.GeoType = gslab.GeoType;
        this.CurveLoops = gslab.CurveLoops;
        this.ExtraInfo = gslab.ExtraInfo;
        this.SolidCreation = gslab.SolidCreation;
        this.OriginalMaterial = gslab.OriginalMaterial;
    }

    /// <summary>
    /// The ApplyTransform
    /// </summary>
    /// <param name="mat">The <see cref="Transform"/></param>
    public override void ApplyTransform(Transform mat)
    {
        base.ApplyTransform(mat);
        // Loops of oblique slabs are not transformed here.
        if (this.GeoType != SlabGeoType.eObliqueSlab)
        {
            if (this.CurveLoops != null)
            {
                // CurveUtils.TransformLoops returns the loops that replace the stored list.
                this.CurveLoops = CurveUtils.TransformLoops(this.CurveLoops, mat);
            }
        }
        if (this.ExtraInfo != null)
        {
            ExtraInfo.ApplyTransform(mat);
        }

        if (this.TopfaceNormal != null)
        {
            // The normal is transformed with OfVector, so only rotation is applied to it, not
            // translation.
            TopfaceNormal = mat.OfVector(this.TopfaceNormal);
        }
        //变换顶面底标高
        XYZ xyzMax = new XYZ(0, 0, this.TopFaceMaxElev);
        XYZ xyzMin = new XYZ(0, 0, this.TopFaceMinElev);
        XYZ xyzMinBottom = new XYZ(0, 0, this.BottomFaceMinElev);
        // Each elevation is treated as the point (0, 0, z) and only the Z of the result is kept; a
        // move by (5, 2, 3) turns a top elevation of 10 into 13, while a move in X or Y alone
        // leaves it unchanged.
        xyzMax = mat.OfPoint(xyzMax);
        xyzMin = mat.OfPoint(xyzMin);
        xyzMinBottom = mat.OfPoint(xyzMinBottom);
        this.TopFaceMaxElev = xyzMax.Z;
        this.TopFaceMinElev = xyzMin.Z;
        this.BottomFaceMinElev = xyzMinBottom.Z;
    }

    public override Dictionary<string, string> Serialize()
    {
        // The base map is copied so the slab keys go into a new dictionary.
        Dictionary<string, string> serializeData = new Dictionary<string, string>(base.Serialize());
        serializeData["顶面顶标高"] = this.TopFaceMaxElev.ToString();
        serializeData["顶面底标高"] = this.TopFaceMinElev.ToString();
        serializeData["底面底标高"] = this.BottomFaceMinElev.ToString();
        if (this.TopfaceNormal != null)
        {
            serializeData["顶面法向"] = GeometrySerializer.SerializePoint(this.TopfaceNormal);
        }
        serializeData["厚度"] = Thickness.ToString();
        if (this.CurveLoops != null)
        {
            serializeData["轮廓"] = GeometrySerializer.SerializeCurveLoopList(this.CurveLoops);
        }
        // GeoType is stored by its enum name, which Deserialize reads back with Enum.Parse.
        serializeData["板类型"] = this.GeoType.ToString();

        if (this.ExtraInfo != null)
        {
            serializeData["板其它信息"] = ExtraInfo.Serialize();
        }
        // The runtime type name is recorded, so a GSlabChild or GRoof serialized through this
        // method still records its own class.
        serializeData["分析数据结构名"] = GetType().Name;
        if (this.ObliqueMatrix != null)
        {
            serializeData["斜板局部坐标系"] = GeometrySerializer.SerializeTransform(this.ObliqueMatrix);
        }
        return serializeData;
    }

    public override void Deserialize(Dictionary<string, string> info)
    {
        base.Deserialize(info);

        // Every key is optional: an absent key leaves the property unchanged, and a numeric value
        // that fails to parse becomes 0.
        if (info.ContainsKey("顶面底标高"))
        {
            double value = 0.0;
            Double.TryParse(info["顶面底标高"], out value);
            this.TopFaceMinElev = value;
        }

        if (info.ContainsKey("顶面顶标高"))
        {
            double value = 0.0;
            Double.TryParse(info["顶面顶标高"], out value);
            this.TopFaceMaxElev = value;
        }

        //斜板的局部坐标系
        if (info.ContainsKey("斜板局部坐标系"))
        {
            this.ObliqueMatrix = GeometrySerializer.DeserializeTransform(info["斜板局部坐标系"]);
        }

        if (info.ContainsKey("底面底标高"))
        {
            double value = 0.0;
            Double.TryParse(info["底面底标高"], out value);
            this.BottomFaceMinElev = value;
        }

        if (info.ContainsKey("顶面法向"))
        {
            this.TopfaceNormal = GeometrySerializer.DeserializePoint(info["顶面法向"]);
        }

        if (info.ContainsKey("厚度"))
        {
            double value = 0.0;
            Double.TryParse(info["厚度"], out value);
            this.Thickness = value;
        }
        if (info.ContainsKey("轮廓"))
        {
            this.CurveLoops = GeometrySerializer.DeserializeCurveLoopList(info["轮廓"]);
        }
        if (info.ContainsKey("板类型"))
        {
            // Enum.Parse throws ArgumentException when the text is not a SlabGeoType name.
            this.GeoType = (SlabGeoType)Enum.Parse(typeof(SlabGeoType), info["板类型"]);
        }
        // GeoType must already be set at this point because the kind decides which extra-info
        // class reads the text, which is why the type key is read first.
        if (info.ContainsKey("板其它信息"))
        {

            // Only arc and cone slabs get extra info; for other kinds, or when DeSerialize returns
            // false, ExtraInfo keeps its previous value.
            if (this.GeoType == SlabGeoType.eArcSlab)
            {
                GArcSlabExtraInfo extraInfo = new GArcSlabExtraInfo();
                if (extraInfo.DeSerialize(info["板其它信息"]))
                {
                    this.ExtraInfo = extraInfo;
                }
            }
            else if (this.GeoType == SlabGeoType.eConeSlab)
            {
                GConeSlabExtraInfo extraInfo = new GConeSlabExtraInfo();
                if (extraInfo.DeSerialize(info["板其它信息"]))
                {
                    this.ExtraInfo = extraInfo;
                }
            }
        }
    }

    public double TopFaceMinElev { get; set; }
    public double TopFaceMaxElev { get; set; }
    public double BottomFaceMinElev { get; set; }
    public XYZ TopfaceNormal { get; set; }
    public double Thickness { get; set; }
    public Transform ObliqueMatrix { get; set; }
    public IList<CurveLoop> CurveLoops { get; set; }

    public SlabGeoType GeoType { get; set; }
    /// <summary>
    /// 楼板的一些额外的信息
    /// 如：楼板圆心角等等
    /// </summary>
    public SlabExtraInfo ExtraInfo { get; set; }
}

/// <summary>
/// Adds a decoration name to the slab data; both constructors pass straight through to GSlab.
/// </summary>
public class GSlabChild : GSlab
{
    public GSlabChild(GCacheObject cacheObj, IList<GeometryObject> geometies)
        :
        base(cacheObj, geometies)
    {

    }
    public GSlabChild(GSlab gslab)
        : base(gslab)
    {

    }
    public override Dictionary<string, string> Serialize()
    {
        Dictionary<string, string> serializeData = new Dictionary<string, string>(base.Serialize());
        serializeData["分析数据结构名"] = GetType().Name;        
        // A null DecorateName is stored as a null value under its key.
        serializeData["装修导出的名称"] = this.DecorateName;         
        return serializeData;
    }

    public override void Deserialize(Dictionary<string, string> info)
    {
        base.Deserialize(info);
        if (info.ContainsKey("装修导出的名称"))
        {
            this.DecorateName = info["装修导出的名称"];
        }

    }

    public string DecorateName { get; set; }
}

/// <summary>
/// 屋顶类
/// </summary>
public class GRoof:GSlabChild
{
    public GRoof(GCacheObject cacheObj, IList<GeometryObject> geometies)
        :
        base(cacheObj, geometies)
    {
        // This runs after the GSlab constructor, whose switch gives None for a Roof cache type;
        // here it becomes Normal_Roof, and any other type stays None.
        GElementType type = cacheObj.ElementType;
        if (type == GElementType.Roof)
        {
            ElementType = GElementType.Normal_Roof;
        }
        else
        {
            ElementType = GElementType.None;
        }
    }

    /// <summary>
    /// Copies the slab fields through GSlab's copy constructor; ElementType is not set here.
    /// </summary>
    public GRoof(GSlab gslab)
        :base(gslab)
    {
    }

    public override Dictionary<string, string> Serialize()
    {
        Dictionary<string, string> serializeData = new Dictionary<string, string>(base.Serialize());
        // The runtime type name is written again after GSlabChild has written it, so the value
        // matches this object's class.
        serializeData["分析数据结构名"] = this.GetType().Name;
        return serializeData;
    }
}
}
