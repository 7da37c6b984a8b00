/*
 * Presents a harness wire break to the properties panel, building on the off-sheet connector data
 * object and adding its name, primary color and owning compound wire. Name and color are read from
 * and written to the wire break. Each setter raises a change notification after writing.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using InteractiveProperties.Providers.SCH.Contracts;
using RT_Workspace;
using Rt_Schematic;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessWireBreakDataObject : SchOffSheetConnectorDataObject
    {
        /// <summary>
        /// Null when the panel is already showing a compound wire. Otherwise the harness utility
        /// looks up the compound wire this break belongs to.
        /// </summary>
        public SCHInterfaces.IHarnessCompoundWire? CompoundWire => DisplayMode == PropertiesPanelDisplayMode.CompoundWire ? null : HarnessHelper.GetHarnessDataModelUtils().GetCompoundWireFromWireBreak(ParentObject as SCHInterfaces.ISchHarnessWireBreak);

        public SchHarnessWireBreakDataObject()
        {
        }

        /// <summary>
        /// The base class receives the wire break viewed as ISch_CrossSheetConnector.
        /// </summary>
        public SchHarnessWireBreakDataObject(ISch_HarnessWireBreak parentObject, IDataObjectHelper DataObjectHelper) : base((ISch_CrossSheetConnector)parentObject, DataObjectHelper)
        {
        }

        protected new ISch_HarnessWireBreak ParentObject => base.ParentObject as ISch_HarnessWireBreak;

        public override int ObjectId => 106;

        public string Name { get => GetName(); set => SetName(value); }
        public string PrimaryColorName { get => GetPrimaryColorName(); set => SetPrimaryColorName(value); }

        private string GetName()
        {
            return ParentObject.GetState_Text();
        }

        /// <summary>
        /// The name is read as plain text but written through SetState_NameWithColorSync rather
        /// than a plain text setter.
        /// </summary>
        private void SetName(string newValue)
        {
            CallDomainSetter<string>(val => ParentObject.SetState_NameWithColorSync(val), newValue);
            OnPropertyChanged(nameof(Name));
        }

        private string GetPrimaryColorName()
        {
            return ParentObject.GetState_PrimaryColorString();
        }

        /// <summary>
        /// The color is handled as a string on both read and write, and PrimaryColorName is then
        /// reported as changed.
        /// </summary>
        private void SetPrimaryColorName(string newValue)
        {
            CallDomainSetter<string>(val => ParentObject.SetState_PrimaryColorString(val), newValue);
            OnPropertyChanged(nameof(PrimaryColorName));
        }
    }
}
