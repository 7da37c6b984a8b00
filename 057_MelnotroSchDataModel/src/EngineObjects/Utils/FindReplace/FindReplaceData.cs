/*
 * Holds one set of find/replace options. It can copy them, save and load them in one section of an
 * options store, and set them from a parameter string. Loading passes the current values as
 * defaults, so keys missing from the store keep the current state. IdentifierScope can also be
 * loaded from a separate boolean key when its numeric key is absent.
 */
using System;
using RT_ClientServerInterface;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace
{
    public class FindReplaceData : Melnotro.Sch.Interfaces.Editor.IFindReplaceData, ICloneable
    {
        /// <summary>
        /// The section and key names are the stored format; renaming any of them stops older saved
        /// settings from loading.
        /// </summary>
        private const string IniSection = "Schematic Text Find/Replace";
        private const string IniSearchText = "Search text";
        private const string IniReplaceText = "Replace text";
        private const string IniCaseSensitive = "Case sensitive";
        private const string IniNavigateAfterFind = "Navigate After Find";
        private const string IniPromptOnReplace = "Prompt on replace";
        private const string IniWholeWordOnly = "Whole Word Only";
        private const string IniIdentifierScope = "Identifier Scope";
        private const string IniSheetScope = "Sheet scope";
        private const string IniSelectionCriteria = "Selection criteria";
        private const string IniIsRegularExpressions = "Regular Expressions";
        private const string IniMaskMatching = "Mask Matching";
        /// <summary>
        /// Only read, as an alternative source for IdentifierScope, and never written by
        /// ExportToIniFile.
        /// </summary>
        private const string IniRestrictToNetId = "Restrict to net Id";

        public string SearchText { get; set; }
        public string ReplaceText { get; set; }
        public bool CaseSensitive { get; set; }
        public bool NavigateAfterFind { get; set; }
        public bool PromptOnReplace { get; set; }
        public bool WholeWordOnly { get; set; }
        public bool IsRegEx { get; set; }
        public bool MaskMatching { get; set; }
        public TFindReplaceIdentifierScope IdentifierScope { get; set; }
        public TFindReplaceSheetScope DocumentScope { get; set; }
        public TFindReplaceSelectionCriteria SelectionCriteria { get; set; }

        /// <summary>
        /// Copies the fields one by one; strings are immutable, so sharing them between the copies
        /// is harmless.
        /// </summary>
        public object Clone()
        {
            return new FindReplaceData
            {
                SearchText = SearchText,
                ReplaceText = ReplaceText,
                CaseSensitive = CaseSensitive,
                NavigateAfterFind = NavigateAfterFind,
                PromptOnReplace = PromptOnReplace,
                WholeWordOnly = WholeWordOnly,
                IsRegEx = IsRegEx,
                MaskMatching = MaskMatching,
                IdentifierScope = IdentifierScope,
                DocumentScope = DocumentScope,
                SelectionCriteria = SelectionCriteria,
            };
        }

        /// <summary>
        /// Enum values are stored as their integer form and cast back on import.
        /// </summary>
        public void ExportToIniFile(IOptionsWriter optionsWriter)
        {
            optionsWriter.WriteString(IniSection, IniSearchText, SearchText);
            optionsWriter.WriteString(IniSection, IniReplaceText, ReplaceText);
            optionsWriter.WriteBoolean(IniSection, IniCaseSensitive, CaseSensitive);
            optionsWriter.WriteBoolean(IniSection, IniNavigateAfterFind, NavigateAfterFind);
            optionsWriter.WriteBoolean(IniSection, IniPromptOnReplace, PromptOnReplace);
            optionsWriter.WriteBoolean(IniSection, IniWholeWordOnly, WholeWordOnly);
            optionsWriter.WriteBoolean(IniSection, IniIsRegularExpressions, IsRegEx);
            optionsWriter.WriteBoolean(IniSection, IniMaskMatching, MaskMatching);
            optionsWriter.WriteInteger(IniSection, IniIdentifierScope, (int)IdentifierScope);
            optionsWriter.WriteInteger(IniSection, IniSheetScope, (int)DocumentScope);
            optionsWriter.WriteInteger(IniSection, IniSelectionCriteria, (int)SelectionCriteria);
        }

        public void ImportFromIniFile(IOptionsReader optionsReader)
        {
            // The current value is the read default, so an absent key leaves the field unchanged.
            SearchText = optionsReader.ReadString(IniSection, IniSearchText, SearchText);
            ReplaceText = optionsReader.ReadString(IniSection, IniReplaceText, ReplaceText);
            CaseSensitive = optionsReader.ReadBoolean(IniSection, IniCaseSensitive, CaseSensitive);
            NavigateAfterFind = optionsReader.ReadBoolean(IniSection, IniNavigateAfterFind, NavigateAfterFind);
            PromptOnReplace = optionsReader.ReadBoolean(IniSection, IniPromptOnReplace, PromptOnReplace);
            WholeWordOnly = optionsReader.ReadBoolean(IniSection, IniWholeWordOnly, WholeWordOnly);
            IsRegEx = optionsReader.ReadBoolean(IniSection, IniIsRegularExpressions, IsRegEx);
            MaskMatching = optionsReader.ReadBoolean(IniSection, IniMaskMatching, MaskMatching);
            // The numeric key wins. Otherwise the boolean key maps true to SChIdscObjectMatching
            // and false to SChIdscText. With neither key present, the current scope is kept.
            if (optionsReader.ValueExists(IniSection, IniIdentifierScope))
            {
                IdentifierScope = (TFindReplaceIdentifierScope)optionsReader.ReadInteger(IniSection, 
                    IniIdentifierScope, (int)IdentifierScope);
            }
            else if (optionsReader.ValueExists(IniSection, IniRestrictToNetId))
            {
                // The default passed here mirrors the current scope, but it only matters if the
                // reader uses a default for a key that ValueExists reported.
                IdentifierScope = optionsReader.ReadBoolean(IniSection, IniRestrictToNetId, 
                                      IdentifierScope == TFindReplaceIdentifierScope.SChIdscObjectMatching)
                    ? TFindReplaceIdentifierScope.SChIdscObjectMatching
                    : TFindReplaceIdentifierScope.SChIdscText;
            }
            // The stored integer is cast to the enum as it is.
            DocumentScope = (TFindReplaceSheetScope)optionsReader.ReadInteger(IniSection, IniSheetScope, 
                (int)DocumentScope);
            SelectionCriteria = (TFindReplaceSelectionCriteria)optionsReader.ReadInteger(IniSection, 
                IniSelectionCriteria, (int)SelectionCriteria);
        }

        /// <summary>
        /// Returns true when at least one known field was set, unless a Silent entry is present and
        /// false.
        /// </summary>
        public bool SetStateFromParameters(string parametersStr)
        {
            var states = ParameterUtils.ParseParametersStateString(parametersStr);
            bool r = false;
            // |= rather than || so that every Process call runs and each field present in the
            // string is applied.
            r |= ParameterUtils.Process(states, nameof(SearchText), v => SearchText = v);
            r |= ParameterUtils.Process(states, nameof(ReplaceText), v => ReplaceText = v);
            // The lambda parameter takes the type of the property it assigns: string for the text
            // fields, bool for the flags.
            r |= ParameterUtils.Process(states, nameof(CaseSensitive), v => CaseSensitive = v);
            r |= ParameterUtils.Process(states, nameof(NavigateAfterFind), v => NavigateAfterFind = v);
            r |= ParameterUtils.Process(states, nameof(PromptOnReplace), v => PromptOnReplace = v);
            r |= ParameterUtils.Process(states, nameof(WholeWordOnly), v => WholeWordOnly = v);
            r |= ParameterUtils.Process(states, nameof(IsRegEx), v => IsRegEx = v);
            r |= ParameterUtils.Process(states, nameof(MaskMatching), v => MaskMatching = v);
            // The value must be an integer string, because int.Parse throws on anything else.
            r |= ParameterUtils.Process(states, nameof(IdentifierScope), v => IdentifierScope = (TFindReplaceIdentifierScope)int.Parse(v));
            r |= ParameterUtils.Process(states, nameof(DocumentScope), v => DocumentScope = (TFindReplaceSheetScope)int.Parse(v));
            r |= ParameterUtils.Process(states,
            nameof(SelectionCriteria), v => SelectionCriteria = (TFindReplaceSelectionCriteria)int.Parse(v));

            var silent = false;
            // When Silent is present, the result becomes true only if some field was set and
            // Silent is true; for example, setting SearchText with Silent false returns false.
            var found = ParameterUtils.Process(states, "Silent", v => silent = v);
            if (found)
                r &= silent;

            return r;
        }
    }
}
