/*
 * Wraps one GlobalParameter for the settings grid, writing name and value straight to the model.
 * It also holds a calculated value that AnalysisAdvancedSettingsViewModel fills in and that never
 * reaches the model.
 */
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// A global parameter row; those from the design's NSX blocks are read-only.
    /// </summary>
    public class GlobalParameterViewModel : NotifyPropertyChangedBase
    {
        private string calculatedValue = string.Empty;

        public GlobalParameterViewModel(GlobalParameter model, bool isReadOnly)
        {
            Model = model;
            // IsReadOnly is fixed at construction, and UpdateParametricSweepList writes back only
            // rows where it is false.
            IsReadOnly = isReadOnly;
        }

        public GlobalParameter Model { get; }

        public bool IsReadOnly { get; }

        public string Name
        {
            get => Model.Name;
            set
            {
                // Unlike CalculatedValue, these setters raise a change even when the value is the
                // same.
                Model.Name = value;
                OnPropertyChanged();
            }
        }

        public string Value
        {
            get => Model.Value;
            set
            {
                Model.Value = value;
                OnPropertyChanged();
            }
        }

        public string CalculatedValue
        {
            get => calculatedValue;
            set => Set(ref calculatedValue, value);
        }
    }
}
