/*
 * Exposes a read-only overall Keepout flag and settable flags for the object kinds the keepout
 * covers: vias, through-hole pads, tracks, copper and SMD pads.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IKeepoutDataObject : IDataObject
{
    bool Keepout { get; }

    bool IsKeepoutForVia { get; set; }

    bool IsKeepoutForThPad { get; set; }

    bool IsKeepoutForTrack { get; set; }

    bool IsKeepoutForCopper { get; set; }

    bool IsKeepoutForSmdPad { get; set; }
}
