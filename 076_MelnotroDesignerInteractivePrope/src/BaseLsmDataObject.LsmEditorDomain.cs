/*
 * Presents a layer-stack entity, passed in as the parent object, as a set of editable properties
 * for the layer stack editor. Each property reads through the parent cast to ILayerStackEntity and
 * falls back to a fixed default when that cast yields nothing, while setters silently do nothing
 * without such a parent. Most setters compare against the current getter value first and write
 * only on change, and the surface roughness setter clamps its input before writing.
 */
using System;
using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations;
using Melnotro.LayerStackManager.Services;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class BaseLsmDataObject : BaseDataObject
    {
        /// <summary>
        /// Built once from a default DimProfile and independent of the parent, unlike
        /// DimPreferences, which comes from the stack entity.
        /// </summary>
        public DimPreferences DimPreferencesGeneral { get; } = new(default(DimProfile));

        /// <summary>
        /// Returned by RoughnessFactorModelSR when there is no parent; the next two fields bound
        /// what its setter stores.
        /// </summary>
        private LengthValue defaultRoughnessFactorSR = new(0, LengthUnit.Micrometer);
        private LengthValue minRoughnessFactorSR = new(0, LengthUnit.Micrometer);
        private LengthValue maxRoughnessFactorSR = new(10.0, LengthUnit.Micrometer);

        public BaseLsmDataObject() { }

        public BaseLsmDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        public override DataObjectDomain GetDomain() => DataObjectDomain.LsmEditor;

        /// <summary>
        /// Hides the base property; the as cast gives null when the parent is not a layer-stack
        /// entity, so every member below treats that exactly like having no parent.
        /// </summary>
        protected ILayerStackEntity? ParentObject => base.ParentObject as ILayerStackEntity;

        /// <summary>
        /// tells you the total number of conductive layers in the stack
        /// </summary>
        public int? TotalConductiveLayersCount => ParentObject?.ElectricLayersCount;

        /// <summary>
        /// tells you the total number of non surface dielectric layers in the stack
        /// </summary>
        public int? TotalNonSurfaceDielecticLayersCount => ParentObject?.IsolationLayersCount;

        /// <summary>
        /// tells you the total thickness of the stack in L
        /// </summary>
        public LengthValue? TotalThickness => ParentObject?.TotalThickness;

        /// <summary>
        /// tells you the total conductive layer thickness in the stack in L
        /// </summary>
        public LengthValue? TotalConductiveThickness => ParentObject?.ElectricLayersThickness;

        /// <summary>
        /// tells you the total dielectric layer thickness in the stack in L
        /// </summary>
        public LengthValue? TotalDielectricThickness => ParentObject?.IsolationLayersThickness;

        public DimPreferences? DimPreferences => ParentObject?.DimPreferences;

        public string? StackName
        {
            get => ParentObject?.StackName;
            set
            {
                // Unlike most setters here, this writes even when the value is unchanged.
                if (ParentObject != null)
                    ParentObject.StackName = value;
            }
        }

        public bool StackSymmetry
        {
            get => ParentObject?.StackSymmetry ?? false;
            set
            {
                if (ParentObject != null) ParentObject.StackSymmetry = value;
            }
        }

        public bool LibraryCompliance
        {
            get => ParentObject?.LibraryCompliance ?? false;
            set
            {
                if (ParentObject != null)
                    ParentObject.LibraryCompliance = value;
            }
        }

        public RoughnessModelType RoughnessModelType
        {
            // Without a parent this reads None, which also makes IsRoughnessFactorAvailable false.
            get => ParentObject?.RoughnessModelType ?? RoughnessModelType.None;
            set
            {
                // The comparison goes through the getter, so a value equal to the stored type is
                // not written again.
                if (ParentObject != null && RoughnessModelType != value)
                    ParentObject.RoughnessModelType = value;
            }
        }

        public LengthValue RoughnessFactorModelSR
        {
            get => ParentObject?.RoughnessFactorModelSR ?? defaultRoughnessFactorSR;
            set
            {
                // Out-of-range values are replaced by the nearest bound rather than rejected: 12
                // µm is stored as 10 µm, and -1 µm as 0 µm.
                if (ParentObject == null || RoughnessFactorModelSR == value) return;

                if (value > maxRoughnessFactorSR) //if larger than 10 microns
                {
                    ParentObject.RoughnessFactorModelSR = maxRoughnessFactorSR;
                }
                else if (value < minRoughnessFactorSR) //if negative
                {
                    ParentObject.RoughnessFactorModelSR = minRoughnessFactorSR;
                }
                else
                {
                    ParentObject.RoughnessFactorModelSR = value;
                }
            }
        }

        public int RoughnessFactorModelRF //percentage for RF roughness model
        {
            // The stored relative percent is converted to int for the editor; with no parent the
            // property reads 2.
            get => ParentObject != null ? Convert.ToInt32(ParentObject.RoughnessFactorModelRF.Value) : 2;
            set
            {
                // The int is wrapped in a new RelativePercentValue before being handed to the
                // entity.
                if (ParentObject != null && RoughnessFactorModelRF != value)
                    ParentObject.RoughnessFactorModelRF = new RelativePercentValue(value);
            }
        }

        public bool IsRoughnessFactorAvailable => RoughnessModelType != RoughnessModelType.None;

        public ElectricResistanceValue CopperResistance
        {
            // With no parent, the shared stackup defaults are shown; the next three properties
            // follow the same pattern.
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

        /// <summary>
        /// Read-only here; the flag is owned by the stack entity.
        /// </summary>
        public bool IsRigidFlex => ParentObject?.IsRigidFlex ?? false;

        public bool IsPrinted => ParentObject?.IsPrinted ?? false;

        public bool IsFlex
        {
            get => ParentObject?.IsFlex ?? false;
            set
            {
                // Written unconditionally, with no equality check.
                if (ParentObject != null)
                    ParentObject.IsFlex = value;
            }
        }

        /// <summary>
        /// Requires a layer-stack parent: the null-forgiving access throws a NullReferenceException
        /// when ParentObject is null.
        /// </summary>
        public IValidationResult ValidationResult => ParentObject!.ValidationResult;
    }
}
