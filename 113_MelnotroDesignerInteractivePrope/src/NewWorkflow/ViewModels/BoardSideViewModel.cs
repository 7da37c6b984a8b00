/*
 * Lets the user choose top or bottom as the board side of one or more 3D bodies through a combo
 * box. Both options come from one static list that all instances share. The displayed selection is
 * looked up from the first data object's side. Writes go through the shared update strategy, so
 * every selected body gets the new side. After each write the selection is looked up again and the
 * combo box properties are notified. Whether editing is allowed comes from the shared lock flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardSideViewModel : PropertyViewModelBase<Pcb3DBodyDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private ISimpleComboBoxItemPropertyViewModel selectedItem;
        /// <summary>
        /// The shared data supplies both the update strategy and the lock flag used for read-only.
        /// </summary>
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public BoardSideViewModel(IReadOnlyList<Pcb3DBodyDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // The selection is read here, in Update and in the setter, after the model changes.
            SetupSelectedItem();
        }

        public override string PropAutomationId => "BoardSide";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        #region Overrides of ChangeNotifierBase

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion

        public override void Update()
        {
            // The selection is looked up again before the blanket notification, so bindings see
            // the current side.
            SetupSelectedItem();
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        #region ISimpleComboBoxPropertyViewModel

        public string Name => Properties.Resources.BoardSide;
        /// <summary>
        /// Every instance returns the same two-item static list, so SelectedItem is compared by
        /// reference against these objects.
        /// </summary>
        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;
        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // Items are assumed to be BoardSideItemViewModel. Any other item type fails the
                // cast with InvalidCastException.
                var newValue = ((BoardSideItemViewModel)value).BoardSide;
                // The lambda runs against all data objects, not just the first, and is tagged with
                // the property id and the BoardSide name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, b => b.BoardSide = newValue, PropertyId, nameof(Pcb3DBodyDataObject.BoardSide));
                // The selection is read back from the model instead of storing value, so the combo
                // box shows what was actually applied.
                SetupSelectedItem();
                
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// The answer comes from the base helper about BoardSide across the selection, while
        /// SelectedItem reflects only the first object.
        /// </summary>
        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(b => b.BoardSide);

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive;
        }

        #endregion

        protected void OnSetSelectedItem(ISimpleComboBoxItemPropertyViewModel item)
        {
            // Applies the same update as the setter, but neither looks the selection up again nor
            // notifies SelectedItem. Only SelectedItemIsDefined is raised.
            var newValue = ((BoardSideItemViewModel)item).BoardSide;
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, b => b.BoardSide = newValue, PropertyId, nameof(Pcb3DBodyDataObject.BoardSide));
            OnPropertyChanged(nameof(SelectedItemIsDefined));
        }

        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new()
        {
            new BoardSideItemViewModel(TBoardSide.eBoardSide_Top, Properties.Resources.BoardSide_Top),
            new BoardSideItemViewModel(TBoardSide.eBoardSide_Bottom, Properties.Resources.BoardSide_Bottom),
        };

        private void SetupSelectedItem()
        {
            // If the first object's side matches neither Top nor Bottom, FirstOrDefault leaves the
            // selection null.
            selectedItem = Items.Cast<BoardSideItemViewModel>().FirstOrDefault(i => i.BoardSide == FirstObjectUnchecked.BoardSide);
        }
    }

    /// <summary>
    /// An immutable pair of a side value and its display text, used as one combo box entry.
    /// </summary>
    internal class BoardSideItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public BoardSideItemViewModel(TBoardSide boardSide, string name)
        {
            BoardSide = boardSide;
            Name = name;
        }

        public TBoardSide BoardSide { get; }

        #region ISimpleComboBoxItemPropertyViewModel

        public string Name { get; }

        #endregion
    }
}
