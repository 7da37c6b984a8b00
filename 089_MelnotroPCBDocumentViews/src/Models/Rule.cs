/*
 * Row model for a design rule: Name, Scope and Attributes are display text, while On reads and
 * writes the DRC-enabled state of the IPCB_Rule in Data, which must be set first.
 */
using Melnotro.Dxp.Classes.Wpf;
using Melnotro.Pcb.Common.Helpers;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Models
{
    public class Rule : NotifyPropertyChangedBase, IExplicitPropertyChanged
    {
        private string attributes;

        [ReportColumn("Name", 21)]
        public string Name{ get; set; }

        [ReportColumn("Scope", 21)]
        public string Scope { get; set; }

        /// <summary>
        /// Only Attributes raises a change notification; Name and Scope are plain properties.
        /// </summary>
        [ReportColumn("Attributes", 21)]
        public string Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                this.attributes = value;
                this.OnPropertyChanged(nameof(Attributes));
            }
        }

        [ReportColumn("On", 20)]
        public virtual bool On
        {
            get
            {
                return Data.GetState_DRCEnabled();
            }
            set
            {
                // BeginModify and EndModify bracket the change, and the finally block runs
                // EndModify even when the setter throws.
                Data.BeginModify();

                try
                {
                    Data.SetState_DRCEnabled(value);
                }
                finally
                {
                    Data.EndModify();
                }
            }
        }

        public IPCB_Rule Data { get; set; }

        /// <summary>
        /// Lets callers raise PropertyChanged for any property, which On needs because its setter
        /// here raises nothing.
        /// </summary>
        public void RaisePropertyChanged(string propertyName = null)
        {
            this.OnPropertyChanged(propertyName);
        }
    }
}
