/*
 * Shows and edits the name of one selected PCB bend as a single-line text box. The getter reads
 * BendName from the single bend. The setter writes the text unchanged through the shared update
 * strategy, then notifies the value, its defined flag and any dependent properties.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BendNameViewModel : PropertyViewModelBase<PcbBendDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public BendNameViewModel(IReadOnlyList<PcbBendDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // Only a single bend is accepted; an empty list or one with several elements throws.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("Bend cannot be multiselected");
            }
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Search covers both the fixed caption and the current bend name.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "Name";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Bend_Name;

        public string ValueString
        {
            get => GetFromFirstObjectChecked(bend => bend.BendName);
            set
            {
                // No validation happens here: any text, including an empty string, goes straight
                // to BendName, and the strategy is given the data object's property name rather
                // than ValueString.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.BendName = value, PropertyId, nameof(PcbBendDataObject.BendName));

                RaisePropertyChanged(nameof(ValueString));
                RaisePropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Constant true, because exactly one bend backs the value.
        /// </summary>
        public bool ValueIsDefined => true;

        public bool IsMultiline => false;
    }
}
