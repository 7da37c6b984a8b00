/*
 * Sets up the 3D movies navigator panel: its view model is the DataContext and is initialized on
 * Loaded, and the first row's key-frame duration cell cannot be edited.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Melnotro.PCB.DocumentViews.Properties;
using Melnotro.PCB.DocumentViews.ViewModels;
using DevExpress.Xpf.Grid;

namespace Melnotro.PCB.DocumentViews.Views
{
    /// <summary>
    /// 3D Movies Navigator panel.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class Pcb3DMoviesNavigatorPanel : PcbPanelBase
    {
        private readonly Pcb3DMoviesNavigatorPanelViewModel viewModel;

        internal Pcb3DMoviesNavigatorPanel(Pcb3DMoviesNavigatorPanelViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = this.viewModel;

            InitializeComponent();

            // Initialization is left to the view model, which runs it when the panel has loaded.
            Loaded += viewModel.Initialize;

            MovieKeyFramesGridView.ShowingEditor += MovieKeyFramesGridView_ShowingEditor;
        }

        private void MovieKeyFramesGridView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Row handle 0 is the first row; the column is found by its resource string, which
            // must equal the duration column's FieldName.
            e.Cancel = e.RowHandle == 0 && e.Column.FieldName == Properties.Resources.FieldName_3DMovie_KeyFrameDuration;
        }
    }
}
