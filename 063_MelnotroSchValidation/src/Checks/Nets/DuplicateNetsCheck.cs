/*
 * Keeps each signal and wide signal by its full name, ignoring case. The first signal with a given
 * name is stored, and every later signal with that name raises a violation against the stored one.
 * For each of the two signals, the check finds the schematic of the name's source object and that
 * object's connection. When the schematic is found but the connection is not, it builds a
 * placeholder Bus or Net owned by that schematic, so the violation still has a connection to point
 * at. The dictionary is never cleared in this class.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class DuplicateNetsCheck : ProjectViolationCheck
{
    private readonly Dictionary<string, SignalInfo> netsNames = new Dictionary<string, SignalInfo>(StringComparer.OrdinalIgnoreCase);

    public DuplicateNetsCheck() : base(new[]
    {
        TErrorKind.eDuplicateNets
    })
    {
    }

    public override void VisitSignal(SignalInfo signal)
    {
        Visit(signal);
    }

    public override void VisitWideSignal(SignalInfo signal)
    {
        Visit(signal);
    }

    private void Visit(SignalInfo signal)
    {
        // Duplicates are not added, so a third signal with the same name is also paired with the
        // first signal, not with the second.
        if (netsNames.TryGetValue(signal.FullNameInfo.FullName, out var originalSignal))
        {
            string originalNetName = GetNetName(signal);
            var filePath = UDMUtils.DetermineDocumentPathFromSignals(new[] { originalSignal, signal });

            var originalObject = originalSignal.FullNameInfo.SourceObject;
            // A null source object makes the lookup use Layer2Id.Empty. When no schematic comes
            // back, the connection stays null and goes into the violation as null.
            var originalContainer = Schematics.Get(originalObject?.GetSchematicId() ?? Layer2Id.Empty);
            var originalRootConnection = originalContainer?.GetObject<Connection>(UDMUtils.GetConnectionId(originalObject));
            if (originalRootConnection == null && originalContainer != null)
                originalRootConnection = CreatePlaceholderConnection(originalSignal.GetSignalType(), originalContainer, originalObject);

            var duplicateObject = signal.FullNameInfo.SourceObject;
            var duplicateContainer = Schematics.Get(duplicateObject?.GetSchematicId() ?? Layer2Id.Empty);
            var duplicateRootConnection = duplicateContainer?.GetObject<Connection>(UDMUtils.GetConnectionId(duplicateObject));
            if (duplicateRootConnection == null && duplicateContainer != null)
                duplicateRootConnection = CreatePlaceholderConnection(signal.GetSignalType(), duplicateContainer, duplicateObject);

            AddViolation(new DuplicateNets(TErrorKind.eDuplicateNets, originalNetName, originalRootConnection, duplicateRootConnection, filePath), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
            return;
        }
        netsNames.Add(signal.FullNameInfo.FullName, signal);
    }

    private Connection CreatePlaceholderConnection(SignalType signalType, SchematicData schematic, CoreObject sourceObject)
    {
        Connection result;
        
        var id = Layer2Id.Create();
        // Bus signals get a Bus placeholder. Every other signal type gets a Net.
        if (signalType == SignalType.eBus)
            result = new Bus(id);
        else
            result = new Net(id);

        result.SetOwner(schematic);
        // A net label source is linked by its id. A pin source gets a zero-length path at the
        // pin's location and is connected there at index 0, which gives the placeholder a
        // position. Any other source type gets only the owner.
        switch (sourceObject)
        {
            case NetLabel ne:
                result.ConnectNetLabel(sourceObject.Id);
                break;

            case PinBase par:
                var location = par.Location;
                result.SetPath([location, location]);
                result.ConnectPin(location, par.Id, 0);
                break;
        }

        return result;
    }
}
