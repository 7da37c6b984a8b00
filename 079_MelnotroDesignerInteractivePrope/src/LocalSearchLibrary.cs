/*
 * Presents a library, or a sub-library within one, as an ISearchLibrary with an identifier, a
 * display name and top-level library data. Both public constructors call the private one, which
 * stores the reader, Guid and Name.
 */
using System;
using RT_IntegratedLibrary;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common;

internal class LocalSearchLibrary : ISearchLibrary
{
    private ILibraryDataReader reader;

    private LocalSearchLibrary(ILibraryDataReader reader, string guid, string name, TLibraryType kind)
    {
        this.reader = reader;

        Guid = guid;
        Name = name;
    }

    public LocalSearchLibrary(ILibraryDataReader reader, ILibraryData library)
        : this(reader, library.GUID(), library.Name(), library.Kind())
    {
        LibraryData = library;
    }

    /// <summary>
    /// A sub-library keeps its own GUID, but its name is shown as "Parent - Sub" and LibraryData is
    /// set to the parent.
    /// </summary>
    public LocalSearchLibrary(ILibraryDataReader reader, ISubLibraryData library, ILibraryData parent)
        : this(reader, library.GUID(), parent.Name() + " - " + library.Name(), parent.Kind())
    {
        LibraryData = parent;
    }

    public string Guid { get; }
    public string Name { get; }
    public ILibraryData LibraryData { get; }
}
