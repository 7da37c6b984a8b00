/*
 * One snippet model: fixed name, description and kind, settable data and preview file paths, and a
 * DataLoaded event fired through RaiseOnDataLoaded.
 */
using System;
using Melnotro.DesignReuse.Contracts.Events;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.Contracts.Interfaces.Models
{
    public interface ISnippet
    {
        string Name { get; }
        string Description { get; }
        TSnippetKind Kind { get; }
        
        string DataFullFileName { get; set; }
        string PreviewFullFileName { get; set; }
        
        void RaiseOnDataLoaded(bool isSuccess, string errorMessage);
        event EventHandler<SnippetDataLoadedEventArgs> DataLoaded;
    }
}
