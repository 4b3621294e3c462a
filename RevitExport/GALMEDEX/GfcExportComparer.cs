/*
 * Equality comparers that let dictionaries and sets match Revit elements, points and GFC entities
 * by id, GUID, tolerance or name instead of by object reference. The element comparers use the
 * integer element id both for equality and as the hash. The XYZ and custom point comparers return
 * one constant hash, so every lookup falls through to Equals.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Windows;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// Two curves are equal when their integer element ids match. The id is also the hash, which
    /// keeps the two consistent.
    /// </summary>
    class MEPCurveComparer : IEqualityComparer<MEPCurve>
    {
        public static MEPCurveComparer Comparer = new MEPCurveComparer();
        public bool Equals(MEPCurve left, MEPCurve right)
        {
            if (left.Id.IntegerValue == right.Id.IntegerValue) return true;
            return false;
        }

        public int GetHashCode(MEPCurve obj)
        {
            return obj.Id.IntegerValue;
        }
    }

    class XYZComparer : IEqualityComparer<XYZ>
    {
        /// <summary>
        /// Points match within the default tolerance of IsAlmostEqualTo. Points that are almost
        /// equal could hash differently, so GetHashCode returns one constant and Equals alone
        /// decides.
        /// </summary>
        public bool Equals(XYZ left, XYZ right)
        {
            if (left.IsAlmostEqualTo(right)) return true;
            return false;
        }

        public int GetHashCode(XYZ obj)
        {
            return -1;
        }
    }

    /// <summary>
    /// Matches any two elements with the same integer id, whatever their concrete type.
    /// </summary>
    class ElementComparer : IEqualityComparer<Element>
    {
        public static ElementComparer g_Comparer = new ElementComparer();

        public bool Equals(Element left, Element right)
        {
            if (left.Id.IntegerValue == right.Id.IntegerValue) return true;
            return false;
        }

        public int GetHashCode(Element obj)
        {
            return obj.Id.IntegerValue;
        }
    }

    class FamilyInstaceComparer : IEqualityComparer<FamilyInstance>
    {
        public static FamilyInstaceComparer Comparer = new FamilyInstaceComparer();
        public bool Equals(FamilyInstance left, FamilyInstance right)
        {
            if (left.Id.IntegerValue == right.Id.IntegerValue) return true;
            return false;
        }

        public int GetHashCode(FamilyInstance obj)
        {
            return obj.Id.IntegerValue;
        }
    }

    class MEPCurveExtendComparer : IEqualityComparer<MEPCurveExtend>
    {
        public static MEPCurveExtendComparer Comparer = new MEPCurveExtendComparer();
        /// <summary>
        /// Equality is by GUID but the hash is the host's element id. Two extends with the same
        /// GUID must therefore share a host, or a dictionary will not find them as equal.
        /// </summary>
        public bool Equals(MEPCurveExtend left, MEPCurveExtend right)
        {
            if (left.GUID.Equals(right.GUID)) return true;
            return false;
        }

        public int GetHashCode(MEPCurveExtend obj)
        {
            return obj.Host.Id.IntegerValue;
        }
    }

    class GfcCustomPointComparer : IEqualityComparer<NGfc2CustomPoint>
    {
        /// <summary>
        /// Compares the values returned by getName with ==. This is how
        /// GfcCustomPointEdo2ElementMap merges custom points that have equal names.
        /// </summary>
        public bool Equals(NGfc2CustomPoint left, NGfc2CustomPoint right)
        {
            if (left.getName() == right.getName()) return true;
            return false;
        }

        public int GetHashCode(NGfc2CustomPoint obj)
        {
            return -1;
        }
    }
}
