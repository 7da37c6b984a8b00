// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Impedance.ILayerStackImpedanceEntity.
using Melnotro.Data.Dimensional;
using Melnotro.Infrastructure.Validation;
using Melnotro.ImpedanceCalculator;

namespace Melnotro.LayerStackManager.Integrations.Impedance
{
    public interface ILayerStackImpedanceEntity : ILayerStackEntity
    {
        string Name { get; set; }
        ImpedanceProfileType Type { get; set; }
        ImpedanceProfileType[] ProfileTypes { get; }
        ElectricResistanceValue Impedance { get; set; }
        RelativePercentValue Tolerance { get; set; }
        void RunImpedanceCalculator();
        bool CanEditImpedance { get; }
        bool CanEditWidth { get; }
        bool CanEditGap { get; }
        CalculationModeItem[] AvailableCalculationModes { get; }
        TLConfig TLConfig { get; }
        RelativePercentValue? ImpedanceError { get; }
        TLCalculationMode CalcMode { get; set; }
        LengthValue? TraceWidth { get; set; }
        LengthValue? TraceThickness { get; }
        LengthValue? CoatedHeight1 { get; set; }
        LengthValue? CoatedHeight2 { get; set; }
        LengthValue? ClearanceToPlane { get; set; }
        LengthValue? TraceGap { get; set; }
        DimensionlessValue? EtchFactor { get; set; }
        PropagationDelayValue? PropagationDelay { get; set; }
        ElectricInductancePerUnitLengthValue? Inductance { get; set; }
        ElectricCapacitancePerUnitLengthValue? Capacitance { get; set; }
        ElectricResistanceValue? TransmissionImpedance { get; set; }
        ElectricResistanceValue? TransmissionImpedanceCommon { get; set; }
        bool CanUseSurfaceFinish { get; }
        bool UseSurfaceFinish { get; set; }
        bool CanUseSolderMask { get; }
        bool UseSolderMask { get; set; }
        bool CanEditTraceInverted { get; }
        bool TraceInverted { get; set; }
        bool IsTransmissionLineEnabled { get; }
        IValidationResult TraceImpedanceValidationResults { get; }
        IValidationResult ImpedanceProfileValidationResults { get; }
        bool IsTransmissionLineSelected { get; }
        bool IsImpedanceProfileSelected { get; }
        bool IsCalculatorTimeout { get; }
        bool IsCalculatorRunning { get; }
        bool IsResultOutdated { get; }
        bool IsDataChanging { get; set; }
    }
}
