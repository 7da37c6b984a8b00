
/*
 * Describes the editable state of an accordion tuning object on a PCB net or differential pair. It
 * covers the target length or delay and where the target comes from, the matched-length rule it
 * follows, and the shape settings for amplitude, gap, radius, miter and tooth. It also exposes the
 * settings object, board, net and a data-object helper, and joins the data-object and
 * measurement-system contracts.
 */
using RT_PCB;

using System.Collections.Generic;

using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IAccordionDataObject : IDataObject, IMeasurementSystemProvider
{
    IPCB_AccordionMakerSettings Settings { get; }
    /// <summary>
    /// The target is kept twice, as a double delay and as an int length, and UseDelayUnits and
    /// TargetLengthMode sit beside them.
    /// </summary>
    public double TargetDelay { get; set; }
    public int TargetLength { get; set; }

    public bool UseDelayUnits { get; set; }
    public IPCB_Net LastSourceNet { get; set; }
    IPCB_DifferentialPair LastSourceDiffPair { get; set; }

    IPCB_Net Net { get; }
    IPCB_Board Board { get; }

    IPcbDataObjectHelper GetDataObjectHelper();

    bool UseTargetSource { get; set; }
    IPCB_MatchedNetLengthsConstraint ActualMatchedLengthRule { get; set; }

    void ReloadPcbRules();
    IEnumerable<IPCB_MatchedLengthRange> EnumerateMatchedLengthRanges();

    public bool IsDiffPairAccordion { get; }
    public TTargetLengthMode TargetLengthMode { get; set; }
    public TAccordionMode Mode { get; set; }
    public TAccordionStyle Style { get; set; }
    public int Amplitude { get; set; }
    public int AmplitudeIncrement { get; set; }
    public int MinAmplitude { get; set; }

    public int Gap { get; set; }
    public int GapIncrement { get; set; }

    public int Radius { get; set; }
    public int RadiusIncrement { get; set; }
    public double MiterRadiusRatio { get; set; }
    /// <summary>
    /// MiterIncrement is get-only, unlike the other increment properties, so it cannot be set
    /// through this contract.
    /// </summary>
    public double MiterIncrement { get; }

    public bool SingleSide { get; set; }
    public int ToothMinJoint { get; set; }
    public int ToothWidth { get; set; }
    public int ToothMinHeight { get; set; }
    public double ToothAngle { get; set; }
    public int ToothActualHeight { get; set; }
    public bool ToothFixedSize { get; set; }

    bool IsAutoTuning { get; }
    bool IsFaceFilling { get; }
}
