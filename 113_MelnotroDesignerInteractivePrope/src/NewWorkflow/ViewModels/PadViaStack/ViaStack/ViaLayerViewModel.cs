/*
 * Presents one layer of a via stack across the selected via data objects: the stack size on that
 * layer, formatted by the shared length converter, and the layer's thermal relief settings. Reads
 * go through the base class accessors (GetFromFirstObjectChecked, GetIsPropertyValueDefined).
 * Writes go through the shared update strategy with modification suspended and then call
 * Owner.InvokeNotifyDependentProperties. An array of thermal relief wrappers, one per checked data
 * object, backs the relief description and edit rules. It is built in the constructor, rebuilt
 * when the custom relief flag changes and cleared by ReleaseDataObjects. Expansion changes are
 * passed up to the parent ViaStackViewModel.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Basic;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.ViaStack
{
    internal class ViaLayerViewModel : ViewModelBase<IViaStackDataObject>, ILayerViewBase
    {
        /// <summary>
        /// Returned by ThermalReliefDescription when the wrappers do not yield exactly one distinct
        /// description.
        /// </summary>
        private const string UndefinedValueThermalReliefDescription = "...";
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;
        private string name;
        private SolidColorBrush color;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        private TV7_Layer layer;
        /// <summary>
        /// One wrapper per checked data object for this layer. ReleaseDataObjects sets it to null,
        /// and ThermalReliefDescription, CanEditThermalRelief and OnEditThermalRelief read it
        /// without rebuilding it.
        /// </summary>
        private PcbThermalReliefWrapper[] thermalReliefWrappers;
        protected bool IsExpandedProtected;

        public string AutomationId { get; }
        public InteractiveProperties.Views.NewWorkflow.ViewModel.IPropertyViewModelBase Owner { get; }
        public ViaStackViewModel ViaStack { get; }

        public uint LayerId { get; private set; }

        public string Name
        {
            get { return name; }
        }

        public SolidColorBrush Color
        {
            get { return color; }
        }

        public bool IsDefinedRadius
        {
            get
            {
                return GetIsPropertyValueDefined((IViaStackDataObject p) => p.GetStackSizeOnLayer(layer));
            }
        }

        public string Radius
        {
            get
            {
                // Shows only the first object's size on this layer, converted in that object's own
                // measurement system.
                return GetFromFirstObjectChecked((IViaStackDataObject f) => (string)lengthFormatter.Convert(f.GetStackSizeOnLayer(layer), f.MeasurementSystem));
            }

            set
            {
                // The converter receives the current size of every object and returns a queue that
                // the update lambda dequeues once per object, so values are assigned in
                // DataObjectsUnchecked order.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked((IViaStackDataObject v) => v.GetStackSizeOnLayer(layer)), out Queue<int> valuesInt, out string errorMessage))
                {
                    // On text that cannot be parsed, the converter's message is raised before any
                    // object is changed.
                    throw new ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p => p.SetStackSizeOnLayer(layer, valuesInt.Dequeue()),
                    Owner.PropertyId, "LayerDiameters");

                Owner.InvokeNotifyDependentProperties();
            }
        }

        public ICommand EditCustomReliefCommand { get; }
        public ICommand EditThermalReliefCommand { get; }

        public string ThermalReliefDescription
        {
            get
            {
                if (!GetThermalReliefDescriptionIsDefined())
                {
                    return UndefinedValueThermalReliefDescription;
                }

                return thermalReliefWrappers[0].ThermalReliefDescription;
            }
        }

        public bool IsDefinedCustomThermalRelief
        {
            get
            {
                return GetIsPropertyValueDefined((IViaStackDataObject p) => p.GetIsCustomThermalRelief(layer));
            }
        }

        public bool IsCustomThermalRelief
        {
            get
            {
                return GetFromFirstObjectChecked((IViaStackDataObject f) => f.GetIsCustomThermalRelief(layer));
            }

            set
            {
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p => p.SetIsCustomThermalRelief(layer, value),
                    Owner.PropertyId, "LayerDiameters");

                // Switching custom relief changes the relief data, so the wrappers are rebuilt
                // before the notifications; CanEditThermalRelief reads them.
                SetThermalReliefWrappers();
                OnPropertyChanged("IsCustomThermalRelief");
                OnPropertyChanged("IsDefinedCustomThermalRelief");
                OnPropertyChanged("ShowEditCustomRelief");
                OnPropertyChanged("CanEditThermalRelief");
                Owner.InvokeNotifyDependentProperties();
            }
        }


        /// <summary>
        /// Disabled whenever more than one object is selected.
        /// </summary>
        public bool CanEditCustomRelief => !IsMultiselect;

        public bool ShowEditCustomRelief
        {
            get
            {
                // True only in Multiselect display mode when every checked object is an
                // IPcbCustomReliefDataObject reporting ShowEditCustomReliefInfo for this layer.
                // All returns true on an empty sequence, so with no checked objects the display
                // mode alone decides.
                if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Multiselect
                    && DataObjectsChecked.All((IViaStackDataObject primitive)
                        => primitive is IPcbCustomReliefDataObject customThermalRelief && customThermalRelief.ShowEditCustomReliefInfo(layer)))
                {
                    return true;
                }

                return false;
            }
        }

        public bool CanEditThermalRelief
        {
            get
            {
                // Editing needs custom relief on the first object and a defined custom relief
                // value, and then every wrapper must allow editing.
                if (IsCustomThermalRelief && IsDefinedCustomThermalRelief)
                    return thermalReliefWrappers.All(p => p.CanEditThermalRelief);
                return false;
            }
        }

        public bool IsExpanded
        {
            get => IsExpandedProtected;
            set
            {
                // Set returns false when the value is unchanged, so the parent is told only about
                // real changes.
                if (!Set(ref IsExpandedProtected, value))
                {
                    return;
                }

                ViaStack.OnLayerExpandedChanged(this);
            }
        }

        public IEnumerable<string> GetSearchableStrings()
        {
            // Search matches on the layer name and the formatted size text.
            yield return Name;
            yield return Radius;
        }


        public ViaLayerViewModel(IReadOnlyList<IViaStackDataObject> dataObjects, TV7_Layer layer, string name, SolidColorBrush color, PcbPropertiesSharedData propertiesSharedData, LengthValueConverter lengthFormatter, InteractiveProperties.Views.NewWorkflow.ViewModel.IPropertyViewModelBase owner, ViaStackViewModel viaStack, int number) : base(dataObjects)
        {
            this.layer = layer;
            LayerId = layer.ID;
            this.name = name;
            this.color = color;
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
            Owner = owner;
            ViaStack = viaStack;
            SetThermalReliefWrappers();
            EditCustomReliefCommand = new SimpleCommand(OnEditCustomRelief);
            EditThermalReliefCommand = new SimpleCommand(OnEditThermalRelief);
            // For example, number 3 gives "ViaLayerRow_3".
            AutomationId = $"ViaLayerRow_{number}";
        }

        public void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            thermalReliefWrappers = null;
        }

        public void Update()
        {
            // An empty property name tells WPF bindings that all properties of this object
            // changed.
            RaisePropertyChanged(String.Empty);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Acts only on the first object; if it is not an IPcbCustomReliefDataObject, nothing
        /// happens.
        /// </summary>
        private void OnEditCustomRelief()
        {
            (FirstObjectUnchecked as IPcbCustomReliefDataObject)?.EditCustomRelief(layer);
        }

        private void OnEditThermalRelief()
        {
            IReadOnlyList<IViaStackDataObject> models = DataObjectsUnchecked;
            // The first wrapper's data is the starting value that EditThremalReliefData may change
            // by ref. When it returns true, the same result is copied into every wrapper and
            // written to every data object.
            TPadViaThermalReliefData thermalReliefData = thermalReliefWrappers[0].ThermalReliefData;
            if (FirstObjectUnchecked.EditThremalReliefData(layer, ref thermalReliefData))
            {
                if (thermalReliefWrappers != null)
                {
                    foreach (var thermalReliefWrapper in thermalReliefWrappers)
                    {
                        thermalReliefWrapper.ThermalReliefData = thermalReliefData;
                    }
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(models, p => p.SetThermalReliefData(layer, thermalReliefData),
                    Owner.PropertyId, "LayerDiameters");

                OnPropertyChanged("ThermalReliefDescription");
            }
        }

        private bool GetThermalReliefDescriptionIsDefined()
        {
            // Defined only when all wrappers give one distinct description. With descriptions
            // "A","A" the count is 1; with "A","B", or with no wrappers at all, it is not 1, so
            // the undefined text is shown.
            return thermalReliefWrappers.Select(x => x.ThermalReliefDescription).Distinct().Count() == 1;
        }

        private void SetThermalReliefWrappers()
        {
            // Builds a fresh array from DataObjectsChecked, replacing the previous wrappers and
            // their cached data.
            thermalReliefWrappers = DataObjectsChecked.Select(p => new PcbThermalReliefWrapper(layer, p)).ToArray();
        }
    }
}
