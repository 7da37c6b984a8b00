using Melnotro.Controls.Wpf;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PDNAnalyzer.Implementation.View
{
	partial class ResultViewControl
	{
		 private bool isPassCriteria;
		  private bool enableResult; 
	        /// <summary>
	        /// Designer variable used to keep track of non-visual components.
	        /// </summary>
	        private System.ComponentModel.IContainer components = null;
	        
	        /// <summary>
	        /// Disposes resources used by the control.
	        /// </summary>
	        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	        protected override void Dispose(bool disposing)
	        {
	            if(disposing)
	            {
	                if(components != null)
	                {
	                    components.Dispose();
	                }
	            }
	            base.Dispose(disposing);
	        }
	        
	        #region Component Designer generated code
	        
	        /// <summary>
	        /// This method is required for Windows Forms designer support.
	        /// Do not change the method contents inside the source code editor. The Forms designer might
	        /// not be able to load this method if it was changed manually.
	        /// </summary>
	        private void InitializeComponent()
	        {
	        	this.components = new System.ComponentModel.Container();
	            
	            this.AutoScaleMode = AutoScaleMode.Font;
	        }
	        
	        #endregion
	        
	        public System.Windows.Forms.Control RefViewControl {get;set;}
			
	        protected virtual void OnStatusChanged()
	        {
	            UpdateImage();
	        }

	        protected virtual void OnEnabledResultChanged()
	        {
	            UpdateImage();
	        }

	        public bool IsPassCriteria {
	            set {
	                isPassCriteria = value;
	                OnStatusChanged();
	            }
	            get {
	                return isPassCriteria;
	            }
	        }
	        public bool EnableResult {
	            get {
	                return enableResult;
	            }
	            set {
	                enableResult = value;
	                OnEnabledResultChanged(); 
	            }
	        }
	        
	        public virtual void UpdateImage()
	        {
	            
	        }
	}
}
