/*
 * Progress dialog contract: its view model carries the reported progress, and in the shown
 * implementation Title must be set before Show.
 */
using System;
using Melnotro.Vcs.Git.UI.ViewModels;

namespace Melnotro.Vcs.Git.Contracts.Interfaces.Windows
{
    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }

        ProgressMonitorViewModel ViewModel { get; }

        void Show();
    }
}
