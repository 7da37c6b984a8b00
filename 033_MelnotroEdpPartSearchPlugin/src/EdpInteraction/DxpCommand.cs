using Melnotro.Edp.Search.Common.Interfaces;
using RT_ClientServerInterface;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    /// <summary>
    /// A host menu action; running it runs its process line.
    /// </summary>
    internal class DxpCommand : IDxpCommand
    {
        private readonly IExternalActionItem actionItem;

        public DxpCommand(IExternalActionItem actionItem) => this.actionItem = actionItem;

        public string Caption => actionItem.GetCaption();

        public void Execute() => DXP.Utils.RunCommand(actionItem.GetProcess(), actionItem.GetParameters());
    }
}
