/*
 * Defines a combo-box item that pairs a hugging style enum with its display name, and a property
 * view model that selects one hugging style from a static list of three. The selection is loaded
 * from the first data object on construction and on Update. Choosing a new item writes the style
 * to all data objects through the shared update strategy, then raises change notices for itself
 * and for its dependent properties. Read-only state follows the locked-primitive flag of the
 * shared data.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// An immutable item whose ToString returns Name, so a combo box without a template shows the
    /// display text.
    /// </summary>
    internal class RoutingHuggingStyleItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public RoutingHuggingStyleItemViewModel(RT_PCB.THuggingStyle huggingStyle, string name)
        {
            this.HuggingStyle = huggingStyle;
            this.Name = name;
        }

        public RT_PCB.THuggingStyle HuggingStyle { get; }

        public string Name { get; } 

        public override string ToString() => this.Name;
    }

    internal class RoutingHuggingStyleViewModel : PropertyViewModelBase<IRoutingHuggingStyleDataObject>, ISimpleComboBoxWithShortcutPropertyViewModel
    {
        /// <summary>
        /// Names RoutingMiterAndArcSizeViewModel, by its type GUID, as the property that depends on
        /// hugging style.
        /// </summary>
        private static readonly Guid[] DependentPropertiesIdsStatic =new[]
        {
            typeof(RoutingMiterAndArcSizeViewModel).GUID
        };

        /// <summary>
        /// Shared across instances. The setter casts selections back to
        /// RoutingHuggingStyleItemViewModel, and SetupSelectedItem throws if a data object holds a
        /// style not among these three.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic =
            new List<ISimpleComboBoxItemPropertyViewModel>
            {
                new RoutingHuggingStyleItemViewModel(
                    RT_PCB.THuggingStyle.HuggingStyle_45Degree,
                    Resources.HuggingStyle_45Degree),
                new RoutingHuggingStyleItemViewModel(
                    RT_PCB.THuggingStyle.HuggingStyle_Mixed,
                    Resources.HuggingStyle_Mixed),
                new RoutingHuggingStyleItemViewModel(
                    RT_PCB.THuggingStyle.HuggingStyle_Rounded,
                    Resources.HuggingStyle_Rounded)
            };

        private readonly PcbPropertiesSharedData propertiesSharedData;

        private readonly IUpdateStrategy updateStrategy;
        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        public RoutingHuggingStyleViewModel(
            IReadOnlyList<IRoutingHuggingStyleDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // The initial selection is loaded straight into the field, so construction issues no
            // update to the data objects.
            this.SetupSelectedItem();
        }

        public override string PropAutomationId => "RoutingHuggingStyle";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;

        public override void Update()
        {
            this.SetupSelectedItem();
            // An empty name tells bindings that every property changed, so they reread
            // SelectedItem after it is reloaded.
            this.OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Yields the helper's strings for this combo box first, then the shortcut text.
            foreach (var s in SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this))
            {
                yield return s;
            }

            yield return this.Shortcut;
        }

        public string Name => Resources.HuggingStyle;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => this.selectedItem;
            set
            {
                // Null or the already selected item is ignored, so repeated binding writes cause
                // no redundant update.
                if (value == null || value == this.selectedItem)
                {
                    return;
                }

                this.selectedItem = value;

                var newValue = ((RoutingHuggingStyleItemViewModel)this.selectedItem).HuggingStyle;
                // The enum is copied into a local before the lambda, then written to each data
                // object via the strategy with this property's id and member name.
                this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, p => p.HuggingStyle = newValue, this.PropertyId, nameof(IRoutingHuggingStyleDataObject.HuggingStyle));

                this.OnPropertyChanged(nameof(this.SelectedItem));
                // Runs after the style is stored and this property's own notice is raised, so
                // dependents such as miter and arc size see the new value.
                this.InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Always true: the selection always comes from the first object, even when the data
        /// objects hold mixed values.
        /// </summary>
        public bool SelectedItemIsDefined => true;

        protected override bool IsReadOnlyOverride()
        {
            return this.propertiesSharedData.IsLockPrimitive;
        }

        private void SetupSelectedItem()
        {
            // First picks the item whose style equals the first data object's, and throws
            // InvalidOperationException if none matches.
            this.selectedItem = this.Items.First(i =>
                ((RoutingHuggingStyleItemViewModel)i).HuggingStyle == this.FirstObjectUnchecked.HuggingStyle);
        }

        public string Shortcut => Resources.Shortcut_HuggingStyle;
    }
}
