/*
 * Wraps one cavity of a harness pin, pairing the pin with the component placed in it and with the
 * cavity type. Strip and pull-off lengths apply only to crimp cavities. They are read lazily from
 * a named parameter on the part, or on the pin when there is no part, then cached and written back
 * through the graphical owner's InvokeDomainMethod. The measurement system and length unit come
 * from the graphical owner when it provides them, and follow its change events. The ReloadData
 * override clears both length caches whenever the base reloads the part.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Properties;
using Rt_Schematic;
using ObjectId = Rt_Schematic.TObjectId;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers
{
    public class SchHarnessCavityWrapper : SchHarnessAssociatedPartWrapper, IEquatable<SchHarnessCavityWrapper>
    {
        /// <summary>
        /// Labels for the four cavity types; CavityTypeName indexes this map, so a type with no
        /// entry throws KeyNotFoundException when a part is present.
        /// </summary>
        private static readonly Dictionary<THarnessCavityPartType, string> HarnessCavityTypeDescription = new Dictionary<THarnessCavityPartType, string>()
        {
            {THarnessCavityPartType.eHarnessCavityType_Crimp, Resources.CrimpText},
            {THarnessCavityPartType.eHarnessCavityType_Seal, Resources.SealText},
            {THarnessCavityPartType.eHarnessCavityType_Plug, Resources.PlugText},
            {THarnessCavityPartType.eHarnessCavityType_Other, Resources.OtherText},
        };
        
        /// <summary>
        /// The pin name and owner part id are captured once at construction and not re-read from
        /// the pin afterwards.
        /// </summary>
        private readonly string pinName;
        private readonly int ownerPartId;
        private readonly ISch_HarnessPin pin;
        private readonly IDataObject graphicalOwner;
        private bool hidePinName;
        private bool isActivePartPin;
        /// <summary>
        /// Null means not yet read; a read caches even the long.MinValue and 0 results, so the
        /// parameter is read again only after ReloadData clears the cache.
        /// </summary>
        private long? stripLengthCache;
        private long? pullOffLengthCache;

        public SchHarnessCavityWrapper(ISch_HarnessPin pin, THarnessCavityPartType cavityType, ISch_HarnessComponent cavity, IDataObject graphicalOwner)
            : base(cavity)
        {
            CavityType = cavityType;
            this.graphicalOwner = graphicalOwner;
            this.pin = pin;
            PinUniqueId = pin.GetState_UniqueId();
            pinName = pin.GetState_Name();
            ownerPartId = pin.GetState_OwnerPartId();
            // Active-part state is computed here from the pin's document and the owning
            // component's current part, and can be recomputed later through RefreshActivePartPin.
            RefreshActivePartPin(pin.GetState_OwnerSchDocument().GetState_ObjectId(), pin.OwnerSchComponent().GetState_CurrentPartID());

            // Metric is the default when the graphical owner supplies no measurement system;
            // LengthUnit stays at its default when the owner supplies none.
            MeasurementSystem = MeasurementSystem.Metric;
            if (graphicalOwner is IMeasurementSystemProvider measurementProvider)
            {
                MeasurementSystem = measurementProvider.MeasurementSystem;
                measurementProvider.MeasurementSystemChanged += DataObjectOnMeasurementSystemChanged;
            }

            if (graphicalOwner is Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.IHarnessLengthUnitProvider lengthUnitProvider)
            {
                LengthUnit = lengthUnitProvider.LengthUnit;
                lengthUnitProvider.LengthUnitChanged += DataObjectOnLengthUnitChanged;
            }
        }

        public THarnessCavityPartType CavityType { get; }
        /// <summary>
        /// Empty when there is no part, whatever CavityType is.
        /// </summary>
        public string CavityTypeName => Part != null ? HarnessCavityTypeDescription[CavityType] : string.Empty;

        public string PinUniqueId { get; }

        public string PinName
        {
            get => HidePinName ? string.Empty : pinName;
        }

        public SmartNumericValue<long> StripLength
        {
            get
            {
                // Non-crimp cavities report long.MinValue and ignore writes.
                if (!IsCrimp)
                {
                    return long.MinValue;
                }

                return stripLengthCache ?? (long)(stripLengthCache = GetParameterValueAsLong("StripLength"));
            }
            set
            {
                // A write equal to the cached value is dropped; when nothing has been read yet,
                // the cache is null, the comparison is false, and the write goes through.
                if (!IsCrimp || stripLengthCache == (long)value)
                {
                    return;
                }
                
                // The cache is updated before the write so the getter returns the new value at
                // once; with no graphical owner only the cache changes.
                stripLengthCache = (long)value;
                graphicalOwner?.InvokeDomainMethod(() => SetParameterValue("StripLength", value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                NotifyPropertyChanged(nameof(StripLength), true);
            }
        }
        
        public SmartNumericValue<long> PullOffLength
        {
            get
            {
                if (!IsCrimp)
                {
                    return long.MinValue;
                }

        
                return pullOffLengthCache ?? (long)(pullOffLengthCache = GetParameterValueAsLong("PullOffLength"));
            }
            set
            {
                if (!IsCrimp || pullOffLengthCache == (long)value)
                {
                    return;
                }
                
                pullOffLengthCache = (long)value;
                graphicalOwner?.InvokeDomainMethod(() => SetParameterValue("PullOffLength", value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                NotifyPropertyChanged(nameof(PullOffLength), true);
            }
        }
        
        public bool HidePinName
        {
            get => hidePinName;
            set
            {
                if (hidePinName == value)
                {
                    return;
                }

                hidePinName = value;
                // Only PinName is notified, since HidePinName changes what PinName returns.
                NotifyPropertyChanged(nameof(PinName), true);
            }
        }
        
        public bool IsActivePartPin
        {
            get => isActivePartPin;
            private set
            {
                if (isActivePartPin == value)
                {
                    return;
                }

                isActivePartPin = value;
                NotifyPropertyChanged(nameof(IsActivePartPin), true);
            }
        }
        
        public MeasurementSystem MeasurementSystem { get; protected set; }
        
        public THarnessLengthUnit LengthUnit { get; protected set; }

        public bool IsCrimp => CavityType == THarnessCavityPartType.eHarnessCavityType_Crimp;

        protected override void ReloadData()
        {
            base.ReloadData();

            // Clearing the caches makes the next read fetch the lengths from the newly loaded
            // part's parameters.
            stripLengthCache = null;
            pullOffLengthCache = null;
            
            NotifyPropertyChanged(nameof(CavityTypeName), true);
            NotifyPropertyChanged(nameof(StripLength), true);
            NotifyPropertyChanged(nameof(PullOffLength), true);
            NotifyPropertyChanged(nameof(IsCrimp), true);
        }

        public void RefreshActivePartPin(TObjectId ownerDocumentId, int currentPartId)
        {
            // Example: ownerPartId 2 with currentPartId 1 gives false unless the document is the
            // physical mapping; ownerPartId 0 gives true for any current part.
            IsActivePartPin = ownerDocumentId == ObjectId.ePhysicalMapping || ownerPartId == 0 || ownerPartId == currentPartId;
        }

        public bool Equals(SchHarnessCavityWrapper other)
        {
            // Equality needs the same pin id, cavity type and part id, so one pin seen with
            // different cavity types yields distinct wrappers.
            return string.Equals(PinUniqueId, other?.PinUniqueId) && CavityType == other?.CavityType &&
                   string.Equals(Part?.GetState_UniqueId(), other?.Part?.GetState_UniqueId());
        }

        /// <summary>
        /// A missing parameter gives long.MinValue; text that does not parse under NumberStyles.Any
        /// with the invariant culture gives 0. Example: "1,000" gives 1000 and "abc" gives 0.
        /// </summary>
        private long GetParameterValueAsLong(string parameterName)
        {
            var text = GetParameterValue(parameterName);
            if (text == null)
            {
                return long.MinValue;
            }

            if (long.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var value))
            {
                return value;
            }

            return 0;
        }
        
        private string GetParameterValue(string parameterName)
        {
            // Reads through the part, or through the pin when there is no part. A missing
            // parameter gives null and nothing is created.
            return Part != null ? Part.GetState_SchParameterByName(parameterName)?.GetState_Text() : pin.GetState_SchParameterByName(parameterName)?.GetState_Text();
        }

        /// <summary>
        /// Writes to the same target GetParameterValue reads from: the part if present, else the
        /// pin. A missing parameter is created with the value; an existing one has its text
        /// replaced.
        /// </summary>
        private ISch_Parameter SetParameterValue(string parameterName, string value)
        {
            if (Part != null)
            {
                var parameter = Part.GetState_SchParameterByName(parameterName);
                if (parameter == null)
                {
                    Part.Add_Parameter(parameterName, value, out parameter);
                }
                else
                {
                    parameter.SetState_Text(value);
                }

                return parameter;
            }
            else
            {
                var parameter = pin.GetState_SchParameterByName(parameterName);
                if (parameter == null)
                {
                    pin.Add_Parameter(parameterName, value, out parameter);
                }
                else
                {
                    parameter.SetState_Text(value);
                }

                return parameter;
            }
        }

        /// <summary>
        /// Stores the value without notifying; the event handler below raises the notification.
        /// </summary>
        protected void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            this.MeasurementSystem = measurement;
        }
        
        private void DataObjectOnMeasurementSystemChanged(object sender, MeasurementChangedEventArgs args)
        {
            // The notification fires after the new measurement system is stored.
            MeasurementSystemChanged(args.MeasurementSystem);
            NotifyPropertyChanged(nameof(MeasurementSystem));
        }

        protected void LengthUnitChanged(THarnessLengthUnit lengthUnit)
        {
            this.LengthUnit = lengthUnit;
        }

        private void DataObjectOnLengthUnitChanged(object sender, Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.HarnessLengthUnitChangedEventArgs args)
        {
            // As with the measurement system, the unit is stored before the LengthUnit
            // notification, so listeners read the new value.
            LengthUnitChanged(args.LengthUnit);
            NotifyPropertyChanged(nameof(LengthUnit));
        }
    }
}
