/*
 * Hosts a browser scene whose navigation targets are resolved against a base address and whose
 * reported addresses are rewritten relative to it. Navigation requests go through the client's
 * navigation system to extract the destination, which is made absolute before the base form
 * navigates. GetAddress and GetCaption both start from the base form's current address and rewrite
 * it using the stored scene and base addresses.
 */
using System;
using CefSharp;
using RT_ClientServerInterface;
using Melnotro.WebAppHost.V2.Constants;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Melnotro.WebAppHost.V2;
using Melnotro.WebAppHost75.Helpers;
using Melnotro.WebAppHost75.Constants;

namespace Melnotro.WebAppHost75.Forms
{
    public class BrowserSceneExternalForm : HTMLViewExternalForm, INotificationHandler
    {
        private string sceneAddress;
        private string baseAddress;

        public BrowserSceneExternalForm(string sceneAddress, string baseAddress, bool useThemedBackground) : base(useThemedBackground)
        {
            this.sceneAddress = sceneAddress;
            this.baseAddress = baseAddress;
        }

        protected override void NavigateToImpl(string url)
        {
            string sourceName = null;
            string argProtocolInformation = null;
            string destination = null;

            // Only the destination part of the parsed string is used below; the source name and
            // protocol information are discarded.
            DXP.GlobalVars.Client.GetNavigationSystem().ParseDestinationString(url, ref sourceName, ref argProtocolInformation, ref destination);

            Uri uri = null;
            string destinationAbs;

            if (Uri.TryCreate(destination, UriKind.RelativeOrAbsolute, out uri))
            {
                if (uri.IsAbsoluteUri && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    destinationAbs = destination;
                }
                else
                {
                    destinationAbs = baseAddress + destination;
                }
            }
            else
            {
                destinationAbs = baseAddress + destination;
            }

            base.NavigateToImpl(destinationAbs);
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public override string GetAddress()
        {
            return UriHelper.GetSceneBasedAddress(sceneAddress, baseAddress, base.GetAddress());
        }

        public override string GetCaption()
        {
            string address = base.GetAddress();
            // The blank page is compared case-insensitively and turned into an empty caption
            // before the relative conversion.
            if (string.Equals(address, UriConsts.AboutBlank, StringComparison.OrdinalIgnoreCase))
            {
                address = string.Empty;
            }
            address = UriHelper.GetRelativeAddress(baseAddress, address);
            return address;
        }


        public void HandleNotification([In, MarshalAs(UnmanagedType.Interface)] INotification argNotification)
        {
            var documentFormNotification = argNotification as IDocumentFormNotification;
            if (documentFormNotification != null)
            {
                switch (documentFormNotification.GetCode())
                {
                    case 0: break;
                    default: break;
                }
            }
        }
    }
}
