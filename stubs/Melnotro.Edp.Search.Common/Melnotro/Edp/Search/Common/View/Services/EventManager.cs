// Stand-in for the program's Melnotro.Edp.Search.Common.View.Services.EventManager: runs the handlers registered for an event name.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Edp.Search.Common.View.Services
{
    public class EventManager : IEventManager
    {
        private readonly Dictionary<string, List<Func<Task>>> handlers = new Dictionary<string, List<Func<Task>>>();

        public void RegisterEventHandler(string eventName, Func<Task> handler)
        {
            if (!handlers.TryGetValue(eventName, out var list))
                handlers[eventName] = list = new List<Func<Task>>();
            list.Add(handler);
        }

        public async Task RaiseEventAsync(string eventName)
        {
            if (handlers.TryGetValue(eventName, out var list))
                foreach (var handler in list.ToArray())
                    await handler().ConfigureAwait(true);
        }
    }
}
