/*
 * Exported under two view contracts by one class that supplies no toolbar for any document and
 * does nothing when a scope change is signalled.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using RT_ClientServerInterface;
using System.ComponentModel.Composition;

namespace InteractiveProperties.Providers.Harness.Views
{
    [Export(typeof(IHarnessViewProvider))]
    [Export(typeof(IViewProvider))]
    internal class HarnessViewProvider : IHarnessViewProvider, IViewProvider
    {
        public BaseToolBarViewModel GetToolBar(IServerDocument document)
        {
            return null;
        }

        /// <summary>
        /// The flag is ignored, so the call has no effect.
        /// </summary>
        public void RaiseScopeChangedNotification(bool updateDocumentSelectionScope = false)
        {

        }
    }
}
