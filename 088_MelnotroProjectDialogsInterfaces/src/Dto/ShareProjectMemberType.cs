namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    /// <summary>
    /// Who a project is shared with.
    /// </summary>
    public enum ShareProjectMemberType
    {
        User,
        Group,
        RoleGroup,
        GuestUserGroup,
        TeamSpace,
        Everyone,
        EveryoneInTeam,
        Organization,
        MelnotroOrganization
    }
}
