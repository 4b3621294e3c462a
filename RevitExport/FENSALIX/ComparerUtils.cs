/*
 * Equality helpers for Entity and NGfc2Object values. IsEquals compares two entities by calling
 * each public parameterless get method on both sides and comparing the results. The two
 * IEqualityComparer classes compare by Equals or by getName, and each one exposes a shared static
 * Comparer instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX
{
    public class ComparerUtils
    {
        public static bool IsEquals(Entity left, Entity right)
        {
            Type leftType = left.GetType();
            Type rightType = right.GetType();
            // Entities of different runtime types are never equal.
            if (!leftType.Equals(rightType))
            {
                return false;
            }
            MemberInfo[] members = leftType.GetMembers();
            foreach (MemberInfo member in members)
            {
                if (member.MemberType == MemberTypes.Method)
                {
                    MethodInfo method = (MethodInfo)member;
                    // Skips getters ending in Ptr, getEntity, and any get method that takes
                    // parameters, so only plain accessors are invoked.
                    if (method.Name.StartsWith("get")
                        && !method.Name.EndsWith("Ptr")
                        && method.Name != "getEntity"
                        && method.GetParameters().Count() <= 0)
                    {
                        object[] noArgs = new object[0];
                        // object.Equals counts two null results as equal and otherwise uses the
                        // result's own Equals, so wrapper results compare through their overrides.
                        if (!object.Equals(method.Invoke(left, noArgs), method.Invoke(right, noArgs)))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }

    public class GfcEntityEqualsComparer : IEqualityComparer<Entity>
    {
        public static GfcEntityEqualsComparer Comparer = new GfcEntityEqualsComparer();

        public bool Equals(Entity left, Entity right)
        {
            // A null on either side, both null included, gives false.
            if (left == null || right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        public int GetHashCode(Entity obj)
        {
            // Every entity gets the same hash, so hashed collections must call Equals for each
            // candidate.
            return -1;
        }
    }

    public class GfcEntityNameEqualsComparer : IEqualityComparer<NGfc2Object>
    {
        public static GfcEntityNameEqualsComparer Comparer = new GfcEntityNameEqualsComparer();

        public bool Equals(NGfc2Object left, NGfc2Object right)
        {
            if (left == null || right == null)
            {
                return false;
            }
            // Two objects match when their names match, whatever their other data.
            return left.getName().Equals(right.getName());
        }

        public int GetHashCode(NGfc2Object obj)
        {
            return -1;
        }
    }
}
