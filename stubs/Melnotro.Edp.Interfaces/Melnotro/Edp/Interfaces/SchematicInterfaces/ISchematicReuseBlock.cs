// Stand-in for the host's Melnotro.Edp.Interfaces.SchematicInterfaces.ISchematicReuseBlock: a placed reuse block of a schematic.
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Edp.Interfaces.SchematicInterfaces
{
    public interface ISchematicReuseBlock
    {
        string GetState_BlockItemRevisionGUID();
        void SetRevisionFileMappings(string fileMappings);
        void ClearDocumentFileNameMapping();
        void AddDocumentFileNameMapping(string originalName, string newName);
        string MainFilePath { get; set; }
        void SetState_DesignItemId(string value);
        void SetState_BlockVaultGUID(string value);
        void SetState_BlockItemGUID(string value);
        void SetState_RevisionGUID(string value);
        void SetState_SchSnippetItemGUID(string value);
        void SetState_SchSnippetItemRevisionGUID(string value);
        void SetState_PcbSnippetItemGUID(string value);
        void SetState_PcbSnippetItemRevisionGUID(string value);
        IReadOnlyCollection<ISch_Label> PowerObjectsBelongingTo { get; }
        IDictionary<string, string> PowerObjectsNameMappings { get; }
        string SetPowerObjectName(string originalName, string newName);
        bool IsParameterReadOnly(string parameterName);
    }
}
