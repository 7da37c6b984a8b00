using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

using System.Collections.Generic;
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

/// <summary>
/// Object that is poured on a net and may repour itself on its own.
/// </summary>
public interface IPourableDataObject : IDataObject
{
    /// <summary>
    /// Gets or sets the flag-state whether polygon will automatically start repour on polygon add, comp destination or net removal, comp move, etc...
    /// </summary>
    bool IsAutostartRepourOnNotification { get; set; }

    IEnumerable<IPCB_Net> EnumerateNets();

    IPCB_Net Net { get; set; }

    /// <summary>
    /// False once the wrapped object is gone from its document.
    /// </summary>
    bool IsAvailable { get; }
}
