/*
 * Holds the comment-export options, two flags and an optional date range, and moves them between
 * three forms. The first is typed properties. The second is the interface's getter and setter
 * pairs, where dates travel as OLE Automation doubles with 0 meaning no date. The third is a
 * parameter string built with DXP.ParameterList. ExportToParameters tags that string with a Record
 * marker and writes dates as UTC; ImportFromParameters accepts only strings carrying the marker
 * and turns dates back into local time. Import leaves any value it cannot find or parse untouched,
 * so ResetToDefault is the way to clear every option first.
 */
using System;
using Rt_Comments.Interfaces;
using RT_Outputs;

namespace Melnotro.Comments.Exporter
{
    public class ExportCommentsSettings : IExportCommentsSettings, IOutputSettings
    {
        #region Properties

        #region IExportCommentsSettings

        public bool IncludeEntireDesign { get; set; }

        public bool IncludeOriginalScreenshot { get; set; }

        public DateTime? PeriodFrom { get; set; }

        public DateTime? PeriodTo { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// Zero is reserved for "no date", so a date whose OLE Automation value is exactly 0 comes
        /// back as null here.
        /// </summary>
        private DateTime? DoubleToNullableDateTime(double value)
        {
            if (value == 0)
            {
                return null;
            }
            else
            {
                return DateTime.FromOADate(value);
            }
        }

        /// <summary>
        /// Inverse of DoubleToNullableDateTime: null maps to 0, any other date to its OLE
        /// Automation value.
        /// </summary>
        private double NullableDateTimeToDouble(DateTime? value)
        {
            if (value == null)
            {
                return 0;
            }
            else
            {
                return value.GetValueOrDefault().ToOADate();
            }
        }

        #endregion

        #region IExportCommentsSettings

        public string ExportToParameters()
        {
            var parameterList = new DXP.ParameterList();

            parameterList.AddParameter("Record", "ExportCommentsView");
            parameterList.AddParameter("IncludeEntireDesign", IncludeEntireDesign);
            parameterList.AddParameter("IncludeOriginalScreenshot", IncludeOriginalScreenshot);
            // A null bound is left out of the string entirely; the "u" format writes the UTC time
            // as a sortable string ending in Z.
            if (PeriodFrom != null)
            {
                parameterList.AddParameter("PeriodFrom", PeriodFrom.Value.ToUniversalTime().ToString("u"));
            }
            if (PeriodTo != null)
            {
                parameterList.AddParameter("PeriodTo", PeriodTo.Value.ToUniversalTime().ToString("u"));
            }

            return parameterList.ToString();
        }

        public bool GetIncludeEntireDesign()
        {
            return IncludeEntireDesign;
        }

        public bool GetIncludeOriginalScreenshot()
        {
            return IncludeOriginalScreenshot;
        }

        public double GetPeriodFrom()
        {
            return NullableDateTimeToDouble(PeriodFrom);
        }

        public double GetPeriodTo()
        {
            return NullableDateTimeToDouble(PeriodTo);
        }

        public void ImportFromParameters(string argParameters)
        {
            // firstly check that argParameters is ExportCommentsView

            var parameterList = new DXP.ParameterList(argParameters);

            var parameter = parameterList.FindParameter("Record");
            // A missing marker or a different record name, compared ignoring case, ends the import
            // and leaves every property as it was.
            if (parameter == null ||
                !String.Equals(parameter.Value, "ExportCommentsView", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            bool value;

            // Each field is overwritten only when its parameter exists and parses; otherwise the
            // current value stays.
            parameter = parameterList.FindParameter("IncludeEntireDesign");
            if (parameter != null && Boolean.TryParse(parameter.Value, out value))
            {
                IncludeEntireDesign = value;
            }

            parameter = parameterList.FindParameter("IncludeOriginalScreenshot");
            if (parameter != null && Boolean.TryParse(parameter.Value, out value))
            {
                IncludeOriginalScreenshot = value;
            }

            DateTime dateTime;

            parameter = parameterList.FindParameter("PeriodFrom");
            if (parameter != null && DateTime.TryParse(parameter.Value, out dateTime))
            {
                // Converted to local time, mirroring the UTC conversion done on export.
                PeriodFrom = dateTime.ToLocalTime();
            }

            parameter = parameterList.FindParameter("PeriodTo");
            if (parameter != null && DateTime.TryParse(parameter.Value, out dateTime))
            {
                PeriodTo = dateTime.ToLocalTime();
            }
        }

        public void ResetToDefault()
        {
            IncludeEntireDesign = false;
            IncludeOriginalScreenshot = false;
            PeriodFrom = null;
            PeriodTo = null;
        }

        public void SetIncludeEntireDesign(bool argValue)
        {
            IncludeEntireDesign = argValue;
        }

        public void SetIncludeOriginalScreenshot(bool argValue)
        {
            IncludeOriginalScreenshot = argValue;
        }

        public void SetPeriodFrom(double argValue)
        {
            PeriodFrom = DoubleToNullableDateTime(argValue);
        }

        public void SetPeriodTo(double argValue)
        {
            PeriodTo = DoubleToNullableDateTime(argValue);
        }

        #endregion

        #endregion
    }
}
