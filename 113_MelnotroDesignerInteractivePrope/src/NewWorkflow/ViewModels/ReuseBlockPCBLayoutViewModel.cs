/*
 * Read-only text box property showing the PCB layout of the selected reuse blocks. The class is
 * marked IsAlwaysReadOnly and its setter throws. The value comes from the first checked object,
 * and ValueIsDefined delegates to the base check on ReuseBlockPCBLayout. It has no dependent
 * properties, and Update simply re-raises change notification for all bindings.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    [IsAlwaysReadOnly]
    internal class ReuseBlockPCBLayoutViewModel
        : PropertyViewModelBase<PcbReuseBlockDataObject>, ISimpleTextBoxPropertyViewModel
    {
        public ReuseBlockPCBLayoutViewModel(IReadOnlyList<PcbReuseBlockDataObject> dataObjects)
            : base(dataObjects)
        {
        }

        public bool IsMultiline => false;
        public string Name => Resources.ReuseBlockPCBLayout;
        public bool ValueIsDefined => GetIsPropertyValueDefined(reuseBlock => reuseBlock.ReuseBlockPCBLayout);

        public override void Update()
        {
            // An empty property name signals that all properties changed, so the displayed value
            // is read again.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Search strings come from the shared text box helper, which is given this view model.
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "ReuseBlockPCBLayout";

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        private string GetValueString()
        {
            // With several blocks selected, only the first checked object's layout is shown.
            return GetFromFirstObjectChecked(reuseBlock => reuseBlock.ReuseBlockPCBLayout);
        }

        private void SetValueString(string valueString)
        {
            // Any assignment throws InvalidOperationException naming this property.
            throw new InvalidOperationException(PropAutomationId + " is readonly");
        }
    }
}
