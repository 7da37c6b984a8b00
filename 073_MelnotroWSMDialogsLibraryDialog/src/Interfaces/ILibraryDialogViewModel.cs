/*
 * Defines a view model that picks its current library view model from a location type and reacts
 * to server connection.
 */
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Interfaces
{
    public interface ILibraryDialogViewModel
    {
        IBaseViewModel CurrentLibraryType { get; }

        void SetCurrentLibraryByType(LocationType locationType);

        void OnServerConnected();
    }
}
