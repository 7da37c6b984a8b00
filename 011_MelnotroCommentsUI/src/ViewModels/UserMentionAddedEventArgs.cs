/*
 * Event data that carries the mention member view model that was added. It is set once in the
 * constructor and is read-only afterwards.
 */
using System;
using Melnotro.Comments.UI.Models;

namespace Melnotro.Comments.UI.ViewModels
{
    public class UserMentionAddedEventArgs : EventArgs
    {
        public UserMentionAddedEventArgs(MentionMemberViewModel mentionedMember)
        {
            MentionedMember = mentionedMember;
        }

        public MentionMemberViewModel MentionedMember { get; }
    }
}
