/*
 * Contract that supplies a toolbar view model for a given server document.
 */
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IViewProvider
    {
        BaseToolBarViewModel GetToolBar(IServerDocument document);
    }
}
