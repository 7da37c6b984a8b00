/*
 * Read-only row for one electrical-check warning, grouped under the check type's display name. It
 * raises no change notifications.
 */
using System.Linq;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Verification;

namespace BrivoMex.Common.DocumentViews.ViewModels.Verification
{
    public class ElectricalCheckWarningViewModel
    {
        public ElectricalCheckWarningViewModel(ElectricalCheckWarning model)
        {
            Model = model;
        }

        public ElectricalCheckWarning Model { get; }

        public string GroupName => EnumHelper.GetDisplayValue(Model.CheckType);

        /// <summary>
        /// A message with an actual value is shown as "value: text", and one without is shown as
        /// its text alone. The parts are joined with "; ".
        /// </summary>
        public string Text => string.Join("; ", Model.Messages.Select(x => string.IsNullOrEmpty(x.ActualValue) ? x.Text : x.ActualValue + ": " + x.Text));
    }
}
