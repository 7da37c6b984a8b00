// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AutoComplete.Model.IIntelliSenseSourceProvider: what an auto-complete text box asks its data context.
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf.AutoComplete.Model
{
    public interface IIntelliSenseSourceProvider
    {
        IEnumerable<IIntelliSenseSourceObject> GetSourceObjects();

        string GetComponentText(string contentID);

        void Navigate(string content);
    }
}
