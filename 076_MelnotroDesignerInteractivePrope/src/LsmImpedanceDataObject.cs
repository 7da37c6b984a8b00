/*
 * Presents a layer-stack impedance entity as a data object, forwarding each property to
 * ParentObject. Getters return null, the type's default or false when there is no impedance
 * parent. Setters dereference the parent directly and skip the write when the value is unchanged.
 * TraceWidthW2 and InvertedEtchFactor are not stored anywhere; they are derived. Reading W2
 * applies the etch correction to TraceWidth. Writing W2 leaves TraceWidth alone, solves for the
 * inverted etch factor and stores it as EtchFactor through the InvertedEtchFactor setter.
 */
using System;
using Melnotro.Data.Dimensional;
using Melnotro.ImpedanceCalculator;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations.Impedance;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class LsmImpedanceDataObject : BaseLayerStackDataObject
    {
        public LsmImpedanceDataObject()
        {
            // Required for ScanningActivatorData activation (via empty ctor), but not meaningful to be used
        }

        public LsmImpedanceDataObject(ILayerStackImpedanceEntity parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        /// <summary>
        /// The 'as' cast gives null when the base parent is not an impedance entity, which is why
        /// the getters below use null-conditional access.
        /// </summary>
        protected new ILayerStackImpedanceEntity ParentObject => base.ParentObject as ILayerStackImpedanceEntity;

        /// <summary>
        /// The factory matches this value against the entity type of external objects to pick this
        /// class.
        /// </summary>
        public override int ObjectId => 2;

        public string Name
        {
            get => ParentObject?.Name;
            set
            {
                // Equality guard keeps an unchanged value from being written back to the entity.
                // This check and the other setter checks below read ParentObject without a null
                // check, so they require a parent.
                if (ParentObject.Name == value)
                {
                    return;
                }

                ParentObject.Name = value;
            }
        }

        public ImpedanceProfileType ImpedanceType
        {
            // With no parent this falls back to the enum's default member.
            get => ParentObject?.Type ?? default(ImpedanceProfileType);
            set
            {
                if (ParentObject.Type == value)
                {
                    return;
                }

                ParentObject.Type = value;
            }
        }

        public ImpedanceProfileType[] ProfileTypes
        {
            get => ParentObject?.ProfileTypes;
        }

        public ElectricResistanceValue Impedance
        {
            get => ParentObject?.Impedance ?? default(ElectricResistanceValue);
            set
            {
                if (ParentObject.Impedance == value)
                {
                    return;
                }

                ParentObject.Impedance = value;
            }
        }

        public RelativePercentValue Tolerance
        {
            get => ParentObject?.Tolerance ?? default(RelativePercentValue);
            set
            {
                if (ParentObject.Tolerance == value)
                {
                    return;
                }

                ParentObject.Tolerance = value;
            }
        }

        public void RunImpedanceCalculator()
        {
            // Calls the entity directly, so a parent is required.
            ParentObject.RunImpedanceCalculator();
        }

        public bool CanEditImpedance => ParentObject?.CanEditImpedance ?? false;

        public bool CanEditWidth => ParentObject?.CanEditWidth ?? false;

        public bool CanEditGap => ParentObject?.CanEditGap ?? false;

        public CalculationModeItem[] AvailableCalculationModes
             => ParentObject?.AvailableCalculationModes;

        public TLConfig TLConfig
             => ParentObject?.TLConfig;

        public RelativePercentValue? ImpedanceError
            => ParentObject?.ImpedanceError;

        public TLCalculationMode CalcMode
        {
            get => ParentObject?.CalcMode ?? default(TLCalculationMode);
            set
            {
                if (ParentObject.CalcMode == value)
                {
                    return;
                }

                ParentObject.CalcMode = value;
            }
        }

        /// <summary>
        /// Trace width as drawn (photoresist dimension).
        /// </summary>
        public LengthValue? TraceWidth
        {
            get => ParentObject?.TraceWidth;
            set
            {
                if (ParentObject.TraceWidth == value)
                {
                    return;
                }

                ParentObject.TraceWidth = value;
            }
        }

        /// <summary>
        /// Trace width as designed (most commonly in Melnotro Designer, as w1 or w2).
        /// This is calculated auto from TraceWidth using the following formula:
        ///  - tracewidthW2 = traceWidth + ((-2) * traceThickness * EtchFactor.Inverse)
        /// </summary>
        public LengthValue? TraceWidthW2
        {
            get
            {
                // Starts from the drawn width and applies the correction only when the thickness
                // and width both exist. Example: TraceWidth 5 mil, TraceThickness 1.4 mil and
                // EtchFactor 2 give an inverted factor of 0.5. The correction is -2 × 1.4 × 0.5 =
                // -1.4 mil, so W2 is 3.6 mil.
                var tw = ParentObject?.TraceWidth;
                var result = tw;

                // InvertedEtchFactor returns zero rather than null when EtchFactor is absent, so
                // this branch still runs then and adds a zero correction, leaving W2 equal to
                // TraceWidth.
                if(InvertedEtchFactor is not null)
                {
                    LengthValue? etchFixup = ParentObject.TraceThickness is not null
                        ? (-2 * ParentObject.TraceThickness) * (double?)InvertedEtchFactor
                        : null;

                    if (etchFixup is not null && tw is not null)
                    {
                        result = tw + etchFixup;
                    }
                }

                return result;
            }
            set
            {
                // Inverts the getter's formula to solve for the inverted etch factor: (TraceWidth
                // − W2) × 0.5 / TraceThickness. Example: 5 mil, 3.6 mil and 1.4 mil give 0.7 / 1.4
                // = 0.5, which stores EtchFactor 2. Nothing is written when TraceWidth,
                // TraceThickness or the value is null.
                var tw2 = value;

                var tw = ParentObject?.TraceWidth;
                if(tw is not null)
                {
                    var innerFactor = 0.5;

                    var tt = ParentObject.TraceThickness;

                    if (tt is not null && tw2 is not null)
                    {
                        // All three lengths are converted to mils so that the quotient is a plain
                        // number regardless of each value's own unit.
                        var innerPart1 = (double?)tw?.ConvertTo(LengthUnit.Mil).Value;
                        var innerPart2 = (double?)tw2?.ConvertTo(LengthUnit.Mil).Value;
                        var innerPart3 = (double?)tt?.ConvertTo(LengthUnit.Mil).Value;

                        var innerSum = innerPart1 - innerPart2;
                        var division = innerFactor * innerSum;

                        // When W2 equals TraceWidth the quotient is 0, and the InvertedEtchFactor
                        // setter then stores an infinite EtchFactor.
                        var divisionEt = division / innerPart3;

                        InvertedEtchFactor = (DimensionlessValue?)divisionEt;
                    }
                }
            }
        }

        /// <summary>
        /// False when there is no transmission-line configuration.
        /// </summary>
        public bool IsCoated => TLConfig != null && TLConfig.IsCoated();

        public LengthValue? CoatedHeight1
        {
            get => ParentObject?.CoatedHeight1;
            set
            {
                if (ParentObject.CoatedHeight1 == value)
                {
                    return;
                }

                ParentObject.CoatedHeight1 = value;
            }
        }

        public LengthValue? CoatedHeight2
        {
            get => ParentObject?.CoatedHeight2;
            set
            {
                if (ParentObject.CoatedHeight2 == value)
                {
                    return;
                }

                ParentObject.CoatedHeight2 = value;
            }
        }

        public LengthValue? ClearanceToPlane
        {
            get => ParentObject?.ClearanceToPlane;
            set
            {
                if (ParentObject.ClearanceToPlane == value)
                {
                    return;
                }

                ParentObject.ClearanceToPlane = value;
            }
        }

        /// <summary>
        /// Space between the width of the drawn trace and the location of the reference.
        /// </summary>
        public LengthValue? TraceGap
        {
            get => ParentObject?.TraceGap;
            set
            {
                if (ParentObject.TraceGap == value)
                {
                    return;
                }

                ParentObject.TraceGap = value;
            }
        }


        public DimensionlessValue? EtchFactor
        {
            get => ParentObject?.EtchFactor;
            set
            {
                if (ParentObject.EtchFactor == value)
                {
                    return;
                }

                ParentObject.EtchFactor = value;
            }
        }

        /// <summary>
        /// Inverted version of EtchFactor. Otherwise equal.
        /// </summary>
        public DimensionlessValue? InvertedEtchFactor
        {
            get
            {
                // Reciprocal of EtchFactor, so EtchFactor 4 reads as 0.25. With no EtchFactor this
                // returns zero instead of null, which pairs with the setter mapping zero to
                // infinity.
                if(EtchFactor is not null)
                {
                    double one = 1;
                    var etch = (double?)EtchFactor;
                    return etch == null ? null : (DimensionlessValue?)(one / etch.Value);
                }

                return (DimensionlessValue)0;
            }
            set
            {
                // A non-zero value is stored as its reciprocal, so 0.5 becomes EtchFactor 2. Null
                // or zero is stored as positive infinity, whose reciprocal reads back as 0 through
                // the getter above.
                if ((value is not null) && (value != (DimensionlessValue)0))
                {
                    double one = 1;
                    var etch = (double?)value;
                    EtchFactor = etch == null ? null : (DimensionlessValue?)(one / etch.Value);
                }
                else
                {
                    EtchFactor = new(double.PositiveInfinity, DimensionlessUnit.Null);
                }
            }
        }

        public PropagationDelayValue? PropagationDelay
        {
            get => ParentObject?.PropagationDelay;
            set
            {
                if (ParentObject.PropagationDelay == value)
                {
                    return;
                }

                ParentObject.PropagationDelay = value;
            }
        }

        public ElectricInductancePerUnitLengthValue? Inductance
        {
            get => ParentObject?.Inductance;
            set
            {
                if (ParentObject.Inductance == value)
                {
                    return;
                }

                ParentObject.Inductance = value;
            }
        }

        public ElectricCapacitancePerUnitLengthValue? Capacitance
        {
            get => ParentObject?.Capacitance;
            set
            {
                if (ParentObject.Capacitance == value)
                {
                    return;
                }

                ParentObject.Capacitance = value;
            }
        }

        public ElectricResistanceValue? TransmissionImpedance
        {
            get => ParentObject?.TransmissionImpedance;
            set
            {
                if (ParentObject.TransmissionImpedance == value)
                {
                    return;
                }

                ParentObject.TransmissionImpedance = value;
            }
        }

        public ElectricResistanceValue? TransmissionImpedanceCommon
        {
            get => ParentObject?.TransmissionImpedanceCommon;
            set
            {
                if (ParentObject.TransmissionImpedanceCommon == value)
                {
                    return;
                }

                ParentObject.TransmissionImpedanceCommon = value;
            }
        }

        /// <summary>
        /// This and the following Can*, Use* and Is* flags read false when there is no impedance
        /// parent.
        /// </summary>
        public bool CanUseSurfaceFinish => ParentObject?.CanUseSurfaceFinish ?? false;

        public bool UseSurfaceFinish
        {
            get => ParentObject?.UseSurfaceFinish ?? false;
            set
            {
                if (ParentObject.UseSurfaceFinish == value)
                {
                    return;
                }

                ParentObject.UseSurfaceFinish = value;
            }
        }

        public bool CanUseSolderMask => ParentObject?.CanUseSolderMask ?? false;

        public bool UseSolderMask
        {
            get => ParentObject?.UseSolderMask ?? false;
            set
            {
                if (ParentObject.UseSolderMask == value)
                {
                    return;
                }

                ParentObject.UseSolderMask = value;
            }
        }

        public bool CanEditTraceInverted => ParentObject?.CanEditTraceInverted ?? false;

        public bool TraceInverted
        {
            get => ParentObject?.TraceInverted ?? false;
            set
            {
                if (ParentObject.TraceInverted == value)
                {
                    return;
                }

                ParentObject.TraceInverted = value;
            }
        }

        public bool IsTransmissionLineEnabled
            => ParentObject?.IsTransmissionLineEnabled ?? false;


        // Validation
        public IValidationResult TraceImpedanceValidationResults
            => ParentObject?.TraceImpedanceValidationResults;

        public IValidationResult ImpedanceProfileValidationResults
            => ParentObject?.ImpedanceProfileValidationResults;


        public bool IsTransmissionLineSelected
            => ParentObject?.IsTransmissionLineSelected ?? false;

        public bool IsImpedanceProfileSelected
            => ParentObject?.IsImpedanceProfileSelected ?? false;

        public bool IsCalculatorTimeout
            => ParentObject?.IsCalculatorTimeout ?? false;

        public bool IsCalculatorRunning
            => ParentObject?.IsCalculatorRunning ?? false;

        public bool IsResultOutdated
            => ParentObject?.IsResultOutdated ?? false;

        public bool IsDataChanging
        {
            // Forwarded like the other values; the setter skips the write when the state already
            // matches.
            get => ParentObject?.IsDataChanging ?? false;
            set
            {
                if (ParentObject.IsDataChanging == value)
                {
                    return;
                }

                ParentObject.IsDataChanging = value;
            }
        }
    }
}
