/*
 * Presents a property with two combo boxes that pick a gloss effort, one for routed objects and
 * one for neighbors, from a shared static list of three items. On construction and on each Update,
 * both selections are read from the first data object. Setting either selection pushes the chosen
 * enum to all data objects through the shared update strategy, then raises change notices. The
 * property is read-only while the shared data reports a locked primitive, and hidden when the
 * first object is a quick-routing interactive process.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingGlossEffortViewModel : PropertyViewModelBase<IRoutingOptionsDataObject>
    {
        /// <summary>
        /// Shared by every instance, so selections are compared by reference against these same
        /// objects; SetupSelectedItems needs each enum value read from a data object to appear
        /// here, because First throws otherwise.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic =
            new List<ISimpleComboBoxItemPropertyViewModel>
            {
                new RoutingGlossEffortItemViewModel(RT_PCB.TGlossEffort.eGlossEffort_None, Resources.GlossEffort_None),
                new RoutingGlossEffortItemViewModel(RT_PCB.TGlossEffort.eGlossEffort_Weak, Resources.GlossEffort_Weak),
                new RoutingGlossEffortItemViewModel(RT_PCB.TGlossEffort.eGlossEffort_Strong, Resources.GlossEffort_Strong)
            };

        private readonly PcbPropertiesSharedData propertiesSharedData;
        /// <summary>
        /// Taken from the shared data once in the constructor; both setters write to the data
        /// objects through it rather than assigning them directly.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;

        /// <summary>
        /// These hold items from ItemsStatic itself, which is what lets the setters' reference
        /// check detect reselection of the current item.
        /// </summary>
        private ISimpleComboBoxItemPropertyViewModel selectedGlossEffortRouted;
        private ISimpleComboBoxItemPropertyViewModel selectedGlossEffortNeighbor;

        public RoutingGlossEffortViewModel(IReadOnlyList<IRoutingOptionsDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // Runs after the fields are assigned; a data object whose gloss effort has no matching
            // item makes construction throw here.
            this.SetupSelectedItems();
        }

        public override string PropAutomationId => "RoutingGlossEffort";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            this.SetupSelectedItems();
            // An empty property name signals that all properties changed, so bindings reread both
            // selections after they are reloaded.
            this.OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Search text covers the shortcut, both combo captions and all three item names, so
            // filtering finds the property by any of them.
            yield return this.Shortcut;
            yield return Resources.GlossEffortRouted;
            yield return Resources.GlossEffortNeighbor;
            yield return Resources.GlossEffort_None;
            yield return Resources.GlossEffort_Weak;
            yield return Resources.GlossEffort_Strong;
        }



        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel GlossEffortRouted
        {
            get => this.selectedGlossEffortRouted;
            set
            {
                // A null from the binding, or reselecting the current item, returns early so no
                // update reaches the data objects.
                if (value == null || value == this.selectedGlossEffortRouted)
                {
                    return;
                }

                this.selectedGlossEffortRouted = value;

                // The cast assumes the item came from Items; the value is copied into a local so
                // the lambda captures the enum, not the field.
                var newValue = ((RoutingGlossEffortItemViewModel)this.selectedGlossEffortRouted).GlossEffort;
                // Applies the value to every data object via the strategy, tagged with this
                // property's id and the data object member name.
                this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, p => p.GlossEffort = newValue, this.PropertyId, nameof(IRoutingOptionsDataObject.GlossEffort));

                this.OnPropertyChanged(nameof(this.GlossEffortRouted));
                this.InvokeNotifyDependentProperties();
            }
        }

        public ISimpleComboBoxItemPropertyViewModel GlossEffortNeighbor
        {
            get => this.selectedGlossEffortNeighbor;
            set
            {
                if (value == null || value == this.selectedGlossEffortNeighbor)
                {
                    return;
                }

                this.selectedGlossEffortNeighbor = value;

                var newValue = ((RoutingGlossEffortItemViewModel)this.selectedGlossEffortNeighbor).GlossEffort;
                // Same flow as GlossEffortRouted, but it writes NeighborGlossEffort instead.
                this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, p => p.NeighborGlossEffort = newValue, this.PropertyId, nameof(IRoutingOptionsDataObject.NeighborGlossEffort));

                this.OnPropertyChanged(nameof(this.GlossEffortNeighbor));
                this.InvokeNotifyDependentProperties();
            }
        }

        protected override bool IsReadOnlyOverride()
        {
            return this.propertiesSharedData.IsLockPrimitive;
        }

        protected override bool IsVisibleOverride()
        {
            // Hidden only when the first data object is a
            // BasePcbRoutingInteractiveProcessDataObject with IsQuickRouting set; any other object
            // type stays visible.
            return this.GetFromFirstObjectChecked(r => !(r is BasePcbRoutingInteractiveProcessDataObject ba && ba.IsQuickRouting));
        }

        /// <summary>
        /// Only the first data object is consulted, so with several objects holding different
        /// values the first one's values are shown. It writes the fields directly, bypassing the
        /// setters, so no update is sent back.
        /// </summary>
        private void SetupSelectedItems()
        {
            this.selectedGlossEffortRouted =
                this.Items.First(i => ((RoutingGlossEffortItemViewModel)i).GlossEffort == this.FirstObjectUnchecked.GlossEffort);

            this.selectedGlossEffortNeighbor =
                this.Items.First(i => ((RoutingGlossEffortItemViewModel)i).GlossEffort == this.FirstObjectUnchecked.NeighborGlossEffort);
        }

        public string Shortcut => Resources.Shortcut_GlossEffort;
    }
}
