namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     Contains containers for all views of domain
    /// </summary>
    public interface IViewHost
    {
        /// <summary>
        /// Children are keyed by name; check HasChild before AddChild.
        /// </summary>
        bool HasChild( string name );

        void AddChild( string name, System.Windows.FrameworkElement child );

        void ActivateChild( string name );

        void ActivateChild( IViewModel model, bool bind );
    }
}
