/*
 * Defines the two component part-selection modes, where CurrentPartOnly and AnyPartUsingSameRules
 * are aliases that share the values of the first two names. It also converts these modes to and
 * from the workspace library scope. Both conversions throw UnexpectedCaseException for any value
 * outside the two mapped cases.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SCH.Contracts;

public enum ComponentPartSelectionMode
{
    CurrentComponent,
    AllComponents,
    /// <summary>
    /// Because each alias shares its underlying value, a switch arm written for CurrentComponent or
    /// AllComponents also matches the alias.
    /// </summary>
    CurrentPartOnly = CurrentComponent, // The schematic provider's names for the two modes
    AnyPartUsingSameRules = AllComponents
}

public static class ComponentPartSelectionModeExtensions
{
    public static RT_Workspace.TLibraryScope ToLibraryScope(this ComponentPartSelectionMode mode)
    {
        return mode switch
        {
            ComponentPartSelectionMode.CurrentComponent => RT_Workspace.TLibraryScope.eLibraryScope_CurrentDocument,
            ComponentPartSelectionMode.AllComponents => RT_Workspace.TLibraryScope.eLibraryScope_AllDocumentsInLibrary,
            _ => throw new UnexpectedCaseException()
        };
    }

    /// <summary>
    /// Inverse of ToLibraryScope, so a round trip gives back a value equal to the input; for
    /// example, CurrentPartOnly comes back equal to CurrentComponent.
    /// </summary>
    public static ComponentPartSelectionMode ToComponentPartSelectionMode(
        this RT_Workspace.TLibraryScope libraryScope)
    {
        return libraryScope switch
        {
            RT_Workspace.TLibraryScope.eLibraryScope_CurrentDocument => ComponentPartSelectionMode.CurrentComponent,
            RT_Workspace.TLibraryScope.eLibraryScope_AllDocumentsInLibrary => ComponentPartSelectionMode.AllComponents,
            _ => throw new UnexpectedCaseException()
        };
    }
}
