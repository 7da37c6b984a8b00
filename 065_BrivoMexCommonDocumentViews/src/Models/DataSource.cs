using System.ComponentModel.DataAnnotations;

namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// Where the dashboard collects components and nets from: the active document or its project.
    /// </summary>
    public enum DataSource
    {
        [Display(Name = "Document")]
        Document,
        [Display(Name = "Project")]
        Project
    }
}
