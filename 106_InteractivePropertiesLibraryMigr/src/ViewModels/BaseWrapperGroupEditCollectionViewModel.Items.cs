using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels;

public abstract partial class BaseWrapperGroupEditCollectionViewModel<TCollection, TItem>
{
    /// <summary>
    ///     The collection holds at least one item (reading it builds the collection)
    /// </summary>
    public bool HasItems => Items?.Any() ?? false;
}
