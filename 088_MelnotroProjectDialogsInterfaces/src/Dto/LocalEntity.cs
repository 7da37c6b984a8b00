/*
 * Base for local folders and projects: a path, a name and a last-modified time.
 */
using System;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class LocalEntity
    {
        public string Path { get; set; }

        public string Name { get; set; }

        public DateTime LastModified { get; set; }
    }
}
