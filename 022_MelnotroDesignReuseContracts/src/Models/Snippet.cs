/*
 * Default snippet model. Name, description and kind are fixed at construction, while the data and
 * preview paths are set later. Whoever loads the data calls RaiseOnDataLoaded to notify
 * subscribers.
 */
using System;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.Contracts.Models
{
    public class Snippet : ISnippet
    {
        public Snippet(string name, string description, TSnippetKind kind)
        {
            Name = name;
            Description = description;
            Kind = kind;
        }

        public string Name { get; }
        public string Description { get; }
        public TSnippetKind Kind { get; }

        public string DataFullFileName { get; set; }
        public string PreviewFullFileName { get; set; }

        public event EventHandler<SnippetDataLoadedEventArgs> DataLoaded;

        public void RaiseOnDataLoaded(bool isSuccess, string errorMessage)
        {
            // With no subscribers nothing happens; otherwise each subscriber gets this snippet as
            // sender.
            DataLoaded?.Invoke(this, new SnippetDataLoadedEventArgs(isSuccess, errorMessage));
        }
    }
}
