using BclCatalog = System.ComponentModel.Composition.Primitives.ComposablePartCatalog;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Contract for finding and registering add-in services in the shared host. Resolve and Resolve
    /// with a contract name throw when nothing is registered, while TryResolve returns null, so T
    /// should be a reference type. ResolveAll returns every registration under the same contract.
    /// Startup order is ComposeParts for each component, then ComposeCustomParts; AddCatalog
    /// belongs to OnPreStartup, before either. RegisterComponent puts an instance into the host
    /// without exporting it. The alias keeps the catalog type short in the AddCatalog signature.
    /// </summary>
    public interface IComponentCompositionService
    {
        /// <summary>
        /// Resolve service by type. Throws if not registered.
        /// </summary>
        T Resolve<T>();

        /// <summary>
        /// Resolve service by type and contract. Throws if not registered.
        /// </summary>
        T Resolve<T>(string contractName);

        /// <summary>
        /// Try resolve service by type. Return null if not registered.
        /// </summary>
        T TryResolve<T>();

        /// <summary>
        /// Try resolve service by type and contract. Return null if not registered.
        /// </summary>
        T TryResolve<T>(string contractName);

        /// <summary>
        /// Resolve all registered services of same type. They are registered as
        /// **different services with same contact** internally.
        /// </summary>
        T[] ResolveAll<T>();

        /// <summary>
        /// Create scope on service. When scope is disposed, ref count on service
        /// decreased. See <see cref="T:IComponentScope"/>
        /// </summary>
        IComponentScope<T> Create<T>() where T: class;

        /// <summary>
        /// Infras for component developer. This method is called every time
        /// host start the **startup procedure**. Do not call this directly,
        /// use it in component DLL's `Start` method
        /// </summary>
        void ComposeParts(object component);

        /// <summary>
        /// Infras for component developer. This method ensures imports are
        /// only satisfied once. Do not call this directly,
        /// use it in component DLL's `Start` method
        /// </summary>
        void SatisfyImportsOnce(object component);

        /// <summary>
        /// Register a instance to composite host without export it. This method is
        /// usually used by major components, such as data source, user setting...
        /// </summary>
        void RegisterComponent<T>(T instance);

        /// <summary>
        /// Register a instance to composite host without export it. This method is
        /// usually used by major components, such as data source, user setting...
        /// </summary>
        void RegisterComponent<T>() ;

        /// <summary>
        /// Infras for component developer. This method is called every time
        /// host start the **startup procedure**, after all the ComposeParts are done.
        /// Do not call this directly, use it in component DLL's ``Start` method
        /// </summary>
        void ComposeCustomParts();

        /// <summary>
        /// Infras for component developer. This method is called in the
        /// `ICompositionComponent.OnPreStartup`. You can add catalog to
        /// indert additional compose part to the host, without modify the
        /// IP code.
        /// </summary>
        /// <param name="catalog"></param>
        void AddCatalog(BclCatalog catalog);
    }
}
