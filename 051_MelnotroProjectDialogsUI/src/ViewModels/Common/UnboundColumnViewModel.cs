/*
 * Column view model passing its field name, caption and sort callback straight to ColumnViewModel,
 * with nothing added.
 */
using System;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
    public class UnboundColumnViewModel : ColumnViewModel
    {
        public UnboundColumnViewModel(string fieldName, string captionForMenu = null, Func<Task> onSortClickAsync = null)
            : base(fieldName, captionForMenu, onSortClickAsync)
        {
        }
    }
}
