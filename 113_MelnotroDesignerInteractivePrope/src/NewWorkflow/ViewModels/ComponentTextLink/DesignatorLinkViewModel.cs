/*
 * Shows and edits the designator text and its visibility flag for one or more selected primitives
 * that carry a designator link. Getters read the first object, and the Defined flags report
 * whether the whole selection agrees. Setters write every object through the shared update
 * strategy and then raise change notifications. Commands offer navigation to the Designator
 * parameter, allowed only in the default display mode, and a smart edit that hands the current
 * text to the first object together with the distinct documents of the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using xPCBTypes;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentTextLink
{
    class DesignatorLinkViewModel : PropertyViewModelBase<IPcbPrimitiveWithDesignatorLink>, IComponentTextLinkViewModel
    {
        private readonly INavigationPcbService navigationService;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public DesignatorLinkViewModel(IReadOnlyList<IPcbPrimitiveWithDesignatorLink> dataObjects,
            INavigationPcbService navigationService, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.navigationService = navigationService;
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            NavigateToObjectCommand = new SimpleCommand(NavigateToDesignator, CanNavigate);
            SmartEditCommand = new SimpleCommand(OnSmartEdit);
        }

        public override void Update()
        {
            // Refresh value
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // A search matches either the label or the current designator text.
            yield return this.TextLink;
            yield return this.ValueString;
        }

        public override string PropAutomationId => "DesignatorLink";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// This property declares no dependent properties.
        /// </summary>
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string TextLink => Resources.Designator;

        public ICommand NavigateToObjectCommand { get; }

        public ICommand SmartEditCommand { get; }

        public string ValueString
        {
            get => GetFromFirstObjectChecked(first => first.DesignatorText);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.DesignatorText = value, PropertyId,
                    nameof(IPcbPrimitiveWithDesignatorLink.DesignatorText));
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                // Unlike the IsShowText setter, a text change also triggers dependent-property
                // notification.
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.DesignatorText);

        public bool IsShowText
        {
            get => GetFromFirstObjectChecked(first => first.ShowDesignator);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.ShowDesignator = value, PropertyId,
                    nameof(IPcbPrimitiveWithDesignatorLink.ShowDesignator));
                OnPropertyChanged(nameof(IsShowText));
                OnPropertyChanged(nameof(ShowTextIsDefined));
            }
        }

        public bool ShowTextIsDefined => GetIsPropertyValueDefined(component => component.ShowDesignator);

        private bool CanNavigate()
        {
            // The navigate command is enabled only in the default display mode of the properties
            // panel.
            return propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Default;
        }

        private void NavigateToDesignator()
        {
            // OfType keeps only the selected objects that also implement
            // IPcbPrimitiveWithParameters; the rest are skipped.
            navigationService.NavigateToPrimitiveParameter(DataObjectsUnchecked.OfType<IPcbPrimitiveWithParameters>(), "Designator");
        }

        private void OnSmartEdit()
        {
            // Documents come from every selected object, with nulls removed and duplicates
            // dropped, so each document is passed once.
            var documentObjs = DataObjectsUnchecked.Select(component => component.GetObjectDocument()).Where(document => document != null).Distinct().ToArray();
            // The call is made on the first object only, passing the currently shown text and the
            // gathered documents.
            FirstObjectUnchecked.SetSpecialStringForSelectedObject(ValueString, TPrimitiveAttribute.eDesignatorKind, documentObjs);

            // The smart edit may have changed the text, so the value and its defined flag are
            // re-read.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));

            InvokeNotifyDependentProperties();
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base class's multiselect state
        /// through IComponentTextLinkViewModel.
        /// </summary>
        bool IComponentTextLinkViewModel.IsMultiselect => IsMultiselect;
    }
}
