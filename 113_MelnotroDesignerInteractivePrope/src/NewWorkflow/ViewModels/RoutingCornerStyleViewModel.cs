/*
 * Lets the user pick the routing corner style of an interactive routing process, with a
 * restrict-to-90/45 switch beside it. The constructor records what kind of routing the first data
 * object is. It then selects the item matching the object's current style from whichever list
 * Items returns. Picking a different item writes its style through the shared update strategy and
 * calls InvokeNotifyDependentProperties, with the miter and arc size view model listed as
 * dependent. Visibility, read-only state and the restrict switch's visibility depend on the first
 * data object and the shared data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingCornerStyleViewModel : PropertyViewModelBase<BasePcbRoutingInteractiveProcessDataObject>, ISimpleComboBoxWithShortcutPropertyViewModel
    {
        #region static

        /// <summary>
        /// Holds the type GUID of the miter and arc size view model and is returned as this
        /// property's dependent IDs. A corner style change is followed by
        /// InvokeNotifyDependentProperties.
        /// </summary>
        private static readonly Guid[] DependentPropertiesIdsStatic = { typeof(RoutingMiterAndArcSizeViewModel).GUID };

        /// <summary>
        /// The lists are static, so all instances share the same item objects. The SelectedItem
        /// setter compares by reference, so an item taken from Items matches the stored selection.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsAllStatic = new()
        {
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyle90, "CornerStyle90"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyleRouting90, "CornerStyleRouting90"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyleAny, "CornerStyleAny"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyle45, "CornerStyle45"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyleRouting45, "CornerStyleRouting45"),
        };

        /// <summary>
        /// Returned by Items when neither condition for the full list holds.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsShortStatic = new()
        {
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyle90, "CornerStyle90"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyleRouting90, "CornerStyleRouting90"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyleAny, "CornerStyleAny"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyle45, "CornerStyle45"),
            new RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle.CornerStyleRouting45, "CornerStyleRouting45"),
        };


        #endregion static

        #region fields

        private readonly PcbPropertiesSharedData propertiesSharedData;

        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Set once from the first data object's runtime type and not refreshed by Update.
        /// </summary>
        private readonly bool isRouting;
        private readonly bool isDiffPairRouting;
        private readonly bool isMultiRouting;

        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        #endregion fields

        #region ctor

        public RoutingCornerStyleViewModel(IReadOnlyList<BasePcbRoutingInteractiveProcessDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            isRouting = GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject);
            isDiffPairRouting = GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject);
            isMultiRouting = GetFromFirstObjectChecked(r => r is PcbMultiRouteInteractiveProcessDataObject);
            // Runs after the routing-kind flags are set, so the selection is taken from the list
            // that Items returns.
            SetupSelectedItem();
        }

        #endregion ctor

        #region IPropertyViewModel

        public override string PropAutomationId
        {
            get { return "RoutingCornerStyle"; }
        }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds
        {
            get { return DependentPropertiesIdsStatic; }
        }

        #endregion IPropertyViewModel

        #region public methods

        public override void Update()
        {
            // The style may have changed on the data object, so the selection is looked up again
            // before all properties are announced as changed.
            SetupSelectedItem();
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Yields the combo box strings from the shared helper, then the shortcut and the restrict
        /// option's label.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            foreach (string str in SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this))
            {
                yield return str;
            }

            yield return Shortcut;

            yield return Resources.RestrictTo9045;
        }

        #endregion public methods

        #region ISimpleComboBoxPropertyViewModel

        public string Name => Resources.CornerStyle;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items
        {
            get
            {
                // Returns the full list for plain routing, or when the angle diff pair router is
                // available and the first object isn't quick routing. For example, a quick-routing
                // diff pair object with the router available gets the short list.
                if (isRouting || (PcbHelper.IsAngleDiffPairRouterAvailable() && !GetFromFirstObjectChecked(r => r.IsQuickRouting)))
                {
                    return ItemsAllStatic;
                }

                return ItemsShortStatic;
            }
        }

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                // Null or re-selecting the current item returns early, so no update is written for
                // an unchanged choice.
                if (value == null || value == selectedItem)
                {
                    return;
                }

                selectedItem = value;
                // Every item in both lists is a RoutingCornerStyleItemViewModel, so the cast holds
                // for items taken from Items.
                var newValue = ((RoutingCornerStyleItemViewModel)selectedItem).CornerStyle;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.PcbRoutingCornerStyle = newValue, PropertyId, nameof(PcbRoutingCornerStyle), true);

                OnPropertyChanged(nameof(SelectedItem));
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => true;

        /// <summary>
        /// Read-only whenever the shared data's lock primitive flag is set.
        /// </summary>
        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive;
        }

        /// <summary>
        /// Hidden while the first data object is in follow mode.
        /// </summary>
        protected override bool IsVisibleOverride()
        {
            return !GetFromFirstObjectChecked(r => r.FollowMode);
        }

        private void SetupSelectedItem()
        {
            // First throws InvalidOperationException if the object's style has no item in the
            // current list. The field is set directly, so nothing is written back.
            selectedItem = Items.First(i => ((RoutingCornerStyleItemViewModel)i).CornerStyle == FirstObjectUnchecked.PcbRoutingCornerStyle);
        }

        #endregion ISimpleComboBoxPropertyViewModel

        #region ISimpleComboBoxWithShortcutViewModel

        public string Shortcut => Resources.Shortcut_CornerStyle;

        #endregion ISimpleComboBoxWithShortcutViewModel

        #region properties

        public bool RestrictTo9045
        {
            get => GetFromFirstObjectChecked(r => r.RestrictTo9045);

            set
            {
                // Only this property's change is raised after the update.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.RestrictTo9045 = value, PropertyId, nameof(RestrictTo9045), true);

                OnPropertyChanged(nameof(RestrictTo9045));
            }
        }

        public bool IsRestrictTo9045Visible
        {
            get
            {
                // Multi-routing always shows the switch. Diff pair routing shows it only outside
                // follow mode, and any other kind hides it.
                if (isMultiRouting)
                {
                    return true;
                }

                // The cast runs only once isDiffPairRouting is true, so it matches the type
                // checked in the constructor.
                return isDiffPairRouting && !GetFromFirstObjectChecked(r => ((PcbDiffPairRoutingInteractiveProcessDataObject)r).FollowMode);
            }
        }

        #endregion properties
    }
}
