/*
 * Lets the user choose whether a text border is sized by margin or by offset, and hosts the child
 * view models that edit each kind. Choosing a mode writes BorderSpaceType to every text object,
 * then refreshes both children. Update rebuilds the selection and the children unless this
 * property's own write is in progress. Searchable strings combine the mode names, the children's
 * strings and the section label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextBorderModeViewModel : PropertyViewModelBase<PcbTextDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        private TextBorderModeItemViewModel selectedMode;

        public ObservableCollectionEx<TextBorderModeItemViewModel> Modes { get; } = new ObservableCollectionEx<TextBorderModeItemViewModel>();

        public TextBorderModeViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Each item receives this instance, so both mode items share the same owner.
            Modes.Add(new TextBorderModeItemViewModel(RT_PCB.TTextBorderSpaceType.eTextBorder_Margin, Resources.Text_Margin, this));
            Modes.Add(new TextBorderModeItemViewModel(RT_PCB.TTextBorderSpaceType.eTextBorder_Offset, Resources.Text_Offset, this));
            // The children share this view model's data objects and are created before
            // SetupSelectedMode, so the initial refresh can reach them.
            TextMarginBorderViewModel = new TextMarginBorderViewModel(DataObjectsUnchecked, this, lengthFormatter, propertiesSharedData);
            TextOffsetViewModel = new TextOffsetViewModel(DataObjectsUnchecked, this, lengthFormatter, propertiesSharedData);
            SetupSelectedMode();
        }

        public TextMarginBorderViewModel TextMarginBorderViewModel { get; }
        public TextOffsetViewModel TextOffsetViewModel { get; }

        protected override bool IsVisibleOverride()
        {
            // Hidden as soon as any selected text is a barcode.
            return DataObjectsChecked.All(text => text.TextKind != RT_PCB.TTextKind.eTextKind_BarCode);
        }

        public override string PropAutomationId => "TextBorderMode";

        public bool ModeIsDefined => GetIsPropertyValueDefined(text => text.BorderSpaceType);

        public TextBorderModeItemViewModel SelectedMode
        {
            get => selectedMode;
            set
            {
                // Every assignment writes the mode to all objects, even if the same mode is chosen
                // again.
                selectedMode = value;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BorderSpaceType = selectedMode.BorderSpaceType, PropertyId, "BorderSpaceType");
                // The children are refreshed after the write so that they reflect the new border
                // type.
                TextMarginBorderViewModel?.Update();
                TextOffsetViewModel?.Update();
                RaisePropertyChanged(nameof(SelectedMode));
                RaisePropertyChanged(nameof(ModeIsDefined));
            }
        }

        public override void ReleaseDataObjects()
        {
            // The children release their objects before the base releases the shared list.
            TextOffsetViewModel?.ReleaseDataObjects();
            TextMarginBorderViewModel?.ReleaseDataObjects();
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // While updateStrategy reports an update of this property, the refresh is skipped, so
            // the selection is not recomputed during its own write.
            if (updateStrategy.IsUpdatingProperty(PropertyId))
            {
                return;
            }

            SetupSelectedMode();
            TextMarginBorderViewModel?.Update();
            TextOffsetViewModel?.Update();
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return Modes.Select(text => text.Name).
                Concat(TextOffsetViewModel.GetSearchableStrings()).
                Concat(TextMarginBorderViewModel.GetSearchableStrings()).
                Concat(new[] { Resources.Text_BorderMode });
        }

        private void SetupSelectedMode()
        {
            // Matches the first object's BorderSpaceType. When the mode is not defined, no mode is
            // selected.
            selectedMode = ModeIsDefined ? Modes.FirstOrDefault(text => text.BorderSpaceType == FirstObjectUnchecked.BorderSpaceType) : default;
        }
    }
}
