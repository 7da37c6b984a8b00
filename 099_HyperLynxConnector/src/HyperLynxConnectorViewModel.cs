using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using Melnotro.Controls.Wpf;

namespace HyperLynxConnector
{
    /// <summary>
    /// The state of the connector panel: the board's components, nets, net rules, stackup and differential pairs,
    /// the HyperLynx installation and the settings the export writes with.
    /// </summary>
    public class HyperLynxConnectorViewModel : NotifyPropertyChangedBase
    {
        private static readonly string SettingsFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HyperLynxConnector");

        private bool setupEnabled;
        private bool launchEnabled;
        private bool assignenable;
        private string setupButtonText = "Setup Database";
        private string layerStackUnits = "English";
        private string nameforHYP = "Comment";
        private string valueforHYP = "";
        private string componentValue = "";

        /// <summary>The component table: one row per designator with RefDes, T, Type, Value, IBIS, Component,
        /// ComponentList and an int_ entry per component parameter.</summary>
        public ObservableCollection<ExpandoObject> ComponentsRows { get; } = new ObservableCollection<ExpandoObject>();

        public ObservableCollection<string> ComponentParameters { get; } = new ObservableCollection<string>();

        public ObservableCollection<CheckboxData> ParameterCheckboxes { get; } = new ObservableCollection<CheckboxData>();

        public ObservableCollection<PowerNetRow> PowerNets { get; } = new ObservableCollection<PowerNetRow>();

        public ObservableCollection<string> PowerNetsWithoutPairs { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> PowerNetsWithoutPairsFiltered { get; } = new ObservableCollection<string>();

        /// <summary>Pairs as "positive &lt;-&gt; negative".</summary>
        public ObservableCollection<string> DifferentialPairs { get; } = new ObservableCollection<string>();

        public List<string> DefaultsDifferentialPairs { get; } = new List<string>();

        public ObservableCollection<NetRuleRow> PowerRules { get; } = new ObservableCollection<NetRuleRow>();

        public ObservableCollection<LayerStackRow> LayerStack { get; } = new ObservableCollection<LayerStackRow>();

        public ObservableCollection<IBISRow> IBISList { get; } = new ObservableCollection<IBISRow>();

        public ObservableCollection<IBISRow> IBISList2 { get; } = new ObservableCollection<IBISRow>();

        public ObservableCollection<MapDesignatorRow> MapDesignators { get; } = new ObservableCollection<MapDesignatorRow>();

        /// <summary>IBIS library folders and whether each is searched.</summary>
        public Dictionary<string, bool> ibis_folder_list { get; } = new Dictionary<string, bool>();

        public string default_stimulus = "Oscillator";
        public string default_delay = "0";
        public double default_frequency = 100;
        public double default_dutycycle = 50;
        public double default_crosstalk = 150;

        /// <summary>The export folder, relative to the board's folder unless rooted.</summary>
        public string export_folder = "HyperLynx";
        public string hypfile = "";
        public string hyperlynx_folder = "";
        public string bswexe = "";
        public string bswini = "";
        public string winibis = "";

        /// <summary>The connector's own settings: [SETTINGS] export_folder and default_mentor_folder.</summary>
        public string default_settingsini = Path.Combine(SettingsFolder, "settings.ini");

        /// <summary>The designator map, library folders and pair wildcards read when HyperLynx's BSW.INI is not found.</summary>
        public string settings_path = Path.Combine(SettingsFolder, "bsw.ini");

        public string CurrentPCB { get; set; }

        public bool Enable { get; set; }

        public bool SetupEnabled { get => setupEnabled; set => Set(ref setupEnabled, value); }

        public bool LaunchEnabled { get => launchEnabled; set => Set(ref launchEnabled, value); }

        public bool Assignenable { get => assignenable; set => Set(ref assignenable, value); }

        public string SetupButtonText { get => setupButtonText; set => Set(ref setupButtonText, value); }

        /// <summary>"English" (mils) or "Metric" (mm).</summary>
        public string layerstackunits { get => layerStackUnits; set => Set(ref layerStackUnits, value); }

        /// <summary>The component parameter written as NAME into the .hyp file.</summary>
        public string NameforHYP { get => nameforHYP; set => Set(ref nameforHYP, value); }

        /// <summary>The component parameter written as VAL into the .hyp file.</summary>
        public string ValueforHYP { get => valueforHYP; set => Set(ref valueforHYP, value); }

        public string ComponentValue { get => componentValue; set => Set(ref componentValue, value); }

        /// <summary>Forgets what the last board scan found; the settings stay.</summary>
        public void Reset()
        {
            ComponentsRows.Clear();
            ComponentParameters.Clear();
            ParameterCheckboxes.Clear();
            PowerNets.Clear();
            PowerNetsWithoutPairs.Clear();
            PowerNetsWithoutPairsFiltered.Clear();
            DifferentialPairs.Clear();
            PowerRules.Clear();
            LayerStack.Clear();
        }
    }
}
