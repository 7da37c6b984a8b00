/*
 * Wraps one component as a simulation source, exposing its designator, kind, comment value and
 * whether it takes part in simulation. Reads use the data-model component when one was given and
 * the schematic component otherwise. Exclusion is recorded as an ExcludeFromSimulation parameter
 * on the current SIM implementation, not on the component itself. Changing it dims or undims the
 * schematic component and marks its document modified.
 */
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;
using BrivoMex.Common.DocumentViews.Helpers;

namespace BrivoMex.Common.DocumentViews.Models.Preparation
{
    public class SimulationSource
    {
        private IComponent       component;
        /// <summary>
        /// Cached schematic counterpart; a null lookup result is not cached, so the lookup is
        /// retried on the next access.
        /// </summary>
        private ISchComponent schComponent;

        public SimulationSource(IComponent component)
        {
            this.component = component;
        }

        public ISchComponent SchComponent => schComponent ?? (schComponent = ComponentHelper.GetSchComponent(component));
        /// <summary>
        /// Null unless the schematic component implements ISch_Voltage.
        /// </summary>
        public ISch_Voltage SchVoltage => SchComponent as ISch_Voltage;

        public bool Used
        {
            get => GetUsed();
            set => SetUsed(value);
        }

        public string Name
        {
            get => component != null
                ? component.DM_FullPhysicalDesignator()
                : SchComponent?.GetState_Designator()?.GetState_Text();
        }

        public string Kind
        {
            // Kind is the SubKind parameter of the data-model SIM implementation, or the signal
            // type of the schematic voltage source when no data-model component exists.
            get => component != null
                ? GetSimulationDmImplementation()?.DM_GetParameterByName("SubKind")?.DM_Value()
                : SchVoltage?.GetState_SignalType();
        }

        public string Value
        {
            get => component != null
                ? component.DM_Comment()
                : SchComponent?.GetState_Comment()?.GetState_Text();
        }

        private bool GetUsed() => !IsExcludedFromSimulation();

        /// <summary>
        /// Only a change of state does anything, and each change updates the parameter, the dimming
        /// and the document's modified flag together.
        /// </summary>
        private void SetUsed(bool value)
        {
            if (value && !Used)
            {
                IncludeToSimulation();
                SchComponent?.SetState_Dimmed(false);
                UpdateDocument();
            }
            else
            if (!value && Used)
            {
                ExcludeFromSimulation();
                SchComponent?.SetState_Dimmed(true);
                UpdateDocument();
            }
        }

        private void UpdateDocument()
        {
            SchComponent?.GetDocument()?.GraphicallyInvalidate();
            SchComponent?.GetDocument()?.ServerDocumentBasic()?.SetModified(true);
        }

        private void IncludeToSimulation()
        {
            RemoveExcludeParameter();
        }

        private void ExcludeFromSimulation()
        {
            AddExcludeParameter();
        }

        private void AddExcludeParameter()
        {
            // Unlike on probes, this parameter gets no read-only state; with no current SIM
            // implementation nothing is added.
            GetSimulationImplementation()?.AddParameter(TParameterType.eParameterType_String, "ExcludeFromSimulation",
                "True");
        }

        private void RemoveExcludeParameter()
        {
            var implementation = GetSimulationImplementation();
            implementation?.RemoveParameter(GetExcludeParameter(implementation));
        }

        private IComponentImplementation GetSimulationDmImplementation()
        {
            return component?.DM_CurrentImplementation("SIM");
        }

        private IImplementation GetSimulationImplementation()
        {
            return SchComponent?.GetState_ImplementationCurrentByModelType("SIM");
        }

        private IParameter GetExcludeDmParameter(IComponentImplementation implementation)
        {
            return implementation?.DM_GetParameterByName("ExcludeFromSimulation");
        }

        private ISchParameter GetExcludeParameter(IImplementation implementation)
        {
            return implementation?.GetState_ParameterByName("ExcludeFromSimulation");
        }

        private bool IsExcludedFromSimulation()
        {
            // The data-model implementation is read only when a component exists and its owner
            // document is unloaded; every other case checks the schematic implementation, which
            // resolves SchComponent.
            if (component != null && !ComponentHelper.IsOwnerDocumentLoaded(component))
            {
                var dmImplementation = GetSimulationDmImplementation();
                return GetExcludeDmParameter(dmImplementation) != null;
            }

            var implementation = GetSimulationImplementation();
            return GetExcludeParameter(implementation) != null;
        }
    }
}
