/*
 * Mutable holder for a chosen project's path, GUID, name and type, all kept as plain strings.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ChosenProject
    {
        public string Path { get; set; }

        public string Guid { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }
    }
}
