/*
 * Adapts an Action<string> into an HTML view location-change event sink, forwarding each new
 * location that the host passes to Invoke on to the callback.
 */
using System;
using DXP;

namespace VaultExplorer.Classes.SDK
{
    // HTMLViewLocationChangeEvent is instantiated to subscribe to a specific event
    public class HTMLViewLocationChangeEvent : SupportService, IHTMLViewLocationChangeEvent
    {
        private Action<string> callBack;

        public HTMLViewLocationChangeEvent(Action<string> callBack)
        {
            this.callBack = callBack;
        }

        [System.Runtime.InteropServices.DispId(4565)]
        public void Invoke(string argNewLocation)
        {
            callBack?.Invoke(argNewLocation);
        }

        /// <summary>
        /// Reports support for the base service names plus the exact, case-sensitive name of this
        /// event.
        /// </summary>
        protected override bool SupportsServiceImpl(string argServiceName)
        {
          return base.SupportsServiceImpl(argServiceName) || argServiceName == "HTMLViewLocationChangeEvent";
        }
    }
}
