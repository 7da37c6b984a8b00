/*
 * Detects sheet entry names of the form REPEAT(x), case-insensitively and with spaces allowed
 * before the bracket. It returns the trimmed text between the first '(' and the next ')' as
 * designator, so "Repeat( U1 )" gives "U1" and true; otherwise it gives an empty string and false.
 */
using RT_SchDataModel;
using Rt_Schematic;
using System;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
    public static class SheetEntryUtils
    {
        public static bool IsRepeatName(string name, out string designator)
        {
            int firstBracket = name.IndexOf('(');
            if (firstBracket != -1 && name.Substring(0, firstBracket).Trim().Equals("REPEAT", StringComparison.OrdinalIgnoreCase))
            {
                int lastBracket = name.IndexOf(')', firstBracket + 1);
                if (lastBracket != -1)
                {
                    designator = name.Substring(firstBracket + 1, lastBracket - firstBracket - 1).Trim();
                    return true;
                }
            }

            designator = string.Empty;
            return false;
        }
    }
}
