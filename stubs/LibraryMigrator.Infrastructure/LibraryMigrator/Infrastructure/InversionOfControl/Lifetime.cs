// Stand-in for the library migrator's LibraryMigrator.Infrastructure.InversionOfControl.Lifetime: how long a registered instance lives.
namespace LibraryMigrator.Infrastructure.InversionOfControl
{
    public enum Lifetime
    {
        /// <summary>A new instance on each resolve.</summary>
        Transient,

        /// <summary>One instance for the container and its children.</summary>
        Singleton,

        /// <summary>One instance within each container.</summary>
        Container
    }
}
