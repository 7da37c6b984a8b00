using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Implementation.View;

namespace PDNAnalyzer.Source_Code
{
    partial class SelvenoPIDCMainPanel
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.mainView = new MainView();
            this.msgLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainView
            // 
            this.mainView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainView.EnableSimulator = true;
            this.mainView.Location = new System.Drawing.Point(0, 0);
            this.mainView.Name = "mainView";
            this.mainView.Size = new System.Drawing.Size(988, 659);
            this.mainView.StatusText = "status";
            this.mainView.StatusTextColor = System.Drawing.SystemColors.ControlText;
            this.mainView.TabIndex = 0;
            this.mainView.Visible = false;
            // 
            // msgLabel
            // 
            this.msgLabel.AutoSize = true;
            this.msgLabel.Location = new System.Drawing.Point(12, 9);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(17, 13);
            this.msgLabel.TabIndex = 1;
            this.msgLabel.Text = "\"\"";
            // 
            // SelvenoPIDCMainPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(988, 659);
            this.Controls.Add(this.mainView);
            this.Controls.Add(this.msgLabel);
            this.KeyPreview = true;
            this.Name = "SelvenoPIDCMainPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MainView mainView;
        private System.Windows.Forms.Label msgLabel;

    }
}
