// Stand-in for the host's Melnotro.Vcs.Common.Classes.VcsRevisionInfo: one revision of a file.
using System;
using DXP;

namespace Melnotro.Vcs.Common.Classes
{
    public class VcsRevisionInfo : IVcsRevisionInfo
    {
        private readonly string revision, userName, comment;
        private readonly DateTime dateTime;
        private readonly bool checkedOut;

        public VcsRevisionInfo(string revision, string userName, string comment, DateTime dateTime, bool checkedOut, string label)
        {
            this.revision = revision;
            this.userName = userName;
            this.comment = comment;
            this.dateTime = dateTime;
            this.checkedOut = checkedOut;
        }

        public string GetRevision() => revision;
        public string GetUserName() => userName;
        public string GetComment() => comment;
        public DateTime GetDateTime() => dateTime;
        public bool GetCheckedOut() => checkedOut;
    }
}
