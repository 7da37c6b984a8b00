using System.Collections.Generic;
using System.Globalization;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code.Models
{
    internal static class Utils
    {
        /// <summary>
        /// A parameter whose value reads as a number is a number, "True" or "False" a boolean,
        /// anything else text.
        /// </summary>
        public static CADPropertyType GetCadParamType(IParameter parameter)
        {
            string value = parameter.DM_Value();
            if (bool.TryParse(value, out _))
                return CADPropertyType.Boolean;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                return CADPropertyType.Number;
            return CADPropertyType.Text;
        }

        /// <summary>
        /// Natural order, where "R2" comes before "R10".
        /// </summary>
        public class NaturalStringComparer : IComparer<string>
        {
            public int Compare(string x, string y) => NativeMethods.StrCmpLogicalW(x, y);
        }
    }
}
