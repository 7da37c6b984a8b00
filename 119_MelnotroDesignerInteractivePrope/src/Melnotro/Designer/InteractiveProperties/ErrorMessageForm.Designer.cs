using System.Drawing;
using System.Windows.Forms;

namespace Melnotro.Designer.InteractiveProperties
{
    public partial class ErrorMessageForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new Button();
            this.bottomPanel = new Panel();
            this.detailsButton = new Button();
            this.splitContainer = new SplitContainer();
            this.errorMessageTextBox = new TextBox();
            this.detailsTextBox = new TextBox();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(507, 18);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "OkButton";
            this.okButton.Size = new System.Drawing.Size(100, 28);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.detailsButton);
            this.bottomPanel.Controls.Add(this.okButton);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 199);
            this.bottomPanel.Margin = new System.Windows.Forms.Padding(4);
            this.bottomPanel.Name = "BottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(623, 62);
            this.bottomPanel.TabIndex = 1;
            // 
            // detailsButton
            // 
            this.detailsButton.Location = new System.Drawing.Point(16, 18);
            this.detailsButton.Margin = new System.Windows.Forms.Padding(4);
            this.detailsButton.Name = "DetailsButton";
            this.detailsButton.Size = new System.Drawing.Size(143, 28);
            this.detailsButton.TabIndex = 1;
            this.detailsButton.Text = "Show Details";
            this.detailsButton.UseVisualStyleBackColor = true;
            this.detailsButton.Click += new System.EventHandler(this.DetailsButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer.Name = "SplitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.errorMessageTextBox);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.detailsTextBox);
            this.splitContainer.Panel2Collapsed = true;
            this.splitContainer.Size = new System.Drawing.Size(623, 199);
            this.splitContainer.SplitterDistance = 77;
            this.splitContainer.SplitterWidth = 5;
            this.splitContainer.TabIndex = 2;
            // 
            // errorMessageTextBox
            // 
            this.errorMessageTextBox.Dock = DockStyle.Fill;
            this.errorMessageTextBox.Location = new System.Drawing.Point(0, 0);
            this.errorMessageTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.errorMessageTextBox.Multiline = true;
            this.errorMessageTextBox.Name = "ErrorMessageTextBox";
            this.errorMessageTextBox.ReadOnly = true;
            this.errorMessageTextBox.ScrollBars = ScrollBars.Vertical;
            this.errorMessageTextBox.Size = new System.Drawing.Size(623, 199);
            this.errorMessageTextBox.TabIndex = 0;
            // 
            // detailsTextBox
            // 
            this.detailsTextBox.Dock = DockStyle.Fill;
            this.detailsTextBox.Location = new System.Drawing.Point(0, 0);
            this.detailsTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.detailsTextBox.Multiline = true;
            this.detailsTextBox.Name = "DetailsTextBox";
            this.detailsTextBox.ReadOnly = true;
            this.detailsTextBox.ScrollBars = ScrollBars.Vertical;
            this.detailsTextBox.Size = new System.Drawing.Size(200, 57);
            this.detailsTextBox.TabIndex = 1;
            // 
            // ErrorMessageForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(623, 261);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.bottomPanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorMessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.bottomPanel.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Button okButton;
        private Panel bottomPanel;
        private SplitContainer splitContainer;
        private Button detailsButton;
        private TextBox errorMessageTextBox;
        private TextBox detailsTextBox;
    }
}
