using System.ComponentModel;

namespace SelsaRix.GarmeTia.Enums
{
    /// <summary>
    /// The text that tells an API URL's environment apart; its values match EAuthEnviroment and
    /// EAppEnvironment, which the URL helpers cast to.
    /// </summary>
    public enum EApiEnvironment
    {
        [Description("dev")]
        Development = 0,
        [Description("stage")]
        Stage = 1,
        [Description("prod")]
        Production = 2
    }
}
