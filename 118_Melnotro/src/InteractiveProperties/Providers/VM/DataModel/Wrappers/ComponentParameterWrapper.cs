/*
 * Exposes one component parameter for binding. Its name, original value and current value are read
 * live from the wrapped IComponentParameter on every get. Derived flags tell whether the value was
 * edited and whether it can be edited. The list of selectable parameter entities is built lazily
 * on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.Integration;

namespace InteractiveProperties.Providers.VM.DataModel.Wrappers
{
    public class ComponentParameterWrapper : BaseWrapper, IComponentParameterWrapper
    {
        /// <summary>
        /// If the object is not an IComponentParameter, ComponentParameter stays null and every
        /// string getter returns null.
        /// </summary>
        public ComponentParameterWrapper(object wrappedObject) : base(wrappedObject)
        {
            ComponentParameter = wrappedObject as IComponentParameter;
        }

        public ComponentParameterWrapper(string emptyValue) : base(emptyValue)
        {
        }

        private IComponentParameter ComponentParameter { get; }

        public string Name => ComponentParameter?.GetState_Name();

        public string OriginalValue => ComponentParameter?.GetState_OriginalValue();

        private ObservableCollection<string> parameters;

        public string Value
        {
            get => ComponentParameter?.GetState_Value();
            set
            {
                // This comparison is ordinal and case-sensitive, so changing "10k" to "10K" is
                // written through. IsValueDifferentFromOrigin, however, still reports false
                // afterwards.
                if (string.Equals(Value, value)) return;
                ComponentParameter?.SetState_Value(value);
                NotifyPropertyChanged(nameof(Value));
                NotifyPropertyChanged(nameof(IsValueDifferentFromOrigin));
            }
        }

        /// <summary>
        /// Always false while the parameter is in the not-fitted variant state, whatever the values
        /// are.
        /// </summary>
        public bool IsValueDifferentFromOrigin =>
            !(ComponentParameter?.GetState_IsNotFittedVariant() ?? false) && !string.Equals(Value, OriginalValue, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// With no wrapped parameter, IsEditable falls back to false, so the wrapper reads as
        /// read-only.
        /// </summary>
        public bool IsReadOnly => !(ComponentParameter?.GetState_IsEditable() ?? false);

        /// <summary>
        /// A null parameter gives a null type, which never equals SchEntityName, so the result is
        /// false.
        /// </summary>
        public bool IsEntity => ComponentParameter?.GetState_ParameterType() == VariantParameterType.SchEntityName;

        public ObservableCollection<string> Parameters
        {
            get
            {
                // The first read returns null and queues LoadParameters on the dispatcher. Once
                // loading finishes, the change notification makes bindings read the filled
                // collection.
                if (parameters != null) return parameters;
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(LoadParameters));
                return parameters;
            }
        }

        private void LoadParameters()
        {
            // The HashSet drops duplicate entity names and skips nulls.
            var parameterEntities = new HashSet<string>();

            var count = ComponentParameter?.GetState_ParameterEntitiesCount() ?? 0;
            for (var index = 0; index < count; index++)
            {
                var paramEntity = ComponentParameter.GetState_ParameterEntity(index);
                if (paramEntity == null) continue;
                parameterEntities.Add(paramEntity);
            }

            // The current value is added when it is missing, so a bound selector can always show
            // it.
            if (!string.IsNullOrEmpty(Value))
            {
                if (!parameterEntities.Contains(Value))
                    parameterEntities.Add(Value);
            }

            parameters = new ObservableCollection<string>(parameterEntities);
            NotifyPropertyChanged(nameof(Parameters));
        }

        /// <summary>
        /// Re-raises change notifications for the value-related properties so bindings re-read the
        /// wrapped parameter's state. Parameters and IsReadOnly are not included.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(OriginalValue));
            NotifyPropertyChanged(nameof(Value));
            NotifyPropertyChanged(nameof(IsValueDifferentFromOrigin));
        }
    }
}
