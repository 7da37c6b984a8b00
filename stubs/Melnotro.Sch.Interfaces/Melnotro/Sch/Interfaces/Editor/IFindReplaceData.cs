// Stand-in for the host's Melnotro.Sch.Interfaces.Editor.IFindReplaceData.
using System;
using RT_ClientServerInterface;
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Editor
{
    public interface IFindReplaceData : ICloneable
    {
        string SearchText { get; set; }
        string ReplaceText { get; set; }
        bool CaseSensitive { get; set; }
        bool NavigateAfterFind { get; set; }
        bool PromptOnReplace { get; set; }
        bool WholeWordOnly { get; set; }
        bool IsRegEx { get; set; }
        bool MaskMatching { get; set; }
        TFindReplaceIdentifierScope IdentifierScope { get; set; }
        TFindReplaceSheetScope DocumentScope { get; set; }
        TFindReplaceSelectionCriteria SelectionCriteria { get; set; }
        void ExportToIniFile(IOptionsWriter optionsWriter);
        void ImportFromIniFile(IOptionsReader optionsReader);
        bool SetStateFromParameters(string parametersStr);
    }
}
