using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PCB;

namespace SDKImporter
{
    /// <summary>
    /// An importer as the host's import wizard sees it: its name, the files it reads, and the steps
    /// of loading source files and importing them into an output folder.
    /// </summary>
    public abstract class ImporterController
    {
        public List<DocKindData> DocKinds { get; } = new List<DocKindData>();

        public string Get_Name() { return Get_Name_Impl(); }

        public string Get_Description() { return Get_Description_Impl(); }

        public string GetDocKindForDocument(string argFilePath) { return GetDocKindForDocument_Impl(argFilePath); }

        public bool CanImportFile(string argFilePath) { return CanImportFile_Impl(argFilePath); }

        /// <summary>
        /// "All files of the importer" first, then each kind: "Name|*.ext|...".
        /// </summary>
        public string Get_FileFilter()
        {
            string all = string.Join(";", DocKinds.Select(k => "*." + k.Extension));
            return string.Join("|", new[] { Get_Name() + " Files|" + all }.Concat(DocKinds.Select(k => k.Description + "|*." + k.Extension)));
        }

        /// <summary>
        /// Shows the importer's wizard; showIntro adds its introduction page.
        /// </summary>
        public DialogResult ShowDialog(bool showIntro)
        {
            using (XtraForm form = CreateDialog(showIntro))
            {
                return form.ShowDialog();
            }
        }

        protected abstract XtraForm CreateDialog(bool showIntro);

        public abstract void LoadDocuments(List<string> fileNames, IHandler_Status fullLoadStatus, IHandler_Status loadStatus, IHandler_Status buildStatus);

        public abstract void ImportLoaded(string outputDir, IHandler_Status fullImportStatus, IHandler_Status importStatus);

        public abstract void ClearLoaded();

        protected abstract string Get_Name_Impl();

        protected abstract string Get_Description_Impl();

        protected abstract string GetDocKindForDocument_Impl(string argFilePath);

        protected abstract bool CanImportFile_Impl(string argFilePath);
    }
}
