/*
 * Describes a default template entry as a kind, a document kind and a path. The constructor also
 * tries to read an item GUID from the path when it parses as a vault item link; otherwise ItemGuid
 * returns null. SubKind reports the document kind only for project templates.
 */
using Melnotro.TemplateManager.Common;
using Melnotro.TemplateManager.Common.Interfaces;

namespace Melnotro.TemplateManager.DataInfo
{
    public class DefaultTemplateInfo : IDefaultTemplateInfo
    {
        private readonly RT_Workspace.TTemplateKind kind;
        private readonly string docKind;
        private readonly string path;
        private readonly string itemGuid;

        public RT_Workspace.TTemplateKind Kind()
        {
            return kind;
        }

        public string DocKind()
        {
            return docKind;
        }

        public string Path()
        {
            return path;
        }

        public string SubKind()
        {
            // Only project templates carry a sub-kind; every other kind returns an empty string,
            // even when docKind is set.
            return kind != RT_Workspace.TTemplateKind.TD_Project ? string.Empty : docKind;
        }

        public string ItemGuid()
        {
            return itemGuid;
        }

        public DefaultTemplateInfo(RT_Workspace.TTemplateKind kind, string docKind, string path)
        {
            this.kind = kind;
            this.docKind = docKind;
            this.path = path;
            string vaultGuid, itemGuid;
            // The vault GUID parsed here is discarded; only the item GUID is kept, and only on a
            // successful parse.
            if (Utils.TryToParseVaultItemLink(path, out vaultGuid, out itemGuid))
            {
                this.itemGuid = itemGuid;
            }
        }
    }
}
