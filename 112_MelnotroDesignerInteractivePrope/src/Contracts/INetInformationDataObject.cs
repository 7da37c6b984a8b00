/*
 * Reports read-only net details for the inspector: the names and class lists of the net and of its
 * differential pair, the board, a long net length, a double delay, and whether the wrapped object
 * still exists. InvalidateLoadedClasses is the hook for discarding the loaded class information.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using PCBInterfaces;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface INetInformationDataObject : IDataObject, IMeasurementSystemProvider
{
    string NetName { get; }
    string NetClassName { get; }
    List<string> NetClasses { get; }
    string DiffPairName { get; }
    string DiffPairClassName { get; }
    List<string> DiffPairClasses { get; }
    IPCB_Board2 CurrentBoard { get; }
    long NetLength { get; }
    double Delay { get; }

    /// <summary>
    /// False once the wrapped object is gone from its document.
    /// </summary>
    bool IsAvailable { get; }

    void InvalidateLoadedClasses();
}
