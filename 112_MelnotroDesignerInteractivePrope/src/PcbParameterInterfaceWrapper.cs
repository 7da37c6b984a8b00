/*
 * Wraps one parameter of a PCB primitive so its name and value can be edited in place. Each edit
 * runs inside the primitive data's domain-method call. There, the parameter is removed from or
 * re-added to the source primitive's default-variant parameters under the stored appurtenance, and
 * then the changed property is announced. The selection key is the name's hash taken at
 * construction. Source sorts the parameter into footprint, imported component or user.
 */
using RT_PCB;
using INotifyObject = Melnotro.Designer.InteractiveProperties.Contracts.INotifyObject;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using System.Collections.Generic;
    using Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel;

    public class PcbParameterInterfaceWrapper : BaseExtrernalInterfaceWrapper, IPcbParameter
    {
        private readonly IDataObject pcbPrimitiveData;
        private readonly TParameterAppurtenance parameterAppurtenance;
        private readonly IPCB_Primitive sourcePrimitive;
        /// <summary>
        /// Stays 0 for placeholders and for parameters without a name.
        /// </summary>
        int selectionKey = 0;

        public PcbParameterInterfaceWrapper(object wrappedObject, IDataObject pcbPrimitiveData, TParameterAppurtenance parameterAppurtenance,
            IPCB_Primitive sourcePrimitive) : base(wrappedObject)
        {
            this.pcbPrimitiveData = pcbPrimitiveData;
            // The wrapper is its own one-element Wrappers set.
            this.Wrappers = new[] {this};
            this.parameterAppurtenance = parameterAppurtenance;
            this.sourcePrimitive = sourcePrimitive;
            UpdateSelectionKey();
        }
        /// <summary>
        /// Placeholders leave the primitive data, source primitive, appurtenance and Wrappers at
        /// their defaults.
        /// </summary>
        public PcbParameterInterfaceWrapper(string emptyValue) : base(emptyValue) {}
        void UpdateSelectionKey()
        {
            // Computed only at construction, so renaming through Name leaves the key unchanged.
            selectionKey = Name?.GetHashCode() ?? 0;
        }

        public override int SelectionKey => selectionKey;

        public override string ToString()
        {
            if(WrappedObject == null) return EmptyValue;
            // Formats as "name : value"; a parameter named Height with value 5mm shows "Height :
            // 5mm".
            return Parameter?.GetName() + " : "+ Parameter?.GetValue();
        }

        /// <summary>
        /// Announces Name, Value and Source together. Source depends on the parameter's attributes,
        /// which the setters do not announce.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Value));
            NotifyPropertyChanged(nameof(Source));            
        }
        
        IPCB_Parameter Parameter => this.WrappedObject as IPCB_Parameter;

        void RemoveParameterFromSourcePrimitive()
        {
            if (Parameter != null && sourcePrimitive != null)
            {
                // Both helpers switch to the default variant and the stored appurtenance first, so
                // they act on that parameter set and not on whatever the primitive had selected.
                if (sourcePrimitive is IPCB_PrimitiveParameters primitiveParameters)
                {
                    primitiveParameters.SwitchToDefaultVariant();
                    primitiveParameters.SwitchAppurtenance(parameterAppurtenance);
                    // Removal is by name, so it has to run before the name changes.
                    primitiveParameters.RemoveByName(Parameter.GetName());
                }                
            }
        }
        void AddOrSetParameterToSourcePrimitive()
        {
            if (Parameter != null && sourcePrimitive != null)
            {
                if (sourcePrimitive is IPCB_PrimitiveParameters primitiveParameters)
                {
                    primitiveParameters.SwitchToDefaultVariant();
                    primitiveParameters.SwitchAppurtenance(parameterAppurtenance);
                    primitiveParameters.AddOrSetParameter(Parameter);
                }                
            }
        }

        public string Name
        {
            get => Parameter?.GetName();
            set
            {
                // Removes under the old name, renames, then adds the parameter back, so the
                // primitive keeps no entry under the old name.
                pcbPrimitiveData.InvokeDomainMethod(() =>
                {
                    RemoveParameterFromSourcePrimitive();
                    Parameter?.SetName(value);
                    AddOrSetParameterToSourcePrimitive();
                });
                
                NotifyPropertyChanged(nameof(Name));
            }
        }

        public string Value
        {
            get => Parameter?.GetValue();
            set
            {
                // No removal is needed because the name stays the same; the parameter is only
                // added or set again.
                pcbPrimitiveData.InvokeDomainMethod(() =>
                {
                    Parameter?.SetValue(value);
                    AddOrSetParameterToSourcePrimitive();
                });
                NotifyPropertyChanged(nameof(Value));
            }
        }

        public string Source
        {
            get
            {
                // Footprint appurtenance takes precedence over the IsImported attribute.
                // Otherwise, an attribute equal to "True" marks the parameter as coming from the
                // component.
                if (parameterAppurtenance == TParameterAppurtenance.eAppurtenance_Footprint)
                    return "Footprint";
                if (Parameter?.GetAttributes()?.GetAttribute("IsImported") == bool.TrueString)
                    return "Component";
                return "User";
            }
        }

        public void Remove()
        {
        }

        public IEnumerable<IPcbParameter> Wrappers { get; }
    }
}
