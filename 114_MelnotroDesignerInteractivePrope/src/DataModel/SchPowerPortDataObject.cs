/*
 * Adds net information to a power port, whose label behavior comes from SchLabelDataObject. Every
 * INetParametersSource member forwards to one SchNetRelatedDataObject, built on first use from
 * this data object and the port as an ISch_BasicContainer. Reads and writes of net parameters,
 * rules, classes, physical color and the high-speed and power-net settings all share that helper
 * and its state.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a power port, a label that names a net, shown by its location.
    /// </summary>
    public class SchPowerPortDataObject : SchLabelDataObject, INetParametersSource
    {
        /// <summary>
        /// Created on first use and kept; nothing here clears it, so every later call reaches the
        /// same helper.
        /// </summary>
        private SchNetRelatedDataObject netRelatedDataObject;

        public SchPowerPortDataObject() { }

        public SchPowerPortDataObject(ISch_PowerObject parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.ePowerObject;

        /// <summary>
        /// The net the port names, looked up on first use by the port's handle in the compiled document.
        /// </summary>
        private SchNetRelatedDataObject NetRelatedDataObject => netRelatedDataObject ??= new SchNetRelatedDataObject(this, base.ParentObject as ISch_BasicContainer);

        /// <summary>
        /// The three collections are the helper's own instances, handed out as they are.
        /// </summary>
        public SchParameterWrapperCollection NetParameters => NetRelatedDataObject.NetParameters;

        public SchParameterWrapperCollection NetRules => NetRelatedDataObject.NetRules;

        public SchParameterWrapperCollection NetClasses => NetRelatedDataObject.NetClasses;

        public uint PhysicalColor
        {
            get => NetRelatedDataObject.PhysicalColor;
            set => NetRelatedDataObject.PhysicalColor = value;
        }

        public string PhysicalName => NetRelatedDataObject.PhysicalName;

        public string NetName => NetRelatedDataObject.NetName;

        /// <summary>
        /// Computed by a helper method on each read, unlike the other values, which are helper
        /// properties.
        /// </summary>
        public string DifferentialPair => NetRelatedDataObject.GetDifferentialPairName();

        public bool HighSpeed
        {
            get => NetRelatedDataObject.HighSpeed;
            set => NetRelatedDataObject.HighSpeed = value;
        }

        public double HighSpeedValue
        {
            get => NetRelatedDataObject.HighSpeedValue;
            set => NetRelatedDataObject.HighSpeedValue = value;
        }

        public bool PowerNet
        {
            get => NetRelatedDataObject.PowerNet;
            set => NetRelatedDataObject.PowerNet = value;
        }

        public double PowerNetValue
        {
            get => NetRelatedDataObject.PowerNetValue;
            set => NetRelatedDataObject.PowerNetValue = value;
        }

        /// <summary>
        /// Both read-only flags are the helper's; this class adds no rule of its own.
        /// </summary>
        public bool IsReadOnly => NetRelatedDataObject.IsReadOnly;

        public bool IsPhysicalColorReadOnly => NetRelatedDataObject.IsPhysicalColorReadOnly;

        /// <summary>
        /// Parameter rows are added, copied, edited as rules and removed by the helper; this class
        /// only forwards the calls and their results.
        /// </summary>
        public SchParameterWrapper AddParameter(string name, string value) => NetRelatedDataObject.AddParameter(name, value);

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter) => NetRelatedDataObject.AddParameterCopy(parameter);

        public bool EditRule(SchParameterWrapper parameter) => NetRelatedDataObject.EditRule(parameter);

        public void RemoveWrapper(SchParameterWrapper wrapper) => NetRelatedDataObject.RemoveWrapper(wrapper);
    }
}
