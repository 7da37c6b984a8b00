/*
 * Edits the integer Priority of the selected board regions through a single-line text box. The
 * getter shows the first region's priority as text. The setter parses the text and writes it to
 * every selected region through the shared update strategy. Input that is not an integer raises
 * ValidationException, and no region is changed. Only ValueString and ValueIsDefined are raised
 * after a write, and no dependents are notified because this type lists none.
 */
#nullable enable

using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardRegionPriorityViewModel : PropertyViewModelBase<PcbBoardRegionDataObject>, ISimpleTextBoxPropertyViewModel, IPropertyViewModelBase
    {
        private IUpdateStrategy updateStrategy;

        public BoardRegionPriorityViewModel(
            IReadOnlyList<PcbBoardRegionDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            this.RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            // Uses the first region's priority text, so a search matches on that region's value
            // only.
            yield return this.ValueString!;
        }

        public override string PropAutomationId => "Priority";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.BoardRegion_Priority;

        public string ValueString
        {
            get => GetFromFirstObjectChecked(region => region.Priority.ToString());
            set
            {
                // Parsing uses int.TryParse with default style: "12" and " -3 " are accepted,
                // while "1.5", "", null or a value beyond Int32 range fails and the setter throws
                // before anything is written.
                if (!int.TryParse(value, out var intValue))
                {
                    throw new ValidationException(Resources.InputValueIsInvalidError);
                }
                this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    bend => bend.Priority = intValue, PropertyId, "Priority");
                this.OnPropertyChanged(nameof(ValueString));
                this.OnPropertyChanged(nameof(ValueIsDefined));
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(region => region.Priority);

        public bool IsMultiline => false;
    }
}
