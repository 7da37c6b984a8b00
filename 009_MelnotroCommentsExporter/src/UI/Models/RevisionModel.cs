/*
 * Holds one revision entry for a picker: an empty-placeholder flag, a GUID, an OLE Automation
 * release date and its creator, plus the text shown for it.
 */
using System;

namespace Melnotro.Comments.Exporter.UI.Models
{
    public class RevisionModel
    {
        public bool IsEmpty { get; set; }
        public string GUID { get; set; }
        public double ReleaseDate { get; set; }
        public string CreatedBy { get; set; }
        public string DisplayString
        {
            get
            {
                // Placeholders show the word Empty; otherwise the hour uses the 24-hour HH pattern
                // next to the AM/PM marker, so half past two in the afternoon reads 14:30 PM.
                return IsEmpty
                    ? $"Empty"
                    : $"{CreatedBy}, {DateTime.FromOADate(ReleaseDate):MMM dd, yyyy, HH:mm tt}";
            }
        }
    }
}
