/*
 * Wraps a schematic selection filter for the properties panel: an enabled switch, a three-state
 * setting cycled by a command, and the list of per-object items. The item wrappers are built once,
 * in the constructor, and get this filter as their parent, so checking an item calls
 * UpdateSelectionSate to store that object's setting. Outside post-selection mode, building the
 * items also applies the filter-wide state to the schematic objects. Changes raise PropertyChanged
 * for SelectionStateName, and NotifyPropertiesChanged also refreshes each item's Checked.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_ThreeStatesSettingStorage;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchSelectionFilterWrapper : BaseExtrernalInterfaceWrapper, ISelectionFilter
    {
        private readonly bool isPostSelection;
        private ICommand changeStateCommand;
        private readonly ISelectionFilterItem[] selectedObjects;

        public SchSelectionFilterWrapper(object containedObject, bool isPostSelection = true) : base(containedObject)
        {
            this.isPostSelection = isPostSelection;
            // ToArray runs the lazy iterator exactly once, so the side effects in
            // GetSelectionObjects happen at construction, and later reads of SelectionObjects
            // reuse the same item objects.
            selectedObjects = GetSelectionObjects().OfType<ISelectionFilterItem>().ToArray();
        }

        /// <summary>
        /// Builds no item array and leaves isPostSelection false.
        /// </summary>
        public SchSelectionFilterWrapper(string emptyValue) : base(emptyValue)
        {
        }

        public bool Enabled
        {
            // Reads false when the wrapped object is not a selection filter; in that case the
            // setter ignores writes.
            get => SelectionFilter?.GetState_Enabled() == true;
            set
            {
                if (SelectionFilter == null)
                {
                    return;
                }

                SelectionFilter.SetState_Enabled(value);
                NotifyPropertyChanged(nameof(Enabled));
            }
        }

        /// <summary>
        /// Uses the current three-state value as an index into the shared caption table; with no
        /// storage the name is empty.
        /// </summary>
        public string SelectionStateName => StateStorage == null ? string.Empty : Consts.cThreeStatesSettingStrings[StateStorage.GetCurrentState()];

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand ChangeStateCommand => changeStateCommand ?? (changeStateCommand = new SimpleCommand(ChangeState));

        private void ChangeState()
        {
            // In post-selection mode the command changes nothing and raises no notification.
            if (isPostSelection)
            {
                return;
            }

            // A null storage makes the pattern fail, so the switch is skipped, but the
            // notifications below are still raised.
            if (StateStorage?.GetCurrentState() is TThreeStatesSetting state)
            {
                switch (state)
                {
                    case TThreeStatesSetting.EnabledNoEffect:
                    {
                        StateStorage.SetCurrentState(TThreeStatesSetting.DisabledNoEffect);
                        break;
                    }
                    case TThreeStatesSetting.DisabledNoEffect:
                    {
                        // Tries Mixed next; if the storage still reports DisabledNoEffect
                        // afterwards, Mixed was not taken and the cycle goes straight to
                        // EnabledNoEffect. The full cycle is Enabled, Disabled, Mixed, Enabled.
                        StateStorage.SetCurrentState(TThreeStatesSetting.Mixed);
                        if (StateStorage.GetCurrentState() == TThreeStatesSetting.DisabledNoEffect)
                        {
                            StateStorage.SetCurrentState(TThreeStatesSetting.EnabledNoEffect);
                        }

                        break;
                    }
                    case TThreeStatesSetting.Mixed:
                    {
                        StateStorage.SetCurrentState(TThreeStatesSetting.EnabledNoEffect);
                        break;
                    }
                }
            }

            NotifyPropertiesChanged();
        }

        public IEnumerable<ISelectionFilterItem> SelectionObjects => selectedObjects;

        public void NotifyPropertiesChanged()
        {
            foreach (var selectionObject in SelectionObjects)
            {
                selectionObject.NotifyPropertiesChanged();
            }

            NotifyPropertyChanged(nameof(SelectionStateName));
        }

        private ISch_SelectionFilter SelectionFilter => WrappedObject as ISch_SelectionFilter;
        private IUserThreeStatesSettingStorage StateStorage => SelectionFilter?.GetState_ThreeStatesSettings();

        private bool GetObjectState(int index)
        {
            // With no storage, every object counts as selected.
            return StateStorage?.GetSettingValue(index) ?? true;
        }

        /// <summary>
        /// Check state is set from the filter-wide state only when not post-selection: enabled and
        /// disabled force every object's own flag and leave the stored settings alone, while mixed
        /// uses each object's own stored setting.
        /// </summary>
        private IEnumerable<SchSelectionObjectWrapper> GetSelectionObjects()
        {
            var state = StateStorage?.GetCurrentState();

            // The count is read on every pass; with no filter the comparison against null is
            // false, so nothing is yielded.
            for (var i = 0; i < SelectionFilter?.GetState_SelectionObjectsCount(); ++i)
            {
                var result = new SchSelectionObjectWrapper(SelectionFilter.GetState_SelectionObjects(i), this);
                if (isPostSelection == false && state.HasValue)
                {
                    switch (state.Value)
                    {
                        case TThreeStatesSetting.EnabledNoEffect:
                            SelectionFilter.GetState_SelectionObjects(i).SetState_Enabled(true);
                            break;
                        case TThreeStatesSetting.DisabledNoEffect:
                            SelectionFilter.GetState_SelectionObjects(i).SetState_Enabled(false);
                            break;
                        case TThreeStatesSetting.Mixed:
                            // Assigning Checked goes through the item's setter, which writes the
                            // stored value back through UpdateSelectionSate and raises
                            // notifications.
                            result.Checked = GetObjectState(result.Id);
                            break;
                    }
                }

                yield return result;
            }

            // Runs only after the caller has enumerated every item.
            NotifyPropertyChanged(nameof(SelectionStateName));
        }

        public void UpdateSelectionSate(int selectionObjectId, bool value)
        {
            // Stores the value for this selection object id and refreshes the caption; with no
            // storage, only the caption notification is raised.
            StateStorage?.SetSettingValue(selectionObjectId, value);
            NotifyPropertyChanged(nameof(SelectionStateName));
        }
    }
}
