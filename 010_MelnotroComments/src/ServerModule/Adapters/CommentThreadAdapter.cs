/*
 * Base adapter that shows a CommentThread model to the host through ICommentThread. Almost every
 * accessor forwards straight to the adapted model. The exception is the creation and modification
 * times, which are converted between DateTime and OLE Automation date doubles. The stored project
 * info and user manager let GetAssignedTo resolve the assignee's profile on demand and cache it.
 * Subclasses provide Clone and their own type-specific members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rt_Comments.Interfaces;

using Melnotro.Dxp.Classes;

using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.ServerModule.Adapters
{
    /// <summary>
    /// T fixes the concrete thread model, so subclasses reach its extra members through
    /// AdaptedObject without casting.
    /// </summary>
    abstract class CommentThreadAdapter<T> : AdapterBase<T>, ICommentThread where T : CommentThread
    {
        /// <summary>
        /// Last resolved assignee. Each GetAssignedTo call reuses it only while its user id still
        /// equals the model's AssignedTo.
        /// </summary>
        private IUserProfile assignedTo;

        public CommentThreadAdapter(T adaptedObject, IProjectInfo projectInfo,
            IUserManagerService userManagerService)
            : base(adaptedObject)
        {
            this.ProjectInfo = projectInfo;
            this.UserManagerService = userManagerService;
        }

        /// <summary>
        /// Project context passed to user lookups. It can be null, as for threads made by
        /// CreateCommentThreadGraphical.
        /// </summary>
        protected IProjectInfo ProjectInfo { get; }

        protected IUserManagerService UserManagerService { get; }

        public abstract ICommentThread Clone();

        public void AddOrSetExtraProperty(string name, string value)
        {
            this.AdaptedObject.AddOrSetExtraProperty(name, value);
        }

        public string GetExtraProperty(string name)
        {
            return this.AdaptedObject.GetExtraProperty(name);
        }

        public string GetThreadId()
        {
            return this.AdaptedObject.Guid;
        }

        public void SetThreadId(string value)
        {
            this.AdaptedObject.Guid = value;
        }

        public string GetEntityId()
        {
            return this.AdaptedObject.EntityId;
        }

        public void SetEntityId(string value)
        {
            this.AdaptedObject.EntityId = value;
        }

        public string GetDocumentUniqueId()
        {
            return this.AdaptedObject.DocumentUniqueId;
        }

        public void SetDocumentUniqueId(string value)
        {
            this.AdaptedObject.DocumentUniqueId = value;
        }

        public int GetStatus()
        {
            return this.AdaptedObject.Status;
        }

        public void SetStatus(int value)
        {
            this.AdaptedObject.Status = value;
        }

        public string GetText()
        {
            return this.AdaptedObject.Text;
        }

        public void SetText(string value)
        {
            this.AdaptedObject.Text = value;
        }

        public string GetNumber()
        {
            return this.AdaptedObject.Number;
        }

        public void SetNumber(string value)
        {
            this.AdaptedObject.Number = value;
        }

        public string GetAuthorUniqueId()
        {
            return this.AdaptedObject.AuthorUniqueId;
        }

        public void SetAuthorUniqueId(string value)
        {
            this.AdaptedObject.AuthorUniqueId = value;
        }

        public bool GetIsClosed()
        {
            return this.AdaptedObject.IsClosed;
        }

        public void SetIsClosed(bool value)
        {
            this.AdaptedObject.IsClosed = value;
        }

        public TCommentThreadKind GetKind()
        {
            return this.AdaptedObject.Kind;
        }

        public void SetKind(TCommentThreadKind value)
        {
            this.AdaptedObject.Kind = value;
        }

        public string GetCreatedBy()
        {
            return this.AdaptedObject.CreatedBy;
        }

        public void SetCreatedBy(string value)
        {
            this.AdaptedObject.CreatedBy = value;
        }

        /// <summary>
        /// Returned as an OLE Automation date, a count of days as a double: one whole day adds 1.0,
        /// and six hours add 0.25.
        /// </summary>
        public double GetCreatedAt()
        {
            return this.AdaptedObject.CreatedAt.ToOADate();
        }

        /// <summary>
        /// Inverse of GetCreatedAt. DateTime.FromOADate throws ArgumentException for values outside
        /// its supported range.
        /// </summary>
        public void SetCreatedAt(double value)
        {
            this.AdaptedObject.CreatedAt = DateTime.FromOADate(value);
        }

        public string GetModifiedBy()
        {
            return this.AdaptedObject.ModifiedBy;
        }

        public void SetModifiedBy(string value)
        {
            this.AdaptedObject.ModifiedBy = value;
        }

        public double GetModifiedAt()
        {
            return this.AdaptedObject.ModifiedAt.ToOADate();
        }

        public void SetModifiedAt(double value)
        {
            this.AdaptedObject.ModifiedAt = DateTime.FromOADate(value);
        }

        /// <summary>
        /// A null or empty id returns null without any lookup. When the cached profile has the same
        /// id, it is reused. Otherwise the user manager is queried synchronously with the stored
        /// ProjectInfo, and the first profile returned is wrapped and cached. When no user is
        /// found, the method returns null and keeps the previous cache.
        /// </summary>
        public IUserProfile GetAssignedTo()
        {
            string assignedToGuid = this.AdaptedObject.AssignedTo;
            if (string.IsNullOrEmpty(assignedToGuid))
                return null;

            if (string.Equals(assignedTo?.GetUserId(), assignedToGuid))
                return assignedTo;

            IEnumerable<UserProfileInfo> usersInfo = AsyncHelper.RunSync(
                () => this.UserManagerService.GetUsersInfoByID(new[] { assignedToGuid }, this.ProjectInfo));

            if (usersInfo.IsNullOrEmpty())
                return null;

            this.assignedTo = new UserProfileAdapter(usersInfo.First());
            return this.assignedTo;
        }

        /// <summary>
        /// Returns the raw id without a lookup, so the value can be non-null even when
        /// GetAssignedTo returns null.
        /// </summary>
        public string GetAssignedToId()
        {
            return this.AdaptedObject.AssignedTo;
        }

        public void GetComments(out ICommentList comments)
        {
            throw new NotImplementedException();
        }
    }
}
