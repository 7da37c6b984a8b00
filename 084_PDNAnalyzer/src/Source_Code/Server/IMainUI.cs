using RT_ClientServerInterface;

namespace PDNAnalyzer.Source_Code.Server
{
    /// <summary>
    /// The panel form that the server panel view shows and hands its notifications and documents on to.
    /// </summary>
    public interface IMainUI
    {
        DXP.ServerPanelForm GetForm();

        void ReceiveNotification(ITypedNotification argNotification);

        void SetState_FromServerDocument(IServerDocument pcbDoc, SimulatorManager simulator);

        void UpdateLayout();

        void SetFocus();
    }
}
