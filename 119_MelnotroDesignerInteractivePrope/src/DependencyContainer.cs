/*
 * Wraps an Autofac container behind IDependencyContainer so callers can resolve services without
 * referencing Autofac. SetContainer must run before any Resolve call, because every method
 * forwards to the stored container.
 */
using Autofac;

using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Server
{
  internal class DependencyContainer : IDependencyContainer
  {
    private IContainer container;

    internal void SetContainer(IContainer containerToWrap)
    {
      container = containerToWrap;
    }

    public T Resolve<T>()
    {
      return container.Resolve<T>();
    }

    /// <summary>
    /// Each argument is wrapped as a TypedParameter, so Autofac matches it to a constructor
    /// parameter by its type rather than by its name or position.
    /// </summary>
    public T Resolve<T, TParameter>(TParameter parameter)
    {
      return container.Resolve<T>(TypedParameter.From(parameter));
    }

    public T Resolve<T, TParameter1, TParameter2>(TParameter1 parameter1, TParameter2 parameter2)
    {
      return container.Resolve<T>(TypedParameter.From(parameter1), TypedParameter.From(parameter2));
    }

    public T Resolve<T, TParameter1, TParameter2, TParameter3>(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
    {
      return container.Resolve<T>(TypedParameter.From(parameter1), TypedParameter.From(parameter2), TypedParameter.From(parameter3));
    }

    public T[] ResolveAll<T>()
    {
      // Asking for an array makes Autofac return every registration of T, and an empty array when
      // there are none.
      return container.Resolve<T[]>();
    }

    public T ResolveAs<T>(System.Type type) where T : class
    {
      // Resolves by runtime type and casts with as, so a resolved object that is not assignable to
      // T comes back as null instead of throwing.
      return container.Resolve(type) as T;
    }

    public T ResolveAs<T, TParameter>(System.Type type, TParameter parameter) where T : class
    {
      return container.Resolve(type, TypedParameter.From(parameter)) as T;
    }

    public T ResolveAs<T, TParameter1, TParameter2>(System.Type type, TParameter1 parameter1, TParameter2 parameter2) where T : class
    {
      return container.Resolve(type, TypedParameter.From(parameter1), TypedParameter.From(parameter2)) as T;
    }
  }
}
