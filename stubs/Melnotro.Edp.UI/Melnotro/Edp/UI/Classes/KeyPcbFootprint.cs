// Stand-in for the host's Melnotro.Edp.UI.Classes.KeyPcbFootprint: the key the footprint service finds a footprint by.
using RT_Library;

namespace Melnotro.Edp.UI.Classes
{
    public class KeyPcbFootprint
    {
        public KeyPcbFootprint(TLibIdentifierKind libIdentifierKind, string libraryIdentifier, string name)
        {
            LibIdentifierKind = libIdentifierKind;
            LibraryIdentifier = libraryIdentifier;
            Name = name;
        }

        public TLibIdentifierKind LibIdentifierKind { get; }
        public string LibraryIdentifier { get; }
        public string Name { get; }
    }
}
