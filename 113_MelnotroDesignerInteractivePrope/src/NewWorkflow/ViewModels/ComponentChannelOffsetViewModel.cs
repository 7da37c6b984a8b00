/*
 * Shows a component's channel offset as an integer text box. The box becomes read-only when
 * primitives are locked. Text is parsed with the invariant culture, and the update strategy writes
 * the value to every selected component. After a write, the class raises change notifications for
 * the value, its defined state and any dependent properties.
 */
#region References

using System;
using System.Collections.Generic;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ComponentChannelOffsetViewModel :
        PropertyViewModelBase<PcbComponentDataObject>,
        ISimpleTextBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public ComponentChannelOffsetViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update() => OnPropertyChanged(string.Empty);

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        public override string PropAutomationId => "ComponentChannelOffset";

        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.ChannelOffset;

        public string ValueString
        {
            // The invariant culture keeps the display free of locale-specific grouping.
            get => GetFromFirstObjectChecked(f => f.ChannelOffset.ToString(CultureInfo.InvariantCulture));

            set
            {
                // `NumberStyles.Integer` accepts surrounding whitespace and a leading sign, but no
                // separators. For example, " -3 " parses to -3, while "1,000" is rejected.
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intValue))
                {
                    throw new ValidationException("Input string was not in correct format");
                }

                // The parsed value is applied to all selected components in one update.
                updateStrategy.ExecuteUpdate<PcbComponentDataObject>(
                    DataObjectsUnchecked,
                    component => component.ChannelOffset = intValue, PropertyId,
                    nameof(PcbComponentDataObject.ChannelOffset), true);

                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// `ValueIsDefined` is false when the selected components hold different offsets.
        /// </summary>
        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.ChannelOffset);

        public bool IsMultiline => false;
    }
}
