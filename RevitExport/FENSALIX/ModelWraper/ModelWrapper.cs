/*
 * Wraps each GFC building-element type from Revit2GFCModel in a derived class that carries a
 * Description label and adds ICloneable by handing the copy to CloneUtils.Clone. The line, point,
 * face, section, parametric and cross-section kinds also override Equals so that two instances
 * count as the same element type when selected attributes match: name plus material, concrete,
 * section or thickness values. Depending on the class, thickness, elevation and dimensions are
 * compared exactly, within a fixed tolerance, or through MathUtil helpers. GfcSlab, GfcRaftFD and
 * GfcBedding override Equals to return false for any argument. The remaining wrappers add only
 * Clone and keep the Equals of their GFC base type.
 */
using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System.Windows.Forms;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using Revit2GFCControls;

namespace RevitExport.FENSALIX.ModelWraper
{
	#region 3.5.1建筑墙体
	
    /// <summary>
    /// 窗(异形体)
    /// </summary>
    [Description("窗(异形体)")]
    public class GfcWindow : NGfc2Window, ICloneable
    {
        /// <summary>
        /// The copy is made by CloneUtils.Clone and returned typed as object, as ICloneable
        /// requires, so it has to be cast back to GfcWindow before use.
        /// </summary>
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 门(异形体)
    /// </summary>
    [Description("门(异形体)")]
    public class GfcDoor : NGfc2Door, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 幕墙(线式)
    /// </summary>
    [Description("幕墙(线式)")]
    public class GfcLineCurtainWall : NGfc2LineCurtainWall, ICloneable
    {
        /// <summary>
        /// Line curtain walls match when name, material and inner/outer flag are equal and
        /// thicknesses differ by less than 0.001. For example, 200 and 200.0005 match, but 200 and
        /// 200.001 do not, because a difference of exactly 0.001 is not strictly below the bound.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for an object that is not a
            // GfcLineCurtainWall or a subclass of it, so both cases end in false instead of
            // throwing.
            GfcLineCurtainWall other = obj as GfcLineCurtainWall;
            if (other == null)
                return false;

            if (this.getName() == other.getName()
            && Math.Abs(this.getThickness() - other.getThickness()) < 0.001
            && (this.getMaterial() == other.getMaterial())
            && (this.getInnerOuterFlag() == other.getInnerOuterFlag()))
                return true;
            return false;
        }

        /// <summary>
        /// Same copy path as the other wrappers; the Equals above plays no part in cloning.
        /// </summary>
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 幕墙(异形体)
    /// </summary>
    [Description("幕墙(异形体)")]
    public class GfcCurtainWall : NGfc2CurtainWall, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 剪力墙(异形截面)
    /// </summary>
    [Description("剪力墙(异形截面)")]
    public class GfcForceAbnormityWall : NGfc2ForceAbnormityWall, ICloneable
    {
        /// <summary>
        /// Once the argument is known to be the same wrapper type, the attribute-by-attribute
        /// comparison is left entirely to ComparerUtils.IsEquals.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcForceAbnormityWall other = obj as GfcForceAbnormityWall;
            if (other == null)
                return false;
            return ComparerUtils.IsEquals(this, other);
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 剪力墙(常规截面)
    /// </summary>
    [Description("剪力墙(常规截面)")]
    public class GfcForceNormalWall : NGfc2ForceNormalWall, ICloneable
    {
        /// <summary>
        /// Name, concrete grade and type, tie bar, vertical distribution bar and inner/outer flag
        /// must match exactly, while thickness only needs to be within 0.001. So a thickness of
        /// 250.0004 still pairs with 250, but 250.002 does not.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcForceNormalWall other = obj as GfcForceNormalWall;
            if (other == null)
                return false;
            if (this.getName() == other.getName()
              && this.getConcGrade() == other.getConcGrade()
              && this.getConcType() == other.getConcType()
               && Math.Abs(this.getThickness() - other.getThickness()) < 0.001
              && this.getTieBar() == other.getTieBar()
              && this.getVertDistributionBar() == other.getVertDistributionBar()
              && this.getInnerOuterFlag() == other.getInnerOuterFlag())
                return true;
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 剪力墙(异形体)
    /// </summary>
    [Description("剪力墙(异形体)")]
    public class GfcForceWall : NGfc2ForceWall, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 砌体墙(异形截面)
    /// </summary>
    [Description("砌体墙(异形截面)")]
    public class GfcBrickAbnormityWall : NGfc2BrickAbnormityWall, ICloneable
    {
        /// <summary>
        /// Like the shear-wall cross-section type, this comparison is delegated to
        /// ComparerUtils.IsEquals after the type check.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcBrickAbnormityWall other = obj as GfcBrickAbnormityWall;
            if (other == null)
                return false;
            return ComparerUtils.IsEquals(this, other);
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 门(点式)
    /// </summary>
    [Description("门(点式)")]
    public class GfcPointDoor : NGfc2PointDoor, ICloneable
    {
        /// <summary>
        /// Point doors compare only name and section, so two doors that differ in any other
        /// property still count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcPointDoor other = obj as GfcPointDoor;
            if (other == null)
                return false;
            return this.getName() == other.getName() && this.getSection() == other.getSection();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 梁(异形体)
    /// </summary>
    [Description("梁(异形体)")]
    public class GfcBeam : NGfc2Beam, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 构造柱(点式)
    /// </summary>
    [Description("构造柱(点式)")]
    public class GfcPointTieColumn : NGfc2PointTieColumn, ICloneable
    {
        /// <summary>
        /// A point tie column needs name, concrete grade, concrete type and section to match. The
        /// &amp;&amp; chain stops at the first mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcPointTieColumn other = obj as GfcPointTieColumn;
            if (other == null)
                return false;
            return this.getName() == other.getName() && this.getConcGrade() == other.getConcGrade() && this.getConcType() == other.getConcType() && this.getSection() == other.getSection();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 构造柱(异形体)
    /// </summary>
    [Description("构造柱(异形体)")]
    public class GfcTieColumn : NGfc2TieColumn, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 砌体柱(点式)
    /// </summary>
    [Description("砌体柱(点式)")]
    public class GfcPointMasonryColumn : NGfc2PointMasonryColumn, ICloneable
    {
        /// <summary>
        /// The same two-attribute test as GfcPointDoor: name and section only.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcPointMasonryColumn other = obj as GfcPointMasonryColumn;
            if (other == null)
                return false;
            return this.getName() == other.getName() && this.getSection() == other.getSection();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 砌体柱(异形体)
    /// </summary>
    [Description("砌体柱(异形体)")]
    public class GfcMasonryColumn : NGfc2MasonryColumn, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 过梁(点式)
    /// </summary>
    [Description("过梁(点式)")]
    public class GfcPointLintel : NGfc2PointLintel, ICloneable
    {
        /// <summary>
        /// All six attributes must match: name, material, concrete grade, concrete type, original
        /// material and section. Both material and original material take part here.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcPointLintel other = obj as GfcPointLintel;
            if (other == null)
                return false;
            return this.getName() == other.getName()
                && this.getMaterial() == other.getMaterial()
                && this.getConcGrade() == other.getConcGrade()
                && this.getConcType() == other.getConcType()
                && this.getOriginalMaterial() == other.getOriginalMaterial()
                && this.getSection() == other.getSection();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 过梁(异形体)
    /// </summary>
    [Description("过梁(异形体)")]
    public class GfcLintel : NGfc2Lintel, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 墙洞(点式)
    /// </summary>
    [Description("墙洞(点式)")]
    public class GfcPointOpening : NGfc2PointOpening, ICloneable
    {
        /// <summary>
        /// Point openings compare only name and section.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcPointOpening other = obj as GfcPointOpening;
            if (other == null)
                return false;
            return this.getName() == other.getName() && this.getSection() == other.getSection();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 梁(线式)
    /// </summary>
    [Description("梁(线式)")]
    public class GfcLineBeam : NGfc2LineBeam, ICloneable
    {
        /// <summary>
        /// The null test sits inside the same condition, so &amp;&amp; short-circuits before any
        /// getter is called on other when the cast failed. Concrete grade is compared with Equals,
        /// while the other values use ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineBeam other = obj as GfcLineBeam;
            if (other != null && this.getName() == other.getName()
                && this.getMaterial() == other.getMaterial()
                   && this.getSection() == other.getSection() && this.getConcGrade().Equals(other.getConcGrade()) && this.getConcType() == other.getConcType())
                return true;

            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 连梁(异形体)
    /// </summary>
    [Description("连梁(异形体)")]
    public class GfcLinkBeam : NGfc2LinkBeam, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 吊顶(面式)
    /// </summary>
    [Description("吊顶(面式)")]
    public class GfcFaceHungCeiling : NGfc2FaceHungCeiling, ICloneable
    {
        /// <summary>
        /// A face ceiling is matched on name alone; no thickness or material is consulted.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcFaceHungCeiling other = obj as GfcFaceHungCeiling;
            if (other == null)
                return false;
            return this.getName() == other.getName();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 吊顶(异形体)
    /// </summary>
    [Description("吊顶(异形体)")]
    public class GfcHungCeiling : NGfc2HungCeiling, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 柱帽(参数化)
    /// </summary>
    [Description("柱帽(参数化)")]
    public class GfcParametricColumnCap : NGfc2ParametricColumnCap, ICloneable
    {
        /// <summary>
        /// Besides name, concrete grade and type, cap type and original material, the three section
        /// heights, three section widths and two heights are each compared with Equals. No
        /// tolerance is applied, unlike the 0.001 bound used for wall thickness.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcParametricColumnCap other = obj as GfcParametricColumnCap;
            if (other == null)
                return false;
            if (this.getName() == other.getName()
                && this.getConcGrade() == other.getConcGrade()
                && this.getConcType() == other.getConcType()
                && this.getColumnCapType() == other.getColumnCapType()
                && this.getSectionHeight1().Equals(other.getSectionHeight1())
                && this.getSectionHeight2().Equals(other.getSectionHeight2())
                && this.getSectionHeight3().Equals(other.getSectionHeight3())
                && this.getSectionWidth1().Equals(other.getSectionWidth1())
                && this.getSectionWidth2().Equals(other.getSectionWidth2())
                && this.getSectionWidth3().Equals(other.getSectionWidth3())
                && this.getHeight1().Equals(other.getHeight1())
                && this.getHeight2().Equals(other.getHeight2())
                && this.getOriginalMaterial() == other.getOriginalMaterial())
                return true;

            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 柱帽(异形体)
    /// </summary>
    [Description("柱帽(异形体)")]
    public class GfcColumnCap : NGfc2ColumnCap, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 现浇板(面式)
    /// </summary>
    [Description("现浇板(面式)")]
    public class GfcFaceSlab : NGfc2FaceSlab, ICloneable
    {
        /// <summary>
        /// Thickness goes through MathUtil.IsAlmostEqual with a 1e-06 tolerance, a far tighter
        /// bound than the 0.001 used by the line wall types. Name, concrete type and original
        /// material must match exactly, and concrete grade is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcFaceSlab other = obj as GfcFaceSlab;
            if (other == null)
                return false;
            return this.getName() == other.getName() && this.getConcType() == other.getConcType() && MathUtil.IsAlmostEqual(this.getThickness(), other.getThickness(), 1e-06) && this.getOriginalMaterial() == other.getOriginalMaterial();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 现浇板(异形体)
    /// </summary>
    [Description("现浇板(异形体)")]
    public class GfcSlab : NGfc2Slab, ICloneable
    {
        /// <summary>
        /// Returns false for every argument, so Equals never pairs a slab of this kind with another
        /// object.
        /// </summary>
        public override bool Equals(object obj)
        {
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 圈梁(线式)
    /// </summary>
    [Description("圈梁(线式)")]
    public class GfcLineTieBeam : NGfc2LineTieBeam, ICloneable
    {
        /// <summary>
        /// Uses the same five criteria as GfcLineBeam: name, material, section, concrete grade by
        /// Equals, and concrete type.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineTieBeam other = obj as GfcLineTieBeam;
            if (other != null && this.getName() == other.getName()
                && this.getMaterial() == other.getMaterial()
                   && this.getSection() == other.getSection() && this.getConcGrade().Equals(other.getConcGrade()) && this.getConcType() == other.getConcType())
                return true;

            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 圈梁(异形体)
    /// </summary>
    [Description("圈梁(异形体)")]
    public class GfcTieBeam : NGfc2TieBeam, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 墙面(异形体)
    /// </summary>
    [Description("墙面(异形体)")]
    public class GfcWallFaceFinish : NGfc2WallFaceFinish, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 墙面(线式)
    /// </summary>
    [Description("墙面(线式)")]
    public class GfcLineWallFaceFinish : NGfc2LineWallFaceFinish, ICloneable
    {
        /// <summary>
        /// Compares original material rather than material, and allows thickness to differ by less
        /// than 0.001, as GfcLineCurtainWall does.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineWallFaceFinish other = obj as GfcLineWallFaceFinish;
            if (other == null)
                return false;

            if (this.getName() == other.getName()
                && Math.Abs(this.getThickness() - other.getThickness()) < 0.001
                && this.getOriginalMaterial() == other.getOriginalMaterial()
                && (this.getInnerOuterFlag() == other.getInnerOuterFlag()))
                return true;
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 墙裙(异形体)
    /// </summary>
    [Description("墙裙(异形体)")]
    public class GfcDado : NGfc2Dado, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 墙裙(线式)
    /// </summary>
    [Description("墙裙(线式)")]
    public class GfcLineDado : NGfc2LineDado, ICloneable
    {
        /// <summary>
        /// A line dado needs name and inner/outer flag to be equal and thickness within 0.001;
        /// material is not part of the test.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineDado other = obj as GfcLineDado;
            if (other == null)
                return false;
            if (this.getName() == other.getName()
                && this.getInnerOuterFlag() == other.getInnerOuterFlag()
                && Math.Abs(this.getThickness() - other.getThickness()) < 0.001)
                return true;
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 踢脚(异形体)
    /// </summary>
    [Description("踢脚(异形体)")]
    public class GfcSkirt : NGfc2Skirt, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 踢脚(线式)
    /// </summary>
    [Description("踢脚(线式)")]
    public class GfcLineSkirt : NGfc2LineSkirt, ICloneable
    {
        /// <summary>
        /// Only name and thickness decide the match. For example, skirts of 10 and 10.0009 with the
        /// same name are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineSkirt other = obj as GfcLineSkirt;
            if (other == null)
                return false;
            if (this.getName() == other.getName()
             && Math.Abs(this.getThickness() - other.getThickness()) < 0.001)
                return true;
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 楼地面(面式)
    /// </summary>
    [Description("楼地面(面式)")]
    public class GfcFaceFloorFinish : NGfc2FaceFloorFinish, ICloneable
    {
        /// <summary>
        /// Name and floor thickness are checked first, with an early false on mismatch, and the
        /// thickness test then decides the result. Both thickness tests use Equals with no
        /// tolerance, unlike the line finishes.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcFaceFloorFinish other = obj as GfcFaceFloorFinish;
            if (other == null)
                return false;
            if (this.getName() != other.getName()
               || !this.getFloorThickness().Equals(other.getFloorThickness()))
                return false;

            return this.getThickness().Equals(other.getThickness());
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 楼地面(异形体)
    /// </summary>
    [Description("楼地面(异形体)")]
    public class GfcFloorFinish : NGfc2FloorFinish, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 独立基础单元(异形体)
    /// </summary>
    [Description("独立基础单元(异形体)")]
    public class GfcIsolatedFDUnit : NGfc2IsolatedFDUnit, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 独立基础单元(截面式)
    /// </summary>
    [Description("独立基础单元(截面式)")]
    public class GfcSectionIsolatedFDUnit : NGfc2SectionIsolatedFDUnit, ICloneable
    {
        /// <summary>
        /// Bottom elevation and height pass when MathUtil.CompareValue returns 0. The other seven
        /// attributes, from name to section, need exact equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcSectionIsolatedFDUnit other = obj as GfcSectionIsolatedFDUnit;
            if (other == null)
                return false;
            return this.getName() == other.getName() &&
                   this.getConcGrade() == other.getConcGrade() &&
                   this.getConcType() == other.getConcType() &&
                   this.getMortarGrade() == other.getMortarGrade() &&
                   this.getMortarType() == other.getMortarType() &&
                   this.getMaterial() == other.getMaterial()
                   && MathUtil.CompareValue(this.getBottomElev(), other.getBottomElev()) == 0
                   && this.getSection() == other.getSection() &&
                MathUtil.CompareValue(this.getHeight(), other.getHeight()) == 0;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 筏板基础(异形体)
    /// </summary>
    [Description("筏板基础(异形体)")]
    public class GfcRaftFD : NGfc2RaftFD, ICloneable
    {
        /// <summary>
        /// Returns false for any argument, so no raft of this kind is ever matched with another.
        /// </summary>
        public override bool Equals(object obj)
        {
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 筏板基础(面式)
    /// </summary>
    [Description("筏板基础(面式)")]
    public class GfcFaceRaftFD : NGfc2FaceRaftFD, ICloneable
    {
        /// <summary>
        /// Name, concrete grade, concrete type and original material are compared with ==, and
        /// thickness with Equals, so no tolerance is applied.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcFaceRaftFD other = obj as GfcFaceRaftFD;
            if (other == null)
                return false;
            return this.getName() == other.getName() &&
                   this.getConcGrade() == other.getConcGrade() &&
                   this.getConcType() == other.getConcType()
                   && this.getThickness().Equals(other.getThickness())
                   && this.getOriginalMaterial() == other.getOriginalMaterial();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 基础梁(异形体)
    /// </summary>
    [Description("基础梁(异形体)")]
    public class GfcFDBeam : NGfc2FDBeam, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 基础梁(线式)
    /// </summary>
    [Description("基础梁(线式)")]
    public class GfcLineFDBeam : NGfc2LineFDBeam, ICloneable
    {
        /// <summary>
        /// The same five criteria and short-circuit null test as GfcLineBeam.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineFDBeam other = obj as GfcLineFDBeam;
            if (other != null && this.getName() == other.getName()
                && this.getMaterial() == other.getMaterial()
                   && this.getSection() == other.getSection() && this.getConcGrade().Equals(other.getConcGrade()) && this.getConcType() == other.getConcType())
                return true;

            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 独立基础(异形体)
    /// </summary>
    [Description("独立基础(异形体)")]
    public class GfcIsolatedFD : NGfc2IsolatedFD, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 垫层(异形)
    /// </summary>
    [Description("垫层(异形)")]
    public class GfcBedding : NGfc2Bedding, ICloneable
    {
        /// <summary>
        /// Returns false for any argument, as GfcSlab and GfcRaftFD do.
        /// </summary>
        public override bool Equals(object obj)
        {
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 垫层(面式)
    /// </summary>
    [Description("垫层(面式)")]
    public class GfcFaceBedding : NGfc2FaceBedding, ICloneable
    {
        /// <summary>
        /// The same criteria as GfcFaceRaftFD: name, concrete grade and type, exact thickness, and
        /// original material.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcFaceBedding other = obj as GfcFaceBedding;
            if (other == null)
                return false;
            return this.getName() == other.getName() &&
                   this.getConcGrade() == other.getConcGrade() &&
                   this.getConcType() == other.getConcType()
                   && this.getThickness().Equals(other.getThickness())
                   && this.getOriginalMaterial() == other.getOriginalMaterial();
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 条形基础单元(异形体)
    /// </summary>
    [Description("条形基础单元(异形体)")]
    public class GfcStripFDUnit : NGfc2StripFDUnit, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 条形基础单元(线式)
    /// </summary>
    [Description("条形基础单元(线式)")]
    public class GfcLineStripFDUnit : NGfc2LineStripFDUnit, ICloneable
    {
        /// <summary>
        /// Unlike the section isolated unit, no height is compared. Offset joins bottom elevation
        /// among the values that pass when MathUtil.CompareValue returns 0, and section, concrete,
        /// mortar and material must match exactly.
        /// </summary>
        public override bool Equals(object obj)
        {
            GfcLineStripFDUnit other = obj as GfcLineStripFDUnit;
            if (other == null)
                return false;
            return this.getName() == other.getName() &&
                   this.getSection() == other.getSection() &&
                   this.getConcGrade() == other.getConcGrade() &&
                   this.getConcType() == other.getConcType() &&
                   this.getMortarGrade() == other.getMortarGrade() &&
                   this.getMortarType() == other.getMortarType() &&
                   this.getMaterial() == other.getMaterial()
                   && MathUtil.CompareValue(this.getBottomElev(), other.getBottomElev()) == 0
                   && MathUtil.CompareValue(this.getOffset(), other.getOffset()) == 0;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
    /// <summary>
    /// 条形基础(异形体)
    /// </summary>
    [Description("条形基础(异形体)")]
    public class GfcStripFD : NGfc2StripFD, ICloneable
    {
        /// <summary>
        /// This is the last wrapper in the region; like the other cross-section and solid kinds
        /// without an override, it adds only copying.
        /// </summary>
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
	#endregion
}
