/*
 * Shared base for view models that edit one kind of 3D body model across a set of PCB 3D body data
 * objects. Derived classes read display values from the checked objects and parse user text into a
 * queue of per-object values. They write those values back through the shared update strategy,
 * whose action dequeues one value per object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    internal abstract class ModelTypeContainerViewModel : ViewModelBase<Pcb3DBodyDataObject>
    {
        /// <summary>
        /// Step sizes in internal length units; their ratio, 393701 / 10000 = 39.3701, matches the
        /// number of mils in one millimetre.
        /// </summary>
        internal const int OneMilInInternalUnits = 10000;
        internal const int OneMMInInternalUnits = 393701;

        protected readonly Body3dModelTypesViewModel owner;

        protected readonly SmartNumericDoubleConverter doubleConverter;
        protected readonly IUpdateStrategy updateStrategy;
        protected readonly LengthValueConverter lengthFormatter;

        public abstract IEnumerable<string> GetSearchableStrings();

        /// <summary>
        /// The checked objects are copied with ToArray, so this view model keeps the set that was
        /// checked when it was built.
        /// </summary>
        protected ModelTypeContainerViewModel(Body3dModelTypesViewModel owner, SmartNumericDoubleConverter doubleConverter, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(owner.DataObjectsChecked.ToArray())
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.owner = owner;
            this.doubleConverter = doubleConverter;
            this.lengthFormatter = lengthFormatter;
        }

        public string SearchText => owner.SearchText;

        public MeasurementSystem MeasurementSystem => GetFromFirstObjectChecked(first => first.MeasurementSystem);

        public virtual void Update()
        {
            // An empty property name tells WPF bindings that every property of this object may
            // have changed.
            RaisePropertyChanged(string.Empty);
        }

        protected void UpdateWithStrategy(Action<Pcb3DBodyDataObject> action, string analyticsPropName)
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, action, owner.PropertyId, analyticsPropName, true);
        }

        /// <summary>
        /// Parses the text against the current values in the active measurement system and returns
        /// one value per object, in the order callers dequeue them. A failed parse throws
        /// ValidationException with the converter's message, so nothing is written.
        /// </summary>
        protected Queue<int> GetLengthNumericValue(string stringValue, IReadOnlyCollection<int> currentValues)
        {
            if (!lengthFormatter.TryConvertBack(stringValue, MeasurementSystem, currentValues, out var values, out var errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            return values;
        }

        protected Queue<double> GetDoubleNumericValue(string stringValue, IReadOnlyCollection<double> currentValues)
        {
            if (!doubleConverter.TryConvertBack(stringValue, currentValues, out var values, out var errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            return values;
        }

        protected double GetNormalizedAngle(double angle)
        {
            // C# % keeps the sign of the dividend, so adding 360 and taking % again maps any angle
            // into [0, 360): -30 gives 330, and 725 gives 5.
            return (angle % 360 + 360) % 360;
        }
    }
}
