/*
 * Lets a view model ask whether each property is enabled or visible, set an initial state, and
 * react to property changes and invoked view commands.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     Defines the interface of any behavior.
    /// </summary>
    public interface IBehavior
    {
        bool GetPropertyEnabled(string propertyName);
        bool GetPropertyVisible(string propertyName);
        void SetInitialState();
        void UpdateDependentProperties(string propertyName);
        void ViewModelPropertyChanged(string propertyName);
        void ViewCommandInvoked(string commandName);
    }
}
