// Stand-in for the host's interop interface RT_PCB.IPCB_ExternalRuleHost: the PCB server's rule and query-expression frames for other editors.
using RT_ClientServerInterface;

namespace RT_PCB
{
    public interface IPCB_ExternalRuleHost
    {
        IExternalForm GetRuleExternalForm(IPCB_Rule rule);

        IExternalForm GetRuleQueryExpressionForm(IPCB_Board board);
    }
}
