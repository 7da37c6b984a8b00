/*
 * Shows the library name of the selected template-based primitives and offers a command to unlink
 * them from their template. A flag records whether the name is defined. It is set at construction
 * and on each Update, and LibraryName shows N/A when the flag is false. Unlinking runs through the
 * shared update strategy on every data object, then refreshes the flag and all bindings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class LibraryViewModel : PropertyViewModelBase<ITemplateBasedDataObject>
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        /// <summary>
        /// Cached so LibraryName does not repeat the check on every read. It stays stale until
        /// UpdateIsDefined runs again.
        /// </summary>
        private bool isLibraryDefined;

        public LibraryViewModel(IReadOnlyList<ITemplateBasedDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;

            UpdateIsDefined();

            UnlinkFromTemplateCommand = new SimpleCommand(UnlinkFromTemplate);
        }

        public override string PropAutomationId => "Library";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public string LibraryName => !isLibraryDefined ? "N/A" : GetFromFirstObjectChecked(f => f.GetPadLibraryName());

        public ICommand UnlinkFromTemplateCommand { get; }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            UpdateIsDefined();
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Read-only while the shared data reports primitives as locked.
        /// </summary>
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        /// <summary>
        /// Only the first data object decides whether unlinking is offered.
        /// </summary>
        public bool CanUnlinkFromTemplate => GetFromFirstObjectChecked(f => f.IsLinkedToLibrary);

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Library;
            yield return LibraryName;
        }

        private void UpdateIsDefined()
        {
            isLibraryDefined = GetIsPropertyValueDefined(primitive => primitive.GetPadLibraryName());
        }

        private void UnlinkFromTemplate()
        {
            // Applies the unlink to all data objects as one update, recorded under this property's
            // id and the command's name.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.UnlinkFromTemplate(), PropertyId, nameof(UnlinkFromTemplateCommand), false);
            // Update recomputes the defined flag before it refreshes bindings, because unlinking
            // can change the library name.
            Update();
            InvokeNotifyDependentProperties();
        }
    }
}
