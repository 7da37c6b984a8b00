/*
 * Exposes a group of routing option checkboxes bound to routing data objects. Each boolean setter
 * hands the new value to the shared update strategy and raises its own change notification. The
 * getters read through the base helper on every access and cache nothing. Each option's visibility
 * depends on quick routing, follow mode and whether the data object is a diff-pair or multi-route
 * object, and GetSearchableStrings follows the same rules. The pin-swap error and the pin-swap
 * enabled state depend on the concrete type of the data object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingElementOptionsViewModel : PropertyViewModelBase<BasePcbRoutingInteractiveProcessDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;

        public RoutingElementOptionsViewModel(IReadOnlyList<BasePcbRoutingInteractiveProcessDataObject> dataObjects,
                                              PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            // Only the update strategy is taken from the shared data; nothing else in it is used
            // by this class.
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

    #region PropertyViewModelBase Implementation

        public override string PropAutomationId => @"RoutingElementOptions";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // Nothing is cached, so signalling that every property changed is enough to refresh
            // all values and visibilities.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// A label is offered only while its option is visible, so a hidden option cannot be found
        /// by search. Loop removal and pin swapping also add their shortcut strings.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            if (IsAutoTerminateRoutingVisible)
            {
                yield return Resources.AutomaticallyTerminateRouting;
            }

            if (this.IsAutoRemoveLoopsVisible)
            {
                yield return Resources.AutomaticallyRemoveLoops;
                yield return Resources.Shortcut_AutoRemoveLoops;
            }

            if (this.IsRemoveLoopsWithViasVisible)
            {
                yield return Resources.RemoveLoopsWithVias;
            }

            if (this.IsAutoRemoveAntennasVisible)
            {
                yield return Resources.RemoveNetAntennas;
            }

            if (IsAllowViaPushingVisible)
            {
                yield return Resources.AllowViaPushing;
            }

            if (this.IsPinSwappingVisible)
            {
                yield return Resources.PinSwapping;
                yield return Resources.Shortcut_PinSwapping;
            }

            if (this.IsAutoNeckingVisible)
            {
                yield return Resources.AutoShrinking;
            }
        }

    #endregion

    #region PropertyViewModel Implementation

        public bool AutoTerminateRouting
        {
            get => GetFromFirstObjectChecked(r => r.AutoTerminateRouting);
            set
            {
                // Passes the setter lambda, PropertyId and the data-object property name to the
                // update strategy. Every boolean option below uses the same pattern.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             r => r.AutoTerminateRouting = value,
                                             PropertyId,
                                             nameof(BasePcbRoutingInteractiveProcessDataObject.AutoTerminateRouting));

                OnPropertyChanged();
            }
        }

        public bool AutoRemoveLoops
        {
            get => GetFromFirstObjectChecked(r => r.AutoRemoveLoops);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             r => r.AutoRemoveLoops = value,
                                             PropertyId,
                                             nameof(BasePcbRoutingInteractiveProcessDataObject.AutoRemoveLoops));

                OnPropertyChanged();
                // Both Enabled flags below return AutoRemoveLoops. They must be announced again
                // here, or their checkboxes would keep the old enabled state.
                OnPropertyChanged(nameof(IsAutoRemoveAntennasEnabled));
                OnPropertyChanged(nameof(IsRemoveLoopsWithViasEnabled));
            }
        }

        public bool RemoveLoopsWithVias
        {
            get => GetFromFirstObjectChecked(r => r.RemoveLoopsWithVias);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             r => r.RemoveLoopsWithVias = value,
                                             PropertyId,
                                             nameof(BasePcbRoutingInteractiveProcessDataObject.RemoveLoopsWithVias));

                OnPropertyChanged();
            }
        }

        public bool AutoRemoveAntennas
        {
            get => GetFromFirstObjectChecked(r => r.AutoRemoveAntennas);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             r => r.AutoRemoveAntennas = value,
                                             PropertyId,
                                             nameof(BasePcbRoutingInteractiveProcessDataObject.AutoRemoveAntennas));

                OnPropertyChanged();
            }
        }

        public bool AllowViaPushing
        {
            get => GetFromFirstObjectChecked(r => r.AllowViaPushing);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             r => r.AllowViaPushing = value,
                                             PropertyId,
                                             nameof(BasePcbRoutingInteractiveProcessDataObject.AllowViaPushing));

                OnPropertyChanged();
            }
        }

        public bool PinSwapping
        {
            get => GetFromFirstObjectChecked(r => r.PinSwapping);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             r => r.PinSwapping = value,
                                             PropertyId,
                                             nameof(BasePcbRoutingInteractiveProcessDataObject.PinSwapping));

                OnPropertyChanged();
            }
        }

        public string PinSwapperError
        {
            get
            {
                // The data object's concrete type decides which class supplies the error text. The
                // plain routing type is tested before the diff-pair type, and any other type, such
                // as a multi-route object, yields null.
                if (GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject))
                {
                    return GetFromFirstObjectChecked(r => ((PcbRoutingInteractiveProcessDataObject) r).PinSwapperError);
                }

                if (GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject))
                {
                    return GetFromFirstObjectChecked(
                        r => ((PcbDiffPairRoutingInteractiveProcessDataObject) r).PinSwapperError);
                }

                return null;
            }
        }

        public bool ShowPinSwapperError
        {
            get
            {
                // True when the project is not available for pin swap, which makes this the
                // inverse of IsPinSwappingEnabled for both known types. Any other type gives false
                // for both.
                if (GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject))
                {
                    return !GetFromFirstObjectChecked(r => ((PcbRoutingInteractiveProcessDataObject) r).IsProjectAvailableForPinSwap);
                }

                if (GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject))
                {
                    return !GetFromFirstObjectChecked(r => ((PcbDiffPairRoutingInteractiveProcessDataObject) r).IsProjectAvailableForPinSwap);
                }

                return false;
            }
        }

        public bool AutoNecking
        {
            get => GetFromFirstObjectChecked(r => r.AutoNecking);
            set
            {
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    r => r.AutoNecking = value,
                    PropertyId,
                    nameof(BasePcbRoutingInteractiveProcessDataObject.AutoNecking));

                OnPropertyChanged();
            }
        }

    #endregion

        /// <summary>
        /// These four private flags feed the visibility rules below and are evaluated again on each
        /// read.
        /// </summary>
        private bool IsQuickRouting => GetFromFirstObjectChecked(r => r.IsQuickRouting);

        private bool FollowMode => GetFromFirstObjectChecked(r => r.FollowMode);

        private bool IsDiffPairRouting => GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject);

        private bool IsMultiRouting => GetFromFirstObjectChecked(r => r is PcbMultiRouteInteractiveProcessDataObject);

        /// <summary>
        /// Example: a diff-pair object in follow mode hides this option, and so does quick routing
        /// of any kind. A plain routing object outside quick routing shows it.
        /// </summary>
        public bool IsAutoTerminateRoutingVisible => !this.IsQuickRouting && (!this.IsDiffPairRouting || !this.FollowMode);

        /// <summary>
        /// The loop and antenna options ignore quick routing and are hidden only for a diff pair in
        /// follow mode.
        /// </summary>
        public bool IsAutoRemoveLoopsVisible => !this.IsDiffPairRouting || !this.FollowMode;

        public bool IsRemoveLoopsWithViasVisible => !this.IsDiffPairRouting || !this.FollowMode;

        public bool IsAutoRemoveAntennasVisible => !this.IsDiffPairRouting || !this.FollowMode;

        public bool IsAllowViaPushingVisible => !this.IsQuickRouting && (!this.IsDiffPairRouting || !this.FollowMode);

        /// <summary>
        /// Pin swapping adds a third condition: multi-route objects never show it, even outside
        /// quick routing.
        /// </summary>
        public bool IsPinSwappingVisible => !this.IsQuickRouting && (!this.IsDiffPairRouting || !this.FollowMode) &&
                                            !this.IsMultiRouting;

        /// <summary>
        /// Auto necking is hidden for any diff pair, not only in follow mode. It also needs
        /// PcbHelper.IsAutoNeckingAvaliable to return true.
        /// </summary>
        public bool IsAutoNeckingVisible => PcbHelper.IsAutoNeckingAvaliable() &&
                                            !this.IsQuickRouting && !this.IsDiffPairRouting && !this.IsMultiRouting;

        /// <summary>
        /// The vias and antennas options are enabled only while automatic loop removal is on.
        /// </summary>
        public bool IsRemoveLoopsWithViasEnabled => AutoRemoveLoops;

        public bool IsAutoRemoveAntennasEnabled => AutoRemoveLoops;

        public bool IsPinSwappingEnabled
        {
            get
            {
                // Uses the same type dispatch as PinSwapperError. Any other object type leaves pin
                // swapping disabled.
                if (GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject))
                {
                    return GetFromFirstObjectChecked(
                        r => ((PcbRoutingInteractiveProcessDataObject) r).IsProjectAvailableForPinSwap);
                }

                if (GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject))
                {
                    return GetFromFirstObjectChecked(
                        r => ((PcbDiffPairRoutingInteractiveProcessDataObject) r).IsProjectAvailableForPinSwap);
                }

                return false;
            }
        }

    }
}
