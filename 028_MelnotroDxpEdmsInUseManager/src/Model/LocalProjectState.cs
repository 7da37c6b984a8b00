/*
 * A locally open managed project with its document states, plus text forms used for logging.
 */
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// A locally open managed project and the states of its documents.
    /// </summary>
    public class LocalProjectState
    {
        public string ProjectGuid { get; set; }
        /// <summary>
        /// The name is derived from the path on each read. "Board.prj" gives "Board", and a null
        /// path gives an empty name instead of throwing.
        /// </summary>
        public string ProjectName => System.IO.Path.GetFileNameWithoutExtension(ProjectFullPath ?? string.Empty);
        public string ProjectFullPath { get; set; }
        public string ProjectFolder { get; set; }
        public bool IsReadOnly { get; set; }
        public List<LocalDocumentState> DocumentStates { get; set; } = new List<LocalDocumentState>();

        /// <summary>
        /// A read-only project prints as "Board [guid] (ReadOnly)"; a writable one drops the
        /// suffix.
        /// </summary>
        public override string ToString() => $"{ProjectName} [{ProjectGuid}]" + (IsReadOnly ? " (ReadOnly)" : string.Empty);

        /// <summary>
        /// The project line comes first, followed by one line per document, indented four spaces.
        /// </summary>
        public string ToDetailedString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Locally opened {this}");
            foreach (var documentState in DocumentStates)
            {
                sb.AppendLine($"    {documentState}");
            }
            return sb.ToString();
        }
    }
}
