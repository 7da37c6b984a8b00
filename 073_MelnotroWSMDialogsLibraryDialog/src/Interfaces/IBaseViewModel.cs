/*
 * Contract for a library-location view model: its display texts, visibility and validity, the
 * location type it represents, an action to run, and a refresh.
 */
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Interfaces
{
    public interface IBaseViewModel
    {
        bool IsValid { get; }

        bool Visible { get; set; }

        string Title { get; }

        string Name { get; }

        string Description { get; }
        
        string ServerDescription { get; }
        
        string LearnMore { get; }

        void Command();

        LocationType LocationType { get; }

        void Refresh();
    }
}
