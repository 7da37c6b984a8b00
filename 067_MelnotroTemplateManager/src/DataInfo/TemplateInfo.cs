/*
 * Holds one immutable template record that is built only through two factories: a local one driven
 * by a file path and a server one driven by vault item and revision identifiers. Each factory
 * fills the fields that do not apply to its source with empty strings, so callers can tell the
 * source apart by Source() or by which identifiers are empty. The accessors return the stored
 * values unchanged.
 */
using Melnotro.TemplateManager.Common;
using RT_Workspace;

namespace Melnotro.TemplateManager.DataInfo
{
    public class TemplateInfo : ITemplateInfo
    {
        /// <summary>
        /// None of these fields is reassigned after the constructor, so an instance stays as it was
        /// created.
        /// </summary>
        private TTemplateSource source;
        private TTemplateKind kind;
        private string subKind;
        private string displayName;
        private string name;
        private string fullFileName;
        /// <summary>
        /// Server identifiers; a local template stores empty strings in all of them.
        /// </summary>
        private string vaultGUID;
        private string itemGUID;
        private string itemHRID;
        private string itemRevisionGUID;
        private string itemRevisionHRID;
        private string itemRevisionStateGUID;
        private string folderGUID;
        private string description;
        private string note;
        private string link;
        private bool isApplicable;

        /// <summary>
        /// Private so that instances come only from CreateLocal or CreateServer, which set the
        /// source and blank the fields that do not belong to it.
        /// </summary>
        private TemplateInfo(
            TTemplateSource source,
            TTemplateKind kind,
            string subKind,
            string displayName,
            string name,
            string fullFileName,
            string vaultGUID,
            string itemGUID,
            string itemHRID,
            string itemRevisionGUID,
            string itemRevisionHRID,
            string itemRevisionStateGUID,
            string folderGUID,
            string description,
            string note,
            string link,
            bool isApplicable)
        {
            this.source = source;
            this.kind = kind;
            this.subKind = subKind;
            this.displayName = displayName;
            this.name = name;
            this.fullFileName = fullFileName;
            this.vaultGUID = vaultGUID;
            this.itemGUID = itemGUID;
            this.itemHRID = itemHRID;
            this.itemRevisionGUID = itemRevisionGUID;
            this.itemRevisionHRID = itemRevisionHRID;
            this.itemRevisionStateGUID = itemRevisionStateGUID;
            this.folderGUID = folderGUID;
            this.description = description;
            this.note = note;
            this.link = link;
            this.isApplicable = isApplicable;
        }

        /// <summary>
        /// Name and display name both come from the file name without folder or extension, e.g.
        /// "C:\T\A4.SchDot" gives "A4". Server identifiers, description and note are empty, and a
        /// local template is marked applicable.
        /// </summary>
        public static TemplateInfo CreateLocal(TTemplateKind kind, string subKind, string fullFileName, string link = "")
        {
            var nameAndDisplayName = System.IO.Path.GetFileNameWithoutExtension(fullFileName);
            // The full path is kept as given, so FullFileName can still reach the file after the
            // name is shortened.
            return new TemplateInfo(TTemplateSource.eTemplateSource_Local, kind, subKind, nameAndDisplayName, nameAndDisplayName, fullFileName, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, link, true);
        }

        /// <summary>
        /// The full file name is left empty because a server template is reached through its vault
        /// and revision GUIDs rather than a path. The link defaults to empty and applicability
        /// defaults to true unless the caller passes the computed value.
        /// </summary>
        public static TemplateInfo CreateServer(TTemplateKind kind, string subKind, string displayName, string name, string vaultGUID, string itemGUID, string itemHRID,
            string itemRevisionGUID, string itemRevisionHRID, string itemRevisionStateGUID, string folderGUID, string description, string note, string link = "", bool isApplicable = true)
        {
            return new TemplateInfo(TTemplateSource.eTemplateSource_Server, kind, subKind, displayName, name, string.Empty, vaultGUID, itemGUID, itemHRID, itemRevisionGUID,
                itemRevisionHRID, itemRevisionStateGUID, folderGUID, description, note, link, isApplicable);
        }

        public TTemplateSource Source()
        {
            return source;
        }

        public TTemplateKind Kind()
        {
            return kind;
        }

        /// <summary>
        /// Empty for most templates; project templates use it for the project kind, such as
        /// "PCBPROJECT".
        /// </summary>
        public string SubKind()
        {
            return subKind;
        }

        public string DisplayName()
        {
            return displayName;
        }

        public string Name()
        {
            return name;
        }

        public string FullFileName()
        {
            return fullFileName;
        }

        public string VaultGUID()
        {
            return vaultGUID;
        }

        public string ItemGUID()
        {
            return itemGUID;
        }

        public string ItemHRID()
        {
            return itemHRID;
        }

        public string ItemRevisionGUID()
        {
            return itemRevisionGUID;
        }

        public string ItemRevisionHRID()
        {
            return itemRevisionHRID;
        }

        public string ItemRevisionStateGUID()
        {
            return itemRevisionStateGUID;
        }

        public string FolderGUID()
        {
            return folderGUID;
        }

        public string Description()
        {
            return description;
        }

        public string Note()
        {
            return note;
        }

        public string Link()
        {
            return link;
        }

        /// <summary>
        /// A local template reports true; a server template reports whatever its creator passed.
        /// </summary>
        public bool IsApplicable()
        {
            return isApplicable;
        }
    }
}
