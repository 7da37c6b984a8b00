/*
 * Builds a grid view model of the open PCB board's components, nets, layer stack and differential
 * pairs, lets the user edit values, IBIS models, voltages and net rules, and passes the result to
 * HyperLynx_Export to write .hyp, .ref and .bud files. Setup scans the board with iterators first,
 * then overlays any .ref and .bud files already in the export folder, so values saved by an
 * earlier export reappear. GetSettings rereads the default settings file and the BSW.INI found
 * near bsw.exe, refreshing IBIS folders, IBIS files, designator maps and pair wildcards, and must
 * run before anything reads MapDesignators or IBISList. Component rows are ExpandoObjects reached
 * by property name, so grid columns, the .ref reader and the editors all address fields as
 * strings, with board parameters stored under an "int_" prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using DXP;
using DevExpress.Xpf.Grid;
using HyperLynxConnector.Helpers;
using Microsoft.Win32;
using PCB;
using FileInfo = System.IO.FileInfo;
using MessageBox = Melnotro.Controls.Wpf.MessageBox;

namespace HyperLynxConnector.WPF
{
    public partial class ConnectorPanel
    {
        /// <summary>
        /// One view model shared with SettingsPanel and the export code; every grid binds to its
        /// collections once the Loaded handler makes it the DataContext.
        /// </summary>
        private readonly HyperLynxConnectorViewModel viewModel;

        /// <summary>
        /// InitializeComponent must come first because the theme check and the version label write
        /// to named XAML elements that exist only after it.
        /// </summary>
        public ConnectorPanel(HyperLynxConnectorViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;

            // check theme colors and choice if light
            GetAppearanceTheme();

            // Get plug-in version from AssemblyInfo
            var assembly =Assembly.GetExecutingAssembly();
            // FileVersion is read from the version resource of the plug-in's file on disk, found
            // through the executing assembly's Location.
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            var version = fileVersionInfo.FileVersion;
            Text_version.Text = version;
        }

        /// <summary>
        /// Dark artwork is the default: the two logos are replaced by the *_white bitmap resources
        /// only when a theme name was found and it lacks the substring "Dark". An empty name, which
        /// any failed registry step produces, keeps the dark logos.
        /// </summary>
        private void GetAppearanceTheme()
        {
            // Version string of the running host; the local function below compares it against
            // each registered build's "Build" value to find which install's per-user preferences
            // hold the theme.
            var MelnotroVersionStr = IClientHelper.ProductInfo(GlobalVars.Client).GetValue("DesignSpace", "HRIDVersion");
            var isDark = true;
            var themeName = GetThemeName();
            if (!string.IsNullOrEmpty(themeName) && !themeName.Contains("Dark")) isDark = false;
            if (!isDark)
            {
                // GetHbitmap makes a GDI bitmap from the embedded resource, and
                // CreateBitmapSourceFromHBitmap turns it into a WPF image source for the Image
                // control.
                var hyperlynxBitmap = Properties.Resources.Hyperlynx_white.GetHbitmap();
                HyperLynx_logo.Source = Imaging.CreateBitmapSourceFromHBitmap(hyperlynxBitmap, IntPtr.Zero,
                    Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                var calledexBitmap = Properties.Resources.Calledex_white.GetHbitmap();
                Calledex_logo.Source = Imaging.CreateBitmapSourceFromHBitmap(calledexBitmap, IntPtr.Zero,
                    Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }

            // Read the UI theme name of the running Melnotro build from the registry
            string GetThemeName()
            {
                // Two registry steps: find the machine-wide build entry whose Build value equals
                // the running version and take its UniqueID, then open that build's per-user
                // preferences key and read UIThemeName. Any missing key or value ends in an empty
                // string.
                var uniqueId = "";
                using (RegistryKey builds = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Melnotro\Builds"))
                {
                    if (builds == null) return "";
                    var found = false;
                    // The outer loop stops at the first build key whose Build value matched,
                    // whether or not a UniqueID was read from it.
                    foreach (string subKeyName in builds.GetSubKeyNames())
                    {
                        using (RegistryKey build = builds.OpenSubKey(subKeyName))
                        {
                            if (build != null)
                            {
                                // Within one build key, UniqueID is accepted only once the Build
                                // match has already been seen in the order GetValueNames returns
                                // the names.
                                foreach (string valueName in build.GetValueNames())
                                {
                                    if (valueName.Equals("Build"))
                                    {
                                        // GetValue returns object; string.Equals(object) is true
                                        // only for a string with the same characters, so a Build
                                        // value stored as another registry type never matches.
                                        if (MelnotroVersionStr.Equals(build.GetValue(valueName))) found = true;
                                    }
                                    if (found && valueName.Equals("UniqueID"))
                                    {
                                        uniqueId = (string)build.GetValue(valueName);
                                        break;
                                    }
                                }
                            }
                        }
                        if (found) break;
                    }
                }

                // Without a UniqueID the per-user key path cannot be formed, so the theme stays
                // unknown and the caller keeps the dark logos.
                if (string.IsNullOrEmpty(uniqueId)) return "";
                using (RegistryKey preferences = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Melnotro\Melnotro Designer " + uniqueId +
                                                                                @"\DesignExplorer\Preferences\Client\Client Preferences"))
                {
                    // A missing preferences key gives null through ?., and a missing value gives
                    // null from GetValue; both fall through to the empty return.
                    var theme = preferences?.GetValue("UIThemeName");
                    if (theme != null) return theme.ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// DataContext is set here, not in the constructor, then the view model's Enable flag is
        /// cleared and settings are loaded before the board is read, so designator maps and IBIS
        /// lists exist before any scan. With no PCB document open the handler stops after loading
        /// settings.
        /// </summary>
        private void ConnectorPanel_OnLoaded(object sender, RoutedEventArgs e)
        {
            DataContext = viewModel;
            viewModel.Enable = false;
            GetSettings();

            var pcb = IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(DXPHelper.PcbServer);
            if (pcb == null) return;
            // Only the board's file name is recorded on load; component, net and layer scans wait
            // for the setup button.
            viewModel.CurrentPCB = pcb.GetState_FileName();
        }

        //  Search for units and components on the current board using server iteration.
        private void SetupDatabaseClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no PCB document is current, so the button caption and grids
            // stay as they were.
            var pcb = IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(DXPHelper.PcbServer);
            if (pcb == null) return;
            //  Start with a new database only when clicking the RESET button.

            if (viewModel.SetupButtonText == "Reset Database")
            {
                viewModel.Reset();

                viewModel.SetupEnabled = true;
                // Launch is offered only when bsw.exe exists at the configured path; GetSettings
                // writes "not found" for a missing path, which also fails File.Exists.
                viewModel.LaunchEnabled = File.Exists(viewModel.bswexe);
                viewModel.SetupButtonText = "Reset Database";
                viewModel.CurrentPCB = pcb.GetState_FileName();

                // Component, net and layer rows must exist first, because the .ref and .bud
                // readers only update rows, nets and rules that the scans created.
                FindComponentsAndNets();
                FindLayerStack();

                // Selects Comment as the parameter shown in the NameforHYP box after each setup.
                NameforHYP.Text = "Comment";
            }
            else
            {
                viewModel.SetupEnabled = true;
                viewModel.LaunchEnabled = File.Exists(viewModel.bswexe);
                viewModel.SetupButtonText = "Reset Database";
                viewModel.CurrentPCB = pcb.GetState_FileName();

                FindComponentsAndNets();
                FindLayerStack();

                // The .ref overlay runs before the .bud overlay; they touch different data
                // (component rows versus nets, stack, rules and pairs), so their order does not
                // change the result.
                Get_REF_file();
                Get_BUD_file_for_nets();

                NameforHYP.Text = "Comment";
            }
        }
        
        // FILL GRID TABLES //

        internal static bool GetDesignator(string designator, out string alpha, out long numeric) //split text 
        {
            // Splits a designator into leading letters and the digits right after them. Example:
            // "R12" gives alpha "R", numeric 12, true; "12" gives "" and 12; "R" or "#1" return
            // false because digits must follow the optional letters at the start. Text after the
            // digits, as in "U3A", is ignored.
            Match match = new Regex(@"^([A-Za-z]*)(\d+)", RegexOptions.None).Match(designator);
            alpha = "";
            numeric = 0;
            // The pattern has exactly two groups, so a successful match always reports three
            // groups including the whole match.
            if (!(match.Success && match.Groups.Count == 3))
                return false;
            alpha = match.Groups[1].Value;
            try
            {
                // The digit run can still overflow a long, for example twenty nines; then false is
                // returned with alpha already filled and numeric left at 0.
                numeric = long.Parse(match.Groups[2].Value);
            }
            catch
            {
                //ignored
                return false;
            }
            return true;
        }

        /// <summary>
        /// One iterator over components and net objects is walked three times: first to count
        /// objects for the progress bar, then to collect the union of component parameter names,
        /// then to create component rows, net rows and net rules. A second iterator reads the
        /// board's differential pairs. Nothing is cleared here; rows are only appended to the view
        /// model collections.
        /// </summary>
        private void FindComponentsAndNets()
        {
            // Scan board for nets and components and make a list of all of them.
            var NumberOfObjects = 0;

            // Sets en-US on the current thread and leaves it in place, so later parsing and number
            // formatting on this thread use '.' as the decimal separator.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            var pcb = DXPHelper.FindPCB();
            if (pcb == null) return;
            var componentIterator = pcb?.BoardIterator_Create();
            // The object set holds both components and nets, so each pass below tests
            // GetState_ObjectID before casting.
            componentIterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eComponentObject, TObjectId.eNetObject)); //set iterators only for components
            componentIterator.AddFilter_AllLayers();
            componentIterator.AddFilter_Method(TIterationMethod.eProcessAll);

            IPCB_Primitive anObject = componentIterator.FirstPCBObject();
            while (anObject != null)
            {
                // The counting pass exists only to give PercentInit its total before any work is
                // reported.
                NumberOfObjects = NumberOfObjects + 1;
                anObject = componentIterator.NextPCBObject();
            }

            // The total covers components and nets together, and the third pass calls
            // PercentUpdate once per component and once per net, so the bar reaches that total.
            Utils.PercentInit("Scan Nets and Components", NumberOfObjects); //opens progress bar

            //First scanning for existing components parameters, and add them to combobox in order to get from them RefDes and Value.
            List<String> Parameters = new List<string>();

            anObject = componentIterator.FirstPCBObject();
            while (anObject != null)
            {
                if (anObject.GetState_ObjectID() == TObjectId.eComponentObject)
                {
                    IPCB_Component aComponent = (IPCB_Component) anObject;
                    IPCB_Text aText = aComponent.GetState_Name();
                    if (aText != null)
                    {
                        string aStringS = aText.GetState_Text().Trim();
                        // Components with an empty designator or one containing characters invalid
                        // in file names are left out here and in the row pass, so the parameter
                        // list and the rows come from the same components.
                        if (!String.IsNullOrEmpty(aStringS) && aStringS.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                        {
                            // The three built-in names enter the list only once a valid component
                            // is found, so a board without usable components yields an empty
                            // parameter list.
                            if (!Parameters.Contains("DesignItemID")) Parameters.Add("DesignItemID");
                            if (!Parameters.Contains("Description")) Parameters.Add("Description");
                            if (!Parameters.Contains("Comment")) Parameters.Add("Comment");
                            IPCB_PrimitiveParameters ParameterNames = aComponent as IPCB_PrimitiveParameters;
                            // Each distinct parameter name is kept once, across all components, in
                            // order of first appearance until the sort below.
                            for (int ParamIndex = 0; ParamIndex < ParameterNames.Count(); ParamIndex++)
                            {
                                IPCB_Parameter TempParameter = ParameterNames.GetParameterByIndex(ParamIndex);
                                String AParameterName = TempParameter.GetName();
                                if (AParameterName == null) continue;
                                if(!Parameters.Contains(AParameterName))
                                {
                                    Parameters.Add(AParameterName);
                                }
                            }
                        }
                    }
                }
                anObject = componentIterator.NextPCBObject();
            }
            // List.Sort uses the default string comparer, which follows the current culture, en-US
            // at this point.
            Parameters.Sort();
            foreach (var Parameter in Parameters)
            {
                // A single blank entry is placed at the head of ComponentParameters as an empty
                // choice; it is added only while the collection is empty, while every name also
                // gets an unticked checkbox row.
                if (viewModel.ComponentParameters.Count()==0) viewModel.ComponentParameters.Add(" ");
                viewModel.ComponentParameters.Add(Parameter);
                viewModel.ParameterCheckboxes.Add(new CheckboxData {Parameter = Parameter, Checked = false});
            }


            //Second scanning for existing components and add them to model.viewmodel
            //also writing nets parameters to viewmodel
            anObject = componentIterator.FirstPCBObject();
            while (anObject != null)
            {
                //Find nets
                if (anObject.GetState_ObjectID() == TObjectId.eNetObject)
                {
                    // Each net counts as one progress step, matching its share of the total
                    // computed above.
                    Utils.PercentUpdate();
                    IPCB_Net aNet = (IPCB_Net)anObject;
                    var row = new PowerNetRow();
                    row.Name = aNet.GetState_Name();
                    // Routed length is converted from board coordinates to millimetres; an
                    // unrouted net, reporting zero, is stored as 0.0.
                    if (aNet.GetState_RoutedLength() > 0)
                        row.Lenght = EDP.Utils.CoordToMMs(aNet.GetState_RoutedLength());
                    else row.Lenght = 0.0;
                    row.Pins = aNet.GetState_PinCount();
                    viewModel.PowerNets.Add(row);
                    // Every net starts in the unpaired list; CreateNewDiffPairFromNets later
                    // removes both nets of each pair from it.
                    viewModel.PowerNetsWithoutPairs.Add(aNet.GetState_Name());

                    // When PowerRules is still empty, the "(All)" rule is created before the first
                    // net's own rule so it sits at index 0; the rule-edit handler starts its loops
                    // at 1 to skip it.
                    if (viewModel.PowerRules.Count == 0)
                    {
                        var newRow = new NetRuleRow
                        {
                            NetClass = "(All)",
                            Stimulus = viewModel.default_stimulus,
                            InitialDelay = viewModel.default_delay,
                            Frequence = viewModel.default_frequency,
                            DutyCycle = viewModel.default_dutycycle,
                            Crosstalk = viewModel.default_crosstalk

                        };
                        viewModel.PowerRules.Add(newRow);}
                    // Each net gets a rule whose NetClass is the net name, seeded with the current
                    // default stimulus, delay, frequency, duty cycle and crosstalk.
                    var r = new NetRuleRow
                    {
                        NetClass = aNet.GetState_Name(),
                        Stimulus = viewModel.default_stimulus,
                        InitialDelay = viewModel.default_delay,
                        Frequence = viewModel.default_frequency,
                        DutyCycle = viewModel.default_dutycycle,
                        Crosstalk = viewModel.default_crosstalk

                };
                    viewModel.PowerRules.Add(r);
                }

                //Find components
                if (anObject.GetState_ObjectID() == TObjectId.eComponentObject)
                {
                    Utils.PercentUpdate();
                    IPCB_Component aComponent = (IPCB_Component) anObject;
                    if (aComponent.GetState_Name() != null) 
                    {
                        String aStringS = aComponent.GetState_Name().GetState_Text().Trim();
                        if (!String.IsNullOrEmpty(aStringS) && aStringS.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                        {
                            // Keeps letters only, e.g. "R12" becomes "R" and "U3A" becomes "UA";
                            // that string must equal a map entry's Designator exactly for the row
                            // to get T and Type.
                            string designator = new string(aStringS.Where(Char.IsLetter).ToArray());
                            // An ExpandoObject lets board parameters, whose names vary from board
                            // to board, become properties that grid columns bind to by name; the
                            // fixed fields are set first so every row has them.
                            dynamic row = new ExpandoObject();
                            row.RefDes = aStringS;
                            row.Value = "";
                            row.T = "";
                            row.IBIS = "";
                            row.Component = "";
                            row.ComponentList = new ObservableCollection<Component>();
                            row.Type = "";

                            // There is no break, so when several map entries share a designator
                            // the last one decides T and Type.
                            foreach (var MapDesignator in viewModel.MapDesignators)
                            {
                                if (designator == MapDesignator.Designator)
                                {
                                    row.T = MapDesignator.T;
                                    row.Type = MapDesignator.Type;
                                }
                            }
                            // These three keys match the built-in names "DesignItemID",
                            // "Description" and "Comment" under the int_ prefix, so their checkbox
                            // columns find data.
                            row.int_DesignItemID = aComponent.GetState_SourceCompDesignItemID();
                            row.int_Description = aComponent.GetState_SourceDescription();
                            row.int_Comment = aComponent.GetState_Comment().GetState_Text();
                            IPCB_PrimitiveParameters parameters = aComponent as IPCB_PrimitiveParameters;
                            for (int ParamIndex = 0; ParamIndex < parameters.Count(); ParamIndex++)
                            {
                                IPCB_Parameter TempParameter = parameters.GetParameterByIndex(ParamIndex);
                                if (TempParameter.GetName() == null) continue;
                                // Spaces become underscores to form the property key, e.g.
                                // parameter "Part Number" is stored as "int_Part_Number". If two
                                // names give the same key, the first one seen keeps its value.
                                String aParameterName = "int_"+TempParameter.GetName().Replace(' ', '_');
                                String aParameterValue = TempParameter.GetValue();
                                if (!(row as IDictionary<string, object>).ContainsKey(aParameterName))
                                    (row as IDictionary<string, object>).Add(aParameterName, aParameterValue);
                            }
                            // Every row gets a key for every name in the board-wide list, set to
                            // "" when this component lacks it, so an added column never meets a
                            // missing property.
                            foreach (var p in Parameters)
                            {
                                String aParameterName = "int_" + p.Replace(' ', '_');
                                if (!(row as IDictionary<string, object>).ContainsKey(aParameterName))
                                {
                                    (row as IDictionary<string, object>).Add(aParameterName, "");
                                }
                            }
                            viewModel.ComponentsRows.Add(row);
                        }
                    }
                }
                anObject = componentIterator.NextPCBObject();
            }
            // The iterator is released before a new one with a different filter is created for the
            // pair scan.
            pcb.BoardIterator_Destroy(ref componentIterator);

            // Scan for existing differential pairs
            componentIterator = pcb?.BoardIterator_Create();
            componentIterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eDifferentialPairObject));
            componentIterator.AddFilter_AllLayers();
            componentIterator.AddFilter_Method(TIterationMethod.eProcessAll);
            anObject = componentIterator.FirstPCBObject();
            while (anObject != null)
            {
                IPCB_DifferentialPair pair = (IPCB_DifferentialPair)anObject;
                string posName = pair.GetState_PositiveNet().GetState_Name();
                string negName = pair.GetState_NegativeNet().GetState_Name();
                // Board pairs pass through the same check as user-made pairs, so a net already in
                // a pair is not paired twice and both nets leave the unpaired list.
                CreateNewDiffPairFromNets(posName, negName);
                anObject = componentIterator.NextPCBObject();
            }
            pcb.BoardIterator_Destroy(ref componentIterator);

            Utils.PercentFinish();
            // ComponentGrid_OnCustomColumnSort below gives RefDes a prefix-then-number order when
            // the grid asks for custom sorting.
            ComponentGrid.SortBy("RefDes");
        }

        /// <summary>
        /// Rebuilds LayerStack from the board's master stack in stack order, numbering rows 1, 2, 3
        /// by position and storing thickness in mils. Dielectric rows take the board's dielectric
        /// constant and a fixed loss tangent of 0.02; signal layers and internal planes both become
        /// "Metal" rows with Usage "Signal" and leave Er and loss tangent unset.
        /// </summary>
        private void FindLayerStack()
        {
            
            viewModel.LayerStack.Clear();
            // The units box is set to English because every thickness below is converted to mils.
            ComboBoxStackUnits.Text = "English";
            var pcb = DXPHelper.FindPCB();
            if (pcb == null) return;

            IPCB_LayerObjectIterator MasterIterator = pcb.GetState_MasterStack().Iterator();
            var cancontinue = MasterIterator.First();

            while (cancontinue)
            {
                // V7_Layer wraps the layer id so the row kind can be chosen; each row number is
                // the count of rows already added plus one.
                V7_Layer v7Layer = new V7_Layer(MasterIterator.Layer());
                if (v7Layer.IsDielectricLayer())
                {
                    IPCB_DielectricLayer DLayer = (IPCB_DielectricLayer)MasterIterator.LayerObject();
                    LayerStackRow row = new LayerStackRow()
                    {
                        Number = viewModel.LayerStack.Count + 1,
                        LayerName = DLayer.GetState_LayerName(),
                        Type = "Dielectric",
                        Usage = "Substrate",
                        Thickness = EDP.Utils.CoordToMils(DLayer.GetState_DielectricHeight()),
                        Er = DLayer.GetState_DielectricConstant(),
                        LossTangent = 0.02
                    };
                    viewModel.LayerStack.Add(row);
                }
                if (v7Layer.IsSignalLayer())
                {
                    IPCB_SignalLayer ALayer = (IPCB_SignalLayer)MasterIterator.LayerObject();
                    LayerStackRow row = new LayerStackRow();
                    row.Number = viewModel.LayerStack.Count + 1;
                    row.LayerName = ALayer.GetState_LayerName();
                    row.Type = "Metal";
                    row.Usage = "Signal";
                    row.Thickness = EDP.Utils.CoordToMils(ALayer.GetState_CopperThickness());
                    viewModel.LayerStack.Add(row);
                }
                if (v7Layer.InInternalPlanes())
                {
                    IPCB_InternalPlane aLayer = (IPCB_InternalPlane)MasterIterator.LayerObject();
                    LayerStackRow row = new LayerStackRow();
                    row.Number = viewModel.LayerStack.Count + 1;
                    row.LayerName = aLayer.GetState_LayerName();
                    row.Type = "Metal";
                    row.Usage = "Signal";
                    row.Thickness = EDP.Utils.CoordToMils(aLayer.GetState_CopperThickness());
                    viewModel.LayerStack.Add(row);
                }
                cancontinue = MasterIterator.Next();

            }
            // Refreshes the total label and column header for the new rows.
            Update_Thickness();
        }
        
        /// <summary>
        /// After any cell editor in the power-net grid closes, every net row is re-evaluated: a row
        /// is enabled exactly when its Voltage text is non-empty, so clearing a voltage disables
        /// that net.
        /// </summary>
        private void PowerNets_OnHiddenEditor(object sender, EditorEventArgs e)
        {
            foreach (var row in viewModel.PowerNets)
            {
                if (string.IsNullOrEmpty(row.Voltage))
                {
                    row.Enable = false;
                }
                else
                {
                    row.Enable = true;
                }
            }
        }

        /// <summary>
        /// Settings are reread before the dialog so it opens with current files, and again after it
        /// closes so changed folders or BSW.INI feed the maps and IBIS lists; existing component
        /// rows are then re-typed against the possibly changed map.
        /// </summary>
        private void SettingsClick(object sender, RoutedEventArgs e)
       {
            //  Get all values from Settings dialog.
            GetSettings();

            var win = new SettingsPanel(viewModel);
            win.ShowDialog();
            
            GetSettings();
            
            UpdateTypesOfComponentGrid();
            
            if (viewModel.SetupButtonText == "Reset database" &&
                viewModel.bswini != "not found") viewModel.SetupEnabled = true;
        }
        
        /// <summary>
        /// For each row with a usable RefDes, looks up its letter prefix in MapDesignators. A match
        /// with a different T updates T and Type and reconverts Value for the new type; a match
        /// with the same T leaves the row alone; no match clears T, Type and Value. Example: if the
        /// map turns "F" from R to C, row F1 gets T "C" and its Value passed through
        /// ConvertValue("C", ...).
        /// </summary>
        private void UpdateTypesOfComponentGrid() { //Update types of components acording to input map file after every settings have changed

            for (int i=0;i<viewModel.ComponentsRows.Count;i++)
            {
                dynamic row = viewModel.ComponentsRows[i];
                var matched = false;
                string x = row.RefDes;
                if (!string.IsNullOrEmpty(x) && x.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                {
                    string designatorText = new string(x.Where(Char.IsLetter).ToArray());
                    foreach (var component in viewModel.MapDesignators)
                    {
                        if (designatorText == component.Designator)
                        {
                            if (row.T != component.T)
                            {
                                row.T = component.T;
                                row.Type = component.Type;
                                row.Value = ConvertValue(component.T, row.Value);
                            }
                            matched = true;
                        }
                    }

                    if (!matched)
                    {
                        row.T = "";
                        row.Type = "";
                        row.Value = "";
                    }
                }
            }
            // Forces the grid and view to re-read the rows and re-measure after the bulk property
            // changes.
            ComponentGrid.RefreshData();
            ComponentGrid.UpdateLayout();
            ComponentView.UpdateLayout();
        }
        
        private void CalledexLogoClick(object sender, RoutedEventArgs e)
        {
            // Opens the vendor web page through the shell's default browser.
            Process.Start("https://plugin-vendor.example/en/eda/");
        }

        private void HyperlynxLogoClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://plugin-vendor.example/en/hyperlynx-connector/");
        }

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            // Opens the user guide through the shell's default handler for PDF files.
            Process.Start("https://plugin-vendor.example/wp-content/uploads/2020/07/Melnotro-HL-Connector-UserGuide.pdf");
        }

        private void SaveDatabaseClick(object sender, RoutedEventArgs e)
        {
            FullExport("save");
        }

        /// <summary>
        /// Exports into export_folder below the board's directory. The .hyp step runs first and
        /// returns the written file's path, or "No" to stop; .ref and .bud follow, then
        /// UpdateFoldersToINI resyncs IBIS folders with BSW.INI. type "save" opens the folder in
        /// Explorer, "launch" starts bsw.exe on the .hyp file.
        /// </summary>
        private void FullExport(string type)
        {
            var pcb = DXPHelper.FindPCB();
            if (pcb == null) return;
            string brd_dir = Path.GetDirectoryName(pcb.GetState_FileName());
            var info = new DirectoryInfo(Path.Combine(brd_dir, viewModel.export_folder));

            viewModel.hypfile = HyperLynx_Export.HYP(info, viewModel.NameforHYP, viewModel.ValueforHYP);
            // A "No" result ends the export: no .ref or .bud file is written and nothing is
            // opened.
            if (viewModel.hypfile == "No") return;
            HyperLynx_Export.REF(info, viewModel);
            HyperLynx_Export.BUD(info, viewModel);
            UpdateFoldersToINI();
            //Final window
            if (type == "save")
            {
                string Tmp = info.FullName;
                // The folder can be missing only if the export steps did not create it; the user
                // then gets an error instead of an empty Explorer window.
                if (Directory.Exists(Tmp))
                {
                    Process.Start("explorer.exe", Tmp);
                }
                else
                {
                    MessageBox.Show("No found board information. Please pre-setup database", "Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            if (type == "launch")
            {
                // An empty bswexe opens the export folder instead of launching; GetSettings turns
                // a missing executable into "not found", which is not empty and reaches the
                // File.Exists check and its error message.
                if (string.IsNullOrEmpty(viewModel.bswexe))Process.Start("explorer", info.FullName);
                else if (!string.IsNullOrEmpty(viewModel.hypfile))
                {
                    if (File.Exists(viewModel.bswexe))
                    {
                        // The .hyp path is wrapped in quotes so a path with spaces reaches bsw.exe
                        // as one argument.
                        if (File.Exists(viewModel.hypfile))Process.Start(viewModel.bswexe, "\"" + viewModel.hypfile + "\"");
                        else
                        {
                            MessageBox.Show(viewModel.hypfile + "\n\nCan't find the file", "Error",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else MessageBox.Show(viewModel.bswexe + "\n\nCan't find the file bsw.exe of HyperLynx", "Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Reloads IBIS folders from BSW.INI, then shows and at once closes a SettingsPanel on the
        /// view model without waiting for the user, between two GetSettings calls, so the view
        /// model is reread after the panel has run.
        /// </summary>
        private void UpdateFoldersToINI()
        {
            //Get full information about settings folders and compare it with new version of bsw.ini
            Load_IBIS_folder_list(viewModel);
            GetSettings();
            SettingsPanel win = new SettingsPanel(viewModel);
            win.Show();
            win.Close();
            GetSettings();
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event can fire while XAML loads, before the constructor stores viewModel, hence
            // the null check.
            if (viewModel == null) return;
            // Converts every row through board coordinates: switching to Metric reads each stored
            // number as mils and writes millimetres, otherwise reads it as millimetres and writes
            // mils. Example: 10 mils becomes 0.254 mm.
            if (viewModel.layerstackunits == "Metric")
            {
                for (int i = 0; i <= viewModel.LayerStack.Count - 1; i++)
                {
                    viewModel.LayerStack[i].Thickness = EDP.Utils.CoordToMMs(EDP.Utils.MilsToCoord(viewModel.LayerStack[i].Thickness));
                }
            }
            else
            {
                for (int i = 0; i <= viewModel.LayerStack.Count - 1; i++)
                {
                    viewModel.LayerStack[i].Thickness = EDP.Utils.CoordToMils(EDP.Utils.MMsToCoord(viewModel.LayerStack[i].Thickness));
                }
            }
            Update_Thickness();
        }

        /// <summary>
        /// Sums every row's thickness, dielectric and copper alike, in whatever unit the rows hold,
        /// and labels the total and the Thickness column header with " mils" for English, otherwise
        /// " mm". Example: rows 2, 5 and 2 in English show "Total thickness: 9 mils".
        /// </summary>
        private void Update_Thickness()
        {
            double totalThickness = 0;
            foreach (var row in viewModel.LayerStack)
            {
                totalThickness += row.Thickness;
            }
            
            var Tmp = " mm";
            if (viewModel.layerstackunits == "English") Tmp = " mils";
            TotalThickness.Content = "Total thickness: " + totalThickness+Tmp;
            LayerStackTable.Columns["Thickness"].Header = "Thickness,"+Tmp;
            LayerStackTable.RefreshData();
        }
        
        /// <summary>
        /// Handles ticks in the parameter checkbox grid. PostEditor commits the checkbox edit at
        /// once; ticking adds a read-only ComponentGrid column bound to the row's "int_" key,
        /// unticking removes the first column with that field name.
        /// </summary>
        private void GridViewBase_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            (sender as DataViewBase)?.PostEditor();
            
            //Find chosen parameter
            var param = PropertyGrid.GetCellValue(e.RowHandle, "Parameter").ToString();
            var paramname = "int_"+param.Replace(' ', '_');
            // Anything other than boolean true, null included, counts as unticked.
            var value = e.Value is bool chkvalue && chkvalue;
            //If we want to see this parameter then we create new clumn, if not we remove it.
            if (value)
            {
                GridColumn column = new GridColumn();
                column.FieldName = paramname;
                column.Header = param;
                column.ReadOnly = true;
                ComponentGrid.Columns.Add(column);
            }
            else
            {
                // Index 0 doubles as "not found", so a matching column at position 0 is left in
                // place.
                var index = 0;
                foreach (var col in ComponentGrid.Columns)
                {
                    if (col.FieldName == paramname)
                        {
                            index = ComponentGrid.Columns.IndexOf(col);
                            break;
                        }
                }
                //Element with zero index cannot be revomed, so we are not doing it.
                if (index != 0)ComponentGrid.Columns.RemoveAt(index);
            }
        }

        /// <summary>
        /// The button caption, set by ComponentGrid_SelectionChanged, picks the scope: with nothing
        /// selected every row's Value, IBIS and Component are cleared, otherwise only the selected
        /// rows. ComponentList, T and Type are kept.
        /// </summary>
        private void ClearTable(object sender, RoutedEventArgs e)
        {

            if (ClearButton.Content.ToString() == "Clear All Table")
            {
                foreach (dynamic row in viewModel.ComponentsRows)
                {
                    row.Value = "";
                    row.IBIS = "";
                    row.Component = "";
                }
            }

            if (ClearButton.Content.ToString() == "Clear Selected Rows")
            {
                foreach (var x in ComponentGrid.SelectedItems)
                {
                    // Selected items are the ExpandoObject rows, which can be written through
                    // their IDictionary view by key.
                    IDictionary<string, object> byName = (IDictionary<string, object>)x;
                    byName["Value"] = "";
                    byName["IBIS"] = "";
                    byName["Component"] = "";
                }
            }
        }
        //Reset check boxes for columns for components
        private void UncheckAll(object sender, RoutedEventArgs e)
        {
            // Clears the backing CheckboxData first; the grid cells are also cleared below through
            // the grid itself.
            foreach (var checkbox in viewModel.ParameterCheckboxes)
            {
                checkbox.Checked = false;
            }
            // Columns from index 5 onward are treated as added parameter columns and removed from
            // the end backwards, so the first five columns stay.
            for (var i = ComponentGrid.Columns.Count-1;i>=5;i--)
            {
                ComponentGrid.Columns.RemoveAt(i);
            }
            for (var index = 0; index < PropertyGrid.VisibleRowCount; index++)
            {
                var rowhandle = PropertyGrid.GetRowHandleByVisibleIndex(index);
                var check = (bool)PropertyGrid.GetCellValue(rowhandle, "Checked");
                
                if (check)
                {
                    PropertyGrid.SetCellValue(rowhandle, "Checked", false);
                }
            }
            ComponentGrid.UnselectAll();
            PropertyGrid.RefreshData();
        }

        // ORDINARY NETS //
        private void NetsListViewChanged(object sender, RoutedEventArgs e)
        {
            // Enable the 'Create diff pair' button when two ordinary nets are selected
            AddPairButton.IsEnabled = NetsListView.SelectedItems.Count == 2;
        }

        // DIFFERENTIAL PAIRS //

        private void DifferentialPairsListChanged(object sender, RoutedEventArgs e)
        {
            // Enable the 'Remove diff pair' and 'Swap pair' button when at least one pair is selected
            RemovePairsButton.IsEnabled = DifferentialPairsList.SelectedItems.Count > 0;
            // Swap needs a selection just as removal does, so both buttons follow the same count.
            SwapPairButton.IsEnabled = DifferentialPairsList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// The first selected net becomes the positive net and the second the negative, in
        /// selection order; SwapPairButtonClick can reverse them afterwards.
        /// </summary>
        private void AddPairButtonClick(object sender, RoutedEventArgs e)
        {
            if (NetsListView.SelectedItems.Count == 2)
                CreateNewDiffPairFromNets((string)NetsListView.SelectedItems[0], (string)NetsListView.SelectedItems[1]);
        }

        private void RemovePairsButtonClick(object sender, RoutedEventArgs e)
        {
            // Selected pairs are copied into a list first because removing them from
            // DifferentialPairs changes SelectedItems while it would be enumerated.
            var toberemoved = new List<string>();
            foreach (string pair in DifferentialPairsList.SelectedItems) toberemoved.Add((string)pair);
            foreach (var pair in toberemoved)
            {
                viewModel.DifferentialPairs.Remove(pair);
                // Each "A <-> B" string is split back into A and B, which return to the unpaired
                // list; the filter's backing list gets them too, but only while it is in use
                // (non-empty).
                string[] subs = pair.Split(new[] { " <-> " }, StringSplitOptions.None);
                foreach (string sub in subs)
                {
                    viewModel.PowerNetsWithoutPairs.Add(sub);
                    if (viewModel.PowerNetsWithoutPairsFiltered.Count != 0)
                        viewModel.PowerNetsWithoutPairsFiltered.Add(sub);
                }
            }
            toberemoved.Clear();
        }

        private void SwapPairButtonClick(object sender, RoutedEventArgs e)
        {
            var toBeSwap = new List<string>();
            // The selection is copied first for the same reason as in removal; each "P <-> N" is
            // removed and re-added as "N <-> P" at the end of the list.
            foreach (string pair in DifferentialPairsList.SelectedItems) toBeSwap.Add(pair);
            foreach (var pair in toBeSwap)
            {
                viewModel.DifferentialPairs.Remove(pair);
                string[] subs = pair.Split(new[] { " <-> " }, StringSplitOptions.None);
                if (subs.Count() > 1)
                    viewModel.DifferentialPairs.Add(subs[1] + " <-> " + subs[0]);
            }
        }

        /// <summary>
        /// Pairs are stored as "positive &lt;-&gt; negative" strings; e.g. nets USB_P and USB_N
        /// give "USB_P &lt;-&gt; USB_N".
        /// </summary>
        private void CreateNewDiffPairFromNets(string pos_net, string neg_net)
        {
            string newpair = pos_net + " <-> " + neg_net;
            foreach (string pair in viewModel.DifferentialPairs)
            {
                // A new pair is refused when either net is already one of the nets of an existing
                // pair.
                string[] subs = pair.Split(new[] { " <-> " }, StringSplitOptions.None);
                if (subs.Contains(pos_net) || subs.Contains(neg_net))
                    return;
            }

            viewModel.DifferentialPairs.Add(newpair);
            // The two nets of the new pair are removed from the unpaired nets. The loop runs
            // backwards so RemoveAt does not shift entries still to be visited.
            for (int index = viewModel.PowerNetsWithoutPairs.Count - 1; index >= 0; index--)
            {
                if (viewModel.PowerNetsWithoutPairs[index] == pos_net || viewModel.PowerNetsWithoutPairs[index] == neg_net)
                    viewModel.PowerNetsWithoutPairs.RemoveAt(index);
            }

            // The filter's backing list gets the same removal, so clearing the filter later does
            // not bring the paired nets back.
            for (int index = viewModel.PowerNetsWithoutPairsFiltered.Count - 1; index >= 0; index--)
            {
                if (viewModel.PowerNetsWithoutPairsFiltered[index] == pos_net || viewModel.PowerNetsWithoutPairsFiltered[index] == neg_net)
                    viewModel.PowerNetsWithoutPairsFiltered.RemoveAt(index);
            }
        }

        // SETUP EXPORT FOLDER AND LAUNCH HYPERLYNX //
        private void LaunchButtonClick(object sender, RoutedEventArgs e)
        {
            // Same export as saving, but the final step starts bsw.exe on the written .hyp file.
            FullExport("launch");
        }


        // Get settings //
        public void GetSettings()
        {
            
            // The two IBIS lists and the pair wildcards are cleared before rebuilding, so a reread
            // never duplicates entries.
            viewModel.IBISList.Clear();
            viewModel.IBISList2.Clear();
            viewModel.DefaultsDifferentialPairs.Clear();
            var settingsPath = viewModel.default_settingsini;	//	Folder with default settings file...
            if (File.Exists(settingsPath))
            {
                // The default settings file is read as key=value lines: the [SETTINGS] header and
                // any other bracketed line are skipped, blank keys or values are ignored, and only
                // export_folder and default_mentor_folder are used. Keys are matched untrimmed,
                // and the value is the untrimmed text between the first and any second '='.
                String[] AllLinesInFile = File.ReadAllLines(settingsPath);
                foreach (string Line in AllLinesInFile)
                {
                    if (Line != "[SETTINGS]")
                    {
                        if (Line.Contains("[") && Line.Contains("]"))
                        {
                            continue;
                        }
                        string[] Parts = Line.Split('=');
                        if (Parts.Count() > 1)
                        {
                            if (Parts[0].Trim() == "" || Parts[1].Trim() == "")
                            {
                                continue;
                            }
                            if (Parts[0] == "export_folder") viewModel.export_folder = Parts[1];
                            if (Parts[0] == "default_mentor_folder")
                            {
                                // The install folder is searched without the version dialog, so
                                // with several bsw.exe copies the first one found is taken; the
                                // returned flag is not used.
                                var res = CheckHyperLynxInstall(viewModel, Parts[1], false);
                            }
                        }
                    }
                }
            }

            // Order matters: IBIS folders must be known before scanning them for .ibs files, and
            // all these readers use the bswini path that CheckHyperLynxInstall found just above.
            Load_IBIS_folder_list(viewModel);
            CreateIBISModels(viewModel);
            Load_Mappings(viewModel);
            Load_DifferentialPairs(viewModel);
            // Missing paths become the literal "not found", which later File.Exists checks still
            // treat as absent.
            if (!File.Exists(viewModel.bswexe)) viewModel.bswexe = "not found";
            if (!File.Exists(viewModel.winibis)) viewModel.winibis = "not found";
            if (!File.Exists(viewModel.bswini)) viewModel.bswini = "not found";
            // Launch needs both a finished setup, shown by the button caption, and an existing
            // bsw.exe.
            viewModel.LaunchEnabled = viewModel.SetupButtonText == "Reset Database" && File.Exists(viewModel.bswexe);
        }

        /// <summary>
        /// Collects .ibs files from each enabled folder in ibis_folder_list. A key ending in
        /// "library" requests a recursive search: the suffix is cut off to get the folder and all
        /// subfolders are searched; other folders are searched at top level only. Example: key
        /// "C:\Modelslibrary" searches "C:\Models" and everything below it.
        /// </summary>
        void CreateIBISModels(HyperLynxConnectorViewModel viewModel)
        {
            string[] FileList = new string[] { };
            foreach (var pair in viewModel.ibis_folder_list)
            {
                if (pair.Value)
                {
                    var folder = pair.Key;
                    var searchoption = SearchOption.TopDirectoryOnly;
                    if (folder.EndsWith(@"library"))
                    {
                        folder = folder.Substring(0, folder.Length - @"library".Length);
                        searchoption = SearchOption.AllDirectories;
                    }

                    if (Directory.Exists(folder))
                    {
                        IEnumerable<string> filenames = Directory.EnumerateFiles(folder, "*.ibs", searchoption);
                        // Distinct drops a full path reached again through another folder entry.
                        FileList = FileList.Concat(filenames).Distinct().ToArray();
                    }
                }
            }

            // Files are ordered by name without extension and only the first file of each name is
            // kept, so a model name maps to one path. IBISList2 holds the same entries behind one
            // leading blank row for the dropdown.
            var sorted = FileList.OrderBy(i => Path.GetFileNameWithoutExtension(i));
            foreach (string file in sorted)
            {
                bool exist = false;
                var name = Path.GetFileNameWithoutExtension(file);
                foreach (IBISRow row_IBIS in viewModel.IBISList)
                {
                    if (row_IBIS.Name == name)
                    {
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                {
                    if (viewModel.IBISList2.Count == 0)
                        viewModel.IBISList2.Add( new IBISRow { Name = "", Path = ""});
                    viewModel.IBISList.Add(new IBISRow { Name = name, Path = file});
                    viewModel.IBISList2.Add(new IBISRow { Name = name, Path = file});
                }
            }
        }
        
        /// <summary>
        /// Searches the given folder tree for bsw.exe. One copy is used directly; with several, the
        /// user picks one in SelectHyperLynx when showversiondialog is true (cancelling chooses
        /// none), otherwise the first enumerated copy is taken. A chosen file sets bswexe and
        /// hyperlynx_folder, and returns true; otherwise the result is false.
        /// </summary>
        internal static bool CheckHyperLynxInstall(HyperLynxConnectorViewModel viewModel,string folder, bool showversiondialog)
        {
            var push = "";
            if (!Directory.Exists(folder)) return false;
            IEnumerable<string> filenames = Directory.EnumerateFiles(folder, "bsw.exe", SearchOption.AllDirectories);
            List<string> files = new List<string>();
            foreach (string Filename in filenames)
            {
                files.Add(Filename);
            }
            if (files.Count > 1)
            {
                if (showversiondialog)
                {
                    SelectHyperLynx win = new SelectHyperLynx(files);
                    if (win.ShowDialog() == true)
                    {
                        push = win.Path;
                    }
                }
                else push = files[0].ToString();
            }

            if (files.Count == 1)
            {
                push = files[0].ToString();
            }
            var executableFound = false;
            if (!string.IsNullOrEmpty(push))
            {
                // After a choice the WinIbis.exe and BSW.INI searches run under the chosen
                // executable's folder rather than the whole given tree.
                folder = Path.GetDirectoryName(push);
                viewModel.bswexe = push;
                executableFound = true;
                viewModel.hyperlynx_folder = folder;
            }

            // When several copies exist the last one enumerated is kept; with none, the previous
            // value stays.
            filenames = Directory.EnumerateFiles(folder, "WinIbis.exe", SearchOption.AllDirectories);
            foreach(string Filename in filenames)
            {
                viewModel.winibis = Filename;
            }
        
            filenames = Directory.EnumerateFiles(folder, "BSW.INI", SearchOption.AllDirectories);
            foreach(string Filename in filenames)
            {
                viewModel.bswini = Filename;
            }

            if (executableFound) return true;
            return false;
        }
        
        /// <summary>
        /// Reads [BSW_REF_DESIG_MAP] from BSW.INI when it exists, else from settings_path: lines
        /// after the header up to the next line holding both brackets, each "prefix=code" becoming
        /// a row. Codes 0 and 3 give T "IC", 1 "R", 2 "C", 4 "L", 6 "BD", 9 "TP"; other codes leave
        /// T unassigned. Example: "R=1" gives Designator "R", Type "1", T "R".
        /// </summary>
        public static void Load_Mappings(HyperLynxConnectorViewModel viewModel)
        {
            viewModel.MapDesignators.Clear();
            String SettingsPath = viewModel.settings_path;
            if (File.Exists(viewModel.bswini)) SettingsPath = viewModel.bswini;
            if (File.Exists(SettingsPath))
            {
                String[] AllLinesInFile = File.ReadAllLines(SettingsPath);
                int Index = 0;
                // If the header is absent, Index ends equal to the line count, the loop below
                // never runs, and the built-in defaults apply.
                foreach (string Line in AllLinesInFile)
                {
                    //First - finding line with [BSW_REF_DESIG_MAP]
                    if (Line == "[BSW_REF_DESIG_MAP]")
                    {
                        break;
                    }
                    Index = Index + 1;
                }
                // Other lines with parameters
                int Index_Line = Index + 1;
                while (Index_Line < AllLinesInFile.Length)
                {
                    if (AllLinesInFile[Index_Line].Contains("[") && AllLinesInFile[Index_Line].Contains("]"))
                    {
                        //if new paramter or [END_OF_FILE] done.
                        break;
                    }
                    string[] Parts = AllLinesInFile[Index_Line].Split('=');
                    if (Parts.Count() > 1)
                    {
                        if (Parts[0].Trim() != "" && Parts[1].Trim() != "")
                        {
                            MapDesignatorRow row = new MapDesignatorRow();
                            row.Designator = Parts[0].Trim();
                            row.Type = Parts[1].Trim();
                            if (row.Type == "0") row.T = "IC";
                            if (row.Type == "1") row.T = "R";
                            if (row.Type == "2") row.T = "C";
                            if (row.Type == "4") row.T = "L";
                            if (row.Type == "6") row.T = "BD";
                            if (row.Type == "3") row.T = "IC";
                            if (row.Type == "9") row.T = "TP";
                            viewModel.MapDesignators.Add(row);
                        }
                    }

                    Index_Line = Index_Line + 1;
                }
            }
            // Add defaults when the settings file holds no designator map
            if (viewModel.MapDesignators.Count == 0)
            {
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "BD", Type = "6", T = "BD"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "C", Type = "2", T = "C"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "D", Type = "0", T = "IC"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "IC", Type = "0", T = "IC"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "F", Type = "1", T = "R"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "R", Type = "1", T = "R"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "L", Type = "4", T = "L"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "J", Type = "3", T = "IC"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "L", Type = "4", T = "L"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "U", Type = "0", T = "IC"});
                viewModel.MapDesignators.Add(new MapDesignatorRow { Designator = "TP", Type = "9", T = "TP"});
            }
        }

        /// <summary>
        /// Same section scan as Load_Mappings, for [DIFF_PAIR_WILDCARDS]; only the untrimmed text
        /// after the first '=' of each entry is kept and the keys are dropped.
        /// </summary>
        internal static void Load_DifferentialPairs (HyperLynxConnectorViewModel viewModel)
        {
            viewModel.DefaultsDifferentialPairs.Clear();
            var settingsPath = viewModel.settings_path;
            if (File.Exists(viewModel.bswini)) settingsPath = viewModel.bswini;
            if (File.Exists(settingsPath))
            {
                var linesInFile = File.ReadAllLines(settingsPath);
                var index = 0;
                foreach (var line in linesInFile)
                {
                    //First - finding line with [DIFF_PAIR_WILDCARDS]
                    if (line == "[DIFF_PAIR_WILDCARDS]")
                    {
                        break;
                    }
                    index = index + 1;
                }
                // Other lines with parameters
                var indexLine = index + 1;
                while (indexLine < linesInFile.Length)
                {
                    if (linesInFile[indexLine].Contains("[") && linesInFile[indexLine].Contains("]"))
                    {
                        break;
                    }
                    var parts = linesInFile[indexLine].Split('=');
                    if (parts.Count() > 1)
                    {
                        if (parts[0].Trim() != "" && parts[1].Trim() != "")
                        {
                            viewModel.DefaultsDifferentialPairs.Add(parts[1]);
                        }
                    }
                    indexLine = indexLine + 1;
                }
            }
        }
        /// <summary>
        /// Reads [BSW_LIBRARY] entries whose key contains "ModLibPath"; the value is split on
        /// commas into folder and flag, flag "1" enabling the folder. A line ending in "library"
        /// gets that word appended to the key, which CreateIBISModels reads as a recursive search.
        /// Example: "ModLibPath1=C:\Models,1,library" yields enabled key "C:\Modelslibrary". The
        /// first entry for a path wins.
        /// </summary>
        public static void Load_IBIS_folder_list(HyperLynxConnectorViewModel viewModel)
        {
            viewModel.ibis_folder_list.Clear();
            String SettingsPath = viewModel.settings_path;
            if (File.Exists(viewModel.bswini)) SettingsPath = viewModel.bswini;
            if (File.Exists(SettingsPath))
            {
                String[] AllLinesInFile = File.ReadAllLines(SettingsPath);
                int Index = 0;
                foreach (string Line in AllLinesInFile)
                {
                    //First stage finding line with entry [BSW_LIBRARY]
                    if (Line == "[BSW_LIBRARY]")
                    {
                        break;
                    }
                    Index = Index + 1;
                }

                //Other lines with parameters.
                int Index_Line = Index + 1;
                while (Index_Line < AllLinesInFile.Length)
                {
                    if (AllLinesInFile[Index_Line].Contains("[") && AllLinesInFile[Index_Line].Contains("]"))
                    {
                        //if new paramter or [END_OF_FILE] done.
                        break;
                    }

                    string[] Parts = AllLinesInFile[Index_Line].Split('=');
                    if (Parts.Count() > 1)
                    {
                        if (Parts[0].Trim() != "" && Parts[1].Trim() != "")
                        {
                            if (Parts[0].Contains("ModLibPath"))
                            {
                                var PartsOfParts = Parts[1].Split(',');
                                // Entries with no comma are skipped, since the enabled flag must
                                // follow the folder.
                                if (PartsOfParts.Count() > 1)
                                {
                                    var path = PartsOfParts[0];
                                    bool chk = false;
                                    if (PartsOfParts[1] == "1") chk = true;
                                    if (AllLinesInFile[Index_Line].EndsWith(@"library")) path += @"library";
                                    if (!viewModel.ibis_folder_list.ContainsKey(path))
                                        viewModel.ibis_folder_list.Add(path, chk);
                                }
                            }
                        }
                    }

                    Index_Line = Index_Line + 1;
                }
            }
        }

        /// <summary>
        /// Two modes, chosen by the focused row. Editing a named rule copies the new value into
        /// every selected rule with the same NetClass. Editing the "(All)" rule changes every other
        /// rule whose value equals the old one, leaving individually changed rules alone, then
        /// stores the new default for rules created later. Example: all rules at 10 except one at
        /// 25; changing (All) to 20 moves the tens to 20 and keeps 25.
        /// </summary>
        private void GridViewBase_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var oldv = e.OldValue;
            var newv = e.Value;
            var column = e.Column.FieldName;
            if (NetRulesTable.GetFocusedRowCellValue("NetClass").ToString() != "(All)")
            {
                //for special net class change value's only in the row
                foreach (int rowIndex in NetRulesTable.GetSelectedRowHandles())
                {
                    var valueClass = NetRulesTable.GetCellValue(rowIndex, "NetClass").ToString();
                    // Starts at 1 to skip the "(All)" rule at index 0.
                    for (int i = 1; i < viewModel.PowerRules.Count; i++)
                    {
                        if (viewModel.PowerRules[i].NetClass == valueClass)
                        {
                            switch (column)
                            {
                                case "InitialDelay":
                                    viewModel.PowerRules[i].InitialDelay = newv.ToString();
                                    break;

                                case "Stimulus":
                                    viewModel.PowerRules[i].Stimulus = newv.ToString();
                                    break;

                                case "Frequence":
                                    viewModel.PowerRules[i].Frequence = Convert.ToDouble(newv);
                                    break;

                                case "DutyCycle":
                                    viewModel.PowerRules[i].DutyCycle = Convert.ToDouble(newv);
                                    break;

                                case "Crosstalk":
                                    viewModel.PowerRules[i].Crosstalk = Convert.ToDouble(newv);
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Matching on the old value is what keeps rules edited on their own from being
                // pulled along by an "(All)" change.
                for (int i = 1; i < viewModel.PowerRules.Count; i++)
                {
                    //change all net rules if they had the same value set and look like all classes change values together
                    switch (column)
                    {
                        case "InitialDelay":
                            if (viewModel.PowerRules[i].InitialDelay == oldv.ToString())
                            {
                                viewModel.PowerRules[i].InitialDelay = newv.ToString();
                            }

                            break;

                        case "Stimulus":
                            if (viewModel.PowerRules[i].Stimulus == oldv.ToString())
                            {
                                viewModel.PowerRules[i].Stimulus = newv.ToString();
                            }

                            break;

                        case "Frequence":
                            if (viewModel.PowerRules[i].Frequence == Convert.ToDouble(oldv))
                            {
                                viewModel.PowerRules[i].Frequence = Convert.ToDouble(newv);
                            }

                            break;

                        case "DutyCycle":
                            if (viewModel.PowerRules[i].DutyCycle == Convert.ToDouble(oldv))
                            {
                                viewModel.PowerRules[i].DutyCycle = Convert.ToDouble(newv);
                            }

                            break;

                        case "Crosstalk":
                            if (viewModel.PowerRules[i].Crosstalk == Convert.ToDouble(oldv))
                            {
                                viewModel.PowerRules[i].Crosstalk = Convert.ToDouble(newv);
                            }

                            break;
                    }
                }

                switch (column)
                {
                    case "InitialDelay":
                        viewModel.default_delay = newv.ToString();
                        break;
                    case "Stimulus":
                        viewModel.default_stimulus = newv.ToString();
                        break;
                    case "Frequence":
                        viewModel.default_frequency = Convert.ToDouble(newv);
                        break;
                    case "DutyCycle":
                        viewModel.default_dutycycle = Convert.ToDouble(newv);
                        break;
                    case "Crosstalk":
                        viewModel.default_crosstalk = Convert.ToDouble(newv);
                        break;
                }
            }
        }

        private void ComponentGrid_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only RefDes is sorted here; other columns keep the grid's own comparison because
            // Handled stays false.
            if (e.Column.FieldName != "RefDes") return;
            string str1 = (string)e.Value1;
            string str2 = (string)e.Value2;
            e.Result = this.CompareDes(str1, str2);
            e.Handled = true;
        }


        /// <summary>
        /// Orders by letter prefix, then by number, so "R2" comes before "R10", unlike plain text
        /// order. The result is 1 when either designator does not start with optional letters
        /// followed by digits.
        /// </summary>
        private int CompareDes(string des1, string des2)
        {
            if (!GetDesignator(des1, out var alpha1, out var numeric1) || !GetDesignator(des2, out var alpha2, out var numeric2))
                return 1;
            int prefixOrder = string.Compare(alpha1, alpha2, StringComparison.OrdinalIgnoreCase);
            return alpha1 != alpha2 ? prefixOrder : (numeric1 < numeric2 ? -1 : (numeric1 > numeric2 ? 1 : 0));
        }

        /// <summary>
        /// Preview filter on the value box: a keystroke is kept if its last character is a digit,
        /// if it is the first '.', or if it is one of the multiplier letters p, n, u, K, M, m typed
        /// after some text; anything else is swallowed by setting Handled. Example: "4", "7", "n"
        /// gives "47n"; a leading "n" or a second "." is rejected.
        /// </summary>
        private void ValuesAssign(object sender, TextCompositionEventArgs e)
        {
            var dot = false;
            var mark = false;
            if (e.Text == "." && !((TextBox)sender).Text.Contains(".")) dot = true;
            if ((e.Text == "p" || e.Text == "n" || e.Text == "u" || e.Text == "K" || e.Text == "M" || e.Text == "n" ||
                 e.Text == "m") && ((TextBox)sender).Text != "") mark = true;
            if (!char.IsDigit(e.Text, e.Text.Length - 1) && !dot && !mark)
                e.Handled = true;
        }

        private void AssignButtonClick(object sender, RoutedEventArgs e)
        {
            var selection = ComponentGrid.SelectedItems;
            var assignValue = AssignTextBox.Text;
            // Empty or whitespace-only input leaves every row unchanged.
            if (string.IsNullOrEmpty(assignValue.Trim())) return;
            foreach (var x in selection)
            {
                IDictionary<string, object> byName = (IDictionary<string, object>)x;
                // Each selected row's Value is converted by that row's own T.
                byName["Value"] = ConvertValue(byName["T"].ToString(), assignValue);
            }
        }

        /// <summary>
        /// Reads the .ref file of an earlier export, named after the board with ".ref" in the
        /// export folder. Each line is split on commas: two fields set Value, e.g. "R1, 10K"; three
        /// fields set IBIS with ".ibs" removed, rebuild that row's component choices, then set
        /// Component. Only the first row with the RefDes changes, and lines with another field
        /// count are ignored.
        /// </summary>
        void Get_REF_file()
        {
            var pcb = IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(DXPHelper.PcbServer);
            if (pcb == null) return;
            String Board_Path = Path.Combine(Path.GetDirectoryName(pcb.GetState_FileName()), viewModel.export_folder);
            var refFile = Path.Combine(Board_Path, Path.GetFileNameWithoutExtension(pcb.GetState_FileName()) + ".ref");
            if (!File.Exists(refFile)) return;
            var lines = File.ReadAllLines(refFile);
            foreach (var line in lines)
            {
                var s = line.Split(',');
                foreach (dynamic row_BD in viewModel.ComponentsRows)
                {
                    if (row_BD.RefDes == s[0].Trim())
                    {
                        
                        if (s.Count() == 2)
                        {
                            row_BD.Value = s[1].Trim();
                            break;
                        }
                        else if (s.Count() == 3)
                        {
                            try
                            {
                                string ibis_name = s[1].Replace(".ibs", "").Trim();
                                string component_name = s[2].Trim();
                                row_BD.IBIS = ibis_name;
                                IDictionary<string, object> rowdic = row_BD;
                                // SetComponentCell blanks Component and then picks the model's
                                // first component, so the file's Component must be written after
                                // it to stick.
                                SetComponentCell(rowdic, ibis_name);
                                row_BD.Component = component_name;
                            }
                            catch
                            {
                            }
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Overlays four sections of the earlier .bud file: SUPPLIES sets net voltages, STACKUP
        /// replaces the layer stack, NET_RULES updates rules, DIFF_PAIR_CANDIDATES adds pairs. Each
        /// section runs from the line containing its "{NAME" tag to the next line containing "}",
        /// or to the end of the file when none follows.
        /// </summary>
        void Get_BUD_file_for_nets()
        {
            var pcb = IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(DXPHelper.PcbServer);
            if (pcb == null) return;
            String Board_Path = Path.Combine(Path.GetDirectoryName(pcb.GetState_FileName()), viewModel.export_folder);
            var budFile = Path.Combine(Board_Path, Path.GetFileNameWithoutExtension(pcb.GetState_FileName()) + ".bud");
            if (!File.Exists(budFile)) return;
            string[] maps = File.ReadAllLines(budFile);
            //READ THE SUPPLIES
            int index = 0;
            int begin = 0;
            int end = 0;
            foreach (var line in maps)
            {
                if (line.Contains("{SUPPLIES"))
                    begin = index;
                if (begin != 0)
                {
                    if (line.Contains("}"))
                    {
                        end = index;
                        break;
                    }
                }
                index++;
            }

            if (end == 0) end = maps.Count();
            for (int i = begin + 1; i < end; i++)
            {
                string Net = "";
                string Val = "";
                // A supply line is split on spaces into KEY=VALUE tokens; e.g. "NAME=VCC VAL=3.3"
                // sets the VCC row's Voltage to "3.3" and enables it. Lines missing either token,
                // or naming an unknown net, change nothing.
                var splits = maps[i].Split(' ');
                foreach (var s in splits)
                {
                    var ssplit = s.Trim().Split('=');
                    if (ssplit.Count() < 2) continue;
                    if (ssplit[0] == "NAME") Net = ssplit[1];
                    if (ssplit[0] == "VAL") Val = ssplit[1];
                }

                if (Net != "" && Val != "")
                {
                    foreach (var r in viewModel.PowerNets)
                    {
                        if (r.Name == Net)
                        {
                            r.Voltage = Val;
                            r.Enable = true;
                            break;
                        }
                    }
                }
            }

            //READ THE STACKUP
            index = 0;
            begin = 0;
            end = 0;
            ComboBoxStackUnits.Text = "Metric";
            foreach (var line in maps)
            {
                if (line.Contains("{STACKUP"))
                    begin = index;
                if (begin != 0)
                {
                    if (line.Contains("}"))
                    {
                        end = index;
                        break;
                    }
                }
                index++;
            }

            if (end == 0) end = maps.Count();

            if (begin != 0)
            {
                // The stack read from the board is discarded only when a STACKUP section exists;
                // each SIGNAL, PLANE or DIELECTRIC line then adds a row numbered by position.
                viewModel.LayerStack.Clear();
                for (int i = begin + 1; i < end; i++)
                {
                    // The outer parentheses are trimmed and the line is split on single spaces outside
                    // double quotes into KEY=VALUE tokens. The first token is the record kind.
                    var splits = Regex.Split(maps[i].Trim(new char[] {'(', ')'}), " (?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                    // Example: (SIGNAL T=0.0014 L="Top Layer") gives the tokens SIGNAL, T=0.0014
                    // and L="Top Layer"; the quotes are trimmed from the name and the thickness is
                    // stored as 1.4.
                    if (splits[0] == "SIGNAL" || splits[0] == "PLANE")
                    {
                        LayerStackRow row = new LayerStackRow();

                        var layer_name = "";
                        // A missing or unparsable T keeps this 1.0, which the scaling below turns
                        // into 1000.
                        double thickness = 1.0;
                        var layer_type = "Signal";
                        if (splits[0] == "PLANE") layer_type = "Plane";

                        foreach (var s in splits)
                        {
                            var ssplit = s.Trim().Split('=');
                            if (ssplit[0] == "L") layer_name = ssplit[1].Trim('\"');
                            if (ssplit[0] == "T")
                            {
                                Thread.CurrentThread.CurrentCulture =
                                    System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                                var Tstr = ssplit[1];
                                try
                                {
                                    thickness = double.Parse(Tstr,
                                        System.Globalization.NumberStyles.AllowLeadingWhite |
                                        System.Globalization.NumberStyles.AllowTrailingWhite |
                                        System.Globalization.NumberStyles.AllowLeadingSign |
                                        System.Globalization.NumberStyles.AllowTrailingSign |
                                        System.Globalization.NumberStyles.AllowDecimalPoint |
                                        System.Globalization.NumberStyles.AllowThousands |
                                        System.Globalization.NumberStyles.AllowExponent);
                                }
                                catch
                                {
                                }
                            }
                        }

                        row.Number = viewModel.LayerStack.Count + 1;
                        row.LayerName = layer_name;
                        row.Type = "Metal";
                        row.Usage = layer_type;
                        // The file value is multiplied by 1000 before it is stored.
                        row.Thickness = thickness * 1000; //all in mils
                        viewModel.LayerStack.Add(row);
                    }

                    if (splits[0] == "DIELECTRIC")
                    {
                        LayerStackRow row = new LayerStackRow();

                        var layer_name = "";
                        double thickness = 0.0;
                        double Er = 0.0;
                        double LossTang = 0.0;

                        foreach (var s in splits)
                        {
                            Thread.CurrentThread.CurrentCulture =
                                System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                            var ssplit = s.Trim().Split('=');
                            if (ssplit[0] == "L") layer_name = ssplit[1].Trim('\"');
                            // TryParse leaves 0 when a value is missing or malformed, so such a
                            // dielectric gets zero thickness, Er or loss tangent.
                            if (ssplit[0] == "T") double.TryParse(ssplit[1], out thickness);
                            if (ssplit[0] == "ER") double.TryParse(ssplit[1], out Er);
                            if (ssplit[0] == "LT") double.TryParse(ssplit[1], out LossTang);
                        }

                        row.Number = viewModel.LayerStack.Count + 1;
                        row.LayerName = layer_name;
                        row.Type = "Dielectric";
                        row.Usage = "Substrate";
                        row.Thickness = thickness * 1000;
                        row.Er = Er;
                        row.LossTangent = LossTang;
                        viewModel.LayerStack.Add(row);
                    }
                }
            }

            Update_Thickness();

            //READ THE NET RULES
            index = 0;
            begin = 0;
            end = 0;
            foreach (var line in maps)
            {
                if (line.Contains("{NET_RULES"))
                    begin = index;
                if (begin != 0)
                {
                    if (line.Contains("}"))
                    {
                        end = index;
                        break;
                    }
                }
                index++;
            }

            if (end == 0) end = maps.Count();
            if (begin != 0)
            {
                for (int i = begin + 1; i < end; i++)
                {
                    // Splitting on double quotes puts the class name at index 1, e.g. a line with
                    // C = "VCC" yields "VCC"; lines without a quoted name are skipped.
                    var net_classes = maps[i].Split('\"');
                    if (net_classes.Count() > 2)
                    {
                        var splits = maps[i].Trim(new char[] {'(', ')'}).Split(' ');
                        // Each line starts from the current defaults, so keys it lacks keep their
                        // default values.
                        var stimulus = viewModel.default_stimulus;
                        var delay = viewModel.default_delay;
                        double dutycycle = viewModel.default_dutycycle;
                        double frequence = viewModel.default_frequency;
                        double crosstalk = viewModel.default_crosstalk;
                        foreach (var s in splits)
                        {
                            var ssplit = s.Trim().Split('=');
                            if (ssplit.Count() == 2)
                            {
                                Thread.CurrentThread.CurrentCulture =
                                    System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                                if (ssplit[0] == "STIMULUS") stimulus = ssplit[1];
                                if (ssplit[0] == "STIM_DUTY") double.TryParse(ssplit[1], out dutycycle);
                                if (ssplit[0] == "STIM_FREQ")
                                {
                                    // STIM_FREQ is divided by one million, e.g. 25000000 becomes
                                    // 25.
                                    if (double.TryParse(ssplit[1], out var freq))
                                        frequence = freq / 1000000;
                                }

                                if (ssplit[0] == "STIM_DELAY")
                                {
                                    if (double.TryParse(ssplit[1],
                                        System.Globalization.NumberStyles.AllowLeadingWhite |
                                        System.Globalization.NumberStyles.AllowTrailingWhite |
                                        System.Globalization.NumberStyles.AllowLeadingSign |
                                        System.Globalization.NumberStyles.AllowTrailingSign |
                                        System.Globalization.NumberStyles.AllowDecimalPoint |
                                        System.Globalization.NumberStyles.AllowThousands |
                                        System.Globalization.NumberStyles.AllowExponent,
                                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double tmp))
                                        delay = (tmp * 1000000000.0).ToString();
                                }

                                if (ssplit[0] == "CROSSTALK")
                                {
                                    if (double.TryParse(ssplit[1],
                                        System.Globalization.NumberStyles.AllowLeadingWhite |
                                        System.Globalization.NumberStyles.AllowTrailingWhite |
                                        System.Globalization.NumberStyles.AllowLeadingSign |
                                        System.Globalization.NumberStyles.AllowTrailingSign |
                                        System.Globalization.NumberStyles.AllowDecimalPoint |
                                        System.Globalization.NumberStyles.AllowThousands |
                                        System.Globalization.NumberStyles.AllowExponent,
                                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double tmp))
                                    {
                                        // Crosstalk is multiplied by 1000, e.g. 0.5 becomes 500.
                                        crosstalk = tmp * 1000;
                                    }
                                }
                            }
                        }

                        // An "(All)" line replaces the defaults and overwrites every rule,
                        // including those set by earlier lines, so per-net lines keep their values
                        // only when they come after it in the file.
                        if (maps[i].Contains("C = \"(All)\""))
                        {
                            viewModel.default_stimulus = stimulus;
                            viewModel.default_delay = delay;
                            viewModel.default_frequency = frequence;
                            viewModel.default_dutycycle = dutycycle;
                            viewModel.default_crosstalk = crosstalk;

                            //change all rulesbuttons because all of them were changed
                            foreach (var row in viewModel.PowerRules)
                            {
                                row.Stimulus = viewModel.default_stimulus;
                                row.InitialDelay = viewModel.default_delay;
                                row.Frequence = viewModel.default_frequency;
                                row.DutyCycle = viewModel.default_dutycycle;
                                row.Crosstalk = viewModel.default_crosstalk;
                            }
                        }
                        else
                        {
                            foreach (var row in viewModel.PowerRules)
                            {
                                // Only the first rule whose NetClass equals the quoted name
                                // changes; names with no rule are ignored.
                                if (net_classes[1] == row.NetClass)
                                {
                                    row.Stimulus = stimulus;
                                    row.InitialDelay = delay;
                                    row.Frequence = frequence;
                                    row.DutyCycle = dutycycle;
                                    row.Crosstalk = crosstalk;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //READ DIFFERENTIAL PAIRS
            index = 0;
            begin = 0;
            end = 0;
            foreach (var line in maps)
            {
                if (line.Contains("{DIFF_PAIR_CANDIDATES"))
                    begin = index;
                if (begin != 0)
                {
                    if (line.Contains("}"))
                    {
                        end = index;
                        break;
                    }
                }
                index++;
            }

            if (end == 0) end = maps.Count();
            if (begin != 0)
            {
                for (int i = begin + 1; i < end; i++)
                {
                    // Tokens NET1= and NET2= name the two nets; a pair already present in either
                    // order is skipped, otherwise "NET1 <-> NET2" is written straight into
                    // DifferentialPairs and PowerNetsWithoutPairs is not changed here.
                    var splits = maps[i].Trim(new char[] {'(', ')'}).Split(' ');
                    var net1 = "";
                    var net2 = "";
                    foreach (var s in splits)
                    {
                        var ssplit = s.Split('=');
                        if (ssplit.Count() != 2) continue;
                        if (ssplit[0] == "NET1") net1 = ssplit[1];
                        if (ssplit[0] == "NET2") net2 = ssplit[1];
                    }

                    if (net1 != "" && net2 != "")
                    {
                        if (viewModel.DifferentialPairs.Contains(net1 + " <-> " + net2) ||
                            viewModel.DifferentialPairs.Contains(net2 + " <-> " + net1)) continue;
                        viewModel.DifferentialPairs.Add(net1 + " <-> " + net2);
                        if (viewModel.DifferentialPairs.Contains(net1)) viewModel.DifferentialPairs.Remove(net1);
                        if (viewModel.DifferentialPairs.Contains(net2)) viewModel.DifferentialPairs.Remove(net2);
                    }
                }
            }
        }
        
        /// <summary>
        /// An edit in one cell is copied to every selected row, matched by RefDes. Value is
        /// converted by each row's T read from the grid; an IBIS edit also rebuilds that row's
        /// component list and picks its first component. Negative row handles, which are not data
        /// rows, are ignored, and other columns keep only the grid's own write.
        /// </summary>
        private void Components_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var txt = e.Value == null ? "" : e.Value.ToString(); //new entered value
            var column = e.Column.FieldName;
            if (e.RowHandle >= 0)
            {
                foreach (int rowIndex in ComponentGrid.GetSelectedRowHandles())
                {
                    var valueDes = ComponentGrid.GetCellValue(rowIndex, "RefDes").ToString();
                    var type = ComponentGrid.GetCellValue(rowIndex, "T").ToString();
                    for (int i = 0; i < viewModel.ComponentsRows.Count; i++)
                    {
                        dynamic componentRow = viewModel.ComponentsRows[i];
                        if (componentRow.RefDes == valueDes)
                        {
                            switch (column)
                            {
                                case "Value":
                                    componentRow.Value = ConvertValue(type, txt);
                                    break;

                                case "IBIS":
                                    componentRow.IBIS = txt.ToString();
                                    IDictionary<string, object> rowdic = viewModel.ComponentsRows[i];
                                    var ibis = txt;
                                    SetComponentCell(rowdic, ibis);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one row's ComponentList for the given IBIS name: the list and Component are
        /// cleared, then, if IBISList has that name, its file's [Component] names fill the list
        /// behind a blank first entry and the first name becomes Component. An unknown or empty
        /// name leaves both empty.
        /// </summary>
        private void SetComponentCell(IDictionary<string, object> byName, string ibis)
        {
            ObservableCollection<Component> collection = (ObservableCollection<Component>)byName["ComponentList"];
            collection.Clear();
            byName["Component"] = "";
            foreach (var IBISRow in viewModel.IBISList)
            {
                if (IBISRow.Name == ibis)
                {
                    var Components = Get_ComponentsList_fromIBIS(IBISRow.Path);
                    if (Components.Count > 0)
                    {
                        byName["Component"] = Components[0];
                    }

                    foreach (var component in Components)
                    {
                        if (collection.Count == 0)
                            collection.Add(new Component { Name = ""});
                        collection.Add(new Component { Name = component });
                    }

                    break;
                }
            }
        }
        
        /// <summary>
        /// Collects the text after each line that begins with "[Component]", e.g. "[Component]
        /// ABC123" gives "ABC123". The match is case-sensitive and must start at the first column;
        /// a missing file gives an empty list.
        /// </summary>
        public List<string> Get_ComponentsList_fromIBIS(string ibis_file_name)
        {
            //Get full path for ibs file.
            List<string> Components = new List<string>();
            if (!File.Exists(ibis_file_name)) return Components;
            string[] lines = File.ReadAllLines(ibis_file_name);
            for (int index = 0; index < lines.Count(); index++)
            {
                //First stage finding line with entry "[Component]"
                if (lines[index].IndexOf("[Component]") == 0)
                {
                    String Dropped = lines[index].Replace("[Component]", "").Trim();
                    Components.Add(Dropped);
                }
            }
            return Components;
        }

        private void ComponentGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // The caption set here is what ClearTable reads to choose between clearing all rows
            // and clearing the selection.
            if (ComponentGrid.SelectedItems == null || ComponentGrid.SelectedItems.Count == 0)
            {
                ClearButton.Content = "Clear All Table";
            }
            else
            {
                ClearButton.Content = "Clear Selected Rows";
                // Assign is enabled only when every selected row shares the same non-empty T and
                // it is C, L or R; the assign box is emptied on every non-empty selection change.
                List<string> types = ComponentGrid.SelectedItems.Cast<IDictionary<string, object>>()
                    .Select(byName => byName["T"].ToString()).ToList().Distinct().ToList();
                AssignTextBox.Text = "";
                if (types.Count() == 1 && !string.IsNullOrEmpty(types[0]))
                {
                    if ((types[0] == "C" || types[0] == "L" || types[0] == "R")) //gray mode for currect type of component
                    {
                        viewModel.Assignenable = true;
                    }
                    else viewModel.Assignenable = false;
                }
                else viewModel.Assignenable = false;
                
            }
        }

        private void IBISList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IBISList.SelectedItem is IBISRow item)
            {
                // Opens the double-clicked model file in WinIbis.exe; a missing WinIbis does
                // nothing, and a missing model file shows an error.
                if (File.Exists(viewModel.winibis))
                {
                    if (File.Exists(item.Path))Process.Start(viewModel.winibis, "\"" + item.Path + "\"");
                    else MessageBox.Show(item.Path + "\n\nCan't find the file", "Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }


            }

        }

        /// <summary>
        /// Copies the chosen parameter's stored value into Value, converted by each row's T. With
        /// component rows selected only those change, otherwise all rows do; rows with an empty
        /// Type, without that parameter key, or with a blank value are skipped.
        /// </summary>
        private void CopyRowClick(object sender, RoutedEventArgs e)
        {
            if (PropertyGrid.SelectedItems == null || PropertyGrid.SelectedItems.Count == 0)
            {
                //Nothing to do
            }
            else
            {
                var row = (CheckboxData) PropertyGrid.SelectedItem;
                var paramname = row.Parameter;
                if (string.IsNullOrEmpty(paramname)) return;
                if (ComponentGrid.SelectedItems.Count > 0) //just update selected rows
                {
                    foreach (dynamic outrow in ComponentGrid.SelectedItems)
                    {
                        if (!string.IsNullOrEmpty(outrow.Type))
                        {
                            IDictionary<string, object> byName = (IDictionary<string, object>) outrow;
                            var variableName = ("int_" + paramname.Replace(' ', '_'));

                            if (byName.ContainsKey(variableName))
                            {
                                var value = (string) byName[variableName];
                                if (!string.IsNullOrEmpty(value.Trim()))
                                {
                                    byName["Value"] = ConvertValue(byName["T"].ToString(), value);
                                }
                            }
                        }
                    }
                }
                else//assign to all
                {
                    foreach (dynamic outrow in viewModel.ComponentsRows)
                    {
                        if (!string.IsNullOrEmpty(outrow.Type))
                        {
                            IDictionary<string, object> byName = (IDictionary<string, object>) outrow;
                            var variableName = ("int_" + paramname.Replace(' ', '_'));

                            if (byName.ContainsKey(variableName))
                            {
                                var value = (string) byName[variableName];
                                if (!string.IsNullOrEmpty(value.Trim()))
                                {
                                    byName["Value"] = ConvertValue(byName["T"].ToString(), value);
                                }
                            }
                        }
                    }
                }

                ComponentGrid.RefreshData();
            }
        }

        /// <summary>The value rule of the .ref file; the export holds it, apart from the view.</summary>
        public static string ConvertValue(string type, string value) => HyperLynx_Export.ConvertValue(type, value);

        private void TextBoxDifferentialPairsFilter_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // PostNetsWithoutPairsFiltered acts as the full backing list: it is filled from the
            // visible list on first use, and each keystroke refills the visible list from it, then
            // removes names not containing the filter text, compared case-sensitively. An empty
            // filter shows the whole list again.
            if (viewModel.PowerNetsWithoutPairsFiltered.Count == 0)
            {
                foreach (var row in viewModel.PowerNetsWithoutPairs) viewModel.PowerNetsWithoutPairsFiltered.Add(row);
            }
            
            viewModel.PowerNetsWithoutPairs.Clear();
            foreach (var item in viewModel.PowerNetsWithoutPairsFiltered) viewModel.PowerNetsWithoutPairs.Add(item);
            if (!string.IsNullOrEmpty(TextBoxDifferentialPairsFilter.Text))
            {
                for (int i = viewModel.PowerNetsWithoutPairs.Count() - 1; i >= 0; i--)
                {
                    if (!viewModel.PowerNetsWithoutPairs[i].Contains(TextBoxDifferentialPairsFilter.Text))
                        viewModel.PowerNetsWithoutPairs.RemoveAt(i);
                }
            }
        }

        private void ComponentGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            //Unselect rows when opening context menu, so, that copy only parameter, not dictionary
            ComponentGrid.UnselectAll();
        }

        /// <summary>
        /// Rebuilds the layer stack from the board alone, dropping any STACKUP values loaded from
        /// the .bud file and any edits made in the grid.
        /// </summary>
        private void ResetLayerStack_Click(object sender, RoutedEventArgs e)
        {
            var pcb = IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(DXPHelper.PcbServer);
            if (pcb == null) return;
            FindLayerStack();
        }
    }
}
