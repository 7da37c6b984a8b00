// Stand-in for the host's version-control service container Melnotro.VersionControl.Contracts.IoC.Container:
// the version-control module registers its services here and the plug-ins resolve them.
using System;
using System.Collections.Generic;

namespace Melnotro.VersionControl.Contracts.IoC
{
    public static class Container
    {
        private static readonly Dictionary<Type, Func<object>> registrations = new Dictionary<Type, Func<object>>();

        public static void Register<T>(Func<T> create) where T : class
        {
            lock (registrations)
                registrations[typeof(T)] = create;
        }

        public static T Resolve<T>() where T : class
        {
            Func<object> create;
            lock (registrations)
                if (!registrations.TryGetValue(typeof(T), out create))
                    throw new InvalidOperationException(typeof(T).FullName + " is not registered.");
            return (T)create();
        }
    }
}
