using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The container of the host or of one provider plug-in, as the plug-ins see it.
    /// </summary>
    public interface IDependencyContainer
    {
        T Resolve<T>();

        T Resolve<T, TParameter>(TParameter parameter);

        T Resolve<T, TParameter1, TParameter2>(TParameter1 parameter1, TParameter2 parameter2);

        T Resolve<T, TParameter1, TParameter2, TParameter3>(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3);

        T[] ResolveAll<T>();

        T ResolveAs<T>(Type type) where T : class;

        T ResolveAs<T, TParameter>(Type type, TParameter parameter) where T : class;

        T ResolveAs<T, TParameter1, TParameter2>(Type type, TParameter1 parameter1, TParameter2 parameter2) where T : class;
    }
}
