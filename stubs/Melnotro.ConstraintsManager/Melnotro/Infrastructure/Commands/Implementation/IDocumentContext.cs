// Stand-in for the host's Melnotro.Infrastructure.Commands.Implementation.IDocumentContext: the message bus of a constraints document.
using System;

namespace Melnotro.Infrastructure.Commands.Implementation
{
    public interface IDocumentContext
    {
        /// <summary>Calls the handler with each message of the type about the source object.</summary>
        void AddListener<TMessage>(object listener, object source, Action<TMessage> handler);

        void RemoveListener<TMessage>(object listener, object source, Action<TMessage> handler);
    }
}
