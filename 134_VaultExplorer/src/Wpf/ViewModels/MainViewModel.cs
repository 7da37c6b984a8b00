/*
 * Main view model whose compact mode is fixed at construction; OnHandleCreated raises
 * HandleCreated with empty arguments, and with no subscriber the call does nothing.
 */
using System;
using VaultExplorer.Common.Wpf;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Wpf.ViewModels
{
    public class MainViewModel : ViewModelBase, IMainViewModel
    {
        public MainViewModel(bool isCompactMode)
        {
            IsCompactMode = isCompactMode;
        }

        public bool IsCompactMode { get; }

        public string Name { get; set; }

        public object ViewContent { get; set; }

        public event EventHandler HandleCreated;

        public void OnHandleCreated() => HandleCreated?.Invoke(this, EventArgs.Empty);

    }
}
