/*
 * Row view model for one component-check warning. It exposes the warning's type, display group,
 * designator, error count and joined message text. It also holds an AutoAssignState, which
 * VerificationViewModel moves through Waiting, InProgress, None or Failed while it auto-assigns
 * models.
 */
using System.Linq;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Verification;
using BrivoMex.Common.DocumentViews.Models.Verification.Messenger;

namespace BrivoMex.Common.DocumentViews.ViewModels.Verification
{
    public class ComponentCheckWarningViewModel : NotifyPropertyChangedBase
    {
        private AutoAssignState autoAssignState;

        public ComponentCheckWarningViewModel(ComponentCheckWarning model)
        {
            Model = model;
        }

        public ComponentCheckWarning Model { get; }

        public ComponentCheckType CheckType => Model.CheckType;

        /// <summary>
        /// Groups the rows by check type, under the type's display name.
        /// </summary>
        public string GroupName => EnumHelper.GetDisplayValue(Model.CheckType);

        public string Designator => Model.Designator;

        /// <summary>
        /// Only messages whose Type is Error are counted; messages of any other type do not add to
        /// the count.
        /// </summary>
        public int WarningCount => Model.Messages.Count(x => x.Type == MessageType.Error);

        /// <summary>
        /// Message texts are joined with "; " in model order. A warning with no messages gives an
        /// empty string.
        /// </summary>
        public string Text => string.Join("; ", Model.Messages.Select(x => x.Text));

        public AutoAssignState AutoAssignState
        {
            get => autoAssignState;
            set => Set(ref autoAssignState, value);
        }
    }
}
