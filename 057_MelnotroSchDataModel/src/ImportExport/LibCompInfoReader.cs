using RT_SchDataModel;

namespace Melnotro.Sch.DataModel
{
    /// <summary>
    /// The reader of a library's component information that SchDataModel hands out: the library
    /// file and the multi-part naming method its components are named with.
    /// </summary>
    public class LibCompInfoReader : ILibCompInfoReader, ILibCompFullInfoReader
    {
        public LibCompInfoReader(string libraryFilePath, int multiPartNamingMethod)
        {
            LibraryFilePath = libraryFilePath;
            MultiPartNamingMethod = multiPartNamingMethod;
        }

        public string LibraryFilePath { get; }

        public int MultiPartNamingMethod { get; }
    }
}
