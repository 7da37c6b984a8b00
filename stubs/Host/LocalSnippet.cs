// Stand-in for the host's local snippet: a SchDoc or PcbDoc file in a snippets folder, its description in
// the text file beside it and its preview in the jpg file beside it.
using System;
using System.IO;
using RT_ClientServerInterface;

namespace Host
{
    public class LocalSnippet : ILocalSnippet
    {
        private readonly string dataFullFileName;

        public LocalSnippet(string dataFullFileName)
        {
            this.dataFullFileName = dataFullFileName;
        }

        public static string DescriptionFile(string dataFullFileName) => Path.ChangeExtension(dataFullFileName, ".txt");

        public static string PreviewFile(string dataFullFileName) => Path.ChangeExtension(dataFullFileName, ".jpg");

        public static TSnippetKind KindOf(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            if (string.Equals(extension, ".SchDoc", StringComparison.OrdinalIgnoreCase))
                return TSnippetKind.Schematic;
            return string.Equals(extension, ".PcbDoc", StringComparison.OrdinalIgnoreCase) ? TSnippetKind.Pcb : TSnippetKind.Unknown;
        }

        public string GetName() => Path.GetFileNameWithoutExtension(dataFullFileName);

        public string GetDescription() => File.Exists(DescriptionFile(dataFullFileName)) ? File.ReadAllText(DescriptionFile(dataFullFileName)) : string.Empty;

        public TSnippetKind GetKind() => KindOf(dataFullFileName);

        public string GetDataFullFileName() => dataFullFileName;

        public string GetPreviewFullFileName() => File.Exists(PreviewFile(dataFullFileName)) ? PreviewFile(dataFullFileName) : string.Empty;
    }
}
