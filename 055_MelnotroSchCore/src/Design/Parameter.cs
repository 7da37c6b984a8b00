namespace Melnotro.Sch.Core.Design
{
    using Melnotro.Sch.Interfaces.Objects;
    using Melnotro.Sch.Layer2Base.Design;
    using Melnotro.Sch.Layer2Base.Extensions;

    /// <summary>
    /// Represents a parameter of a component.
    /// </summary>
    public class Parameter : CoreCanvasObject, IHasSchData
    {
        /// <summary>
        /// Corresponds to Data layer scheme object.
        /// </summary>
        public ISchDataParameter SchData { get; private set; }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the value of the parameter.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parameter"/> class.
        /// </summary>
        public Parameter(Layer2Id id, string name, string value, string description)
            : base(id)
        {
            // Null inputs are stored as empty strings, so Name, Value and Description are never
            // null.
            Name = name ?? string.Empty;
            Value = value ?? string.Empty;
            Description = description ?? string.Empty;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public Rt_Schematic.TParameterType GetParamType()
        {
            // Throws if SetSchData has not yet been given an ISchDataParameter, since SchData is
            // still null.
            return SchData.GetParamType();
        }

        #region ISchDataObject interface

        /// <summary>
        /// Gets Data Layer object.
        /// </summary>
        public ISchDataGraphicalObject GetSchData()
        {
            // May return null before SetSchData is called.
            return SchData;
        }

        /// <summary>
        /// Setups Data Layer object for this object.
        /// </summary>
        public void SetSchData(ISchDataGraphicalObject schData)
        {
            // Any other kind of data object is ignored without an error, and position, orientation
            // and mirroring keep their earlier values.
            if (schData is ISchDataParameter schDataParameter)
            {
                SchData = schDataParameter;
                // The canvas placement is copied from the data object once, at the moment it is
                // attached; it is not kept in sync afterwards.
                Location = SchData.GetLocation().ToPoint();
                Orientation = SchData.GetOrientation();
                IsMirrored = SchData.GetIsMirrored();
            }
        }

        #endregion
    }
}
