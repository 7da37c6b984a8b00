/*
 * Code-behind for a WPF window that edits BOM export settings. The constructor sets the window
 * icon and makes a MainWindowViewModel its DataContext; that view model holds the state and
 * commands. The two drop-down handlers ask the view model to reload its catalog and template
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalroZo.UI.Convertes;
using GalroZo.UI.ViewModels;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.UI.Properties;

namespace GalroZo.UI
{
    /// <summary>
    /// Interaction logic for BomExportMessage.xaml
    /// </summary>
    public partial class BomExportMessage : Window
    {
        public BomExportMessage(ConfigurationStore<ConfigurationModelMelnotro> melnotroConfig, IEnumerable<string> properties, string message)
        {
            InitializeComponent();
            // The icon is replaced only when the converter returns an ImageSource; any other
            // result leaves the window's default icon.
            var converter = new IconToImageSourceConverter();
            if (converter.Convert(SelsaRix.UI.Properties.Resources.selsaRix, typeof(System.Drawing.Icon), null, System.Globalization.CultureInfo.CurrentCulture) is ImageSource imageSource)
            {
                Icon = imageSource;
            }

            DataContext = new MainWindowViewModel(this, melnotroConfig, properties, message);
        }

        private void OnCatalogDropDown(object sender, EventArgs e)
        {
            // The as-cast with ?. makes this a no-op when DataContext is not a
            // MainWindowViewModel; otherwise the catalog list is fetched again and the current
            // choice reselected.
            var viewModel = DataContext as MainWindowViewModel;
            viewModel?.ExpandCatalogsCommand.Execute(null);
        }

        private void OnBomTemplateDropDown(object sender, EventArgs e)
        {
            var viewModel = DataContext as MainWindowViewModel;
            viewModel?.ExpandBomTemplateCommand.Execute(null);
        }
    }
}
