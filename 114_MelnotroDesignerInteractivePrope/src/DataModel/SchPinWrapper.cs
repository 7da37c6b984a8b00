/*
 * Adapts a schematic pin object for property editing: getters read pin state straight from the
 * wrapped object, and setters run the change through the data object's InvokeDomainMethod before
 * raising a change notification. Designator, name and visibility go through the
 * Rt_Schematic.ISch_Pin view, while function selection goes through the SCHInterfaces.ISchPin
 * view. Sort keys for name and designator are built by zero-padding values made only of digits.
 * IsActivePartPin combines the pin's owner part, the component's current part and hidden-pin
 * visibility to decide whether the pin applies.
 */
using System;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchPinWrapper : BaseExtrernalInterfaceWrapper, INotifyObject
    {
        /// <summary>
        /// Receives every domain change made by the setters below.
        /// </summary>
        private readonly IDataObject dataObject;

        public SchPinWrapper(object wrappedObject, IDataObject dataObject) : base(wrappedObject)
        {
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Raises notifications for the five editable properties only; the derived and ordering
        /// properties get no notification here.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Designator));
            NotifyPropertyChanged(nameof(ShowDesignator));
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(FunctionName));
            NotifyPropertyChanged(nameof(ShowName));
        }

        public string Designator
        {
            get => (WrappedObject as Rt_Schematic.ISch_Pin).GetState_Designator();
            // The wrapped pin is changed only inside InvokeDomainMethod, and the notification is
            // raised after that call returns.
            set
            {
                dataObject.InvokeDomainMethod(() => (WrappedObject as Rt_Schematic.ISch_Pin).SetState_Designator(value));
                NotifyPropertyChanged(nameof(Designator));
            }
        }

        public string DesignatorFormated => FormatDesignator(Designator);

        public bool ShowDesignator
        {
            get => (WrappedObject as Rt_Schematic.ISch_Pin).GetState_ShowDesignator();
            set
            {
                dataObject.InvokeDomainMethod(() => (WrappedObject as Rt_Schematic.ISch_Pin).SetState_ShowDesignator(value));
                NotifyPropertyChanged(nameof(ShowDesignator));
            }
        }

        public bool IsActivePartPin
        {
            get
            {
                var pin = WrappedObject as Rt_Schematic.ISch_Pin;
                var component = pin?.OwnerSchComponent();

                if (pin is null || component is null)
                {
                    return false;
                }

                // An owner part id of 0 passes for any current part; any other id must equal the
                // component's current part id.
                if (pin.GetState_OwnerPartId() != 0 && pin.GetState_OwnerPartId() != component.GetState_CurrentPartID())
                {
                    return false;
                }

                // A hidden pin still counts when its component is set to show hidden pins.
                return !pin.GetState_IsHidden() || component.GetState_ShowHiddenPins();
            }
        }

        public string Name
        {
            get => (WrappedObject as Rt_Schematic.ISch_Pin).GetState_Name();
            set
            {
                dataObject.InvokeDomainMethod(() => (WrappedObject as Rt_Schematic.ISch_Pin).SetState_Name(value));
                NotifyPropertyChanged(nameof(Name));
            }
        }

        public string FunctionName
        {
            get
            {
                // Reads the selected function at index 1, but only when at least one function is
                // selected.
                if (WrappedObject is SCHInterfaces.ISchPin pin && pin.GetSelectedFunctionsCount() > 0)
                {
                    return pin.GetSelectedFunction(1);
                }

                return string.Empty;
            }
            set
            {
                // Clearing first means the pin keeps at most the one function added here.
                dataObject.InvokeDomainMethod(() =>
                {
                    (WrappedObject as SCHInterfaces.ISchPin)?.ClearSelectedFunctions();

                    // Setting the function to the pin's own name, compared ordinally, leaves no
                    // function selected, so the getter then returns an empty string.
                    if (!value.Equals(Name, StringComparison.Ordinal))
                    {
                        (WrappedObject as SCHInterfaces.ISchPin)?.AddSelectedFunction(value);
                    }
                });

                NotifyPropertyChanged(nameof(FunctionName));
            }
        }

        public int GetDefinedFunctionsCount()
        {
            return (WrappedObject as SCHInterfaces.ISchPin)?.GetDefinedFunctionsCount() ?? 0;
        }

        public string GetDefinedFunction(int index)
        {
            return (WrappedObject as SCHInterfaces.ISchPin)?.GetDefinedFunction(index);
        }

        public bool GetState_HidePinNameAsFunction()
        {
            // Defaults to true when the wrapped object does not expose the function interface.
            return (WrappedObject as SCHInterfaces.ISchPin)?.GetState_HidePinNameAsFunction() ?? true;
        }

        public int GetSelectedFunctionsCount()
        {
            return (WrappedObject as SCHInterfaces.ISchPin)?.GetSelectedFunctionsCount() ?? 0;
        }

        public string GetSelectedFunction(int index)
        {
            return (WrappedObject as SCHInterfaces.ISchPin)?.GetSelectedFunction(index);
        }

        /// <summary>
        /// Digit-only names are zero-padded so they can serve as a sort key; other names are used
        /// as they are.
        /// </summary>
        public string NameOrder => GetOrderValue(Name);

        /// <summary>
        /// Ordering is applied to the raw designator before the "- Pin" prefix is added.
        /// </summary>
        public string DesignatorOrder => FormatDesignator(GetOrderValue(Designator));

        public bool ShowName
        {
            get => (WrappedObject as Rt_Schematic.ISch_Pin).GetState_ShowName();
            set
            {
                dataObject.InvokeDomainMethod(() => (WrappedObject as Rt_Schematic.ISch_Pin).SetState_ShowName(value));
                NotifyPropertyChanged(nameof(ShowName));
            }
        }

        /// <summary>
        /// Falls back to the base class's EmptyValue when nothing is wrapped.
        /// </summary>
        public override string ToString()
        {
            return WrappedObject is not null ? Designator : EmptyValue;
        }

        private string GetOrderValue(string value)
        {
            if (!IsDigit(value))
            {
                return value;
            }

            return FormatNumberByOrder(value);
        }

        private string FormatNumberByOrder(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Null or empty input becomes ten zeros.
                return new string('0', 10);
            }

            var diff = 10 - value.Length;

            // A value with ten or more characters is returned unchanged.
            if (diff <= 0)
            {
                return value;
            }

            return value.PadLeft(diff, '0');
        }

        private bool IsDigit(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Every character must be a digit according to char.IsDigit, so a single letter or
            // sign sends the value down the unpadded path in GetOrderValue.
            return value.All(char.IsDigit);
        }

        private string FormatDesignator(string designator)
        {
            return $"- Pin {designator}";
        }
    }
}
