/*
 * Modal window that hosts a ModalDialogViewModel and can be shown repeatedly. Closing is cancelled
 * and the window is only hidden, so the same instance survives and GetResult can show it again.
 * GetResult resets the result, shows the window modally, and returns true only when Accept was
 * clicked. Window settings are loaded under settingsKey when the window source is initialized and
 * saved each time the window closes. Without saved settings, a dialog with exactly one property
 * group falls back to a width of 500.
 */
using System;
using System.Windows;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_ClientServerInterface;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// Interaction logic for ModalDialogView.xaml
    /// </summary>
    public partial class ModalDialogView : Melnotro.Controls.Wpf.Window
    {
        private const double SmallerDefaultWidth = 500.0;

        private readonly string settingsKey;
        private bool result;

        public ModalDialogView(IServerDocument document, ModalDialogKey modalDialogKey, IDataObject selectedDataObject, string settingsKey)
        {
            this.settingsKey = settingsKey;
            InitializeComponent();
            var viewModel = new ModalDialogViewModel(document, modalDialogKey, selectedDataObject, DataStorage.Instance);
            DataContext = viewModel;
            viewModel.LoadDataTemplates();

            Resources.MergedDictionaries.Add(viewModel.DocumentKindData.ResourceDictionary);
            Closing += ModalDialogViewOnClosing;
        }

        public string Scope => ((ModalDialogViewModel)DataContext).Scope;

        public void SetUp(IDataObject selectedDataObject)
        {
            ((ModalDialogViewModel) DataContext).SetUp(selectedDataObject);
        }

        public void Update()
        {
            ((ModalDialogViewModel)DataContext).Update();
        }

        public void Clear()
        {
            ((ModalDialogViewModel)DataContext).Clear();
        }

        /// <summary>
        /// Resetting first keeps an Accept from an earlier showing from carrying over. ShowDialog
        /// returns once the closing handler hides the window.
        /// </summary>
        public bool GetResult()
        {
            result = false;
            ShowDialog();
            return result;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            LoadSettings();
        }

        /// <summary>
        /// Cancelling the close and hiding the window ends the modal loop while keeping the
        /// instance and its view model for reuse.
        /// </summary>
        private void ModalDialogViewOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Visibility = Visibility.Hidden;
            SaveSettings();
        }

        private void LoadSettings()
        {
            var settingsApplied = this.TryApplyRegistrySettingsToTheWindow(settingsKey);
            // The narrower default applies only when no stored settings were applied.
            if (!settingsApplied && DataContext is ModalDialogViewModel viewModel && viewModel.PropertyGroups.Count == 1)
            {
                Width = SmallerDefaultWidth;
            }
        }

        private void SaveSettings()
        {
            this.SaveWindowSettings(settingsKey);
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The result is set before Close, so GetResult sees true once ShowDialog returns.
        /// </summary>
        private void OnAcceptButtonClick(object sender, RoutedEventArgs e)
        {
            result = true;
            Close();
        }
    }
}
