/*
 * Gives out one toolbar view model, built once from the event aggregator, and only for documents
 * whose kind is LibraryMigrator. Any other document gets no toolbar.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.LibraryMigrator.DataModel.Interfaces;
using InteractiveProperties.LibraryMigrator.View.ViewModels;
using RT_ClientServerInterface;

namespace InteractiveProperties.LibraryMigrator.View;

internal class LibraryMigratorViewProvider : ILibraryMigratorViewProvider
{
    private readonly LibraryMigratorToolBarViewModel toolBarViewModel;

    public LibraryMigratorViewProvider(IEventAggregator eventAggregator)
    {
        toolBarViewModel = new LibraryMigratorToolBarViewModel(eventAggregator);
    }

    public BaseToolBarViewModel GetToolBar(IServerDocument document)
    {
        // With a null document the null-conditional call yields null, the comparison fails, and
        // the method returns null instead of throwing.
        if (string.Equals(document?.GetKind(), "LibraryMigrator"))
        {
            return toolBarViewModel;
        }
        return null;
    }
}
