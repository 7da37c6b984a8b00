/*
 * Holds the number of fractional digits for mm and mil display, read from the AdvPCB options when
 * the class is first used. From each count it derives an accuracy factor of ten to that power and
 * a number format with that many optional decimals. Without a client or client API both counts
 * stay at 3.
 */
using System;
using System.Text;
using DXP;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Helpers
{
    public static class Precision
    {
        /// <summary>
        /// A static constructor runs once before first member access, so later changes to the
        /// options are not picked up.
        /// </summary>
        static Precision()
        {
            Initialize();
        }

        public static int MMDigits { get; private set; }
        public static int MilDigits { get; private set; }

        public static int MMAccuracy { get; private set; }

        public static int MilAccuracy { get; private set; }

        public static string MilDecimalFormat { get; private set; }
        public static string MMDecimalFormat { get; private set; }

        public const int MaxMilAccuracy = 1000;
        public const int MaxMMAccuracy = 100000;
        private static void Initialize()
        {
            int fractionalDigits_mm = 3;
            int fractionalDigits_mil = 3;

            var client = GlobalVars.Client;
            if (client != null)
            {
                var clientApiInterface = client.GetClientAPI();
                if (clientApiInterface != null)
                {
                    var optionsManager = client.GetOptionsManager();
                    // Reads ADVPCB.INI from the application data folder, section SystemOptions,
                    // passing the current count of 3 as the default for each key.
                    var optionsReader = optionsManager.GetOptionsReader("AdvPCB", clientApiInterface.SpecialFolder_MelnotroApplicationData() + "\\" + "ADVPCB.INI");
                    fractionalDigits_mm = optionsReader.ReadInteger("SystemOptions", "FractionalDigits_mm", fractionalDigits_mm);
                    fractionalDigits_mil = optionsReader.ReadInteger("SystemOptions", "FractionalDigits_mil", fractionalDigits_mil);
                }
            }

            SetFractionalDigits(TUnit.eMetric, fractionalDigits_mm);
            SetFractionalDigits(TUnit.eImperial, fractionalDigits_mil);

            // With 3 digits this builds "0.###", which prints at most three decimals and drops
            // trailing zeros, e.g. 1.5 as "1.5".
            StringBuilder decimalFormat = new StringBuilder("0.");
            for (int i = 0; i < MilDigits; ++i)
            {
                decimalFormat.Append('#');
            }
            MilDecimalFormat = decimalFormat.ToString();

            decimalFormat = new StringBuilder("0.");
            for (int i = 0; i < MMDigits; ++i)
            {
                decimalFormat.Append('#');
            }
            MMDecimalFormat = decimalFormat.ToString();
        }

        private static void SetFractionalDigits(TUnit u, int digits)
        {
            switch (u)
            {
                case TUnit.eMetric:
                    MMDigits = digits;
                    // Accuracy is 10 to the digit count: 3 digits give 1000.
                    MMAccuracy = (int)Math.Pow(10, MMDigits);
                    break;
                case TUnit.eImperial:
                    MilDigits = digits;
                    MilAccuracy = (int)Math.Pow(10, MilDigits);
                    break;
                default:
                    throw new Exception("Unexpected Unit");
            }
        }
    }
}
