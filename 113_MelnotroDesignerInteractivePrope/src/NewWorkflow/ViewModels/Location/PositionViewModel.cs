/*
 * Shows the X and Y coordinates of one or more located PCB primitives as editable text. Getters
 * format the first data object's coordinate with the length converter in that object's measurement
 * system. Setters parse the text against each object's current value and pass one result per
 * object to the update strategy. After a write, each setter notifies the string and its defined
 * flag, then raises LocationChanged. Locking is read from the owning LocationViewModel.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Location
{
    internal class PositionViewModel : ViewModelBase<IPcbPrimitiveWithLocation>, ILocationItemViewModelBase
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly IUpdateStrategy updateStrategy;

        public PositionViewModel(LocationViewModel owner, IReadOnlyList<IPcbPrimitiveWithLocation> dataObjects, LengthValueConverter lengthFormatter, IUpdateStrategy updateStrategy)
                        : base(dataObjects)
        {
            Owner = owner;
            this.lengthFormatter = lengthFormatter;
            this.updateStrategy = updateStrategy;
        }

        public bool XStringIsDefined => GetIsPropertyValueDefined(o => o.X);

        public string XString
        {
            get
            {
                return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.X, f.MeasurementSystem));
            }
            set
            {
                // The parser receives the current value of every object, so the queue holds one
                // result per object in data object order. If parsing fails, the converter's
                // message is thrown as a ValidationException.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                        GetDataObjectsValuesUnchecked(p => p.X), out Queue<int> valuesInt,
                        out string errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                // Each visited object takes the next queued value, so objects must be visited in
                // the same order their current values were read.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.X = valuesInt.Dequeue(), Owner.PropertyId, nameof(IPcbPrimitiveWithLocation.X), true);

                OnPropertyChanged(nameof(XString));
                OnPropertyChanged(nameof(XStringIsDefined));

                LocationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool YStringIsDefined => GetIsPropertyValueDefined(o => o.Y);

        public string YString
        {
            get
            {
                return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.Y, f.MeasurementSystem));
            }
            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                        GetDataObjectsValuesUnchecked(p => p.Y), out Queue<int> valuesInt,
                        out string errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.Y = valuesInt.Dequeue(), Owner.PropertyId, nameof(IPcbPrimitiveWithLocation.Y), true);
                OnPropertyChanged(nameof(YString));
                OnPropertyChanged(nameof(YStringIsDefined));

                LocationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.XAndY;
            yield return XString;
            yield return YString;
        }

        public LocationViewModel Owner { get; }

        /// <summary>
        /// Counts as locked when the owner's lock state is not defined across the selection, or
        /// when it is locked.
        /// </summary>
        public bool IsLocked => !Owner.IsLockedDefined || Owner.IsLocked;

        public event EventHandler LocationChanged;

        public void Update()
        {
            // An empty property name tells bindings that every property changed, so both strings
            // and both flags are read again.
            OnPropertyChanged(string.Empty);
        }
    }
}
