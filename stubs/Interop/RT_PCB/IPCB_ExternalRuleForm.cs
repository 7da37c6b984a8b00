// Stand-in for the host's interop interface RT_PCB.IPCB_ExternalRuleForm: a rule frame of the PCB server.
using RT_ClientServerInterface;

namespace RT_PCB
{
    public interface IPCB_ExternalRuleForm : IExternalForm
    {
        /// <summary>Writes the frame's edits into its rule.</summary>
        void ApplyRuleChanges();
    }
}
