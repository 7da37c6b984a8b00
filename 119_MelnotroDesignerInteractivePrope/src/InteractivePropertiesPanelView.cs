/*
 * Server-side panel view that hosts the interactive properties form for one document. It tracks
 * whether its parent window exists. Once that window is created, it asks the view representation
 * service to present the owner document. Incoming notifications go to the property provider chosen
 * for the owner document. The owner id is stored on the hosted form rather than on this view.
 */
using DXP;

using RT_ClientServerInterface;

using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    public class InteractivePropertiesPanelView : ServerDocumentPanelView, IInteractivePropertiesPanelView
    {
        private readonly IPropertyProviderManager propertyProviderManager;
        private readonly IViewRepresentationService viewRepresentationService;
        
        public InteractivePropertiesPanelView(InteractivePropertiesPanelForm panelForm, IServerDocument document, string panelId, IPropertyProviderManager propertyProviderManager, IViewRepresentationService viewRepresentationService) 
            : base(panelForm, panelId, document)
        {
            this.propertyProviderManager = propertyProviderManager;
            this.viewRepresentationService = viewRepresentationService;
        }


        /// <summary>
        /// Set to true in ParentWindowCreated and to false in ParentWindowDestroyed; Visible
        /// reports this flag, not whether the panel is actually on screen.
        /// </summary>
        private bool panelCreated = false;
        public bool Visible
        {
            get
            {
                return panelCreated;
            }
        }

        #region ServerDocView

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OwnerDocument = null;
            }

            base.Dispose(disposing);
        }

        public override void ParentWindowCreated()
        {
            base.ParentWindowCreated();

            panelCreated = true;
            // The flag is set before the content is presented, so Visible already reads true while
            // the owner document is being presented.
            viewRepresentationService.PresentContent(GetOwnerDocument());
        }

        public override void ParentWindowDestroyed()
        {
            base.ParentWindowDestroyed();

            panelCreated = false;
        }

        #endregion
        #region IInteractivePropertiesPanelView

        public int GetOwnerId()
        {
            // Returns 0 when the hosted form is not an InteractivePropertiesPanelForm.
            return (this.Frm as InteractivePropertiesPanelForm)?.OwnerId ?? 0;
        }
        
        public void SetOwnerId(int argOwnerId)
        {
            // Ignored when the hosted form is of another type, in which case GetOwnerId keeps
            // returning 0.
            if (this.Frm is InteractivePropertiesPanelForm frm)
            {
                frm.OwnerId = argOwnerId;
            }
        }

        #endregion
        #region IViewWithNotificationFilter

        public override void ReceiveNotification(INotification notification)
        {
            // A notification that is not an ITypedNotification is passed on to the provider as
            // null.
            var typedNotification = notification as ITypedNotification;

            var document = GetOwnerDocument();
            if (document == null)
            {
                return;
            }
            var documentKind = document.GetKind();

            // Here the provider is looked up by document kind, while GetNotificationHandlers looks
            // it up by document; when there is no provider, the notification is dropped.
            var provider = propertyProviderManager.GetProviderByDocumentKind(documentKind);
            provider?.ProcessNotification(typedNotification, document, this);
        }

        #endregion

        public void Focus()
        {
            SetFocus();
        }

        public void GetNotificationHandlers(INotificationCodeList notificationCodeList)
        {
            var provider = propertyProviderManager.GetProviderByDocument(GetOwnerDocument());
            provider?.RegisterNotification(notificationCodeList);
        }
    }
}
