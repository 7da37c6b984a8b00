/*
 * Callback that receives a loaded folder tree, a success flag and an error message.
 */
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;

namespace Melnotro.DesignReuse.Contracts.Callbacks
{
    public delegate void ReuseItemsFoldersStructureLoadedCallback(IEnumerable<IReuseItemsFolder> folderList, bool isSuccess, string errorMessage);
}
