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

        /// <summary>
        /// Splits a schematic object's handle, "sheet\object", at its last separator into the
        /// sheet's part and the object's unique id; false when either part is missing.
        /// </summary>
        public static bool DecodeHandle(string handle, out string sheetPart, out string objectPart)
        {
            sheetPart = string.Empty;
            objectPart = string.Empty;
            int index = handle?.LastIndexOf('\\') ?? -1;
            if (index <= 0 || index == handle.Length - 1)
            {
                return false;
            }

            sheetPart = handle.Substring(0, index);
            objectPart = handle.Substring(index + 1);
            return true;
        }
    }
}
