/*
 * Selects how a parameter list is filtered, or turns filtering off.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public enum ParameterFilterMode
{
    None,
    Favorite,
    Preferred,
    FirstN,
}
