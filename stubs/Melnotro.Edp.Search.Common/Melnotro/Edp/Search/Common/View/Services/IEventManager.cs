// Stand-in for the program's Melnotro.Edp.Search.Common.View.Services.IEventManager: named events of the search panel.
using System;
using System.Threading.Tasks;

namespace Melnotro.Edp.Search.Common.View.Services
{
    public interface IEventManager
    {
        void RegisterEventHandler(string eventName, Func<Task> handler);
        Task RaiseEventAsync(string eventName);
    }
}
