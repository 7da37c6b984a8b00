/*
 * Names an IVcsDesignVault provider and reads its GUID and default working copy.
 */
using RT_VcsInterfaces;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public class Repository
    {
        public Repository(string name, IVcsDesignVault provider)
        {
            Name = name;
            Provider = provider;
        }

        public string Name { get; }

        public IVcsDesignVault Provider { get; }

        /// <summary>
        /// Both derived values are fetched from Provider on every read and are null when Provider
        /// is null.
        /// </summary>
        public string Guid => Provider?.GetManagedRepositoryGUID();

        public string DefaultWorkingCopy => Provider?.GetDefaultWorkingCopy();
    }
}
