/*
 * Edits the subnet jumper length of routing process objects as text. The stored value is an int.
 * LengthValueConverter formats it in the first object's measurement system for display, and parses
 * typed text back into an int. Input that fails to parse throws a ValidationException with the
 * converter's message before anything is written. Valid input goes to every object through the
 * update strategy. The field is hidden while the first object is quick routing.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingSubnetJumperLengthViewModel : PropertyViewModelBase<BasePcbRoutingInteractiveProcessDataObject>,
                                                          ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly IUpdateStrategy updateStrategy;

        public RoutingSubnetJumperLengthViewModel(IReadOnlyList<BasePcbRoutingInteractiveProcessDataObject> dataObjects,
                                                  LengthValueConverter lengthFormatter,
                                                  PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId { get; } = "RoutingSubnetJumperLength";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds { get; } = [];

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings((ISimpleTextBoxPropertyViewModel)this);
        }

        /// <summary>
        /// Hidden for quick routing; the route-mode box drops its autoroute modes in the same case.
        /// </summary>
        protected override bool IsVisibleOverride() => !GetFromFirstObjectChecked(static r => r.IsQuickRouting);

        public string Name => Resources.SubnetJumperLength;

        /// <summary>
        /// This is always reported as defined, so the box shows the first object's length even when
        /// the objects hold different lengths.
        /// </summary>
        public bool ValueIsDefined => true;

        public bool IsMultiline => false;

        public string ValueString
        {
            // Both the value and the measurement system come from the first object, so the text
            // uses that object's units.
            get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.SubnetJumperLength, f.MeasurementSystem));
            set
            {
                // Parsing uses the first object's measurement system, and the first object's
                // current length is passed to the converter together with the text.
                if (!lengthFormatter.TryConvertBack(value,
                                                        FirstObjectUnchecked.MeasurementSystem,
                                                        GetFromFirstObjectChecked(static c => c.SubnetJumperLength),
                                                        out int valueInt,
                                                        out var errorMessage))
                {
                    // This is thrown before ExecuteUpdate, so a rejected entry leaves every data
                    // object unchanged.
                    throw new ValidationException(errorMessage);
                }

                // The same parsed int is assigned to each object in the selection.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                                 component => component.SubnetJumperLength = valueInt,
                                                 PropertyId,
                                                 nameof(BasePcbRoutingInteractiveProcessDataObject.SubnetJumperLength),
                                                 true);

                OnPropertyChanged(nameof(ValueString));
            }
        }
    }
}
