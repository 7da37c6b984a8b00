// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AutoComplete.Model.IIntelliSenseSourceObject: an entry the auto-complete offers.
namespace Melnotro.Controls.Wpf.AutoComplete.Model
{
    public interface IIntelliSenseSourceObject
    {
        string Text { get; }

        /// <summary>The stored form of the entry that a text holds in its place.</summary>
        string ParsePattern { get; }
    }
}
