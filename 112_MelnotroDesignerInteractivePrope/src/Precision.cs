/*
 * Holds the fractional-digit precision for millimetre and mil values, read from the PCB options
 * file with a fallback of 3 digits each. The static constructor runs Initialize before first use,
 * filling digit counts, power-of-ten accuracies and '#'-based format strings. The comparison
 * method converts internal values to a measurement system and rounds them to that system's digit
 * count.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System;
using System.Linq;
using System.Text;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public static class Precision
    {
        /// <summary>
        /// A static constructor runs once per application domain, so option changes after first
        /// access are not seen here.
        /// </summary>
        static Precision()
        {
            Initialize();
        }

        public const int MaxMilAccuracy = 1000;
        public const int MaxMMAccuracy = 100000;
        public const string ResistanceDecimalFormat = "0.00000";

        #region Accuracy and digits

        public static int MMDigits { get; private set; }
        public static int MilDigits { get; private set; }

        public static int MMAccuracy { get; private set; }
        public static int MilAccuracy { get; private set; }

        public static string MilDecimalFormat { get; private set; }
        public static string MMDecimalFormat { get; private set; }

        #endregion Accuracy and digits

        private static void Initialize()
        {
            // These defaults stay in effect when no client or client API exists, and are passed to
            // ReadInteger with each key.
            int mmDigits = 3;
            int milDigits = 3;

            var client = DXP.GlobalVars.Client;
            if (client != null)
            {
                var clientApi = client.GetClientAPI();
                if (clientApi != null)
                {
                    var reader = client.GetOptionsManager().GetOptionsReader("AdvPCB", clientApi.SpecialFolder_MelnotroApplicationData() + "\\ADVPCB.INI");
                    mmDigits = reader.ReadInteger("SystemOptions", "FractionalDigits_mm", mmDigits);
                    milDigits = reader.ReadInteger("SystemOptions", "FractionalDigits_mil", milDigits);
                }
            }

            SetFractionalDigits(RT_PCB.TUnit.Metric, mmDigits);
            SetFractionalDigits(RT_PCB.TUnit.Imperial, milDigits);

            var str = new StringBuilder("0.");
            // One optional '#' per digit, e.g. 3 digits gives "0.###", so formatting drops
            // trailing zeros.
            for (int i = 0; i <= MilDigits - 1; i++)
                str.Append('#');

            MilDecimalFormat = str.ToString();

            str = new StringBuilder("0.");
            for (int i = 0; i <= MMDigits - 1; i++)
                str.Append('#');

            MMDecimalFormat = str.ToString();
        }

        private static void SetFractionalDigits(RT_PCB.TUnit u, int digits)
        {
            switch (u)
            {
                case RT_PCB.TUnit.Metric:
                    {
                        MMDigits = digits;
                        // Accuracy is ten to the digit count, e.g. 3 digits gives 1000.
                        MMAccuracy = (int)Math.Pow(10, MMDigits);
                        break;
                    }
                case RT_PCB.TUnit.Imperial:
                    {
                        MilDigits = digits;
                        MilAccuracy = (int)Math.Pow(10, MilDigits);
                        break;
                    }
                default:
                    // Only Metric and Imperial are handled; any other unit throws.
                    throw new Exception("Unexpected Unit");
            }
        }

        public static bool IsValuesEqualsForCurrentPrecision(int oldValue, int newValue, MeasurementSystem system)
        {
            // Imperial uses mil digits; every other system uses millimetre digits.
            int digits = system == MeasurementSystem.Imperial ? MilDigits : MMDigits;
            // At 3 digits, 2.1231 and 2.1234 both round to 2.123 and count as equal, while 2.1236
            // rounds to 2.124.
            decimal oldRounded = Math.Round(Converter.InternalToMeasurementSystem((long?)oldValue, system).Value, digits);
            decimal newRounded = Math.Round(Converter.InternalToMeasurementSystem((long?)newValue, system).Value, digits);
            return oldRounded == newRounded;
        }
    }
}
