/*
 * Wraps one PCB layer's stack size (kept in `radius`, shown as "Diameter") together with that
 * layer's thermal relief settings, for editing in a property view that may cover several selected
 * layers at once. WrapLayerDiameter and NotifyPropertiesChanged both fill their values through
 * FillLayerDiameterInfo. That method reads the layer ID and colour, asks the data object for the
 * stack size, and builds a fresh PcbThermalReliefWrapper. SetDefinedValue compares the selected
 * wrappers and sets three "defined" flags on each of them. When a flag is cleared, IsDefinedValue,
 * CanEditThermalRelief and ThermalReliefDescription change what they report. Thermal relief edits
 * go to the PcbThermalReliefWrapper, and custom relief edits go to the data object when it
 * implements IPcbCustomReliefDataObject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Media;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;

using Basic;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Classes;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLayerRadiusWrapper : MeasurementWrapper, IPcbLayerWrapper, IWrapperDefinedValue, INotifyObject
    {
        /// <summary>
        /// Shared by every instance; ToString uses it to format the radius in the current
        /// measurement system.
        /// </summary>
        public static readonly LengthValueConverter LengthConverter = new LengthValueConverter();
        /// <summary>
        /// Placeholder text that ThermalReliefDescription returns while the selected wrappers
        /// disagree on the description.
        /// </summary>
        private const string UndefinedValueThermalReliefDescription = "...";

        /// <summary>
        /// All three flags start true; SetDefinedValue clears them when a multi-selection has mixed
        /// values, and IsDefinedValue is true only while all three are set.
        /// </summary>
        private bool isDefinedValueRadius = true;
        private bool isDefinedValueCustomThermalRelief = true;
        private bool isDefinedValueThermalReliefDescription = true;

        /// <summary>
        /// Held apart from the base WrappedObject and set only by the seven-argument constructor;
        /// NotifyPropertiesChanged and the custom relief members pass it to the data object.
        /// </summary>
        private TV7_Layer wrappedObject;
        private UInt32 layerId;
        private string layerName;
        private Color layerColor;
        private int radius;

        private PcbThermalReliefWrapper pcbThermalRelief;
        private ICommand editThremalReliefCommand;
        private ICommand editCustomReliefCommand;
        private bool isEnabled = true;

        /// <summary>
        /// Only forwards to the base, so the layer field stays null and the radius stays 0 unless
        /// the seven-argument overload runs.
        /// </summary>
        public PcbLayerRadiusWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject) 
            : base(wrappedObject, pcbDataObject)
        {
        }

        public PcbLayerRadiusWrapper(TV7_Layer wrappedObject, IMeasurementSystemProvider pcbDataObject, uint layerId, string layerName, Color layerColor, 
                                     int radius, PcbThermalReliefWrapper pcbThermalRelief) : 
            this(wrappedObject, pcbDataObject)
        {
            this.wrappedObject = wrappedObject;
            this.layerName = layerName;
            this.layerColor = layerColor;
            this.radius = radius;
            this.layerId = layerId;
            this.pcbThermalRelief = pcbThermalRelief;
        }

        /// <summary>
        /// Factory that reads the layer's current values and builds a fully populated wrapper with
        /// the given display name.
        /// </summary>
        public static PcbLayerRadiusWrapper WrapLayerDiameter(string layerName, TV7_Layer layer, IMeasurementSystemProvider pcbDataObject)
        {
            var layerId = (uint)0;
            var layerColor = Colors.Transparent;
            var radius = 0;
            var pcbThermalRelief = new PcbThermalReliefWrapper(layer, pcbDataObject);
            FillLayerDiameterInfo(layer, pcbDataObject, ref layerId, ref layerColor, ref radius, ref pcbThermalRelief);

            return new PcbLayerRadiusWrapper(layer, pcbDataObject, layerId, layerName, layerColor, radius, pcbThermalRelief);
        }

        /// <summary>
        /// Overwrites all four ref arguments from the layer. The cast means pcbDataObject must
        /// implement IViaBasedDataObject, or an InvalidCastException is thrown. The relief wrapper
        /// is always a new instance, so any reference held to the previous one goes stale.
        /// </summary>
        public static void FillLayerDiameterInfo(TV7_Layer layer, IMeasurementSystemProvider pcbDataObject, ref uint layerId, ref Color layerColor, 
                                                 ref int radius, ref PcbThermalReliefWrapper pcbThermalRelief)
        {
            layerId = layer.ID;
            radius = ((IViaBasedDataObject) pcbDataObject).GetStackSizeOnLayer(layer);
            pcbThermalRelief = new PcbThermalReliefWrapper(layer, pcbDataObject);
            layerColor = ColorUtils.PcbColorToColor(layer.LayerColor());
        }


        public string Description
        {
            get { return ToString(); }
        }


        /// <summary>
        /// Returns EmptyValue when no object is wrapped, and null if the underlying COM object has
        /// already been released. It reads the relief wrapper's own description, not the
        /// placeholder-aware ThermalReliefDescription of this class.
        /// </summary>
        public override string ToString()
        {
            if (WrappedObject == null)
            {
                return EmptyValue;
            }

            try
            {
                return $"Diameter: {LengthConverter.Convert(radius, MeasurementSystem)}, {PcbThermalRelief.ThermalReliefDescription}";
            }
            catch(InvalidComObjectException)
            {
                return null;
            }
        }


        /// <summary>
        /// With a non-null definedValue, every wrapper gets all three flags set to that value. With
        /// null, each flag comes from GetDefinedValue over one projected property across the
        /// selection. Items that are not PcbLayerRadiusWrapper are ignored.
        /// </summary>
        public bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
        {
            var radiuses = wrappers.OfType<PcbLayerRadiusWrapper>().ToList();

            var isDefinedValueRadius = definedValue ?? GetDefinedValue(radiuses, p => p.Radius);
            // A missing relief wrapper counts as "not custom", and on the next line as an empty
            // description, so null entries still compare.
            var isDefinedValueCustomThermalRelief = definedValue ?? GetDefinedValue(radiuses, p => p.PcbThermalRelief?.IsCustomThermalRelief ?? false);
            var isDefinedValueThermalReliefDescription = definedValue ?? GetDefinedValue(radiuses, p => p.PcbThermalRelief?.ThermalReliefDescription ?? string.Empty);

            foreach (var PcbLayerRadius in radiuses)
            {
                PcbLayerRadius.IsDefinedValueRadius = isDefinedValueRadius;
                // Set through the property setter so the change notifications for
                // IsDefinedValueCustomThermalRelief, IsCustomThermalRelief and
                // CanEditThermalRelief are raised here.
                PcbLayerRadius.IsDefinedValueCustomThermalRelief = isDefinedValueCustomThermalRelief;
                PcbLayerRadius.IsDefinedValueThermalReliefDescription = isDefinedValueThermalReliefDescription;
            }

            // Reports this instance's combined flag, which reflects the new values only if this
            // wrapper was itself in the list.
            return IsDefinedValue;
        }


        #region INotifyObject Members
        /// <summary>
        /// Re-reads the layer before raising notifications, which replaces pcbThermalRelief with a
        /// new wrapper. Description is not among the names raised here.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            FillLayerDiameterInfo(wrappedObject, DataObject, ref layerId, ref layerColor, ref radius, ref pcbThermalRelief);
            NotifyPropertyChanged("LayerId");
            NotifyPropertyChanged("LayerName");
            NotifyPropertyChanged("LayerColor");
            NotifyPropertyChanged("Radius");
            NotifyPropertyChanged("CanEditThermalRelief");
            NotifyPropertyChanged("ThermalReliefDescription");
            NotifyPropertyChanged("IsCustomThermalRelief");
            NotifyPropertyChanged("ShowEditCustomRelief");
            NotifyPropertyChanged("CanEditCustomRelief");
        }
        #endregion


        public UInt32 LayerId
        {
            get { return layerId; }
        }


        public string LayerName
        {
            get { return layerName; }
        }


        public Color LayerColor
        {
            get { return layerColor; }
        }


        /// <summary>
        /// The int field converts implicitly to the smart value on read.
        /// </summary>
        public SmartNumericValue<int> Radius
        {
            get { return radius; }
            set
            {
                // Also commits when the number is unchanged but the selection is mixed, so
                // entering the same value on several layers still writes it to all of them.
                if (this.radius != (int)value || !IsDefinedValueRadius)
                {
                    // A calculated entry, such as a relative expression, is given the current
                    // radius as its parameter before Compute runs; e.g. with radius 10, an entry
                    // meaning "+5" would store 15.
                    if (value.IsCalculated)
                    {
                        value.SetNumericParam(this.radius);
                    }

                    this.radius = (int)value.Compute();

                    NotifyPropertyChanged("Radius", true);
                }
            }
        }

        public bool IsDefinedValueRadius
        {
            get { return isDefinedValueRadius; }
            set
            {
                if (value != isDefinedValueRadius)
                {
                    isDefinedValueRadius = value;
                    NotifyPropertyChanged("IsDefinedValueRadius");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        /// <summary>
        /// Combines all three flags, so one mixed property makes the whole row read as undefined.
        /// </summary>
        public bool IsDefinedValue
        {
            get
            {
                return IsDefinedValueRadius && isDefinedValueCustomThermalRelief && isDefinedValueThermalReliefDescription;
            }
        }


        /// <summary>
        /// Besides its own name, the setter raises IsCustomThermalRelief and CanEditThermalRelief,
        /// because CanEditThermalRelief reads this flag.
        /// </summary>
        public bool IsDefinedValueCustomThermalRelief
        {
            get { return isDefinedValueCustomThermalRelief; }
            set
            {
                if (value != isDefinedValueCustomThermalRelief)
                {
                    isDefinedValueCustomThermalRelief = value;
                    NotifyPropertyChanged("IsDefinedValueCustomThermalRelief");
                    NotifyPropertyChanged("IsDefinedValue");
                    NotifyPropertyChanged("IsCustomThermalRelief");
                    NotifyPropertyChanged("CanEditThermalRelief");
                }
            }
        }


        /// <summary>
        /// ThermalReliefDescription switches to the placeholder while this flag is false, which is
        /// why its name is raised as well.
        /// </summary>
        public bool IsDefinedValueThermalReliefDescription
        {
            get { return isDefinedValueThermalReliefDescription; }
            set
            {
                if (value != isDefinedValueThermalReliefDescription)
                {
                    isDefinedValueThermalReliefDescription = value;
                    NotifyPropertyChanged("IsDefinedValueThermalReliefDescription");
                    NotifyPropertyChanged("IsDefinedValue");
                    NotifyPropertyChanged("ThermalReliefDescription");
                }
            }
        }


        /// <summary>
        /// Stored and raised here only; nothing in this class reads it.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }


        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Description is the only member here whose text depends on the measurement system,
        /// through the converted radius in ToString.
        /// </summary>
        protected override void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            NotifyPropertyChanged("Description");
        }


        #region PcbThermalRelief group

        /// <summary>
        /// Replacing the relief wrapper through this setter raises no notification.
        /// </summary>
        public PcbThermalReliefWrapper PcbThermalRelief
        {
            get { return pcbThermalRelief; }
            set { pcbThermalRelief = value; }
        }

        /// <summary>
        /// Editing is blocked when the selected layers disagree on whether the relief is custom,
        /// even if the relief wrapper itself allows it.
        /// </summary>
        public bool CanEditThermalRelief
        {
            get { return pcbThermalRelief.CanEditThermalRelief && isDefinedValueCustomThermalRelief; }
        }


        public string ThermalReliefDescription
        {
            get
            {
                if (!IsDefinedValueThermalReliefDescription)
                {
                    return UndefinedValueThermalReliefDescription;
                }

                return PcbThermalRelief.ThermalReliefDescription;
            }
        }


        /// <summary>
        /// The setter writes through and raises its notifications even when the value is unchanged.
        /// Turning custom relief off reloads the relief values from the rule.
        /// </summary>
        public bool IsCustomThermalRelief
        {
            get { return pcbThermalRelief.IsCustomThermalRelief; }
            set
            {
                pcbThermalRelief.IsCustomThermalRelief = value;

                if (!value)
                {
                    pcbThermalRelief.UpdateThermalReliefFromRule();
                }

                NotifyPropertyChanged("ThermalReliefData", true);
                NotifyPropertyChanged("CanEditThermalRelief");
                NotifyPropertyChanged("ThermalReliefDescription");
                NotifyPropertyChanged("IsCustomThermalRelief");
            }
        }


        /// <summary>
        /// Notifications are raised only when the relief editor returns true; a cancelled edit
        /// leaves the bindings untouched.
        /// </summary>
        public void EditThremalRelief(object arg)
        {
            if (pcbThermalRelief.EditThremalRelief())
            {
                NotifyPropertyChanged("ThermalReliefData", true);
                NotifyPropertyChanged("CanEditThermalRelief");
                NotifyPropertyChanged("ThermalReliefDescription");
                NotifyPropertyChanged("IsCustomThermalRelief");
            }
        }

        /// <summary>
        /// Both commands are created on first access and then reused.
        /// </summary>
        public ICommand EditThremalReliefCommand => editThremalReliefCommand ?? (editThremalReliefCommand = new RelayCommand<object>(EditThremalRelief));
        public ICommand EditCustomReliefCommand => editCustomReliefCommand ?? (editCustomReliefCommand = new RelayCommand<object>(EditCustomRelief));

        /// <summary>
        /// Does nothing when the data object lacks the custom relief interface, and raises no
        /// notifications afterwards.
        /// </summary>
        public void EditCustomRelief( object param)
        {
            (DataObject as IPcbCustomReliefDataObject)?.EditCustomRelief(wrappedObject);
        }

        /// <summary>
        /// Both flags fall back to false when the data object does not implement the custom relief
        /// interface.
        /// </summary>
        public bool ShowEditCustomRelief => (DataObject as IPcbCustomReliefDataObject)?.ShowEditCustomReliefInfo(wrappedObject) ?? false;

        public bool CanEditCustomRelief => (DataObject as IPcbCustomReliefDataObject)?.CanEditCustomReliefInfo(wrappedObject) ?? false;

        #endregion
    }
}
