/*
 * Immutable name and enabled flag for one row of a category's feature list, with enabled
 * defaulting to true.
 */
namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class LibraryFeature
    {
        public string Name { get; }
        public bool Enabled { get; }

        public LibraryFeature(string name, bool enabled = true)
        {
            Name = name;
            Enabled = enabled;
        }
    }
}
