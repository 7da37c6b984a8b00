/*
 * Binds editable stack-level settings to an ILayerStackEntity parent. Each getter reads the parent
 * and falls back to false, null or a stack-up default when there is no parent, and each setter
 * writes back only when a parent exists. Most setters also skip the write when the value equals
 * what the getter reports, so repeated assignments do not reach the parent. Surface roughness
 * input is clamped to a fixed micron range before it is stored, and whether a roughness factor is
 * available follows the chosen roughness model.
 */
using System;
using Melnotro.Data.Dimensional;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations;
using Melnotro.LayerStackManager.Integrations.Board;
using Melnotro.LayerStackManager.Services;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class BaseLayerStackDataObject : BaseLSMDataObject
    {
        /// <summary>
        /// These are the fallback and the clamp bounds for RoughnessFactorModelSR: with no parent
        /// the getter shows 0 µm, and stored values are held within 0 to 10 µm.
        /// </summary>
        LengthValue defaultRoughnessFactorSR = new LengthValue(0, LengthUnit.Microns);
        LengthValue minRoughnessFactorSR = new LengthValue(0, LengthUnit.Microns);
        LengthValue maxRoughnessFactorSR = new LengthValue(10, LengthUnit.Microns);

        public BaseLayerStackDataObject() : base() { }

        public BaseLayerStackDataObject(object parentObject, IDataObjectHelper dataObjectHelper) :
            base(parentObject, dataObjectHelper)
        {

        }

        /// <summary>
        /// Hides the inherited accessor and re-casts the same parent to ILayerStackEntity. A parent
        /// that is not one makes every member here use its fallback, except ValidationResult.
        /// </summary>
        protected ILayerStackEntity ParentObject => base.ParentObject as ILayerStackEntity;

        public int? TotalConductiveLayersCount => ParentObject?.ElectricLayersCount;

        public int? TotalNonSurfaceDielecticLayersCount => ParentObject?.IsolationLayersCount;

        public LengthValue? TotalThickness => ParentObject?.TotalThickness;

        public LengthValue? TotalConductiveThickness => ParentObject?.ElectricLayersThickness;

        public LengthValue? TotalDielectricThickness => ParentObject?.IsolationLayersThickness;

        public string StackName {
            get => ParentObject?.StackName;
            set {
                if (ParentObject != null) ParentObject.StackName = value;
            }
        }

        /// <summary>
        /// Casts the parent back to ILayerStackManagerEntity to read this flag, and yields false
        /// when it is not one.
        /// </summary>
        public bool IsSingleLayerMode => (ParentObject as ILayerStackManagerEntity)?.IsSingleLayerMode ?? false;

        public bool StackSymmetry
        {
            get => ParentObject?.StackSymmetry ?? false;
            set
            {
                if (ParentObject != null) ParentObject.StackSymmetry = value;
            }
        }

        public bool LibraryCompliance {
            get => ParentObject?.LibraryCompliance ?? false;
            set {
                if (ParentObject != null) ParentObject.LibraryCompliance = value;
            }
        }

        public bool ShowMasterStack {
            get => ParentObject?.ShowMasterStack ?? false;
            set
            {
                if (ParentObject != null) ParentObject.ShowMasterStack = value;
            }
        }

        public RoughnessModelType RoughnessModelType
        {
            get => ParentObject?.RoughnessModelType ?? RoughnessModelType.NoRoughness;
            set
            {
                if (ParentObject != null && RoughnessModelType != value)
                    ParentObject.RoughnessModelType = value;
            }
        }

        public LengthValue RoughnessFactorModelSR
        {
            get => ParentObject?.RoughnessFactorModelSR ?? defaultRoughnessFactorSR;
            set
            {
                // Out-of-range input is replaced by the nearest bound rather than rejected: 15 µm
                // stores 10 µm, -2 µm stores 0 µm, and 4 µm stores 4 µm. The equality check
                // compares the raw input with the current value, so it runs before clamping.
                if (ParentObject != null && RoughnessFactorModelSR != value)
                {
                    if (value > maxRoughnessFactorSR) ParentObject.RoughnessFactorModelSR = maxRoughnessFactorSR;
                    else if (value < minRoughnessFactorSR) ParentObject.RoughnessFactorModelSR = minRoughnessFactorSR;
                    else ParentObject.RoughnessFactorModelSR = value;
                }
            }
        }

        public int RoughnessFactorModelRF
        {
            // The parent's value is converted to int with Convert.ToInt32, and with no parent the
            // editor sees 2.
            get => ParentObject != null ? Convert.ToInt32(ParentObject.RoughnessFactorModelRF.Value) : 2;
            set
            {
                if (ParentObject != null && RoughnessFactorModelRF != value)
                {
                    // Wraps the whole-number input back into a RelativePercentValue for the
                    // parent.
                    ParentObject.RoughnessFactorModelRF = new RelativePercentValue(value);
                }
            }
        }

        /// <summary>
        /// This is derived from the getter, so it is false when there is no parent, because the
        /// fallback there is NoRoughness.
        /// </summary>
        public bool IsRoughnessFactorAvailable => RoughnessModelType != RoughnessModelType.NoRoughness;

        public ElectricResistanceValue CopperResistance
        {
            // Without a parent the shared StackupDefaultSettings value is shown. Via plating,
            // ambient temperature and temperature rise follow the same pattern.
            get => ParentObject?.CopperResistance ?? StackupDefaultSettings.CopperResistance;
            set
            {
                if (ParentObject != null && CopperResistance != value)
                    ParentObject.CopperResistance = value;
            }
        }

        public LengthValue ViaPlatingThickness
        {
            get => ParentObject?.ViaPlatingThickness ?? StackupDefaultSettings.ViaPlatingThickness;
            set
            {
                if (ParentObject != null && ViaPlatingThickness != value)
                    ParentObject.ViaPlatingThickness = value;
            }
        }

        public TemperatureValue AmbientTemperature
        {
            get => ParentObject?.AmbientTemperature ?? StackupDefaultSettings.AmbientTemperature;
            set
            {
                if (ParentObject != null && AmbientTemperature != value)
                    ParentObject.AmbientTemperature = value;
            }
        }

        public TemperatureValue TemperatureRise
        {
            get => ParentObject?.TemperatureRise ?? StackupDefaultSettings.TemperatureRise;
            set
            {
                if (ParentObject != null && TemperatureRise != value)
                    ParentObject.TemperatureRise = value;
            }
        }

        public bool IsRigidFlex => ParentObject?.IsRigidFlex ?? false;

        public bool IsPrinted => ParentObject?.IsPrinted ?? false;

        public bool IsLayerStackSelected => ParentObject?.IsLayerStackSelected ?? false;

        public bool IsFlex
        {
            get => ParentObject?.IsFlex ?? false;
            set
            {
                if (ParentObject != null) ParentObject.IsFlex = value;
            }
        }

        /// <summary>
        /// Unlike the other members, this reads the parent without a null check, so it needs a
        /// parent of type ILayerStackEntity.
        /// </summary>
        public Melnotro.Infrastructure.Validation.IValidationResult ValidationResult => ParentObject.ValidationResult;
    }
}
