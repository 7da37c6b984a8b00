/*
 * Produces the name and email identity for Git operations, preferring the server's user info and
 * falling back to the operating system account. The server manager is fetched on first use, and
 * that call throws if it is unavailable.
 */
using System;
using DXP;
using Rt_EDMS;
using Melnotro.Vcs.Git.Contracts.Models;

namespace Melnotro.Vcs.Git.Services
{
    public class UserIdentityService
    {
        private readonly Lazy<IEDMS_DXPServerManager> dxpServerManager;

        public UserIdentityService()
        {
            dxpServerManager = new Lazy<IEDMS_DXPServerManager>(() =>
                EDP.Utils.GetDXPServerManager() ?? throw new Exception("Cannot get DXPServerManager"));
        }

        public UserIdentity GetMelnotroIdentity()
        {
            var userInfo = IEDMS_DXPServerManagerHelper.GetUserInfo(dxpServerManager.Value);

            var name = userInfo?.GetUserName() ?? Environment.UserName;

            var domain = userInfo?.GetDomain() ?? Environment.UserDomainName;

            // The email is built from the parts; for example, name jdoe and domain CORP give
            // jdoe@CORP.
            var email = name + "@" + domain;

            return new UserIdentity()
            {
                Name = name,
                Email = email
            };
        }

        public UserIdentity GetMelnotroIdentity(TRepositoryType repositoryType)
        {
            // File repositories get null instead of an identity.
            return repositoryType == TRepositoryType.Repository_File
                ? null
                : GetMelnotroIdentity();
        }
    }
}
