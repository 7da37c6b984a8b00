namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    /// <summary>
    /// eUnknown comes first so a default value means the type was never set.
    /// </summary>
    public enum ConnectionsArrayType
    {
        eUnknown,
        eWire,       // connetions created from wires;
        eBus         // connections created from buses and bus entries;
    }

    /// <summary>
    /// Says whether a connection entry came from a connection or from a pin, which decides how
    /// RemoveConnectionsByOwnerObjectId finds it.
    /// </summary>
    public enum ConnectionInfoOwnerObjectType
    {
        eUnknown,
        eConnection,
        ePinBase
    }
}
