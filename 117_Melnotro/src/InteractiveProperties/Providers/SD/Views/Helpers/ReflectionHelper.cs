/*
 * Extension methods that read or write a property by name through reflection, including non-public
 * instance properties declared on base classes. Both public methods find the property through
 * GetPropertyInfo, which walks the type hierarchy. A null object throws ArgumentNullException, and
 * a name found on no type in the chain throws ArgumentOutOfRangeException naming the runtime type.
 */
using System;
using System.Reflection;


namespace InteractiveProperties.Providers.SD.Views.Helpers;

public static class ReflectionHelper
{
  /// <summary>
  /// Tries the runtime type first, then each base type, and stops at the first match or once the
  /// chain runs out.
  /// </summary>
  private static PropertyInfo? GetPropertyInfo(Type type, string propertyName)
  {
    PropertyInfo? propInfo;
    do
    {
      propInfo = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      // System.Object has a null BaseType, which ends the loop when no type matches.
      type     = type.BaseType!;
    }
    while (propInfo == null && type != null);
    return propInfo;
  }

  public static object? GetPropertyValue(this object obj,
                                         string     propertyName)
  {
    if (obj == null)
    {
      throw new ArgumentNullException(nameof(obj));
    }

    Type       objType  = obj.GetType();
    PropertyInfo? propInfo = GetPropertyInfo(objType, propertyName);

    if (propInfo == null)
    {
      throw new ArgumentOutOfRangeException(nameof(propertyName), "Couldn't find property " + propertyName + " in type " + objType.FullName);
    }

    // The null index argument means only non-indexed properties can be read.
    return propInfo.GetValue(obj, null);
  }

  public static void SetPropertyValue(this object? obj,
                                      string     propertyName,
                                      object?    val)
  {
    if (obj == null)
    {
      throw new ArgumentNullException(nameof(obj));
    }

    Type       objType  = obj.GetType();
    PropertyInfo? propInfo = GetPropertyInfo(objType, propertyName);

    if (propInfo == null)
    {
      throw new ArgumentOutOfRangeException(nameof(propertyName), "Couldn't find property " + propertyName + " in type " + objType.FullName);
    }

    propInfo.SetValue(obj, val, null);
  }
}
