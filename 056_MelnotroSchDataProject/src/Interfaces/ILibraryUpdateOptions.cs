/*
 * Try-pattern lookup of the update option for one design item, found by library identifier kind,
 * library identifier and design item ID.
 */
using Melnotro.Sch.Data.Project.Project;
using RT_Library;

namespace Melnotro.Sch.Data.Project.Interfaces
{
    public interface ILibraryUpdateOptions
    {
        bool TryGetLibraryUpdateOption( TLibIdentifierKind libIdentifierKind, string libraryIdentifier, string designItemId, out LibraryUpdateOption libraryUpdateOption );
    }
}
