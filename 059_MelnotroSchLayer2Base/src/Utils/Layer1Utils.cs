/*
 * Lazily filters index-addressed schematic objects by type T and an optional predicate, with
 * nothing running until enumeration. GetObjects reads the count once, while GetObjectsSafe calls
 * countProvider before every step, so it follows a collection whose size changes mid-enumeration.
 * The overloads without a predicate accept every object of type T.
 */
using System;
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.Layer2Base.Utils;

public static class Layer1Utils
{
  public static IEnumerable<T> GetObjects<T>(
    int count,
    Func<int, ISchDataObject> getter,
    Predicate<T> predicate)
    where T : ISchDataObject
  {
    for (int i = 0; i < count; ++i)
    {
      if (getter(i) is T t && predicate(t))
        yield return t;
    }
  }

  public static IEnumerable<T> GetObjects<T>(int count, Func<int, ISchDataObject> getter) where T : ISchDataObject
  {
    return Layer1Utils.GetObjects<T>(count, getter, (Predicate<T>) (t => true));
  }

  public static IEnumerable<T> GetObjectsSafe<T>(
    Func<int> countProvider,
    Func<int, ISchDataObject> getter,
    Predicate<T> predicate)
    where T : ISchDataObject
  {
    for (int i = 0; i < countProvider(); ++i)
    {
      if (getter(i) is T t && predicate(t))
        yield return t;
    }
  }

  public static IEnumerable<T> GetObjectsSafe<T>(Func<int> countProvider, Func<int, ISchDataObject> getter) where T : ISchDataObject
  {
    return Layer1Utils.GetObjectsSafe<T>(countProvider, getter, (Predicate<T>) (t => true));
  }
}
