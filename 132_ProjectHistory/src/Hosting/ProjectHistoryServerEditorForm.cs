/*
 * A Windows Forms editor form that hosts a WPF BrowserView in an ElementHost filling the whole
 * form. Its view model comes from the owning document's ProjectInfo and X2Interactor plus the
 * given path and compare mode.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using ProjectHistory.Views;
using ControlStyles = System.Windows.Forms.ControlStyles;
using DockStyle = System.Windows.Forms.DockStyle;
using PaintEventArgs = System.Windows.Forms.PaintEventArgs;

namespace ProjectHistory.Hosting
{
    internal class ProjectHistoryServerEditorForm : DXP.ServerEditorForm
    {
        private readonly ElementHost wpfHost;

        public ProjectHistoryServerEditorForm(ProjectHistoryServerDocument document, string documentPath, string compareMode)
        {
            SetTransparentBackground();

            wpfHost = new ElementHost { Dock = DockStyle.Fill };
            Controls.Add(wpfHost);

            BrowserViewModel = new BrowserViewModel(document.ProjectInfo, documentPath, compareMode, document.X2Interactor);
            var element = new BrowserView(BrowserViewModel);
            wpfHost.Child = element;
        }

        public BrowserViewModel BrowserViewModel { get; }

        private void SetTransparentBackground()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Left empty, together with the transparent back colour, so the form paints no background
        /// behind the hosted content.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view model is disposed and the host's child is cleared before the base form
                // is disposed.
                BrowserViewModel.Dispose();
                wpfHost.Child = null;
            }
            base.Dispose(disposing);
        }
    }
}
