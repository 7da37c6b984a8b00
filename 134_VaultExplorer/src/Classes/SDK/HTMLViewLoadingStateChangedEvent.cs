/*
 * Adapts an Action<bool> into an HTML view loading-state event sink: the host calls Invoke with
 * the new state, which goes straight to the callback.
 */
using System;
using DXP;

namespace VaultExplorer.Classes.SDK
{
    // HTMLViewLoadingStateChangedEvent is instantiated to subscribe to a specific event
    public class HTMLViewLoadingStateChangedEvent : SupportService, IHTMLViewLoadingStateChangedEvent
    {
        private readonly Action<bool> callBack;

        public HTMLViewLoadingStateChangedEvent(Action<bool> callBack)
        {
            this.callBack = callBack;
        }

        /// <summary>
        /// DispId fixes the dispatch identifier late-bound callers use for Invoke; with a null
        /// callback the call does nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5944)]
        public void Invoke(bool argLoadingState)
        {
            callBack?.Invoke(argLoadingState);
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "HTMLViewLoadingStateChangedEvent";
        }
    }
}
