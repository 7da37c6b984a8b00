using System.ComponentModel;

namespace SelsaRix.GarmeTia.Enums
{
    /// <summary>
    /// The sign-in address of each environment.
    /// </summary>
    public enum EAuthEnviroment
    {
        [Description("http://localhost:5080/login")]
        Development = 0,
        [Description("http://localhost:5080/login")]
        Stage = 1,
        [Description("http://localhost:5080/login")]
        Production = 2
    }
}
