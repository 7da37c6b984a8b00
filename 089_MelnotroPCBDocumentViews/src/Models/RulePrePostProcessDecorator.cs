/*
 * Rule whose On setter wraps the change in PreProcess and PostProcess calls on the PCB server's
 * process control for the referenced document, then raises PropertyChanged for On.
 */
using DXP;
using RT_ClientServerInterface;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Models
{
    public class RulePrePostProcessDecorator : Rule
    {
        private readonly ServerDocumentReference documentReference;

        public RulePrePostProcessDecorator(ServerDocumentReference documentReference)
        {
            this.documentReference = documentReference;
        }

        [Pcb.Common.Helpers.ReportColumn("On", 20)]
        public override bool On
        {
            get
            {
                return Data.GetState_DRCEnabled();
            }
            set
            {
                IProcessControl processControl = GlobalVars.Client.GetServerModuleByName("PCB").GetProcessControl();

                // The order is PreProcess, then the base setter's BeginModify and EndModify, then
                // PostProcess, then the notification.
                processControl.PreProcess(documentReference.Document, null);

                base.On = value;

                processControl.PostProcess(documentReference.Document, null);

                this.OnPropertyChanged(nameof(On));
            }
        }
    }
}
