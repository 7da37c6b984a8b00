/*
 * COM-visible factory that the host calls to build an InUseManager from the in-use service URL and
 * session id. Construction failures are logged as fatal and rethrown to the caller.
 */
using System;

namespace Melnotro.Dxp.Edms.InUseManager
{
    using Rt_EDMS;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Factory : IEDMS_InUseManagerFactory
    {
        /// <summary>
        /// Created together with the factory, so constructing the factory already requires the host
        /// client's log manager.
        /// </summary>
        private Logger log = new Logger();

        [return: MarshalAs(UnmanagedType.Interface)]
        public IEDMS_InUseManager CreateInUseManager([In][MarshalAs(UnmanagedType.BStr)] string argInUseServiceUrl, [In][MarshalAs(UnmanagedType.BStr)] string argSessionId)
        {
            try
            {
                return new InUseManager(argInUseServiceUrl, argSessionId);
            }
            catch (Exception ex)
            {                
                log.Fatal(ex, "Unexpected error while creating InUseManager.");
                throw;
            }
        }
    }
}
