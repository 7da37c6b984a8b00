/*
 * For each signal, counts the objects that take part in it, how many of them drive the net and how
 * many are passive. It reports the signal when there is at least one participant, no driver, and
 * at least one participant that is not passive. Jumper pins, ports matched by a sheet entry and
 * sheet entries matched by a port are left out of all counts. The counters are fields reset at the
 * start of each VisitSignal. The compiled-data visit must come first, because the hierarchy mode
 * it stores is used to match sheet entries to ports.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.ModelUtils;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using SchematicUtils = Melnotro.Sch.Core.DesignUtils.SchematicUtils;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class NetWithNoDrivingSourceCheck : ProjectViolationCheck
{
    private int validObjectsCount;
    private int drivingSourcesCount;
    private int passivesCount;
    private TFlattenMode projectHierarchyMode;

    public NetWithNoDrivingSourceCheck() : base(TErrorKind.eNetWithNoDrivingSourceError)
    {
    }

    public override void Visit(Melnotro.Sch.Core.Design.ProjectData project, CompiledData compiledData)
    {
        base.Visit(project, compiledData);
        projectHierarchyMode = compiledData.HierarchyMode;
    }

    public override void VisitSignal(SignalInfo signal)
    {
        // Resetting here keeps the counts of the previous signal from leaking into this one.
        validObjectsCount = 0;
        drivingSourcesCount = 0;
        passivesCount = 0;

        foreach (var pin in signal.GetPins(true))
            CheckPin(pin);

        foreach (var obj in signal.Objects)
        {
            switch (obj.Type)
            {
                case TObjectId.eObjectIdPort:
                    CheckPort((PortInfo)obj);
                    break;

                case TObjectId.eObjectIdSheetEntry:
                    CheckSheetEntry((SheetEntryInfo)obj);
                    break;

                default:
                {
                    // Objects that are not ports or sheet entries count as both participants and
                    // passives, so on their own they never trigger a violation.
                    ++validObjectsCount;
                    ++passivesCount;
                    break;
                }
            }
        }

        // Example: two Input pins and one Passive pin give 3 participants, 0 drivers and 1
        // passive, so the signal is reported. If all three pins were Passive, passives would equal
        // participants and there would be no violation. An empty signal has 0 participants and is
        // never reported.
        if (validObjectsCount > 0 && drivingSourcesCount == 0 && passivesCount < validObjectsCount)
            AddViolation(new NetWithNoDrivingSource(TErrorKind.eNetWithNoDrivingSourceError, signal, Schematics), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
    }

    private void CheckPin(PinInfo pinInfo)
    {
        // Jumper pins are skipped before counting, so they are not participants at all.
        if (UDMUtils.IsJumperPin(pinInfo))
            return;

        ++validObjectsCount;
        var pinElectricalType = pinInfo.Value.SchData.GetElectrical();
        Check(pinElectricalType, TObjectId.eObjectIdPin);
    }

    private void CheckPort(PortInfo portInfo)
    {
        var port = portInfo.Value;
        // A port that has a matching sheet entry is left out entirely.
        if (StructureNavigator.HasPortAnyMatchingSheetEntries(port, CompiledData.ProjectStructure, CompiledData.Project.Schematics))
            return;

        ++validObjectsCount;
        // The port's IO type becomes a pin electrical type. Whether the port touches a harness is
        // passed in as part of that conversion.
        var pinElectricalType = SchematicUtils.ConvertToPinElectrical(port.SchData.GetIOType(), IsConnectedToHarness(port));
        Check(pinElectricalType, TObjectId.eObjectIdPort);
    }

    private void CheckSheetEntry(SheetEntryInfo sheetEntryInfo)
    {
        var sheetEntry = sheetEntryInfo.Value;
        if (StructureNavigator.HasSheetEntryAnyMatchingPorts(sheetEntry, Schematics, projectHierarchyMode))
            return;

        ++validObjectsCount;
        var pinElectricalType = SchematicUtils.ConvertToPinElectrical(sheetEntry.SchData.GetIOType(), IsConnectedToHarness(sheetEntry));
        Check(pinElectricalType, TObjectId.eObjectIdSheetEntry);
    }

    private void Check(TPinElectrical electricalType, TObjectId objectType)
    {
        // The driver test runs first and returns, so a type that drives is never also counted as
        // passive.
        if (IsDrivingSourceType(electricalType, objectType))
        {
            ++drivingSourcesCount;
            return;
        }

        if (IsPassiveType(electricalType, objectType))
            ++passivesCount;
    }

    private bool IsDrivingSourceType(TPinElectrical electricalType, TObjectId objectType)
    {
        switch (objectType)
        {
            case TObjectId.eObjectIdPin:
                // For pins, an Input type is neither driving nor passive, so a net of only Input
                // pins is reported.
                if (electricalType is TPinElectrical.eElectricIO or TPinElectrical.eElectricOutput or TPinElectrical.eElectricOpenCollector or TPinElectrical.eElectricHiZ
                    or TPinElectrical.eElectricOpenEmitter or TPinElectrical.eElectricPower)
                    return true;
                break;

            case TObjectId.eObjectIdPort:
                // For ports, Input and IO count as driving, while Output counts as neither.
                if (electricalType is TPinElectrical.eElectricInput or TPinElectrical.eElectricIO)
                    return true;
                break;

            case TObjectId.eObjectIdSheetEntry:
                if (electricalType is TPinElectrical.eElectricIO or TPinElectrical.eElectricOutput)
                    return true;
                break;
        }
        return false;
    }

    private bool IsPassiveType(TPinElectrical electricalType, TObjectId objectType)
    {
        switch (objectType)
        {
            case TObjectId.eObjectIdPin:
                if (electricalType == TPinElectrical.eElectricPassive)
                    return true;
                break;

            case TObjectId.eObjectIdPort:
            case TObjectId.eObjectIdSheetEntry:
                // Open collector, Hi-Z, open emitter and power types drive when they are pins, but
                // they count as passive when they are ports or sheet entries.
                if (electricalType is TPinElectrical.eElectricOpenCollector or TPinElectrical.eElectricPassive or TPinElectrical.eElectricHiZ or TPinElectrical.eElectricOpenEmitter or TPinElectrical.eElectricPower)
                    return true;
                break;
        }
        return false;
    }
}
