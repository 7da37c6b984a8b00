using System.ComponentModel.DataAnnotations;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Validation
{
    /// <summary>
    /// Accepts text that is a whole number greater than zero.
    /// </summary>
    public class ShouldBePositiveIntegerAttribute : ValidationAttribute
    {
        public ShouldBePositiveIntegerAttribute()
            : base("The value should be a positive integer.")
        {
        }

        public override bool IsValid(object value)
        {
            return int.TryParse(value as string, out var number) && number > 0;
        }
    }
}
