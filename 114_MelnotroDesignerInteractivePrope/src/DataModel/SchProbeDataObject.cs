/*
 * Presents a probe through two views of the same host object. As a parameter set, it supplies the
 * probe's name and orientation. As an IProbe, it supplies the probe-name and value-display
 * parameters it owns. Edits to those two parameters go through SetParameter, which skips a missing
 * parameter, writes inside InvokeDomainMethod and raises the change under the calling property's
 * name. GetParameterByName maps a row name to the graphical object that holds it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a simulation probe, a parameter set on a net, shown by its
    /// location: its name, orientation, and the probe name and displayed value it holds as
    /// parameters.
    /// </summary>
    public class SchProbeDataObject : SchParameterSetDataObject, INavigableToParameterDataObject
    {
        public SchProbeDataObject() { }

        public SchProbeDataObject(ISch_Probe parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eProbe;

        /// <summary>
        /// Name and Rotation use this view without a null check, so they require the parent to be a
        /// parameter set. The probe members below do check Probe for null.
        /// </summary>
        private ISch_ParameterSet ParameterSet => base.ParentObject as ISch_ParameterSet;

        private IProbe Probe => base.ParentObject as IProbe;

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => base.ParentObject as IGraphicalObject;

        /// <summary>
        /// A probe is its own container, so both graphical-object views return the same object.
        /// </summary>
        public IGraphicalObject WrappedContainerGraphicalObject => WrappedGraphicalObject;

        public string Name
        {
            get => ParameterSet.GetState_Name();
            set
            {
                CallDomainSetter(val => ParameterSet.SetState_Name(val), value);
                OnPropertyChanged();
            }
        }

        public TRotationBy90 Rotation
        {
            get => ParameterSet.GetState_Orientation();
            set
            {
                CallDomainSetter(val => ParameterSet.SetState_Orientation(val), value);
                OnPropertyChanged();
            }
        }

        public string ProbeName
        {
            get => Probe?.GetState_ProbeName()?.GetState_Text();
            // Writes the text of the probe-name parameter, which is separate from the parameter
            // set's Name above.
            set => SetParameter(Probe?.GetState_ProbeName(), parameter => parameter.SetState_Text(value));
        }

        public bool NameVisible
        {
            // A missing parameter gives null, which is not equal to false, so the row reads as not
            // visible. Otherwise hidden is inverted to visible.
            get => Probe?.GetState_ProbeName()?.GetState_IsHidden() == false;
            set => SetParameter(Probe?.GetState_ProbeName(), parameter => parameter.SetState_IsHidden(!value));
        }

        public string ProbeValue
        {
            get => Probe?.GetState_ValueDisplay()?.GetState_Text();
            set => SetParameter(Probe?.GetState_ValueDisplay(), parameter => parameter.SetState_Text(value));
        }

        public bool ValueVisible
        {
            get => Probe?.GetState_ValueDisplay()?.GetState_IsHidden() == false;
            set => SetParameter(Probe?.GetState_ValueDisplay(), parameter => parameter.SetState_IsHidden(!value));
        }

        /// <summary>The probe name and value rows lead to their parameters; any other name to the parameter of that name.</summary>
        public IGraphicalObject GetParameterByName(string parameterName)
        {
            switch (parameterName)
            {
                // Matched against this class's property names, so renaming ProbeName or ProbeValue
                // changes which row names resolve here.
                case nameof(ProbeName):
                    return Probe?.GetState_ProbeName();
                case nameof(ProbeValue):
                    return Probe?.GetState_ValueDisplay();
                default:
                    return Probe?.GetState_ParameterByName(parameterName);
            }
        }

        /// <summary>A probe without the parameter (not a simulation probe) keeps its value.</summary>
        private void SetParameter(SCHInterfaces.ISchParameter parameter, System.Action<SCHInterfaces.ISchParameter> setter, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The property name comes from CallerMemberName, so setting ValueVisible raises a
            // change named ValueVisible.
            if (parameter == null)
            {
                return;
            }

            InvokeDomainMethod(() => setter(parameter));
            OnPropertyChanged(propertyName);
        }
    }
}
