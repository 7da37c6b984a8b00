/*
 * Wraps a PCB layer object and presents its pad/via thermal relief settings as a one-line
 * description, a custom-relief flag and an editable data record. The constructor keeps the layer
 * and a cached copy of its relief data only when the measurement provider also implements
 * IPcbThermalReliefDataObject. The description, flag and edit call all work on that cached copy.
 * UpdateState and UpdateThermalReliefFromRule refresh the copy from the provider, and lengths in
 * the description are converted with the base class's MeasurementSystem.
 */
using System;
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;

using Basic;
using RT_PCB;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbThermalReliefWrapper : MeasurementWrapper
    {
        private IPcbThermalReliefDataObject thermalReliefIntf;
        private TPadViaThermalReliefData thermalReliefData;
        private TV7_Layer wrappedObject;

        /// <summary>
        /// Maps each connect style to the first item of the description. Indexing with a style
        /// missing from this table throws KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<TPlaneConnectStyle, string> availableConnectStyle = PcbThermalReliefWrapper.GetAvailableConnectStyle();
        /// <summary>
        /// Maps the four relief angles to their text for the Relief description. A Rotation outside
        /// these keys throws when indexed.
        /// </summary>
        static readonly Dictionary<TPolygonReliefAngle, string> availableAngel = PcbThermalReliefWrapper.GetAvailableAngel();

        static Dictionary<TPlaneConnectStyle, string> GetAvailableConnectStyle()
        {
            return new Dictionary<TPlaneConnectStyle, string>()
            {
                { TPlaneConnectStyle.eReliefConnect , "Relief"},
                { TPlaneConnectStyle.eDirectConnect , "Direct"},
                { TPlaneConnectStyle.eNoConnect , "No"}
            };
        }

        static Dictionary<TPolygonReliefAngle, string> GetAvailableAngel()
        {
            return new Dictionary<TPolygonReliefAngle, string>()
            {
                { TPolygonReliefAngle.ePolReliefAngle45, "45"},
                { TPolygonReliefAngle.ePolReliefAngle90, "90"},
                { TPolygonReliefAngle.ePolReliefAngle0, "0"},
                { TPolygonReliefAngle.ePolReliefAngle135, "135"}
            };
        }

        public PcbThermalReliefWrapper(object wrappedObject, IMeasurementSystemProvider dataObject)
            : base(wrappedObject, dataObject)
        {
            // When the provider lacks the interface, the layer field keeps its default and the
            // getter returns an empty string.
            var thermalReliefInterface = dataObject as IPcbThermalReliefDataObject;
            if (thermalReliefInterface != null)
            {
                this.wrappedObject = (TV7_Layer)wrappedObject;
                thermalReliefData = thermalReliefInterface.GetThermalReliefData(this.wrappedObject);
                thermalReliefIntf = thermalReliefInterface;
            }
        }

        public string ThermalReliefDescription
        {
            get            
            {
                // Guards the case where the constructor did not assign the layer.
                if (wrappedObject.Equals(default(TV7_Layer)))
                {
                    return string.Empty;
                }

                // When the relief is custom, only UseCustomRelief is re-read from the provider,
                // and only if the helper reports support. All other cached fields stay as they
                // were.
                if (PcbHelper.IsCustomThermalReliefSupported() &&
                    thermalReliefIntf != null &&
                    IsCustomThermalRelief)
                {
                    thermalReliefData.UseCustomRelief = thermalReliefIntf.GetThermalReliefData(this.wrappedObject).UseCustomRelief;
                }

                // Does the same for ConductorByPadEdge, under the custom-pad-shape support check.
                if (PcbHelper.IsCustomPadShapeSupported() &&
                    thermalReliefIntf != null &&
                    IsCustomThermalRelief)
                {
                    thermalReliefData.ConductorByPadEdge = thermalReliefIntf.GetThermalReliefData(this.wrappedObject).ConductorByPadEdge;
                }
                var lengthConverter = new LengthValueConverter();
                switch (thermalReliefData.ConnectStyle)
                {
                    case TPlaneConnectStyle.eReliefConnect:
                        // When conductors follow the pad edge or are set manually, the entry count
                        // and angle are left out. The fourth item names which of the two modes
                        // applies, and manual wins when both flags are set.
                        if(thermalReliefData.ConductorByPadEdge || thermalReliefData.UseCustomRelief)
                        {
                            return string.Format("{0}, {1}, {2}, {3}",
                                                 availableConnectStyle[thermalReliefData.ConnectStyle],
                                                 lengthConverter.Convert(thermalReliefData.AirGapWidth, MeasurementSystem),
                                                 lengthConverter.Convert(thermalReliefData.ConductorWidth, MeasurementSystem),
                                                 thermalReliefData.UseCustomRelief
                                                    ? Resources.CustomPad_ConductorsByManual
                                                    : Resources.CustomPad_ConductorsByPadEdge);
                            }
                        else
                        {
                            // Standard relief lists style, air gap, conductor width, entries and
                            // angle. For example, Entries 4 with ePolReliefAngle45 ends in ", 4,
                            // 45" after the two converted lengths.
                            return string.Format("{0}, {1}, {2}, {3}, {4}",
                                                 availableConnectStyle[thermalReliefData.ConnectStyle],
                                                 lengthConverter.Convert(thermalReliefData.AirGapWidth, MeasurementSystem),
                                                 lengthConverter.Convert(thermalReliefData.ConductorWidth, MeasurementSystem),
                                                 thermalReliefData.Entries,
                                                 availableAngel[thermalReliefData.Rotation]);
                        }

                    case TPlaneConnectStyle.eDirectConnect:
                        // A direct connection has no gap or conductors, so only the style name is
                        // shown.
                        return string.Format("{0}",
                                             availableConnectStyle[thermalReliefData.ConnectStyle]);

                    case TPlaneConnectStyle.eNoConnect:                        
                        // No-connect still has a clearance, so the air gap is shown after the
                        // style.
                        return string.Format("{0}, {1}",
                                             availableConnectStyle[thermalReliefData.ConnectStyle],
                                             lengthConverter.Convert(thermalReliefData.AirGapWidth, MeasurementSystem));

                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsCustomThermalRelief
        {
            // Reads and writes only DefinedType in the cached copy. The setter does not push
            // anything to the provider.
            get { return thermalReliefData.DefinedType == TThermalReliefDefinedType.eCustomThermalRelief; }
            set
            {
                if (value)
                {
                    thermalReliefData.DefinedType = TThermalReliefDefinedType.eCustomThermalRelief;
                }
                else
                {
                    thermalReliefData.DefinedType = TThermalReliefDefinedType.eDefaultThermalRelief;
                }
            }
        }

        public bool EditThremalRelief()
        {
            // The cached data is passed by ref, so the provider can overwrite it with the edited
            // values. The provider's boolean result is returned unchanged.
            return thermalReliefIntf.EditThremalReliefData(wrappedObject, ref thermalReliefData);
        }

        public bool CanEditThermalRelief
        {
            get
            {
                // Editing is offered only while the cached data is marked custom.
                return IsCustomThermalRelief;
            }
        }

        public TPadViaThermalReliefData ThermalReliefData
        {
            get { return thermalReliefData; }
            set { thermalReliefData = value; }
        }

        public void UpdateThermalReliefFromRule()
        {
            // Remember current data.
            var currentThermalReliefData = thermalReliefIntf.GetThermalReliefData(wrappedObject);

            thermalReliefIntf.SetIsCustomThermalRelief(wrappedObject, false);
            this.ThermalReliefData = thermalReliefIntf.GetThermalReliefData(wrappedObject);

            // Restore old data.
            thermalReliefIntf.SetThermalReliefData(wrappedObject, currentThermalReliefData);
        }

        public void UpdateState()
        {
            // Replaces the whole cached copy with the provider's current data, which drops any
            // unsaved changes made through ThermalReliefData or IsCustomThermalRelief.
            thermalReliefData = thermalReliefIntf.GetThermalReliefData(wrappedObject);
        }
    }    
}
