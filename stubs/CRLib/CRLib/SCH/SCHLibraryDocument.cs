// Stand-in for CRLib.SCH.SCHLibraryDocument: a Zuken symbol library file.
namespace CRLib.SCH
{
    public class SCHLibraryDocument : Document
    {
        public SCHLibraryDocument(string fileName) : base(fileName)
        {
        }
    }
}
