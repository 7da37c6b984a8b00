/*
 * Presents the text parameter auto-position (justification) of a selection of PCB text objects as
 * a fixed list of choices. The constructor builds one item per justification value, and each item
 * keeps a back reference to this view model. The SelectedItem getter finds the item that matches
 * the first object's value. The setter writes the chosen justification to every object through the
 * shared update strategy, then raises notifications so bound views re-read both the selection and
 * its defined state. Update raises a notification with an empty name, which WPF data binding
 * treats as "all properties changed".
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TextParameterAutoPosition;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Linq;

using PcbDataModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using PcbDataModel;
    using Views;

    internal class TextParameterAutoPositionViewModel : PropertyViewModelBase<PcbTextDataObject>
    {
        public ObservableCollectionEx<TextParameterAutoPositionItemViewModel> Items { get; } = new ObservableCollectionEx<TextParameterAutoPositionItemViewModel>();
        /// <summary>
        /// Taken from the shared properties data in the constructor; every write made by the
        /// SelectedItem setter goes through it.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        public TextParameterAutoPositionViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Each justification is paired with its label, so reordering or re-pairing these lines
            // changes what the user sees for each value.
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.Manual, Resources.Text_JustificationManual, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.TopLeft, Resources.Text_JustificanTopLeft, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.CenterLeft, Resources.Text_JustificanCenterLeft, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.BottomLeft, Resources.Text_JustificanBottomLeft, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.TopCenter, Resources.Text_JustificanTopCenter, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.CenterCenter, Resources.Text_JustificanCenterCenter, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.BottomCenter, Resources.Text_JustificanBottomCenter, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.TopRight, Resources.Text_JustificanTopRight, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.CenterRight, Resources.Text_JustificanCenterRight, this));
            Items.Add(new TextParameterAutoPositionItemViewModel(Common.TextJustification.BottomRight, Resources.Text_JustificanBottomRight, this));
        }

        public override string PropAutomationId => "AutoPosition";

        /// <summary>
        /// Raised again after each set, because writing one value to all objects can change what
        /// the base class reports here.
        /// </summary>
        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(text => text.ParameterAutoPosition);

        public TextParameterAutoPositionItemViewModel SelectedItem
        {
            // First throws InvalidOperationException when no item matches, so any justification
            // stored on an object must be one of the ten values added in the constructor.
            get => Items.First(item => item.TextJustification == GetFromFirstObjectChecked(f => f.ParameterAutoPosition));
            set
            {
                // The strategy applies the lambda to the objects in DataObjectsUnchecked, together
                // with this property's id and the data property name; a null value would throw
                // when TextJustification is read.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.ParameterAutoPosition = value.TextJustification, this.PropertyId, nameof(PcbTextDataObject.ParameterAutoPosition));
                // Raised only after the update, so a re-read of the getter sees the new value.
                RaisePropertyChanged(nameof(SelectedItem));
                RaisePropertyChanged(nameof(SelectedItemIsDefined));
            }
        }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// Empty, so no other property view model is listed as depending on this one.
        /// </summary>
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Search matches only the property's label, not the labels of the individual
            // justification items.
            yield return Resources.Text_ParameterAutoposition;
        }
    }
}
