/*
 * Exposes the sheet entries of the first checked schematic object and makes their names and port
 * IO descriptions searchable. The lock state comes from the shared properties data, and Update
 * signals that every property has changed.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels
{
    internal class SheetEntriesViewModel : SchPropertyViewModelBase<ISheetEntriesDataObject>
    {
        private readonly SchPropertiesSharedData propertiesSharedData;

        public SheetEntriesViewModel(IReadOnlyList<ISheetEntriesDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
        }

        public override string Name => "Sheet Entries";

        /// <summary>
        /// Null when no object is checked.
        /// </summary>
        public SchSheetEntryWrapperCollection SheetEntries => DataObject?.SheetEntries;
        public override string PropAutomationId => "SheetEntries";

        public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        public override void Update() => OnPropertyChanged(string.Empty);

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Yields every entry name first, then every port IO description, each in the
            // collection's order, so the collection is enumerated twice.
            IEnumerable<ISchSheetEntry> sheetEntries = SheetEntries ?? Enumerable.Empty<ISchSheetEntry>();
            // SheetEntries is null when nothing is checked, and is then treated as empty.
            return sheetEntries.Select(sheetEntry => sheetEntry.EntryName)
                .Concat(sheetEntries.Select(sheetEntry => sheetEntry.PortIODescription));
        }
    }
}
