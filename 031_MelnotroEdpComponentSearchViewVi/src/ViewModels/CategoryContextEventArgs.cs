using System;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// Names the source and category whose settings were saved.
    /// </summary>
    public class CategoryContextEventArgs : EventArgs
    {
        public CategoryContextEventArgs(string searchSourceKey)
        {
            SearchSourceKey = searchSourceKey;
        }

        public string SearchSourceKey { get; }
    }
}
