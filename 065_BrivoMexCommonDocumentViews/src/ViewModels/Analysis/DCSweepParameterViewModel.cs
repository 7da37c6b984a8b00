/*
 * Backs one swept-source row of a DC sweep, writing straight into its DCSweepParameter model.
 * Changing the name recomputes the From, To and Step defaults from the repository's value for that
 * source. The remove command hands the row back to the owning DC sweep.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// A swept source of the DC sweep.
    /// </summary>
    public class DCSweepParameterViewModel : NotifyPropertyChangedBase
    {
        private readonly IRepository repository;

        public DCSweepParameterViewModel(DCSweepParameter model, IRepository repository, DCSweepViewModel owner)
        {
            Model = model;
            this.repository = repository;
            // Passing true makes the owner report the removal as a change.
            RemoveCommand = new SimpleCommand(() => owner.RemoveParameter(this, true));
        }

        public DCSweepParameter Model { get; }

        public ObservableCollectionEx<string> AvailableParameters { get; } = new ObservableCollectionEx<string>();

        public ICommand RemoveCommand { get; }

        public string Name
        {
            get => Model.Name;
            set
            {
                // Only a real change resets the defaults, so setting the same name again leaves
                // them alone.
                if (Model.Name != value)
                {
                    Model.Name = value;
                    UpdateDefaultValues();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A source sweeps by default from 0 to its value in ten steps; Temp from 0 to 100 degrees.
        /// </summary>
        public void UpdateDefaultValues()
        {
            if (string.Equals(Model.Name, "Temp", StringComparison.OrdinalIgnoreCase))
            {
                Model.From.DefaultValue = "0";
                Model.To.DefaultValue = "100";
                Model.Step.DefaultValue = "10";
            }
            else
            {
                // An unparseable or zero value falls back to 1, which keeps Step nonzero. A value
                // of 5 gives To 5 and Step 0.5, each written by DoubleToSpiceString.
                if (!ComponentHelper.TryParseSpiceNumber(repository.GetParameterValue(Model.Name), out double value) || value == 0)
                {
                    value = 1;
                }
                Model.From.DefaultValue = "0";
                Model.To.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(value);
                Model.Step.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(value / 10);
            }
            // Raised for Model as a whole because the defaults live inside its From, To and Step
            // members.
            OnPropertyChanged(nameof(Model));
        }
    }
}
