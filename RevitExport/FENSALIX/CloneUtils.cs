/*
 * Builds a copy of an object by reflection. A value type is returned as it is. A reference type
 * gets a new instance from its parameterless constructor, and then its public instance fields,
 * writable properties and getX/setX/hasX method groups are copied across. Each copied field or
 * property value goes through its own ICloneable.Clone when it has one, and otherwise through a
 * recursive call back into Clone. The model wrapper classes route their Clone methods here, so a
 * nested wrapper is copied through its own Clone.
 */
using System;
using System.Reflection;

namespace RevitExport.FENSALIX
{
    public class CloneUtils
    {
        /// <summary>
        /// Expects a non-null obj, because GetType is called on it first. A reference type needs a
        /// public parameterless constructor, or Activator.CreateInstance throws.
        /// </summary>
        public static object Clone(object obj)
        {
            object result;
            Type type = obj.GetType();
            if (type.IsValueType)
            {
                // A boxed value is returned as the same object, and no new instance is made.
                result = obj;
            }
            else
            {
                result = Activator.CreateInstance(type);
                MemberInfo[] members = obj.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public);
                foreach (MemberInfo member in members)
                {
                    if (member.MemberType == MemberTypes.Field)
                    {
                        FieldInfo field = (FieldInfo)member;
                        object value = field.GetValue(obj);
                        // A value that implements ICloneable supplies its own copy. Any other
                        // non-null value goes back through this method, and null is written
                        // through unchanged.
                        if (value is ICloneable)
                        {
                            field.SetValue(result, (value as ICloneable).Clone());
                        }
                        else
                        {
                            field.SetValue(result, value == null ? null : Clone(value));
                        }
                    }
                    else if (member.MemberType == MemberTypes.Property)
                    {
                        PropertyInfo property = (PropertyInfo)member;
                        // Only properties with a public setter are copied, so read-only properties
                        // keep their default in the new instance.
                        MethodInfo setMethod = property.GetSetMethod(false);
                        if (setMethod != null)
                        {
                            object value = property.GetValue(obj, null);
                            if (value is ICloneable)
                            {
                                property.SetValue(result, (value as ICloneable).Clone(), null);
                            }
                            else
                            {
                                property.SetValue(result, value == null ? null : Clone(value), null);
                            }
                        }
                    }
                    else if (member.MemberType == MemberTypes.Method)
                    {
                        MethodInfo getter = (MethodInfo)member;
                        // Methods named getX are paired with setX and hasX. Getters ending in Ptr,
                        // and getEntity, are left out of this pass.
                        if (getter.Name.StartsWith("get") && !getter.Name.EndsWith("Ptr") && getter.Name != "getEntity")
                        {
                            // For the getter getName, this builds setName here and hasName on the
                            // next line.
                            string setterName = "set" + getter.Name.Substring(3, getter.Name.Length - 3);
                            string hasName = "has" + getter.Name.Substring(3, getter.Name.Length - 3);
                            try
                            {
                                // GetMember returns an empty array when no member has that name,
                                // so indexing [0] throws and the catch skips this getter. The same
                                // happens when the matching has method is absent.
                                MethodInfo setter = result.GetType().GetMember(setterName)[0] as MethodInfo;
                                if (setter != null)
                                {
                                    object[] noArgs = new object[0];
                                    MethodInfo hasMethod = result.GetType().GetMember(hasName)[0] as MethodInfo;
                                    // The hasX result decides whether this member is copied. When
                                    // it is false the setter is not called, and the new instance
                                    // keeps its own value.
                                    bool hasValue = Convert.ToBoolean(hasMethod.Invoke(obj, noArgs));
                                    if (hasValue)
                                    {
                                        object value = getter.Invoke(obj, noArgs);
                                        // Unlike fields and properties, the getter's value is
                                        // handed to the setter without going through Clone.
                                        setter.Invoke(result, new object[] { value });
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
