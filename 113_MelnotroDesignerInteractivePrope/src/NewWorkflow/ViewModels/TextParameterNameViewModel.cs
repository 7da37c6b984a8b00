/*
 * Shows, as a read-only text box, which kind of parameter the first selected text object is. The
 * value is computed from the object's designator and comment flags, and falls back to a
 * not-applicable label. The name, the defined flag and the single-line flag are constants. Search
 * strings come from a shared helper for simple text-box properties.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

using PcbDataModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using PcbDataModel;

    [IsAlwaysReadOnly]
    internal class TextParameterNameViewModel : PropertyViewModelBase<PcbTextDataObject>, ISimpleTextBoxPropertyViewModel
    {
        public TextParameterNameViewModel(IReadOnlyList<PcbTextDataObject> dataObjects) : base(dataObjects)
        {
        }

        public override void Update()
        {
            // An empty property name asks bindings to refresh every property.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // The helper receives this instance and builds the search strings from it.
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "ParameterValue";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Name;

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        /// <summary>
        /// Always reports the value as defined, whatever objects are selected.
        /// </summary>
        public bool ValueIsDefined => true;

        public bool IsMultiline => false;

        private string GetValueString()
        {
            // The designator check comes first, so an object with both flags set shows the
            // designator label.
            if (GetFromFirstObjectChecked(f => f.IsDesignator))
            {
                return Resources.Text_ParameterDesignator;
            }

            if (GetFromFirstObjectChecked(f => f.IsComment))
            {
                return Resources.Text_ParameterComment;
            }

            return Resources.Text_ParameterNA;
        }

        private void SetValueString(string valueString)
        {
            // Writing is not supported; any attempt to set ValueString throws.
            throw new NotSupportedException();
        }
    }
}
