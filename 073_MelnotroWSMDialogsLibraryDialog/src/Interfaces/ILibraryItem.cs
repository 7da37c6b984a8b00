/*
 * Describes one library entry by name, description, document kind and item type, all read-only.
 */
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Interfaces
{
    public interface ILibraryItem
    {
        string Name { get; }

        string Description { get; }

        string DocumentKind { get; }

        LibraryItemType LibraryItemType { get; }
    }
}
