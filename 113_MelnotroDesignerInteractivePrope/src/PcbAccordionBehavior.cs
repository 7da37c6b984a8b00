/*
 * Controls which accordion and length-tuning settings are visible or enabled, from the current
 * style, target length mode, delay units flag and the IsAutoTuning and IsFaceFilling flags. Most
 * reads go through a PcbAccordionViewModel check; when the view model is another type, the helpers
 * return false or null. GetPropertyVisible and GetPropertyEnabled compute a field's state on
 * demand. UpdateDependentProperties maps each changed property to the fields whose rules read it.
 * SetInitialState replays those maps so the panel starts consistent. The static
 * IsNetInformationPropertyAvailable is also usable with other view models to show or hide net,
 * diff pair and signal name fields.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Mvvm.UI.Interactivity;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

/// <summary>
///     Behavior logic for PcbAccordion in the InteractiveProperties panel.
/// </summary>
public class PcbAccordionBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
    /// <summary>
    /// Define the visibility of a net information based on the value of the IsEmpty flag serve by the PcbToolsApi
    /// </summary>
    /// <param name="propertyName">The name of the boolean property which define if text information should be visible</param>
    /// <returns>True if we should show the property otherwise false</returns>
    public static bool IsNetInformationPropertyAvailable(BaseViewModel viewModel, string propertyName)
    {
        // A missing flag property hides the information. When the property exists but its value is
        // reported as not defined, the information is shown anyway. Otherwise the stored boolean
        // decides.
        var isAvailableProperty = viewModel.GetPropertyByName(propertyName);
        if (isAvailableProperty != null)
        {
            if (viewModel.GetPropertyValueDefined(isAvailableProperty) == false)
            {
                return true;
            }

            return (bool)isAvailableProperty.Value;
        }

        return false;
    }

    public override bool GetPropertyVisible(string propertyName)
    {
        // Both flags are read on every call; either one set puts the panel in tuning-pattern mode,
        // which hides the manual target and info fields below.
        var isAutoTuning = GetPropertyValue<bool>("IsAutoTuning");
        var isFaceFilling = GetPropertyValue<bool>("IsFaceFilling");
        bool isTuningPattern = isAutoTuning || isFaceFilling;

        switch (propertyName)
        {
            // Radius and Gap are mutually exclusive: an octagonal style shows Radius, any other
            // style, or a null style, shows Gap.
            case "Radius":
            case "RadiusIncrement":
                return GetStyle() == TAccordionStyle.eTAccordionStyleOctagonal;
            case "Gap":
            case "GapIncrement":
                return GetStyle() != TAccordionStyle.eTAccordionStyleOctagonal;
            case "IsVisibleSourceDiffPairs":
                return GetTargetLengthMode() == TTargetLengthMode.eTargetLengthMode_DiffPairs;
            case "IsVisibleSourceNet":
                return GetTargetLengthMode() == TTargetLengthMode.eTargetLengthMode_Net;
            case "IsVisibleRecentLengths":
                // Recent values are split by units. In Recent mode with delay units on,
                // IsVisibleRecentDelays shows and IsVisibleRecentLengths hides, and TargetDelay
                // replaces TargetLength.
                return GetTargetLengthMode() == TTargetLengthMode.eTargetLengthMode_Recent && !ShowDelayUnitsControls();
            case "IsVisibleRules":
                return GetTargetLengthMode() == TTargetLengthMode.eTargetLengthMode_Rules;

            case "TargetDelay": return ShowDelayUnitsControls();
            case "TargetLength": return !ShowDelayUnitsControls();
            case "IsVisibleRecentDelays":
                return GetTargetLengthMode() == TTargetLengthMode.eTargetLengthMode_Recent && ShowDelayUnitsControls();
            case "IsInfoAvailable":
                if (isTuningPattern) return false;

                var isInfoAvailableProperty = ViewModel.GetPropertyByName("IsInfoAvailable");
                // A missing IsInfoAvailable property hides the field rather than throwing.
                return isInfoAvailableProperty != null && (bool)isInfoAvailableProperty.Value;
            case "IsLayerAvailable":
                if (isTuningPattern) return false;
                return GetPropertyValue<bool>("IsLayerAvailable");
            case "Pattern":
                return !isAutoTuning;
            case "TuningGoal":
                return isAutoTuning;
            case "IsAccordion":
                return IsAccordion();
            case "IsDiffPairAccordion":
                if (isTuningPattern) return false;
                return IsDiffPairAccordion();
            case "IsModeAccordionPattern":
                return IsModeAccordionPattern();
            case "IsModeSawtoothPattern":
                return IsModeSawtoothPattern();
            case "IsModeTrombonePattern":
                return IsModeTrombonePattern();
            case "TargetLengthMode":
                return !isTuningPattern;
            case "Mode":
                // Mode shows only without face filling, and under auto-tuning only if phase tuning
                // is enabled. For example, auto-tuning on with phase tuning off hides it, while
                // both flags off show it.
                return (!isAutoTuning || PcbHelper.IsPhaseTuningEnabled()) && !isFaceFilling;
            case "MinAmplitude":
                return isAutoTuning;

            case "DiffPairName":
                return IsNetInformationPropertyAvailable(ViewModel, nameof(PcbAccordionViewModel.IsDiffPairNameAvailable));
            case "NetName":
                return IsNetInformationPropertyAvailable(ViewModel, nameof(PcbAccordionViewModel.IsNetNameAvailable));
            case "SignalName":
                return IsNetInformationPropertyAvailable(ViewModel, nameof(PcbAccordionViewModel.IsSignalNameAvailable));
            case "IsBaseNetInfoAvailable":
                // The base net info group stays visible while at least one of the three names is
                // available, in the same order as IsNetInformationPropertyAvailable is evaluated.
                return IsNetInformationPropertyAvailable(ViewModel, nameof(PcbAccordionViewModel.IsSignalNameAvailable))
                       || IsNetInformationPropertyAvailable(ViewModel, nameof(PcbAccordionViewModel.IsDiffPairNameAvailable))
                       || IsNetInformationPropertyAvailable(ViewModel, nameof(PcbAccordionViewModel.IsNetNameAvailable));
            case "SingleSide":
                return !isTuningPattern;
            case "Style":
                return !isFaceFilling;
            case "OutputTracesCount":
                return isFaceFilling;
            // Any field not listed is always visible.
            default:
                return true;
        }
    }

    private bool IsModeAccordionPattern()
    {
        // These pattern and accordion helpers read typed properties and return false for any other
        // view model type.
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            return vmc.IsModeAccordionPattern;
        }

        return false;
    }

    private bool IsModeSawtoothPattern()
    {
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            return vmc.IsModeSawtoothPattern;
        }

        return false;
    }

    private bool IsModeTrombonePattern()
    {
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            return vmc.IsModeTrombonePattern;
        }

        return false;
    }

    private bool IsDiffPairAccordion()
    {
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            return vmc.IsDiffPairAccordion;
        }

        return false;
    }

    private bool IsAccordion()
    {
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            return vmc.IsAccordion;
        }

        return false;
    }

    public override bool GetPropertyEnabled(string propertyName)
    {
        switch (propertyName)
        {
            // Miter settings are enabled exactly when Radius is hidden, so an octagonal style
            // disables them.
            case "MiterRadiusRatio":
            case "MiterIncrement":
                return GetStyle() != TAccordionStyle.eTAccordionStyleOctagonal;
            case "UseDelayUnits":
                // Delay units can be toggled only while no length rule applies.
                return !HasAnyLengthRule();
            default:
                return true;
        }
    }

    /// <summary>
    /// Returns null only when the view model is not a PcbAccordionViewModel; otherwise the Style
    /// property Value is unboxed to the enum.
    /// </summary>
    private TAccordionStyle? GetStyle()
    {
        TAccordionStyle? result = null;
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            var propStyle = ViewModel.GetPropertyByName("Style");
            result = (TAccordionStyle)propStyle.Value;
        }

        return result;
    }

    private bool HasAnyLengthRule()
    {
        // Reads the flag through the generic lookup, and only once the type check has passed; any
        // other view model type gives false.
        return ViewModel is PcbAccordionViewModel vmc &&
               (bool)ViewModel.GetPropertyByName("HasAnyLengthRule").Value;
    }

    private TTargetLengthMode? GetTargetLengthMode()
    {
        TTargetLengthMode? result = null;
        if (ViewModel is PcbAccordionViewModel vmc)
        {
            var accordionStyle = ViewModel.GetPropertyByName("TargetLengthMode");
            result = (TTargetLengthMode)accordionStyle.Value;
        }

        return result;
    }

    private bool ShowDelayUnitsControls()
    {
        // Delay-unit controls show only on a PcbAccordionViewModel whose UseDelayUnits value is
        // true.
        return ViewModel is PcbAccordionViewModel vmc &&
               (bool)ViewModel.GetPropertyByName("UseDelayUnits").Value;
    }

    /// <summary>
    /// Each case re-queries the fields whose visibility or enabled rule reads the changed property;
    /// a rule that reads a new property needs its field added here.
    /// </summary>
    public override void UpdateDependentProperties(string propertyName)
    {
        switch (propertyName)
        {
            case "Style":
                UpdatePropertyVisible("Radius");
                UpdatePropertyVisible("RadiusIncrement");
                UpdatePropertyVisible("Gap");
                UpdatePropertyVisible("GapIncrement");
                UpdatePropertyEnabled("MiterRadiusRatio");
                UpdatePropertyEnabled("MiterIncrement");
                break;
            // TargetLengthMode also drives UseDelayUnits enabling and both unit variants, so this
            // list covers everything the UseDelayUnits case refreshes.
            case "TargetLengthMode":
                UpdatePropertyVisible("IsVisibleRecentLengths");
                UpdatePropertyVisible("IsVisibleRules");
                UpdatePropertyVisible("IsVisibleSourceNet");
                UpdatePropertyVisible("IsVisibleSourceDiffPairs");
                UpdatePropertyVisible("TargetDelay");
                UpdatePropertyVisible("TargetLength");
                UpdatePropertyEnabled("UseDelayUnits");
                UpdatePropertyVisible("IsVisibleRecentDelays");
                break;
            case "UseDelayUnits":
                UpdatePropertyVisible("IsVisibleRecentLengths");
                UpdatePropertyVisible("IsVisibleRecentDelays");
                UpdatePropertyVisible("TargetDelay");
                UpdatePropertyVisible("TargetLength");
                break;
            case "IsInfoAvailable":
            case "IsAccordion":
                UpdatePropertyVisible("IsDiffPairAccordion");
                UpdatePropertyVisible("IsInfoAvailable");
                UpdatePropertyVisible("IsLayerAvailable");
                break;
            case "IsDiffPairAccordion":
                UpdatePropertyVisible("IsAccordion");
                UpdatePropertyVisible("IsInfoAvailable");
                UpdatePropertyVisible("IsLayerAvailable");
                break;
            case "Mode":
                UpdatePropertyVisible("IsModeAccordionPattern");
                UpdatePropertyVisible("IsModeSawtoothPattern");
                UpdatePropertyVisible("IsModeTrombonePattern");
                break;
            case "IsAutoTuning":
                UpdatePropertyVisible("IsInfoAvailable");
                UpdatePropertyVisible("IsLayerAvailable");
                UpdatePropertyVisible("IsDiffPairAccordion");
                UpdatePropertyVisible("TargetLengthMode");
                UpdatePropertyVisible("Pattern");
                UpdatePropertyVisible("TuningGoal");
                UpdatePropertyVisible("Mode");
                UpdatePropertyVisible("MinAmplitude");
                UpdatePropertyVisible("SingleSide");
                break;
            // Face filling hides or shows everything auto-tuning does, plus Style and
            // OutputTracesCount, which depend only on IsFaceFilling.
            case "IsFaceFilling":
                UpdatePropertyVisible("IsInfoAvailable");
                UpdatePropertyVisible("IsLayerAvailable");
                UpdatePropertyVisible("IsDiffPairAccordion");
                UpdatePropertyVisible("TargetLengthMode");
                UpdatePropertyVisible("Pattern");
                UpdatePropertyVisible("TuningGoal");
                UpdatePropertyVisible("Mode");
                UpdatePropertyVisible("MinAmplitude");
                UpdatePropertyVisible("SingleSide");
                UpdatePropertyVisible("Style");
                UpdatePropertyVisible("OutputTracesCount");
                break;
            // The net name fields refresh only themselves, since their visibility comes from the
            // separate availability flags.
            case "DiffPairName":
                UpdatePropertyVisible(nameof(PcbAccordionViewModel.DiffPairName));
                break;
            case "NetName":
                UpdatePropertyVisible(nameof(PcbAccordionViewModel.NetName));
                break;

            case "SignalName":
                UpdatePropertyVisible(nameof(PcbAccordionViewModel.SignalName));
                break;

            case "IsBaseNetInfoAvailable":
                UpdatePropertyVisible(nameof(PcbAccordionViewModel.IsBaseNetInfoAvailable));
                break;
        }
    }

    /// <summary>
    /// Replays the dependency lists for Style, TargetLengthMode, Mode, IsAutoTuning and
    /// IsFaceFilling, then refreshes the standalone fields, so every visibility and enabled rule
    /// runs once at load.
    /// </summary>
    public override void SetInitialState()
    {
        this.UpdateDependentProperties("Style");
        this.UpdateDependentProperties("TargetLengthMode");
        UpdatePropertyVisible("IsAccordion");
        UpdatePropertyVisible("IsInfoAvailable");
        UpdatePropertyVisible("Pattern");
        UpdatePropertyVisible("TuningGoal");
        this.UpdateDependentProperties("Mode");
        this.UpdateDependentProperties("IsAutoTuning");
        this.UpdateDependentProperties("IsFaceFilling");
        UpdatePropertyVisible(nameof(PcbAccordionViewModel.NetName));
        UpdatePropertyVisible(nameof(PcbAccordionViewModel.DiffPairName));
        UpdatePropertyVisible(nameof(PcbAccordionViewModel.SignalName));
        UpdatePropertyVisible(nameof(PcbAccordionViewModel.IsBaseNetInfoAvailable));
    }
}
