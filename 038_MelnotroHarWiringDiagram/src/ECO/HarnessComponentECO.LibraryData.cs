using RT_Library;
using RT_Workspace;

namespace Melnotro.Har.WiringDiagram.ECO
{
    public partial class HarnessComponentECO
    {
        /// <summary>
        /// The library the design component was placed from and its name there; the library is
        /// looked up by name in any installed library kind.
        /// </summary>
        private static void GetComponentLibraryData(IComponent referenceComponent, out TLibIdentifierKind componentLibraryType,
            out string componentLibraryName, out string componentName)
        {
            componentLibraryType = TLibIdentifierKind.eLibIdentifierKindAny;
            componentLibraryName = referenceComponent.DM_SourceLibraryName();
            componentName = referenceComponent.DM_LibraryReference();
        }
    }
}
