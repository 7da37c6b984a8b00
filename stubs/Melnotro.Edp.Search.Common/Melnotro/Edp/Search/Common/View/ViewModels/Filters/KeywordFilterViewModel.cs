// Stand-in for the program's keyword filter view model: the text typed in the search box.
using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.Search.Common.View.ViewModels.Filters
{
    public class KeywordFilterViewModel : NotifyPropertyChangedBase
    {
        private string text = string.Empty;

        public string Text
        {
            get => text;
            set => Set(ref text, value ?? string.Empty);
        }

        public bool HasFocus { get; private set; }

        public void FocusOnSearchText() => HasFocus = true;
    }
}
