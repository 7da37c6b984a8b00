/*
 * Builds the issue text for a record of missing TrueType fonts. For one entry, it fills the
 * localized replaced-font message with that entry's font name and the PCB server's default
 * TrueType font.
 */
using DXP;
using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    public class HealthCheckAbsentTTFontRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckAbsentTTFontsRecord>
    {
        public HealthCheckAbsentTTFontRecordConverter(RT_PCB.IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard)
            : base(argRecord, argBoard)
        {
        }

        public override string GetViolationDescription(int argIndex)
        {
            IPCB_HealthCheckAbsentTTFontsRecord record = this.Record;
            int count = record.GetCount();
            // An index outside 0..count-1 yields an empty string instead of an exception. For
            // example, index 3 on a record holding 3 fonts.
            if (argIndex < 0 || argIndex >= count)
            {
                return string.Empty;
            }

            // The null-conditional chain gives null when the server or its options are absent, and
            // string.Format renders that slot as empty.
            string defaultFont = DXP.GlobalVars.PCBServer?.GetState_SystemOptions()?.GetState_DefaultTTFont();
            string recordFont = record.GetFontName(argIndex);
            return string.Format(Strings.ReplacedFontMessage, recordFont, defaultFont);
        }
    }
}
