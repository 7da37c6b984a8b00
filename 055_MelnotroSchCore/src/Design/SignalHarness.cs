/*
 * A signal harness connection whose color comes from its data record, plus an empty variant that
 * has no segments and is made only of standalone junctions. The empty variant starts with one
 * junction at the given location and rejects path changes and segment splits. It connects a pin by
 * creating a new junction for that pin and removes that junction again when the pin is
 * disconnected. Its location is read from its first junction.
 */
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Core.Design;

public class SignalHarness : Connection
{
    public new ISchDataSignalHarness SchData => base.SchData as ISchDataSignalHarness;

    /// <summary>
    /// The default is kept until SetSchData reads a color from a signal-harness record, and it is
    /// carried over by the copy constructor.
    /// </summary>
    public uint Color { get; private set; } = 15187117u;

    public SignalHarness(Layer2Id id) : base(id)
    {
        
    }

    public SignalHarness(SignalHarness signalHarness) : base(signalHarness)
    {
        Color = signalHarness.Color;
    }

    public override void SetSchData(ISchDataGraphicalObject schData)
    {
        base.SetSchData(schData);

        // The color is read only when the record is a signal-harness record; otherwise the current
        // color stays.
        if (SchData != null)
        {
            Color = SchData.GetColor();
        }
    }

    public override ConnectionType GetConnectionType() => ConnectionType.eSignalHarness;

    public override void Accept(ISchObjectVisitor visitor) => visitor.Visit(this);
}

public class SignalHarnessEmpty : SignalHarness, IConnectionEmpty
{
    public SignalHarnessEmpty(Layer2Id id, Layer2Base.Design.Geometry.Point location) : base(id)
    {
        // Creates the initial junction that GetLocation reads.
        CreateJunction(location, -1);
    }

    public SignalHarnessEmpty(SignalHarnessEmpty signalHarnessEmpty) : base(signalHarnessEmpty)
    {
        //nothing more to add
    }

    //Interface IConnectionEmpty
    public override IEnumerable<Segment> GetSegments(bool onlyNonEmpty = false) => Enumerable.Empty<Segment>();

    public override void InsertPath(int idx, IEnumerable<Layer2Base.Design.Geometry.Point> points)
    {
        // Throws on every call, since this variant has no path to insert into.
        throw new System.InvalidOperationException("SignalHarnessEmpty can't have any segments.");
    }

    public override void SetPath(IEnumerable<Layer2Base.Design.Geometry.Point> points)
    {
        throw new System.InvalidOperationException("SignalHarnessEmpty can't have any segments.");
    }

    public override Junction SplitSegment(int segmentIdx, Layer2Base.Design.Geometry.Point location)
    {
        throw new System.InvalidOperationException("SignalHarnessEmpty can't have any segments.");
    }

    /// <summary>
    /// Ignores proximityDelta and always succeeds; each call adds a new junction at the point, even
    /// when one already sits there.
    /// </summary>
    public override bool ConnectPin(Layer2Base.Design.Geometry.Point point, Layer2Id pinId, int proximityDelta = 0)
    {
        var junction = CreateJunction(point, -1);
        junction.ConnectPin(pinId);
        return true;
    }

    /// <summary>
    /// Removes only the first junction that holds the pin and returns false when no junction holds
    /// it.
    /// </summary>
    public override bool DisconnectPin(Layer2Id pinId)
    {
        foreach (var junction in GetJunctions())
        {
            if (junction.PinId != pinId)
            {
                continue;
            }

            RemoveJunction(junction.Id);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Always empty, whatever junctions it has.
    /// </summary>
    public override bool IsEmpty() => true;

    public override void Accept(ISchObjectVisitor visitor) => visitor.Visit(this);

    /// <summary>
    /// Uses the first junction, which on a new instance is the one the constructor created.
    /// </summary>
    public Layer2Base.Design.Geometry.Point GetLocation() => GetJunctions()[0].Location;
}
