// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.Gui.IDialogEventsProvider.
using System;

namespace Melnotro.Edp.Search.Common.Interfaces.Gui
{
    public interface IDialogEventsProvider
    {
        event Action DialogAcceptRequested;
    }
}
