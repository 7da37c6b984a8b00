/*
 * WinForms editor form that hosts a single WPF control through an ElementHost that fills the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Melnotro.Controls.Wpf;
using DXP;
using LibraryMigrator.Server.Utils;

namespace LibraryMigrator.Server
{
    public class LibraryMigratorServerEditForm : ServerEditorForm
    {
        private ElementHost wpfHolder;

        private void InitializeComponent()
        {
            wpfHolder = new ElementHost();
            SuspendLayout();
            wpfHolder.Dock = DockStyle.Fill;
            wpfHolder.Location = new Point(0, 0);
            wpfHolder.Name = "wpfHolder";
            wpfHolder.Size = new Size(300, 300);
            wpfHolder.TabIndex = 0;
            wpfHolder.Text = "Holder";
            wpfHolder.Child = null;
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(300, 300);
            Controls.Add(wpfHolder);
            KeyPreview = true;
            Name = "LibraryMigratorServerEditForm";
            ResumeLayout(false);
        }

        public LibraryMigratorServerEditForm()
        {
            InitializeComponent();
            WinFormsExtenstions.DetachDevExpressMessageFilter();
        }

        public void SetView(System.Windows.Controls.UserControl control)
        {
            // A null control throws. The control's Background must be a non-null SolidColorBrush,
            // because its color is cast and converted to the form's back color.
            this.wpfHolder.Child = (System.Windows.UIElement)(control ?? throw new ArgumentNullException(nameof(control)));
            this.BackColor = UIUtils.ConvertColor(((System.Windows.Media.SolidColorBrush)control.Background).Color);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the WPF content from the host before the base form is disposed.
                this.wpfHolder.Child = null;
            }
            base.Dispose(disposing);
        }
    }
}
