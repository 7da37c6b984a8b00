/*
 * Dialog that shows the executable paths handed in by the caller and returns the chosen one
 * through Path after closing with DialogResult true.
 */
using System.Collections.Generic;
using System.Windows;
using Melnotro.Controls.Wpf;

namespace HyperLynxConnector.WPF
{
    public partial class SelectHyperLynx : Melnotro.Controls.Wpf.Window
    {
        public string Path { get; set; }
        private readonly List<string> _bswexe_array = new List<string>();

        public SelectHyperLynx(List<string> bswexe_array)
        {
            InitializeComponent();
            this._bswexe_array = bswexe_array;
        }

        private void SelectHyperLynx_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The list is filled on Loaded from the array given to the constructor.
            foreach(var versionPath in _bswexe_array)
                this.list.Items.Add(versionPath);
        }

        private void SelectVersionClick(object sender, RoutedEventArgs e)
        {
            // Path becomes null if the button is clicked with no row selected.
            Path = (string)this.list.SelectedItem;
            this.DialogResult = true;
            Close();
        }
    }
}
