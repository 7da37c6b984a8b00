using System.ComponentModel;

namespace SelsaRix.GarmeTia.Enums
{
    /// <summary>
    /// The web application address of each environment, where BOM links open.
    /// </summary>
    public enum EAppEnvironment
    {
        [Description("http://localhost:5080/app")]
        Development = 0,
        [Description("http://localhost:5080/app")]
        Stage = 1,
        [Description("http://localhost:5080/app")]
        Production = 2
    }
}
