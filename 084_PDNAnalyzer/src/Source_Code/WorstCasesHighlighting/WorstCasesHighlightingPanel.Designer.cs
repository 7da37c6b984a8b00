using System.Drawing;

namespace PDNAnalyzer.Source_Code.WorstCasesHighlighting
{
    partial class WorstCasesHighlightingPanel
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

        #region Component Designer generated code

        private System.Windows.Forms.GroupBox ScopeGroupBox;
        private System.Windows.Forms.RadioButton DesignRadioButton;
        private System.Windows.Forms.RadioButton InViewRadioButton;
        private System.Windows.Forms.GroupBox FilterGroupBox;
        private System.Windows.Forms.RadioButton MinimaRadioButton;
        private System.Windows.Forms.RadioButton MaximaRadioButton;
        private System.Windows.Forms.CheckBox HighlightWorstCasesCheckBox;
        private System.Windows.Forms.GroupBox WorstCasesHighlightingGroupBox;
        private System.Windows.Forms.Button NavigateToLocationButton;
        private System.Windows.Forms.Button NextLocationButton;
        private System.Windows.Forms.Button PrevLocationButton;
        private System.Windows.Forms.TextBox PlaceNumTextBox;
        private System.Windows.Forms.Button MinMaxButton;
        private System.Windows.Forms.Label ValueLabel;
        private System.Windows.Forms.Label ValueName;
        private System.Windows.Forms.TextBox ValueTextBox;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ScopeGroupBox = new System.Windows.Forms.GroupBox();
            this.DesignRadioButton = new System.Windows.Forms.RadioButton();
            this.InViewRadioButton = new System.Windows.Forms.RadioButton();
            this.FilterGroupBox = new System.Windows.Forms.GroupBox();
            this.MinimaRadioButton = new System.Windows.Forms.RadioButton();
            this.MaximaRadioButton = new System.Windows.Forms.RadioButton();
            this.HighlightWorstCasesCheckBox = new System.Windows.Forms.CheckBox();
            this.WorstCasesHighlightingGroupBox = new System.Windows.Forms.GroupBox();
            this.MinMaxButton = new System.Windows.Forms.Button();
            this.ValueLabel = new System.Windows.Forms.Label();
            this.ValueName = new System.Windows.Forms.Label();
            this.ValueTextBox = new System.Windows.Forms.TextBox();
            this.PlaceNumTextBox = new System.Windows.Forms.TextBox();
            this.NextLocationButton = new System.Windows.Forms.Button();
            this.PrevLocationButton = new System.Windows.Forms.Button();
            this.NavigateToLocationButton = new System.Windows.Forms.Button();
            this.ScopeGroupBox.SuspendLayout();
            this.FilterGroupBox.SuspendLayout();
            this.WorstCasesHighlightingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScopeGroupBox
            // 
            this.ScopeGroupBox.Controls.Add(this.DesignRadioButton);
            this.ScopeGroupBox.Controls.Add(this.InViewRadioButton);
            this.ScopeGroupBox.Location = new System.Drawing.Point(80, 32);
            this.ScopeGroupBox.Name = "ScopeGroupBox";
            this.ScopeGroupBox.Size = new System.Drawing.Size(68, 66);
            this.ScopeGroupBox.TabIndex = 3;
            this.ScopeGroupBox.TabStop = false;
            this.ScopeGroupBox.Text = "Scope";
            // 
            // DesignRadioButton
            // 
            this.DesignRadioButton.AutoSize = true;
            this.DesignRadioButton.Location = new System.Drawing.Point(6, 42);
            this.DesignRadioButton.Name = "DesignRadioButton";
            this.DesignRadioButton.Size = new System.Drawing.Size(58, 17);
            this.DesignRadioButton.TabIndex = 1;
            this.DesignRadioButton.TabStop = true;
            this.DesignRadioButton.Text = "Design";
            this.DesignRadioButton.UseVisualStyleBackColor = true;
            // 
            // InViewRadioButton
            // 
            this.InViewRadioButton.AutoSize = true;
            this.InViewRadioButton.Location = new System.Drawing.Point(6, 19);
            this.InViewRadioButton.Name = "InViewRadioButton";
            this.InViewRadioButton.Size = new System.Drawing.Size(60, 17);
            this.InViewRadioButton.TabIndex = 0;
            this.InViewRadioButton.TabStop = true;
            this.InViewRadioButton.Text = "In View";
            this.InViewRadioButton.UseVisualStyleBackColor = true;
            // 
            // FilterGroupBox
            // 
            this.FilterGroupBox.Controls.Add(this.MinimaRadioButton);
            this.FilterGroupBox.Controls.Add(this.MaximaRadioButton);
            this.FilterGroupBox.Location = new System.Drawing.Point(6, 32);
            this.FilterGroupBox.Name = "FilterGroupBox";
            this.FilterGroupBox.Size = new System.Drawing.Size(68, 66);
            this.FilterGroupBox.TabIndex = 2;
            this.FilterGroupBox.TabStop = false;
            this.FilterGroupBox.Text = "Filter";
            // 
            // MinimaRadioButton
            // 
            this.MinimaRadioButton.AutoSize = true;
            this.MinimaRadioButton.Location = new System.Drawing.Point(6, 42);
            this.MinimaRadioButton.Name = "MinimaRadioButton";
            this.MinimaRadioButton.Size = new System.Drawing.Size(58, 17);
            this.MinimaRadioButton.TabIndex = 1;
            this.MinimaRadioButton.TabStop = true;
            this.MinimaRadioButton.Text = "Minima";
            this.MinimaRadioButton.UseVisualStyleBackColor = true;
            // 
            // MaximaRadioButton
            // 
            this.MaximaRadioButton.AutoSize = true;
            this.MaximaRadioButton.Location = new System.Drawing.Point(6, 19);
            this.MaximaRadioButton.Name = "MaximaRadioButton";
            this.MaximaRadioButton.Size = new System.Drawing.Size(61, 17);
            this.MaximaRadioButton.TabIndex = 0;
            this.MaximaRadioButton.TabStop = true;
            this.MaximaRadioButton.Text = "Maxima";
            this.MaximaRadioButton.UseVisualStyleBackColor = true;
            // 
            // HighlightWorstCasesCheckBox
            // 
            this.HighlightWorstCasesCheckBox.AutoSize = true;
            this.HighlightWorstCasesCheckBox.Location = new System.Drawing.Point(8, 13);
            this.HighlightWorstCasesCheckBox.Name = "HighlightWorstCasesCheckBox";
            this.HighlightWorstCasesCheckBox.Size = new System.Drawing.Size(126, 17);
            this.HighlightWorstCasesCheckBox.TabIndex = 1;
            this.HighlightWorstCasesCheckBox.Text = "Highlight worst cases";
            this.HighlightWorstCasesCheckBox.UseVisualStyleBackColor = true;
            // 
            // WorstCasesHighlightingGroupBox
            // 
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.MinMaxButton);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.ValueLabel);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.ValueName);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.ValueTextBox);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.PlaceNumTextBox);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.NextLocationButton);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.PrevLocationButton);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.NavigateToLocationButton);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.ScopeGroupBox);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.FilterGroupBox);
            this.WorstCasesHighlightingGroupBox.Controls.Add(this.HighlightWorstCasesCheckBox);
            this.WorstCasesHighlightingGroupBox.Location = new Point(0, 0);
            this.WorstCasesHighlightingGroupBox.Name = "WorstCasesHighlightingGroupBox";
            this.WorstCasesHighlightingGroupBox.Size = new System.Drawing.Size(451, 103);
            this.WorstCasesHighlightingGroupBox.TabIndex = 24;
            this.WorstCasesHighlightingGroupBox.TabStop = false;
            // 
            // MinMaxButton
            // 
            this.MinMaxButton.Location = new System.Drawing.Point(160, 24);
            this.MinMaxButton.Name = "MinMaxButton";
            this.MinMaxButton.Size = new System.Drawing.Size(69, 23);
            this.MinMaxButton.TabIndex = 11;
            this.MinMaxButton.Text = "Select Max";
            this.MinMaxButton.UseVisualStyleBackColor = true;
            this.MinMaxButton.Click += new System.EventHandler(this.MinMaxButton_Click);
            // 
            // ValueLabel
            // 
            this.ValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ValueLabel.AutoSize = true;
            this.ValueLabel.Location = new System.Drawing.Point(226, 61);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Size = new System.Drawing.Size(34, 13);
            this.ValueLabel.TabIndex = 10;
            this.ValueLabel.Text = "Value";
            this.ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ValueName
            // 
            this.ValueName.AutoSize = true;
            this.ValueName.Location = new System.Drawing.Point(318, 61);
            this.ValueName.Name = "ValueName";
            this.ValueName.Size = new System.Drawing.Size(19, 13);
            this.ValueName.TabIndex = 9;
            this.ValueName.Text = "    ";
            //
            // ValueTextBox
            // 
            this.ValueTextBox.Location = new System.Drawing.Point(261, 58);
            this.ValueTextBox.Name = "ValueTextBox";
            this.ValueTextBox.Size = new System.Drawing.Size(54, 20);
            this.ValueTextBox.TabIndex = 8;
            this.ValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // PlaceNumTextBox
            // 
            this.PlaceNumTextBox.Location = new System.Drawing.Point(321, 26);
            this.PlaceNumTextBox.Name = "PlaceNumTextBox";
            this.PlaceNumTextBox.Size = new System.Drawing.Size(33, 20);
            this.PlaceNumTextBox.TabIndex = 7;
            this.PlaceNumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // NextLocationButton
            // 
            this.NextLocationButton.Location = new System.Drawing.Point(360, 24);
            this.NextLocationButton.Name = "NextLocationButton";
            this.NextLocationButton.Size = new System.Drawing.Size(75, 23);
            this.NextLocationButton.TabIndex = 6;
            this.NextLocationButton.Text = "Next";
            this.NextLocationButton.UseVisualStyleBackColor = true;
            this.NextLocationButton.Click += new System.EventHandler(this.NextLocationButton_Click);
            // 
            // PrevLocationButton
            // 
            this.PrevLocationButton.Location = new System.Drawing.Point(240, 24);
            this.PrevLocationButton.Name = "PrevLocationButton";
            this.PrevLocationButton.Size = new System.Drawing.Size(75, 23);
            this.PrevLocationButton.TabIndex = 5;
            this.PrevLocationButton.Text = "Previous";
            this.PrevLocationButton.UseVisualStyleBackColor = true;
            this.PrevLocationButton.Click += new System.EventHandler(this.PrevLocationButton_Click);
            // 
            // NavigateToLocationButton
            // 
            this.NavigateToLocationButton.Location = new System.Drawing.Point(360, 56);
            this.NavigateToLocationButton.Name = "NavigateToLocationButton";
            this.NavigateToLocationButton.Size = new System.Drawing.Size(75, 23);
            this.NavigateToLocationButton.TabIndex = 4;
            this.NavigateToLocationButton.Text = "Navigate";
            this.NavigateToLocationButton.UseVisualStyleBackColor = true;
            this.NavigateToLocationButton.Click += new System.EventHandler(this.NavigateToLocationButton_Click);
            // 
            // WorstCasesHighlightingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.WorstCasesHighlightingGroupBox);
            this.Name = "WorstCasesHighlightingPanel";
            this.Size = new System.Drawing.Size(453, 102);
            this.ScopeGroupBox.ResumeLayout(false);
            this.ScopeGroupBox.PerformLayout();
            this.FilterGroupBox.ResumeLayout(false);
            this.FilterGroupBox.PerformLayout();
            this.WorstCasesHighlightingGroupBox.ResumeLayout(false);
            this.WorstCasesHighlightingGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
