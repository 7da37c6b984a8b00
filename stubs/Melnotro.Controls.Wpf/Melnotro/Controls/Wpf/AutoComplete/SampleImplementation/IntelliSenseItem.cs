// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AutoComplete.SampleImplementation.IntelliSenseItem: one auto-complete entry.
using System.Windows.Input;
using Melnotro.Controls.Wpf.AutoComplete.Model;

namespace Melnotro.Controls.Wpf.AutoComplete.SampleImplementation
{
    public class IntelliSenseItem : IIntelliSenseSourceObject
    {
        public string ImageVisualName { get; set; }

        public string Description { get; set; }

        public string Text { get; set; }

        public string ParsePattern { get; set; }

        public ICommand ActionCommand { get; set; }

        public object Tag { get; set; }
    }
}
