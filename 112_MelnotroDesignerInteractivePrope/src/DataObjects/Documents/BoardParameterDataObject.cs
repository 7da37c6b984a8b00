/*
 * Holds one board parameter's name and value, with an optional parameter object and extra display
 * fields. The extra fields have internal setters and are filled in after construction.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.BoardParameters;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents
{
    public class BoardParameterDataObject
    {
        /// <summary>
        /// Chains to the two-argument constructor with an empty value, so Value is never null from
        /// this path.
        /// </summary>
        public BoardParameterDataObject(string name)
            : this(name, string.Empty)
        {
        }

        public BoardParameterDataObject(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Only this overload sets Parameter; the other two leave it null.
        /// </summary>
        public BoardParameterDataObject(string name, string value, IParameter parameter)
            : this(name, value)
        {
            Parameter = parameter;
        }

        #region Public properties

        public IParameter Parameter { get; }

        public string Name { get; set; }

        public string DisplayName { get; internal set; }

        public string Value { get; set; }

        public string Description { get; internal set; }

        public bool IsLibraryParameter { get; internal set; }

        public ParameterGroup Group { get; internal set; }

        /// <summary>
        /// Always false, whatever the other properties hold, so these parameters are read-only to
        /// any editor that checks it.
        /// </summary>
        public bool CanEdit => false;

        #endregion
    }
}
