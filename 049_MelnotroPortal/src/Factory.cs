/*
 * COM-visible entry point that lets a host obtain a portal session id, either through the
 * interactive sign-in dialog or from saved credentials. Both entry points first check that a
 * portal proxy service URL is configured. Without one, they return the InvalidSessionId marker
 * instead of opening any UI. All UI work runs on the WPF application's dispatcher through a
 * blocking Invoke, and results come back through captured locals.
 */
using RT_ClientServerInterface;
using System;
using System.Runtime.InteropServices;
using Melnotro.Portal.ViewModel;
using Melnotro.Portal.Views;

namespace Melnotro.Portal
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class Factory : IDXPMelnotroPortalUIFactory
    {
        const string InvalidSessionId = "InvalidSessionId";

        public bool ShowPortalSigninDialog(ref string argSessionId)
        {
            bool success = false;
            string sessionId = argSessionId;

            // With no configured proxy URL, the caller gets the marker id and a true return, so a
            // true result does not by itself mean a real session.
            if (!ValidatePortal())
            {
                argSessionId = InvalidSessionId;
                return true;
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                PortalSigninViewModel viewModel = new PortalSigninViewModel();
                PortalSigninDialog dialog = new PortalSigninDialog(viewModel);
                // Only the relayed login-succeeded event sets success. If the dialog is closed any
                // other way, success stays false.
                viewModel.OnLoginSucceeded += (o, e) =>
                {
                    success = true;
                    dialog.Close();
                };

                dialog.ShowDialog();
                // Read after ShowDialog returns, so it holds whatever the option that was current
                // at close has stored, possibly null.
                sessionId = viewModel.SessionId;
            });

            argSessionId = sessionId;
            return success;
        }

        public string SavedLogin()
        {
            string sessionId = String.Empty;

            if (!ValidatePortal())
            {
                return InvalidSessionId;
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                Class.SavedLoginHelper helper = new Class.SavedLoginHelper();
                sessionId = helper.Login();
            });

            return sessionId;
        }

        bool ValidatePortal()
        {
            try
            {
                // Any exception from the lookup is treated the same as an unconfigured portal.
                return !string.IsNullOrEmpty(DXP.GlobalVars.Portal.GetPRT_GlobalServiceUrl("PortalProxyServiceURL"));
            }
            catch
            {
                return false;
            }
        }
    }
}
