/*
 * Exposes five boolean sliding options for a set of sliding process data objects. Each getter
 * reads the value from the first object. Each setter writes the new value to every object through
 * the shared update strategy and then notifies its own binding. KeepCoupled is shown only when the
 * first object is a differential pair, and trace-centering only when PcbHelper reports it as
 * available. GetSearchableStrings applies the same two checks, so the labels and shortcuts of
 * hidden options never match a search. Update keeps no cached state and only tells bindings to
 * read every property again.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingSlidingOptionsViewModel : PropertyViewModelBase<PcbSlidingInteractiveProcessDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;

        public RoutingSlidingOptionsViewModel(IReadOnlyList<PcbSlidingInteractiveProcessDataObject> dataObjects,
                                              PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            // Only the update strategy is kept from the shared data; this view model has no
            // read-only override.
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId { get; } = "RoutingSlidingOptions";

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
            yield return Resources.IncludeMiters;
            yield return Resources.Shortcut_DragWithMiters;
            yield return Resources.MergeParallel;
            yield return Resources.Shortcut_MergeParallel;
            yield return Resources.AllowViaPushing;

            // This uses the same condition as the visibility property, so searching for the
            // keep-coupled label cannot surface an option the panel hides.
            if (IsKeepCoupledVisible)
            {
                yield return Resources.KeepCoupled;
                yield return Resources.Shortcut_KeepCoupled;
            }

            if (IsDisableTraceCenteringWhenDraggingVisible)
            {
                yield return Resources.DisableTraceCenteringWhenDragging;
            }
        }

        public bool KeepCoupled
        {
            get => GetFromFirstObjectChecked(r => r.KeepCoupled);
            set
            {
                // Each setter writes to every object in the selection, even when only the first
                // object's value was shown. Afterwards all objects hold the same value.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.KeepCoupled = value, PropertyId, nameof(KeepCoupled), true);
                OnPropertyChanged(nameof(KeepCoupled));
            }
        }

        public bool DragWithMiters
        {
            get => GetFromFirstObjectChecked(r => r.DragWithMiters);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.DragWithMiters = value, PropertyId, nameof(DragWithMiters), true);
                OnPropertyChanged(nameof(DragWithMiters));
            }
        }

        public bool MergeParallel
        {
            get => GetFromFirstObjectChecked(r => r.MergeParallel);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.MergeParallel = value, PropertyId, nameof(MergeParallel), true);
                OnPropertyChanged(nameof(MergeParallel));
            }
        }

        public bool AllowViaPushing
        {
            get => GetFromFirstObjectChecked(r => r.AllowViaPushing);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.AllowViaPushing = value, PropertyId, nameof(AllowViaPushing), true);
                OnPropertyChanged(nameof(AllowViaPushing));
            }
        }

        public bool DisableTraceCenteringWhenDragging
        {
            get => GetFromFirstObjectChecked(r => r.DisableTraceCenteringWhenDragging);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.DisableTraceCenteringWhenDragging = value, PropertyId, nameof(DisableTraceCenteringWhenDragging), true);
                OnPropertyChanged(nameof(DisableTraceCenteringWhenDragging));
            }
        }

        /// <summary>
        /// This is evaluated from the first object each time it is read. Other objects in the
        /// selection are not consulted.
        /// </summary>
        public bool IsKeepCoupledVisible => GetFromFirstObjectChecked(r => r.IsDiffPair);

        /// <summary>
        /// This is queried on every read rather than cached, so it reflects the current state each
        /// time bindings or search ask.
        /// </summary>
        public bool IsDisableTraceCenteringWhenDraggingVisible => PcbHelper.IsTraceCenteringAvailable();
    }
}
