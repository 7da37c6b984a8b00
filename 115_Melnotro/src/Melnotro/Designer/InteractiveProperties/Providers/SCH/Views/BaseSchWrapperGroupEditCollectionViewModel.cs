using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.LibraryMigrator.View.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Base of the schematic grid editors (parameters, rules, footprints, entries): the shared
    /// wrapper-collection editor of the Interactive Properties views, under the schematic's name.
    /// </summary>
    public abstract class BaseSchWrapperGroupEditCollectionViewModel<TCollection, TItem> : BaseWrapperGroupEditCollectionViewModel<TCollection, TItem>
        where TCollection : ViewModelWrapperGroupEditCollection<TItem>
        where TItem : class, IWrapperGroupEdit<TItem>
    {
        protected BaseSchWrapperGroupEditCollectionViewModel(IViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Clears the items; while the panel swaps its objects, their change events wait in the
        /// deferred collection update until the panel releases it.
        /// </summary>
        public void DisposeItems(List<IDisposable> deferredCollectionUpdate)
        {
            if (IsItems && deferredCollectionUpdate != null && Items is ViewModelWrapperCollection<TItem> collection)
            {
                deferredCollectionUpdate.Add(collection.DeclareSuppressChangeEventsBlock());
            }

            DisposeItems();
        }

        /// <summary>
        /// Selects again the items saved before a reload (the first item when none of them is
        /// left); true when the list then has a selection.
        /// </summary>
        public new bool RestoreSelectedItems()
        {
            base.RestoreSelectedItems();
            return IsItems && Items.SelectedItems.Count > 0;
        }

        /// <summary>Selects the first item when nothing is selected and the list has items.</summary>
        public void SelectFirstAvailableItem()
        {
            if (IsItems && Items.SelectedItems.Count == 0 && Items.FirstOrDefault() is TItem first)
            {
                Items.SelectedItems.Add(first);
            }
        }
    }
}
