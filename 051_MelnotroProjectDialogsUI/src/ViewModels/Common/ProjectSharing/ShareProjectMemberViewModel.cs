/*
 * Adds the member's editable access to a project on top of the display data. It picks which
 * ShareAction choices the member can be offered and maps the ProjectShareItem's current rights to
 * a starting action. Every change of Access is written straight back into that same
 * ProjectShareItem. IsAccessChanged compares against the starting action, ResetAccessChanges
 * restores it, and OnAccessChanged lets a parent list react to each change.
 */
using System;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing
{
	public class ShareProjectMemberViewModel : ShareMemberViewModel
	{
        /// <summary>
        /// Each array lists the choices one kind of member can be offered. The limited set replaces
        /// Remove with None, outside members cannot be granted edit, and organizations can only
        /// view or have nothing.
        /// </summary>
        private static readonly ShareAction[] ShareActions = { ShareAction.GrantView, ShareAction.GrantEdit, ShareAction.Remove };
        private static readonly ShareAction[] ShareActionsLimited = { ShareAction.GrantView, ShareAction.GrantEdit, ShareAction.None };
        private static readonly ShareAction[] ShareActionsForOutsideMembers = { ShareAction.GrantView, ShareAction.Remove };
        private static readonly ShareAction[] ShareActionsForWipSharing = { ShareAction.GrantView, ShareAction.GrantEdit, ShareAction.Remove };
        private static readonly ShareAction[] OrganizationActions = { ShareAction.GrantView, ShareAction.None };
        private const string AdministratorsGroupName = "Administrators";

        private readonly ProjectShareItem shareItem;
        private readonly ShareAction originalAccess;
        private bool currentUserCanEdit;
        private bool isWipShare;
        private ShareAction access;

        public ShareProjectMemberViewModel(ProjectShareItem shareItem, IActiveConnectionProvider connectionProvider, bool currentUserCanEdit, bool isWipShare)
            : base(shareItem.Member, connectionProvider)
        {
            // shareItem and isWipShare must be assigned before GetAvailableActions runs, because
            // it reads both, shareItem also through IsAdministratorGroup.
            this.shareItem = shareItem;
            this.isWipShare = isWipShare;
            CurrentUserCanEdit = currentUserCanEdit;
            AvailableActions = GetAvailableActions(shareItem);

            originalAccess = GetAction(shareItem);
            // Assigning Access here writes the derived right back into shareItem and raises
            // OnAccessChanged before any handler can be attached. For an organization that has any
            // right, the item is rewritten to View.
            Access = originalAccess;
        }

        /// <summary>
		/// Настраиваемое отношение к проекту (участник + права доступа)
		/// </summary>
		public ProjectShareItem ShareItem => shareItem;

		/// <summary>
		/// Права доступа участника
		/// </summary>
		public ShareAction Access
		{
			get { return access; }
			set
			{
				Set(ref access, value);
				// Only GrantEdit makes CanEdit true; None and Remove both set AccessRight to null.
				// Example: GrantView sets View with CanEdit false.
				shareItem.AccessRight = GetAccessRight(value);
				shareItem.CanEdit = shareItem.AccessRight == AccessRights.Edit;
				OnPropertyChanged(nameof(IsAccessChanged));
                RaiseOnAccessChanged();
            }
        }

	    private AccessRights? GetAccessRight(ShareAction action)
	    {
	        switch (action)
	        {
	            case ShareAction.None:
	                return null;
	            case ShareAction.GrantView:
	                return AccessRights.View;
	            case ShareAction.GrantEdit:
	                return AccessRights.Edit;
	            case ShareAction.Remove:
	                return null;
	            default:
	                throw new ArgumentOutOfRangeException(nameof(action), action, null);
	        }
	    }

		/// <summary>
		/// Является ли участник текущим пользователем
		/// </summary>
		public bool IsYou => shareItem.Member.IsYou;

		/// <summary>
        /// Является ли участник владельцем
        /// </summary>
        public bool IsOwner => shareItem.Member.IsOwner;

	    /// <summary>
		/// Был ли изменен доступ участника
		/// </summary>
	    public bool IsAccessChanged => !Equals(Access, originalAccess);

        public ShareAction[] AvailableActions { get; }

        public DateTime LastModifiedAt => shareItem.LastModifiedAt;

        /// <summary>
        /// Checks run in a fixed order, and the first match wins. Organizations come first. Owners
        /// and the Administrators group come next and get null, so they are offered no choices.
        /// Then come work-in-progress shares, members outside the tenant, and a guest group with no
        /// current right; everyone else gets the full set.
        /// </summary>
        private ShareAction[] GetAvailableActions(ProjectShareItem item)
	    {
	        if (item.Member.MemberType == ShareProjectMemberType.MelnotroOrganization)
	        {
	            return OrganizationActions;
	        }

	        if (item.Member.IsOwner || IsAdministratorGroup)
	        {
	            return null;
	        }

	        if (isWipShare)
	        {
	            return ShareActionsForWipSharing;
	        }

	        if (!item.Member.IsTenantMember)
	        {
	            return ShareActionsForOutsideMembers;
	        }

            if (item.Member.MemberType == ShareProjectMemberType.GuestUserGroup)
            {
                if (!item.AccessRight.HasValue)
                {
                    return ShareActionsLimited;
                }
            }

            return ShareActions;
        }

        /// <summary>
        /// Organizations map any right to GrantView. For other members, no right means None, and an
        /// existing right becomes GrantEdit when CanEdit is set, otherwise GrantView. Example: View
        /// with CanEdit true gives GrantEdit.
        /// </summary>
        private ShareAction GetAction(ProjectShareItem share)
        {
            if (share.Member.MemberType == ShareProjectMemberType.MelnotroOrganization)
            {
                if (share.AccessRight.HasValue)
                {
                    return ShareAction.GrantView;
                }

                return ShareAction.None;
            }

            if (!share.AccessRight.HasValue)
            {
                return ShareAction.None;
            }

            if (share.CanEdit)
            {
                return ShareAction.GrantEdit;
            }

            if (!share.CanEdit)
            {
                return ShareAction.GrantView;
            }

            return ShareAction.None;
        }

        public event System.EventHandler<System.EventArgs> OnAccessChanged;

        protected virtual void RaiseOnAccessChanged()
        {
            OnAccessChanged?.Invoke(this, new System.EventArgs());
        }

        public void ResetAccessChanges()
	    {
	        // Goes through the Access setter, so the item is rewritten and OnAccessChanged fires
	        // again.
	        Access = originalAccess;
	    }

        /// <summary>
		/// Является ли участник группой Administrators
		/// В этому случае все менбер зачекиваны но не могут быть отменены
		/// </summary>
		public bool IsAdministratorGroup => shareItem.Member.MemberType == ShareProjectMemberType.Group &&
                                            shareItem.Member.Name.Equals(AdministratorsGroupName, System.StringComparison.OrdinalIgnoreCase);

        public bool CurrentUserCanEdit
        {
            get { return currentUserCanEdit; }
            set { Set(ref currentUserCanEdit, value); }
        }
    }
}
