/*
 * Supplies sheet entry editing for one or more selected sheet symbols through the shared
 * group-edit base class. Items come from the view model's Entries property, while the merged
 * collection used for group edits is built once from the data objects present at construction.
 * Adding asks each selected data object to add an entry, then the last item is taken as the new
 * one and selected at idle priority.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using DevExpress.Data.Extensions;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchSheetEntryCollectionViewModel : BaseSchWrapperGroupEditCollectionViewModel<SchSheetEntryWrapperCollection, ISchSheetEntry>
    {
        private readonly SchSheetSymbolViewModel sheetSymbolViewModel;
        private readonly SchSheetEntryWrapperCollection groupSheetEntries;

        public SchSheetEntryCollectionViewModel(SchSheetSymbolViewModel viewModel) : base(viewModel)
        {
            this.sheetSymbolViewModel = viewModel;
            groupSheetEntries = new SchSheetEntryWrapperCollection(ViewModel.DataObjects, sheetSymbolViewModel);
        }

        protected override SchSheetEntryWrapperCollection GetItems()
        {
            return (SchSheetEntryWrapperCollection)ViewModel.GetPropertyValue("Entries");
        }

        protected override SchSheetEntryWrapperCollection GetMergedItems()
        {
            return groupSheetEntries;
        }

        public bool IsReloading => sheetSymbolViewModel?.IsReloading ?? false;

        /// <summary>
        /// Adds one entry to each selected data object and returns null, which GetNewItem does not
        /// need because it ignores its parameter.
        /// </summary>
        protected override object AddItem()
        {
            foreach (SchSheetSymbolDataObject dataObject in sheetSymbolViewModel.DataObjects)
            {
                dataObject.AddEntry();
            }
            return null;
        }

        protected override ISchSheetEntry GetNewItem(object itemParam)
        {
            // Looks up index Count - 1, which is -1 for an empty collection. When that lookup
            // fails, null is both returned and later selected.
            ISchSheetEntry item = Items.TryGetValue(Items.Count - 1, out ISchSheetEntry entry) ? entry : null;
            System.Windows.Application.Current?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new System.Action(() =>
            {
                CurrentItem = item;
            }));
            return item;
        }
    }
}
