// Stand-in for the host's Melnotro.Infrastructure.Wpf.ValidationManager: tells listeners to refresh the overall validation result.
using System;

namespace Melnotro.Infrastructure.Wpf
{
    public class ValidationManager
    {
        public event EventHandler OverallValidationResultChanged;

        public void UpdateOverallValidationResult()
        {
            OverallValidationResultChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
