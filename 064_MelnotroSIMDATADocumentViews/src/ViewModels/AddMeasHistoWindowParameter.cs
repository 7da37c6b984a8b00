using Melnotro.Controls.Wpf;
using System.Collections.Generic;
using System.Linq;
using Melnotro.SimData.DocumentViews.ViewModels;

namespace Melnotro.SimData.DocumentViews.ViewModels
{
    /// <summary>
    /// One selectable parameter row with a value list whose first entry is always "All", followed
    /// by the given values. It starts on the first real value, or on "All" when there are none.
    /// storedValue keeps the user's last choice so a selection forced to "All" without storing can
    /// later be undone through SelectStoredValue.
    /// </summary>
    public class AddMeasHistoWindowParameter : NotifyPropertyChangedBase
    {
        public AddMeasHistoWindowParameter(string name, List<string> values)
        {
            Name = name;
            AvailableValues = new ObservableCollectionEx<string>();
            using (AvailableValues.DeclareSuppressChangeEventsBlock())
            {
                // "All" must stay at index 0: SelectAllValues takes First() and SelectFirstValue
                // skips index 0.
                AvailableValues.Add(ValueAll);
                AvailableValues.AddRange(values);
            }
            SelectFirstValue();
        }

        public void SelectAllValues(bool store)
        {
            var all = AvailableValues.First();
            SetValue(all, store);
        }

        public void SelectStoredValue()
        {
            // A null or empty stored value leaves the current selection unchanged.
            if (!string.IsNullOrEmpty(storedValue))
                SelectedValue = storedValue;
        }

        private void SelectFirstValue()
        {
            // Count > 1 means at least one real value; values ["1.8", "3.3"] give ["All", "1.8",
            // "3.3"] and select "1.8", while an empty list selects "All" and stores it.
            if (AvailableValues.Count > 1)
                SelectedValue = AvailableValues[1];
            else
                SelectAllValues(true);
        }

        public const string ValueAll = "All";

        private string selectedValue;
        private string storedValue;

        private void SetValue(string value, bool store)
        {
            // With store false only the visible selection changes, so a later SelectStoredValue
            // brings back the earlier choice.
            if (store)
                storedValue = value;
            selectedValue = value;
            OnPropertyChanged(nameof(SelectedValue));
        }

        public string Name { get; set; }

        public string SelectedValue
        {
            get => selectedValue;
            // Every set through the property also becomes the stored value.
            set => SetValue(value, true);
        }

        public ObservableCollectionEx<string> AvailableValues { get; }

        private bool isEnabled;

        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }
    }
}
