// Stand-in for the host's local snippet manager: the snippets of the folders set in Folders, read from disk;
// a snippet is made by the focused document from its selection, and placed by that document.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DXP;
using RT_ClientServerInterface;

namespace Host
{
    public class LocalSnippetManager : ILocalSnippetManager
    {
        private List<LocalSnippetFolder> folders = new List<LocalSnippetFolder>();

        /// <summary>The snippets folders, as the host's preferences hold them.</summary>
        public List<string> Folders { get; } = new List<string>();

        public void RefreshFoldersStructure()
        {
            folders = Folders.Where(Directory.Exists).Select(f => new LocalSnippetFolder(f)).ToList();
        }

        public int GetFolderCount() => folders.Count;

        public ILocalSnippetFolder GetFolder(int index) => folders[index];

        public string GetDefaultPath() => Folders.FirstOrDefault() ?? string.Empty;

        /// <summary>There is no folder dialog here: the folder given stays chosen.</summary>
        public string ChooseFolder(string rootFolder) => rootFolder;

        /// <summary>There is no preferences dialog here, so the folders stay as they are.</summary>
        public bool ConfigFolders() => false;

        public bool CreateSnippet(string name, string description, string folderPath)
        {
            IServerDocumentView view = GlobalVars.Client.GetCurrentView();
            IServerDocument document = view?.GetOwnerDocument();
            if (document == null || !Directory.Exists(folderPath))
                return false;
            string dataFullFileName = Path.Combine(folderPath, name + Path.GetExtension(document.GetFileName()));
            if (!document.CreateSnippetFile(view, dataFullFileName, TSnippetCreationMode.scmSelectedObjects, false))
                return false;
            File.WriteAllText(LocalSnippet.DescriptionFile(dataFullFileName), description ?? string.Empty);
            return true;
        }

        public bool DeleteSnippet(string dataFullFileName)
        {
            if (!File.Exists(dataFullFileName))
                return false;
            File.Delete(dataFullFileName);
            File.Delete(LocalSnippet.DescriptionFile(dataFullFileName));
            File.Delete(LocalSnippet.PreviewFile(dataFullFileName));
            return true;
        }

        /// <summary>Renames or moves the snippet with its description and preview files.</summary>
        public bool EditSnippet(string dataFullFileName, string name, string description, string newTargetPath)
        {
            if (!File.Exists(dataFullFileName))
                return false;
            string folder = string.IsNullOrEmpty(newTargetPath) ? Path.GetDirectoryName(dataFullFileName) : newTargetPath;
            string newFileName = Path.Combine(folder, name + Path.GetExtension(dataFullFileName));
            if (newFileName != dataFullFileName)
            {
                File.Move(dataFullFileName, newFileName);
                if (File.Exists(LocalSnippet.PreviewFile(dataFullFileName)))
                    File.Move(LocalSnippet.PreviewFile(dataFullFileName), LocalSnippet.PreviewFile(newFileName));
                File.Delete(LocalSnippet.DescriptionFile(dataFullFileName));
            }

            File.WriteAllText(LocalSnippet.DescriptionFile(newFileName), description ?? string.Empty);
            return true;
        }

        public bool CanPlaceSnippet(string dataFullFileName) =>
            GlobalVars.Client.GetCurrentView()?.GetOwnerDocument()?.CanPlaceSnippet(dataFullFileName) ?? false;

        public void PlaceSnippet(string dataFullFileName, bool placeAsBlock)
        {
            IServerDocumentView view = GlobalVars.Client.GetCurrentView();
            (view?.GetOwnerDocument() as IServerDocumentExpandable)?.PlaceSnippet(dataFullFileName, string.Empty, string.Empty, view, placeAsBlock);
        }
    }
}
