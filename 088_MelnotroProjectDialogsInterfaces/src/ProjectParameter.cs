/*
 * Immutable name/value pair set once by the constructor; CreateProjectResult carries a sequence of
 * these.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    public class ProjectParameter
    {
        public ProjectParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}
