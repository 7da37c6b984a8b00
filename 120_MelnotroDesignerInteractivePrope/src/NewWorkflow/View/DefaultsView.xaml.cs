/*
 * Code-behind that hosts a DefaultsViewModel for a selected data object and document type, built
 * over the shared DataStorage.Instance. After loading the view model's data templates, it merges
 * the document-kind resource dictionary into the view's own resources so those resources resolve
 * inside this view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// Interaction logic for DefaultsView.xaml
    /// </summary>
    public partial class DefaultsView : Decorator
    {
        public DefaultsView(IDataObject selectedDataObject, string documentType)
        {
            InitializeComponent();

            var viewModel = new DefaultsViewModel(selectedDataObject, documentType, DataStorage.Instance);
            DataContext = viewModel;
            viewModel.LoadDataTemplates();

            Resources.MergedDictionaries.Add(viewModel.DocumentKindData.ResourceDictionary);
        }

        /// <summary>
        /// Forwards subscriptions straight to the view model. This requires DataContext to still be
        /// the DefaultsViewModel set in the constructor; otherwise the cast throws.
        /// </summary>
        public event EventHandler PropertyValueUpdated
        {
            add { ((DefaultsViewModel) DataContext).PropertyValueUpdated += value; }
            remove { ((DefaultsViewModel) DataContext).PropertyValueUpdated -= value; }
        }

        /// <summary>
        /// Same cast requirement as PropertyValueUpdated.
        /// </summary>
        public void Update()
        {
            ((DefaultsViewModel) DataContext).Update();
        }
    }
}
