/*
 * Host document that holds one Browser pointed at the module's website inside a single editor
 * view. Its address is the host command that opens the engagement kind, so the host can match and
 * reopen this page by address.
 */
using System;
using RT_ClientServerInterface;
using Melnotro.Dxp.Classes;

namespace Melnotro.Designer.Engagement
{
    internal class EngagementDocument : DXP.ServerDocument, INavigateAttributes
    {
        public Browser Browser { get; }

        public EngagementDocument(
            EngagementModule argServerModule,
            string argKind,
            string argFileName)
            : base(argServerModule, argKind, argFileName)
        {
            var engagementModule = argServerModule;

            // Reading Website may block until the background URL lookup ends; with no URL the
            // document cannot be built, and the module's NewDocumentInstance turns this exception
            // into a null document.
            if (engagementModule.Website == (Uri)null)
            {
                throw new InvalidOperationException();
            }

            Browser = new Browser(engagementModule.Website);

            var form = new DXP.ServerEditorForm();
            new DXP.ExternalFormComponent(form).SetExternalForm(Browser.Form);

            var view = new DXP.ServerDocumentEditorView(form, EngagementConsts.Engagement, this);
            AddView(view);
        }

        public string GetAddress()
        {
            return "DXPProcess://" + EngagementConsts.OpenCommandID + "?" + EngagementConsts.OpenCommandParams;
        }

        public string GetCaption()
        {
            return EngagementConsts.DocumentTitle;
        }

        public bool IsSameAddress(string argnAddress)
        {
            return argnAddress?.Equals(GetAddress(), StringComparison.OrdinalIgnoreCase) ?? false;
        }

        public bool SupportsProtocol(string argProtocol)
        {
            return false;
        }
    }
}
