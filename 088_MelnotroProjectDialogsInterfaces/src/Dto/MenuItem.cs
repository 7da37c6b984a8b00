/*
 * Menu entry handled by IRcsMenuManager: a header, its parameters as one raw string, and a
 * dictionary of parsed parameters.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class MenuItem
    {
        public string Header { get; set; }
        public string ParametersAsString { get; set; }
        public System.Collections.Generic.Dictionary<string, string> ParsedParameters { get; set; }
    }
}
