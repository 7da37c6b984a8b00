// Stand-in for the host's interop interface RT_PCB.IPCB_ExternalQueryExpressionForm: the PCB server's query expression editor frame.
using RT_ClientServerInterface;

namespace RT_PCB
{
    public interface IPCB_ExternalQueryExpressionForm : IExternalForm
    {
        string GetState_QueryExpression();

        void SetState_QueryExpression(string expression);

        void SetState_ReadOnly(bool readOnly);
    }
}
