/*
 * Base of rows that edit one number. Derived rows supply the name, limits, step, decimal places
 * and value access, and ValueDecimal routes reads and writes through them. Update refreshes every
 * binding. Search matches the name and, when the value is defined, its text.
 */
using System.Collections.Generic;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A row with a caption and a numeric up/down box limited to Minimum..Maximum, stepping by
    /// Change; the derived row reads and writes the value.
    /// </summary>
    public abstract class SimpleNumericUpDownPropertyViewModel<TDataObject> : PropertyViewModelBase<TDataObject>
        where TDataObject : class, IDataObject
    {
        protected SimpleNumericUpDownPropertyViewModel(IReadOnlyList<TDataObject> dataObjects)
            : base(dataObjects)
        {
        }

        public abstract string Name { get; }

        public abstract int DecimalPlaces { get; }

        public abstract decimal Maximum { get; }

        public abstract decimal Minimum { get; }

        public abstract decimal Change { get; }

        public abstract bool ValueIsDefined { get; }

        public decimal ValueDecimal
        {
            get => GetValueDecimal();
            set => SetValueDecimal(value);
        }

        public override void Update()
        {
            // An empty name refreshes all bindings, ValueDecimal included.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;

            // An undefined value is not searchable, only the name. A defined 1.5 formats as "1,5"
            // under a culture that uses a comma.
            if (ValueIsDefined)
            {
                yield return ValueDecimal.ToString(CultureInfo.CurrentCulture);
            }
        }

        protected abstract decimal GetValueDecimal();

        protected abstract void SetValueDecimal(decimal value);
    }
}
