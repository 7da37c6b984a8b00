/*
 * Contract for objects that can be returned to an initial state.
 */
namespace InteractiveProperties.Providers.SCH.Views.ViewModels;

public interface IResettable
{
    void Reset();
}
