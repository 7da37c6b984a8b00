using System.Collections.Generic;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.VariantManager.Contracts.Services;

namespace Melnotro.ConstraintsManager.UI.ViewModels
{
    /// <summary>
    /// The constraints editor's shell: its pages, the help widget tour and the commands the host runs by name.
    /// </summary>
    public interface IMainViewModel
    {
        IHelpWidgetService HelpWidgetService { get; }

        ICommandProxyManager CommandProxy { get; }

        /// <summary>The view models of the editor's tabs.</summary>
        IReadOnlyList<object> Pages { get; }

        void UnloadData();
    }
}
