/*
 * Builds MenuItem lists per tree id, reports a CommandState for one item, and sends an item
 * command or a raw process command; item calls take extra parameters as a string.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IRcsMenuManager
    {
        List<MenuItem> GetRcsMenuItemsByTreeId(string treeId);

        CommandState RcsMenuItemProcessGetState(MenuItem menuItem, string additionalParams);

        void SendRcsMenuItemCommand(MenuItem menuItem, string additionalParams);

        void SendCommand(string process, string parameter);
    }
}
