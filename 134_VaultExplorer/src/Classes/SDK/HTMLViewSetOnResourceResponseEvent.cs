/*
 * Adapts an Action<int> into an HTML view resource-response event sink: the host calls Invoke with
 * a response code, which reaches the callback unchanged.
 */
using System;
using DXP;

namespace VaultExplorer.Classes.SDK
{
    // HTMLViewSetOnResourceResponseEvent is instantiated to subscribe to a specific event
    public class HTMLViewSetOnResourceResponseEvent : SupportService, IHTMLViewSetOnResourceResponseEvent
    {
        private readonly Action<int> callBack;

        public HTMLViewSetOnResourceResponseEvent(Action<int> callBack)
        {
            this.callBack = callBack;
        }

        [System.Runtime.InteropServices.DispId(5945)]
        public void Invoke(int argResponseCode)
        {
            // A null callback turns the notification into a no-op rather than throwing.
            callBack?.Invoke(argResponseCode);
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "HTMLViewSetOnResourceResponseEvent";
        }
    }
}
