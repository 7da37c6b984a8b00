using System.ComponentModel.DataAnnotations;

namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// The component checks of the verification step; the display name heads each warning group.
    /// </summary>
    public enum ComponentCheckType
    {
        Unknown,
        [Display(Name = "Missing Models")]
        MissingModels,
        [Display(Name = "Unsupported Models")]
        UnsupportedModels,
        [Display(Name = "Model Syntax Errors")]
        ModelSyntaxErrors,
        [Display(Name = "Model File Errors")]
        ModelFileErrors,
        [Display(Name = "Component Pin Mapping Errors")]
        ComponentPinMappingErrors,
        [Display(Name = "Auto-Assigned Models")]
        AutoAssignedModels,
        [Display(Name = "Partly Auto-Assigned Models")]
        PartlyAutoAssignedModels
    }
}
