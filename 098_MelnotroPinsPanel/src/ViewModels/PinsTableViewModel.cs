/*
 * Shows the selected component's pins as rows and its fixed and per-model pads columns, rebuilding
 * both when Model changes. Column layout comes from a PinsTableColumnSet whose settings are read
 * at construction and saved when the column dialog is confirmed or a model column is toggled.
 * Editing pads in a model's column leads to OnPinMappingTextAssigned. It builds a mapping from
 * every row, asks that column's target to check and store it, then either commits each row and
 * broadcasts a notification or gives each row its errors.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Settings;
using Melnotro.PinsPanel.Infrastructure;
using Melnotro.PinsPanel.Model;
using DevExpress.Mvvm;
using DevExpress.Utils;

namespace Melnotro.PinsPanel.ViewModels
{
    /// <summary>
    /// View model for the whole table with the component's pins/pads and columns.
    /// </summary>
    public class PinsTableViewModel : NotifyPropertyChangedBase
    {
        private const string SettingsSectionName = "PinsTable";
        private readonly ISettingsManager settingsManager;
        private readonly PinsTableColumnSet columns;
        private ComponentPinMappingModel model;

        public PinsTableViewModel()
        {
            settingsManager = SettingsService.SettingsFactory.GetSettingsManager(SettingsSectionName, "Melnotro.PinsPanel");
            columns = new PinsTableColumnSet();
            columns.ReadSettings(settingsManager);

            Items = new ObservableCollectionEx<PinsTableRowViewModel>();
            SelectedItems = new ObservableCollectionEx<PinsTableRowViewModel>();
            Columns = new ObservableCollectionEx<PinsTableColumn>();
            TargetModels = new ObservableCollectionEx<TargetModelItemViewModel>();
            SelectColumnsCommand = new DelegateCommand(SelectColumnsWithDialog);
        }

        /// <summary>
        /// Gets or sets the component pin mapping model.
        /// </summary>
        public ComponentPinMappingModel Model
        {
            get { return model; }
            set
            {
                // Setting the same model again does not rebuild the rows or columns.
                if (Equals(value, model))
                {
                    return;
                }

                model = value;
                Refresh();
                OnPropertyChanged("Model");
            }
        }

        public ObservableCollectionEx<PinsTableRowViewModel> Items { get; }

        public ObservableCollectionEx<PinsTableRowViewModel> SelectedItems { get; }

        public ObservableCollectionEx<PinsTableColumn> Columns { get; }

        public ObservableCollectionEx<TargetModelItemViewModel> TargetModels { get; }

        /// <summary>
        /// Command to show a dialog letting the user select which columns he wants to see.
        /// </summary>
        public System.Windows.Input.ICommand SelectColumnsCommand { get; }

        /// <summary>
        /// True when more than one pads column exists.
        /// </summary>
        public bool MultipleTargetModelsAvailable => TargetModels.Count > 1;

        public string PadColumnsComment
        {
            get
            {
                var count = TargetModels.Count;
                // With three pads columns and one hidden, this reads "2 of 3 Models selected".
                var visibleCount = TargetModels.Count(col => col.ColumnIsVisible);
                return $"{visibleCount} of {count} Models selected";
            }
        }

        private static readonly IComparer<string> PinsDesignatorOrderComparer = new NaturalStringComparer();

        public void SetColumnVisibility(string rowItemPropertyName, bool newValue)
        {
            var column = Columns.FirstOrDefault(col => col.FieldName == rowItemPropertyName);
            if (column == null)
            {
                return;
            }

            column.Visible = newValue;
            // Indexes are recomputed over all columns, so the remaining visible ones close the
            // gap.
            PinsTableColumnSet.UpdateVisibleIndexes(Columns);
        }

        public PadsColumn GetPadsColumn(string columnId)
        {
            // Returns null both when no column has this Id and when several do.
            var columns = this.Columns.OfType<PadsColumn>().Where(col => col.Id == columnId).ToList();
            if (columns.Count == 0)
            {
                return null;
            }
            if (columns.Count > 1)
            {
                return null; 
            }

            return columns[0];
        }

        public void OnPinMappingTextAssigned(PadsColumn column, string pinDesignator)
        {
            // Every row is included, not only the edited one, because TrySetPads replaces the
            // whole map.
            var pinMappings = Items
                .Select(row => new PinMapping(row.PinDesignator, row.ParsPadsDirty(column)))
                .ToList();

            ILookup<string, string> errorsByPin;
            if (column.Model.TrySetPads(pinMappings, out errorsByPin))
            {
                foreach (var row in Items)
                {
                    row.OnCommitted(column);
                }
                OnComponentModified();
            }
            else
            {
                foreach (var row in Items)
                {
                    // The lookup returns an empty sequence for a pin with no errors, so every row
                    // receives a list.
                    var errors = errorsByPin[row.PinDesignator].ToList();
                    row.OnVerified(column, errors);
                }
            }
        }

        private IEnumerable<PinsTableRowViewModel> GetItems()
        {
            // Rows are ordered by pin designator with the same comparer type that Encode uses for
            // pins.
            var pins = model.Pins.OrderBy(pin => pin.GetState_Designator(), PinsDesignatorOrderComparer);
            foreach (var pin in pins)
            {
                yield return new PinsTableRowViewModel(this, pin);
            }
        }

        private void SelectColumnsWithDialog()
        {
            if (columns.OpenSelectColumnsDialog())
            {
                columns.WriteSettings(settingsManager);
                settingsManager.SaveSettings();
            }
        }

        private void Refresh()
        {
            RefreshRows();
            RefreshColumns();
        }

        private void RefreshColumns()
        {
            Columns.Clear();
            TargetModels.Clear();

            // A null or non-operational model leaves both collections empty.
            if (Model?.IsOperational != true)
            {
                return;
            }

            var columns = this.columns.GetColumns(Model).ToList();
            Columns.AddRange(columns);
            // TargetModels mirrors the pads columns in the same order.
            TargetModels.AddRange(columns.OfType<PadsColumn>().Select(col => new TargetModelItemViewModel(this, col)));
            OnPropertyChanged("PadColumnsComment");
            OnPropertyChanged("MultipleTargetModelsAvailable");
        }

        private void RefreshRows()
        {
            Items.Clear();

            if (Model?.IsOperational != true)
            {
                return;
            }

            var itemsList = GetItems();
            Items.AddRange(itemsList);
        }

        private void OnComponentModified()
        {
            var notification = new LibraryComponentNotification(601, Model.ComponentDefinition);
            // Skipped when no global client exists.
            DXP.GlobalVars.Client?.BroadcastNotification(notification);
        }

        /// <summary>
        /// The rebuild reads visibility from the stored hidden-column names, so the toggled state
        /// must be recorded before RefreshColumns runs. The rebuild also replaces every
        /// TargetModelItemViewModel.
        /// </summary>
        public void OnModelColumnVisibilityChanged()
        {
            columns.WriteSettings(settingsManager);
            settingsManager.SaveSettings();
            RefreshColumns();
            OnPropertyChanged("PadColumnsComment");
        }
    }

    public class TargetModelItemViewModel : ViewModelBase
    {
        private readonly PinsTableViewModel parentModel;

        public TargetModelItemViewModel(PinsTableViewModel parentModel, PadsColumn column)
        {
            this.parentModel = parentModel;
            Column = column;
        }

        public string Title => Column.Header;

        public PadsColumn Column { get; }

        public bool ColumnIsVisible
        {
            get { return Column.Visible; }
            set
            {
                // True when no other model column is visible. Hiding the only visible column is
                // then ignored without any property notification. For example, with two of three
                // columns already hidden, unchecking the third changes nothing.
                var isLastEnabled = parentModel.TargetModels.Count(col => col.ColumnIsVisible && col != this) == 0;
                if (!value && isLastEnabled)
                {
                    return;
                }

                Column.Visible = value;
                RaisePropertyChanged("ColumnIsVisible");
                parentModel.OnModelColumnVisibilityChanged();
            }
        }
    }
}
