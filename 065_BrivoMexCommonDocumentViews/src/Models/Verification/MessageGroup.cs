namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// The group headers of the netlist verifier's output; a token that parses as one of these
    /// names opens a new group.
    /// </summary>
    public enum MessageGroup
    {
        DuplicateDesignators,
        NoReferenceNode,
        NoElements,
        VoltageSourceInductorLoop,
        GlobalParamErrors,
        UnsupportedModels,
        ModelSyntaxErrors,
        ComponentPinMappingErrors
    }
}
