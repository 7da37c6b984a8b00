/*
 * Wraps a PCB selection filter that has a three-state master setting and one item per selection
 * object. The constructor builds all item wrappers at once; for a pre-selection filter this also
 * pushes the master state onto the objects. ChangeStateCommand cycles the master state and
 * refreshes every item. Each item writes its own checked value back through UpdateSelectionSate
 * into the same state storage. Post-selection filters ignore the command.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using PCBInterfaces;
using RT_ThreeStatesSettingStorage;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbSelectionFilter : BaseExtrernalInterfaceWrapper, ISelectionFilter
    {
        private readonly bool isPostSelection;
        /// <summary>
        /// Filled once in the main constructor; the empty-value constructor leaves it unset.
        /// </summary>
        private readonly ISelectionFilterItem[] selectedObjects;

        private ICommand changeStateCommand;

        public PcbSelectionFilter(IPCB_SelectionFilter containedObject, bool isPostSelection = true)
            : base(containedObject)
        {
            this.isPostSelection = isPostSelection;
            // ToArray runs the GetSelectionObjects iterator to the end right here, so its changes
            // to the objects and its change notice happen during construction.
            selectedObjects = GetSelectionObjects().OfType<ISelectionFilterItem>().ToArray();
        }

        public PcbSelectionFilter(string emptyValue)
            : base(emptyValue)
        {
        }

        public bool Enabled
        {
            get
            {
                return SelectionFilter?.GetState_Enabled() ?? false;
            }
            set
            {
                if (SelectionFilter != null)
                {
                    SelectionFilter.SetState_Enabled(value);
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        public string SelectionStateName
        {
            get
            {
                // Uses the current three-state value as an index into the storage's string table
                // to get the display text.
                return RT_ThreeStatesSettingStorage.Consts.cThreeStatesSettingStrings[StateStorage.GetCurrentState()];
            }
        }

        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        public ICommand ChangeStateCommand => changeStateCommand ??= new SimpleCommand(ChangeState);

        private void ChangeState()
        {
            if (isPostSelection)
            {
                return;
            }

            var stateStorage = StateStorage;

            if (stateStorage == null)
            {
                return;
            }

            // Cycles GrayedOut to Checked, Checked to Unchecked, and Unchecked to GrayedOut.
            switch (stateStorage.GetCurrentState())
            {
                case TThreeStatesSetting.Ts_GrayedOut:
                    stateStorage.SetCurrentState(TThreeStatesSetting.Ts_Checked);
                    break;

                case TThreeStatesSetting.Ts_Checked:

                    stateStorage.SetCurrentState(TThreeStatesSetting.Ts_Unchecked);

                    break;

                case TThreeStatesSetting.Ts_Unchecked:

                    stateStorage.SetCurrentState(TThreeStatesSetting.Ts_GrayedOut);

                    // If the storage still reports Unchecked after GrayedOut was set, it did not
                    // accept the grayed state, and the cycle moves on to Checked.
                    if (stateStorage.GetCurrentState() == TThreeStatesSetting.Ts_Unchecked)
                    {
                        stateStorage.SetCurrentState(TThreeStatesSetting.Ts_Checked);
                    }

                    break;
            }

            // After the switch, every item re-raises Checked and the state name is refreshed, even
            // when the current state matched no case.
            NotifyPropertiesChanged();
        }

        public IEnumerable<ISelectionFilterItem> SelectionObjects => selectedObjects;

        public void NotifyPropertiesChanged()
        {
            foreach (var selectionObject in SelectionObjects)
            {
                selectionObject.NotifyPropertiesChanged();
            }

            NotifyPropertyChanged("SelectionStateName");
        }

        #region Private properties

        private IPCB_SelectionFilter SelectionFilter => WrappedObject as IPCB_SelectionFilter;

        private IUserThreeStatesSettingStorage StateStorage =>
            SelectionFilter?.GetState_ThreeStatesSettings();

        /// <summary>
        /// The index is a selection object id, as GetSelectionObjects and UpdateSelectionSate pass
        /// it.
        /// </summary>
        private bool GetObjectState(int index)
        {
            return StateStorage.GetSettingValue(index);
        }

        private IEnumerable<PcbSelectionObjectWrapper> GetSelectionObjects()
        {
            // Read once before the loop, so every item sees the same master state.
            var currentThreeStatesSetting = StateStorage.GetCurrentState();
            // When SelectionFilter is null, the lifted comparison with a null count is false and
            // no items are produced.
            for (int i = 0; i < SelectionFilter?.GetState_SelectionObjectsCount(); i++)
            {
                var item = new PcbSelectionObjectWrapper(SelectionFilter.GetState_SelectionObjects(i), this);

                if (!isPostSelection)
                {
                    switch (currentThreeStatesSetting)
                    {
                        case TThreeStatesSetting.Ts_Checked:
                            SelectionFilter.GetState_SelectionObjects(i).SetState_Enabled(true);
                            break;
                        case TThreeStatesSetting.Ts_Unchecked:
                            SelectionFilter.GetState_SelectionObjects(i).SetState_Enabled(false);
                            break;
                        case TThreeStatesSetting.Ts_GrayedOut:
                            // In the grayed state each object takes its stored setting. Going
                            // through the Checked setter also writes that value back into the
                            // storage under the same id.
                            item.Checked = GetObjectState(item.Id);
                            break;
                        default:
                            //All Consistent cases were handled in switch statement
                            break;
                    }
                }

                yield return item;
            }

            // Runs only after the caller has consumed every item.
            NotifyPropertyChanged("SelectionStateName");
        }

        #endregion

        /// <summary>
        /// Writes one object's stored setting by id; items call this from their Checked setter.
        /// </summary>
        public void UpdateSelectionSate(int selectionObjectId, bool value)
        {
            StateStorage.SetSettingValue(selectionObjectId, value);
            NotifyPropertyChanged("SelectionStateName");
        }
    }
}
