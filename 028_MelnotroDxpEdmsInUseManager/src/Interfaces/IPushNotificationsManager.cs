using System;

namespace Melnotro.Dxp.Edms.InUseManager.Interfaces
{
    /// <summary>
    /// Receives the server's push messages and hands them to the processor.
    /// </summary>
    public interface IPushNotificationsManager : IDisposable
    {
    }
}
