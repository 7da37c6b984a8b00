/*
 * Lists the electrical checks of the verification step, each with its readable name given by the
 * DataAnnotations Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// The electrical checks of the verification step.
    /// </summary>
    public enum ElectricalCheckType
    {
        /// <summary>
        /// The shown text comes from the attribute, so renaming a member leaves its display name
        /// unchanged.
        /// </summary>
        [Display(Name = "Duplicate Designators")]
        DuplicateDesignators,
        [Display(Name = "No Reference Node")]
        NoReferenceNode,
        [Display(Name = "No Elements")]
        NoElements,
        [Display(Name = "Voltage Source / Inductor Loop")]
        VoltageSourceInductorLoop,
        [Display(Name = "Global Parameter Errors")]
        GlobalParamErrors
    }
}
