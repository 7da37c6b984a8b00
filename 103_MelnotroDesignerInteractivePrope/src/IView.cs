/*
 * Declares what the panel needs from a view: the view model it shows, the multi-document selection
 * state with its document count and a CountChanged event, and calls to rebind, reload, move focus,
 * open a tab, forward key presses and drop bindings or external objects. The three OnView… calls
 * mark the view being assigned, reassigned and removed.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// A generated view of the classic workflow, as the panel's element host shows it.
    /// </summary>
    public interface IView
    {
        IViewModel ViewModel { get; }

        bool IsPostSelectionFilterActive { get; }

        bool MultiDocumentSelectionMode { get; }

        int MultiDocumentSelectionModeDocumentCount { get; }

        event EventHandler CountChanged;

        void ReBind(IViewModel viewModel);

        void Reload(bool immediate);

        void OnViewAssignedToPanel();

        void OnUpdateViewAssignedToPanel();

        void OnViewUnassignedFromPanel();

        void ImmediateCleanupExternalObjects();

        void ResetFocus(object nestedObject);

        void ResetFocus(string focusTarget);

        void OpenCustomTab(string tabName);

        void RaiseKeyDownEvent(System.Windows.Input.KeyEventArgs e);

        void ClearBindings();
    }
}
