/*
 * Builds the routing-mode combo box, which is shown under the conflict-resolution label, for a set
 * of routing option data objects. Items picks one of two static lists: all seven modes, or only
 * the four obstacle modes when the first object is a quick-routing process. The selection is
 * cached in selectedItem and is rebuilt from the first object's RouteMode in the constructor and
 * in Update. Setting SelectedItem writes the chosen mode to every data object through the shared
 * update strategy and then raises change notifications.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// Pairs a route mode value with its display label. ToString returns the label, so any text
    /// rendering of the item shows the readable name.
    /// </summary>
    internal class RoutingRouteModeItemViewModel : NotifyPropertyChangedBase
                               ,ISimpleComboBoxItemPropertyViewModel
    {
        public RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode routeMode, string name)
        {
            RouteMode = routeMode;
            Name = name;
        }

        public RT_PCB.TAdvancedRouteMode RouteMode { get; }
        public string Name { get;}

        public override string ToString()
        {
            return Name;
        }
    }

    internal class RoutingRouteModeViewModel : PropertyViewModelBase<IRoutingOptionsDataObject>
                                              ,ISimpleComboBoxWithShortcutPropertyViewModel
    {
        /// <summary>
        /// Static, so every view model shares these item instances. Each entry is a
        /// RoutingRouteModeItemViewModel, which the casts in SelectedItem and SetupSelectedItem
        /// depend on.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsAllStatic = [
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARIgnoreObstacle, Resources.RouteMode_ARIgnoreObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARWalkAroundObstacle, Resources.RouteMode_ARWalkAroundObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARPushObstacle, Resources.RouteMode_ARPushObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARHugAndPushObstacle, Resources.RouteMode_ARHugAndPushObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARStopAtFirstObstacle, Resources.RouteMode_ARStopAtFirstObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARAutoRouteCurrentLayer, Resources.RouteMode_ARAutoRouteCurrentLayer),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARAutoRouteMultiLayer, Resources.RouteMode_ARAutoRouteMultiLayer)];

        /// <summary>
        /// Holds the first four modes of the full list as separate instances, so an item from one
        /// list is never reference-equal to an item from the other.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsShortStatic = [
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARIgnoreObstacle, Resources.RouteMode_ARIgnoreObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARWalkAroundObstacle, Resources.RouteMode_ARWalkAroundObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARPushObstacle, Resources.RouteMode_ARPushObstacle),
            new RoutingRouteModeItemViewModel(RT_PCB.TAdvancedRouteMode.ARHugAndPushObstacle, Resources.RouteMode_ARHugAndPushObstacle)];

        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;
        private ISimpleComboBoxItemPropertyViewModel? selectedItem;

        public RoutingRouteModeViewModel(IReadOnlyList<IRoutingOptionsDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            // Only the update strategy is kept from the shared data for writes; the shared data
            // itself is kept for the lock check in IsReadOnlyOverride.
            updateStrategy = propertiesSharedData.UpdateStrategy;
            
            // Sets the field directly rather than going through the SelectedItem setter, so
            // building the view model writes nothing back to the data objects.
            SetupSelectedItem();
        }

        public override string PropAutomationId { get; } = "RouteMode";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds { get; } = [];

        public override void Update()
        {
            SetupSelectedItem();
            // An empty property name tells WPF bindings that every property changed, so the
            // rebuilt selection, the item list and the defined flag are all read again.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings((ISimpleComboBoxPropertyViewModel)this);
        }

        public string Name => Resources.ConflictResolution;
        /// <summary>
        /// The predicate is true for objects that are not routing process objects, or are not quick
        /// routing. For example, a quick-routing process object returns false, so the box offers
        /// only ignore, walk around, push, and hug-and-push.
        /// </summary>
        public IList<ISimpleComboBoxItemPropertyViewModel> Items => GetFromFirstObjectChecked(static r => r is not BasePcbRoutingInteractiveProcessDataObject b || !b.IsQuickRouting) ? ItemsAllStatic : ItemsShortStatic;

        public ISimpleComboBoxItemPropertyViewModel? SelectedItem
        {
            get => selectedItem;
            set
            {
                // A null value is ignored, so the view cannot clear the box. Reselecting the
                // current item is also ignored, which avoids a redundant write and notification.
                if (value == null || value == selectedItem)
                    return;

                selectedItem = value;
                // The value is read once so that the lambda gives every data object the same mode.
                var newValue = ((RoutingRouteModeItemViewModel)selectedItem).RouteMode;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                                    p => p.RouteMode = newValue,
                                                        PropertyId, nameof(IRoutingOptionsDataObject.RouteMode), true);
                OnPropertyChanged(nameof(SelectedItem));
                // Once every object holds the same mode, the defined state may have changed, so
                // its binding is refreshed as well.
                OnPropertyChanged(nameof(SelectedItemIsDefined));

                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(p => p.RouteMode);
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        private void SetupSelectedItem()
        {
            // When the base reports no defined value, the box is left empty rather than showing
            // the first object's mode.
            if (!SelectedItemIsDefined)
            {
                selectedItem = null;
                return;
            }

            // A mode that is not in the active list, for example one of the autoroute modes while
            // quick routing, leaves the box empty.
            selectedItem = Items.FirstOrDefault(i => ((RoutingRouteModeItemViewModel)i).RouteMode == FirstObjectUnchecked.RouteMode);
        }

        public string Shortcut => Resources.Shortcut_ConflictResolution;
    }
}
