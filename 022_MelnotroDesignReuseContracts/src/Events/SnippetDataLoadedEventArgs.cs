/*
 * Event data for the end of a snippet's data load, with a success flag and an error message;
 * Snippet.RaiseOnDataLoaded builds it.
 */
using System;

namespace Melnotro.DesignReuse.Contracts.Events
{
    public class SnippetDataLoadedEventArgs : EventArgs
    {
        public SnippetDataLoadedEventArgs(bool isSuccess, string errorMessage)
        {
            IsSuccess = isSuccess;
            ErrorMessage = errorMessage;
        }

        public bool IsSuccess { get; }
        public string ErrorMessage { get; }
    }
}
