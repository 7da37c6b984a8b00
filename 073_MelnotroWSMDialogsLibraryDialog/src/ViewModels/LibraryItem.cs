/*
 * Immutable description of one creatable library kind: its display name and description, the
 * document kind string sent on creation, and its LibraryItemType value, all fixed at construction.
 */
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class LibraryItem : ILibraryItem
    {
        public string Name { get; }
        public string Description { get; }
        public string DocumentKind { get;  }
        public LibraryItemType LibraryItemType { get; }

        public LibraryItem(string name, string description, string documentKind, LibraryItemType libraryItemType)
        {
            Name = name;
            Description = description;
            DocumentKind = documentKind;
            LibraryItemType = libraryItemType;
        }
    }
}
