/*
 * Wraps one probe net item and exposes its names, value, colour, identifiers, probe kind and
 * inclusion in simulation. Most reads try a parameter on the data-model net item first and fall
 * back to the schematic probe object. Id, DocumentId, Color and the used state instead choose
 * their source by whether the owner document is loaded. The schematic probe is looked up when
 * first needed and then cached, and that lookup loads the owner document if necessary. Changes to
 * colour or use are written to the schematic probe, and the document is then redrawn and marked
 * modified.
 */
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;
using System;

namespace BrivoMex.Common.DocumentViews.Models.Preparation
{
    public class ProbeSource
    {
        private INetItem  probe;
        /// <summary>
        /// Cache for the schematic probe; it stays null while the lookup fails, so the next access
        /// of Probe tries again.
        /// </summary>
        private IProbe    schProbe;
        private const uint DefaultColor = 0x808080;

        public ProbeSource(INetItem probe)
        {
            this.probe = probe;
        }

        /// <summary>
        /// Lazily resolves and caches the schematic probe; a null result is not cached, and reading
        /// this can load the owner document as a side effect.
        /// </summary>
        public IProbe Probe => schProbe ?? (schProbe = GetSchProbe());

        private IProbe GetSchProbe()
        {
            // Walks from the item to its owner document, project and data model; a missing link at
            // any step returns null without loading anything.
            var owner = probe?.DM_OwnerDocument();
            var project = owner?.DM_Project();
            var dataModel = project?.DM_DataModel();
            if (dataModel == null)
                return null;

            if (!owner.DM_DocumentIsLoaded())
                owner.DM_LoadDocument();

            dataModel.SupportsInterface(probe?.DM_SchHandle(), out var result);
            return result as IProbe;
        }

        public bool Used
        {
            get => GetUsed();
            set => SetUsed(value);
        }

        public string CustomName
        {
            get
            {
                var prop = probe?.DM_GetParameterByName("ProbeCustomName");
                if (prop != null)
                    return prop.DM_Value();
                return Probe?.GetState_ProbeCustomName()?.GetState_Text();
            }
        }

        public string GeneratedName
        {
            get
            {
                var prop = probe?.DM_GetParameterByName("ProbeName");
                if (prop != null)
                    return prop.DM_Value();
                return Probe?.GetState_ProbeName()?.GetState_Text();
            }
        }

        /// <summary>
        /// Prefers the custom name, so a null or empty custom name falls back to the generated one,
        /// e.g. custom "" and generated "P1" gives "P1".
        /// </summary>
        public string Name => string.IsNullOrEmpty(CustomName) ? GeneratedName : CustomName;

        public string Value
        {
            get
            {
                var prop = probe?.DM_GetParameterByName("ProbeValueDisplay");
                if (prop != null)
                    return prop.DM_Value();
                return Probe?.GetState_ValueDisplay()?.GetState_Text();
            }
            // Writes to the data-model parameter when it exists and otherwise to the schematic
            // display text; only one of the two is changed.
            set
            {
                var prop = probe?.DM_GetParameterByName("ProbeValueDisplay");
                if (prop != null)
                {
                    prop.DM_SetValue(value);
                    return;
                }
                Probe?.GetState_ValueDisplay()?.SetState_Text(value);
            }
        }

        public uint Color
        {
            get
            {
                // While the owner document is unloaded the default colour is returned without
                // touching Probe, whose lookup would load the document.
                if (!DocumentIsLoaded())
                    return DefaultColor;
                return Probe?.GetState_Color() ?? DefaultColor;
            }
            // Applies the colour to the probe and both of its name labels, then redraws and marks
            // the document modified; this resolves Probe and so can load the document.
            set
            {
                Probe?.SetState_Color(value);
                Probe?.GetState_ProbeName()?.SetState_Color(value);
                Probe?.GetState_ProbeCustomName()?.SetState_Color(value);
                UpdateDocument();
            }
        }

        public string Id
        {
            get
            {
                const string paramName = "VD_ID";
                // Without a loaded document the ID comes from the data-model parameter, and with
                // one it comes from the schematic parameter.
                if (!DocumentIsLoaded())
                {
                    var prop = probe?.DM_GetParameterByName(paramName);
                    return prop?.DM_Value();
                }
                return Probe?.GetState_ParameterByName(paramName)?.GetState_Text();
            }
        }

        public string DocumentId
        {
            get
            {
                if (!DocumentIsLoaded())
                    return probe?.DM_OwnerDocument()?.DM_DocumentID();
                return Probe?.GetDocument()?.GetState_UniqueId();
            }
        }

        public bool IsVdPosProbe
        {
            get
            {
                // Compares the SimulationProbe parameter with "VD+" ignoring case; the data-model
                // parameter wins when present, and a parameter missing on both sides gives false.
                const string value = "VD+";
                var prop = probe?.DM_GetParameterByName("SimulationProbe");
                if (prop != null)
                    return string.Equals(prop.DM_Value(), value, StringComparison.OrdinalIgnoreCase);

                return string.Equals(Probe?.GetState_ParameterByName("SimulationProbe")?.GetState_Text(), value,
                    StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool IsVdNegProbe
        {
            get
            {
                const string value = "VD-";
                var prop = probe?.DM_GetParameterByName("SimulationProbe");
                if (prop != null)
                    return string.Equals(prop.DM_Value(), value, StringComparison.OrdinalIgnoreCase);

                return string.Equals(Probe?.GetState_ParameterByName("SimulationProbe")?.GetState_Text(), value,
                    StringComparison.OrdinalIgnoreCase);
            }
        }

        private bool GetUsed() => !IsExcludedFromSimulation();

        /// <summary>
        /// Acts only when the requested state differs from the current one, so setting the same
        /// value twice changes nothing and does not mark the document modified.
        /// </summary>
        private void SetUsed(bool value)
        {
            if (value && !Used)
            {
                IncludeToSimulation();
                Probe?.SetState_Dimmed(false);
                UpdateDocument();
            }
            else
            if (!value && Used)
            {
                ExcludeFromSimulation();
                Probe?.SetState_Dimmed(true);
                UpdateDocument();
            }
        }

        private void UpdateDocument()
        {
            Probe?.GetDocument()?.GraphicallyInvalidate();
            Probe?.GetDocument()?.ServerDocumentBasic()?.SetModified(true);
        }

        private void IncludeToSimulation()
        {
            RemoveExcludeParameter();
        }

        private void ExcludeFromSimulation()
        {
            AddExcludeParameter();
        }

        private IParameter GetExcludeDmParameter() => probe?.DM_GetParameterByName("ExcludeFromSimulation");

        private ISchParameter GetExcludeParameter() => Probe?.GetState_ParameterByName("ExcludeFromSimulation");

        private void AddExcludeParameter()
        {
            // Adds ExcludeFromSimulation=True as a string parameter and then gives it the
            // system-parameter read-only state.
            var parameter = Probe?.AddParameter(TParameterType.eParameterType_String, "ExcludeFromSimulation", "True");
            parameter?.SetState_ReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyState_SystemParameter);
        }

        private void RemoveExcludeParameter()
        {
            Probe?.RemoveParameter(GetExcludeParameter());
        }

        /// <summary>
        /// A probe counts as excluded whenever an ExcludeFromSimulation parameter exists, whatever
        /// its value; the data-model item is checked while the document is unloaded and the
        /// schematic probe otherwise.
        /// </summary>
        private bool IsExcludedFromSimulation()
        {
            if (!DocumentIsLoaded())
            {
                return GetExcludeDmParameter() != null;
            }

            return GetExcludeParameter() != null;
        }

        private bool DocumentIsLoaded() => probe?.DM_OwnerDocument()?.DM_DocumentIsLoaded() == true;
    }
}
