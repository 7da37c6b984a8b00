/*
 * Describes a disposable notification handler whose filter is built up by chained With calls, each
 * returning a handler, and which is then attached and detached through its register methods.
 */
using RT_ClientServerInterface;
using System;

namespace DXP
{
    public interface IFilteredNotificationHandler : INotificationHandler, IDisposable
    {
        string Filter { get; }

        IFilteredNotificationHandler WithServer(IServerModule server);
        IFilteredNotificationHandler WithParameter(string parameterName, string parameterValue);
        IFilteredNotificationHandler WithType(string type);
        IFilteredNotificationHandler WithCode(int codes);

        void RegisterHandler();
        void UnregisterHandler();
    }
}
