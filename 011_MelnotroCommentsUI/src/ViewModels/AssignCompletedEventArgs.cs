/*
 * Carries whether a finished assignment set the pending assignee rather than the actual one.
 */
using System;

namespace Melnotro.Comments.UI.ViewModels
{
    public class AssignCompletedEventArgs : EventArgs
    {
        public AssignCompletedEventArgs(bool isPending)
        {
            this.IsPending = isPending;
        }

        public bool IsPending { get; }
    }
}
