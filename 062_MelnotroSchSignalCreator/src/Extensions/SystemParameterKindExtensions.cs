using RT_Workspace;

namespace Melnotro.Sch.SignalCreator.Extensions
{
    /// <summary>
    /// The parameter names system parameters are shown and looked up by.
    /// </summary>
    public static class SystemParameterKindExtensions
    {
        /// <summary>
        /// The parameter name of the kind: version control kinds are "VersionControl_" and the rest
        /// of the kind's name (e.g. "VersionControl_ProjectRevision"); other kinds are their name
        /// without the enum prefix (e.g. "Title").
        /// </summary>
        public static string DisplayValue(this TSystemParameterKind kind)
        {
            string name = kind.ToString();
            foreach (string prefix in new[] { "VCS_", "eSystemParameter_", "sk", "e" })
            {
                if (name.StartsWith(prefix) && name.Length > prefix.Length)
                {
                    name = name.Substring(prefix.Length);
                    return prefix == "VCS_" ? "VersionControl_" + name : name;
                }
            }

            return name;
        }
    }
}
