// Stand-in for the host's local snippets folder: a folder on disk with its snippet files and subfolders.
using System.IO;
using System.Linq;
using RT_ClientServerInterface;

namespace Host
{
    public class LocalSnippetFolder : ILocalSnippetFolder
    {
        private readonly string path;
        private readonly LocalSnippet[] snippets;
        private readonly LocalSnippetFolder[] subFolders;

        public LocalSnippetFolder(string path)
        {
            this.path = path;
            snippets = Directory.GetFiles(path).Where(f => LocalSnippet.KindOf(f) != TSnippetKind.Unknown)
                .OrderBy(f => f).Select(f => new LocalSnippet(f)).ToArray();
            subFolders = Directory.GetDirectories(path).OrderBy(d => d).Select(d => new LocalSnippetFolder(d)).ToArray();
        }

        public string GetName() => Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));

        public string GetPath() => path;

        public int GetSnippetCount() => snippets.Length;

        public ILocalSnippet GetSnippet(int index) => snippets[index];

        public int GetSubFolderCount() => subFolders.Length;

        public ILocalSnippetFolder GetSubFolder(int index) => subFolders[index];
    }
}
