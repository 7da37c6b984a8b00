// Stand-in for the library migrator's LibraryMigrator.Infrastructure.InversionOfControl.DependencyContainer: registrations collected
// fluently and built into an Autofac scope on the first resolve; a child container is a nested scope with registrations of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Builder;

namespace LibraryMigrator.Infrastructure.InversionOfControl
{
    public class DependencyContainer : IDisposable
    {
        private readonly DependencyContainer parent;
        private readonly List<Action<ContainerBuilder>> registrations = new List<Action<ContainerBuilder>>();
        private ILifetimeScope scope;

        public DependencyContainer()
        {
        }

        private DependencyContainer(DependencyContainer parent)
        {
            this.parent = parent;
        }

        public DependencyContainer CreateChild() => new DependencyContainer(this);

        public DependencyContainer Register<TService, TImplementation>(Lifetime lifetime = Lifetime.Transient)
            where TImplementation : TService
        {
            registrations.Add(builder => Apply(builder.RegisterType<TImplementation>().As<TService>(), lifetime));
            return this;
        }

        public DependencyContainer Register<TService>(Lifetime lifetime = Lifetime.Transient)
        {
            registrations.Add(builder => Apply(builder.RegisterType<TService>().AsSelf(), lifetime));
            return this;
        }

        public DependencyContainer Register<TService>(Func<DependencyContainer, TService> factory, Lifetime lifetime = Lifetime.Transient)
        {
            registrations.Add(builder => Apply(builder.Register(_ => factory(this)).As<TService>(), lifetime));
            return this;
        }

        public DependencyContainer RegisterInstance<TService>(TService instance) where TService : class
        {
            registrations.Add(builder => builder.RegisterInstance(instance).As<TService>().ExternallyOwned());
            return this;
        }

        public DependencyContainer RegisterInstanceFactoryMethodFor<TService>(TService instance, Lifetime lifetime) where TService : class =>
            RegisterInstance(instance);

        public T Resolve<T>() => Scope.Resolve<T>();

        /// <summary>Resolves with the named constructor arguments given.</summary>
        public T Resolve<T>(params (string Name, object Value)[] parameters) =>
            Scope.Resolve<T>(parameters.Select(parameter => new NamedParameter(parameter.Name, parameter.Value)));

        private ILifetimeScope Scope
        {
            get
            {
                if (scope == null)
                {
                    if (parent == null)
                    {
                        var builder = new ContainerBuilder();
                        registrations.ForEach(register => register(builder));
                        scope = builder.Build();
                    }
                    else
                    {
                        scope = parent.Scope.BeginLifetimeScope(builder => registrations.ForEach(register => register(builder)));
                    }
                }

                return scope;
            }
        }

        private static void Apply<TLimit, TActivatorData, TStyle>(IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration, Lifetime lifetime)
        {
            switch (lifetime)
            {
                case Lifetime.Singleton:
                    registration.SingleInstance();
                    break;
                case Lifetime.Container:
                    registration.InstancePerLifetimeScope();
                    break;
            }
        }

        public void Dispose()
        {
            scope?.Dispose();
            scope = null;
        }
    }
}
