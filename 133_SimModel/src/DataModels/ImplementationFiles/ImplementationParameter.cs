/*
 * An immutable name and value pair, taken from one line of a stored implementation file.
 */
namespace SimModel.DataModels.ImplementationFiles
{
    public class ImplementationParameter
    {
        public ImplementationParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}
