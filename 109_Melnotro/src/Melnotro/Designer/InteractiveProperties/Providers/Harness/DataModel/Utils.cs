using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public static class Utils
    {
        public static string CreateNewGuid()
        {
            // The "N" format gives 32 hex digits with no hyphens, upper-cased here.
            return Guid.NewGuid().ToString("N").ToUpper();
        }
    }
}
