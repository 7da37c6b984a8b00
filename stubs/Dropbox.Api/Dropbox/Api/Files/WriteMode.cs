// Stand-in for Dropbox.Api.Files.WriteMode (package not served): only Overwrite is used.
namespace Dropbox.Api.Files
{
    public class WriteMode
    {
        public sealed class Overwrite : WriteMode
        {
            public static readonly Overwrite Instance = new Overwrite();
        }
    }
}
