using PDNAnalyzer.Source_Code.Server;
using RT_ClientServerInterface;

namespace PDNAnalyzer.Source_Code
{
    /// <summary>
    /// Implement IServerPanelView to display a WinForm in a ServerPanelView.
    /// </summary>
    public class SelvenoPIDCServerPanelView : DXP.ServerPanelView
    {
        private IMainUI mainUI;

        /// <summary>
        /// mainUI must not be null, because its form is handed to the base constructor before the
        /// field is set.
        /// </summary>
        public SelvenoPIDCServerPanelView(IMainUI mainUI,
                                   string argViewName, string argCaption)
            : base(mainUI.GetForm(), argViewName, argCaption)
        {
            this.mainUI = mainUI;
        }

        protected override void ReceiveNotificationImpl(ITypedNotification argNotification)
        {
            mainUI.ReceiveNotification(argNotification);
        }

	    /// <summary>
        /// Sets this panel's state based on a server document.
        /// </summary>
        internal void SetState_FromServerDocument(IServerDocument pcbDoc)
        {
            // No second argument is passed to mainUI.
            mainUI.SetState_FromServerDocument(pcbDoc, null);
        }

        protected override void HideImpl()
        {
            base.HideImpl();       // Always call base class method.
        }

        internal void UpdateLayout()
        {
            mainUI.UpdateLayout();
        }

        protected override void SetFocusImpl()
        {
            base.SetFocusImpl();        // Always call base class method.

            mainUI.SetFocus();
        }

        /// <summary>
        /// The panel takes its state from the active document before it is shown. With no current
        /// view or owning document, the earlier state stays.
        /// </summary>
        protected override void ShowImpl()
        {
            //Set the current document and then show it.
            IServerDocumentView view = DXP.IClientHelper.GetCurrentView(DXP.GlobalVars.Client);
            if (view != null && view.GetOwnerDocument() != null)
            {
                SetState_FromServerDocument(view.GetOwnerDocument());
            }

            base.ShowImpl();
            mainUI.SetFocus();
        }
    }
}
