using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PCB;
using DXP;
using System.Windows;
using Melnotro.Controls.Wpf;
using HyperLynxConnector.Helpers;
using HyperLynxConnector.WPF;
using System.Text.RegularExpressions;
using Melnotro;

namespace HyperLynxConnector
{
    public class HyperLynx_Export
    {
        
        public static void REF(System.IO.DirectoryInfo export_folder, HyperLynxConnectorViewModel viewmodel)
        {
            if (viewmodel.ComponentsRows.Count == 0) return;

            IPCB_Board board = DXPHelper.FindPCB();
            if (board == null) return;            
            string foldername = export_folder.FullName;
            string filename = Path.Combine(foldername, Path.GetFileNameWithoutExtension(board.GetState_FileName()) + ".ref");
            string str = 
                "*"+
                "\n* RefDes model auto-assign file *"+
                "\n*" +
                "\n";
            foreach(dynamic ComponentRow in viewmodel.ComponentsRows)
            {
                string code = ComponentRow.RefDes?.ToString();
                string convertedModel = ComponentRow.Value?.ToString();
                string code_ibis = ComponentRow.IBIS?.ToString();
                string model = ComponentRow.Component?.ToString();
                string t = ComponentRow.T?.ToString();
                if (!string.IsNullOrEmpty(t))
                    convertedModel = ConvertValue(t, convertedModel);
                if (!string.IsNullOrEmpty(convertedModel) && !string.IsNullOrEmpty(code))
                {
                    if (convertedModel.ToString().Trim() != "")
                        str = str + code + ", " + convertedModel + "\n";
                }

                if (!string.IsNullOrEmpty(code_ibis) && !string.IsNullOrEmpty(model))
                {
                    if (code_ibis.ToString().Trim() != "" && model.Trim() != "")
                        str = str + code + ", " + code_ibis + ".ibs, " + model + "\n";
                }
            }

            try
            {
                if (!Directory.Exists(foldername))
                    Directory.CreateDirectory(foldername);
                if (File.Exists(filename))
                    File.Delete(filename);
                File.WriteAllText(filename, str, Encoding.Default);

            }
            catch { }
        } 

        public static string HYP(System.IO.DirectoryInfo export_folder, string panel_ParameterOfName, string panel_ParameterOfValue)
        {

            IPCB_Board _pcbBoard = DXPHelper.FindPCB();
            if (_pcbBoard == null) return "";
            string pcbFilePath = _pcbBoard.GetState_FileName();

            IDXPProject MelnotroProject = DXPHelper.GetFocusedProject();
            if (MelnotroProject == null)
            {
                MessageBoxResult YesNo = Melnotro.Controls.Wpf.MessageBox.Show("For create *.HYP file opened board should be in the project PcbPrj.\n\nDo you want to keep only BUD and REF files?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question);               
                if(YesNo == MessageBoxResult.No)
                    return "No";
                else return "";                
            }

            string str =
                "[OutputJobFile]\n" +
                "Version=1.0\n" +
                "Caption=\n" +
                "Description=\n" +
                "VaultGUID=\n" +
                "ItemGUID=\n" +
                "ItemHRID=\n" +
                "RevisionGUID=\n" +
                "RevisionId=\n" +
                "VaultHRID=\n" +
                "AutoItemHRID=\n" +
                "NextRevId=\n" +
                "FolderGUID=\n" +
                "LifeCycleDefinitionGUID=\n" +
                "RevisionNamingSchemeGUID=\n" +
            "\n" +
                "[OutputGroup1]\n" +
                "Name=Job Group\n" +
                "Description=\n" +
                "TargetOutputMedium=Folder Structure\n" +
                "VariantName=[No Variations]\n" +
                "VariantScope=1\n" +
                "CurrentConfigurationName=\n" +
                "TargetPrinter=\n" +
                "PrinterOptions=Record=PrinterOptions|Copies=1|Duplex=1|TrueTypeOptions=3|Collate=1|PrintJobKind=1|PrintWhat=1\n" +
                "OutputMedium1=Print Job\n" +
                "OutputMedium1_Type=Printer\n" +
                "OutputMedium1_Printer=\n" +
                "OutputMedium1_PrinterOptions=Record=PrinterOptions|Copies=1|Duplex=1|TrueTypeOptions=3|Collate=1|PrintJobKind=1|PrintWhat=1\n" +
                "OutputMedium2=PDF\n" +
                "OutputMedium2_Type=Publish\n" +
                "OutputMedium3=Folder Structure\n" +
                "OutputMedium3_Type=GeneratedFiles\n" +
                "OutputMedium4=Video\n" +
                "OutputMedium4_Type=Multimedia\n" +
                "OutputType1=HyperLynx\n" +
                "OutputName1=HyperLynx (AutoPCB)\n" +
                "OutputCategory1=Export\n" +
                "OutputDocumentPath1=" + Path.GetFileName(pcbFilePath) + "\n" +
                "OutputVariantName1=\n"+
                "OutputEnabled1=1\n" +
                "OutputEnabled1_OutputMedium1=0\n" +
                "OutputEnabled1_OutputMedium2=0\n" +
                "OutputEnabled1_OutputMedium3=1\n" +
                "OutputEnabled1_OutputMedium4=0\n" +
                "OutputDefault1=0\n" +
                "Configuration1_Name1=OutputConfigurationParameter1\n" +
                "Configuration1_Item1=Format=HyperLynx File (*.HYP)|Record=UniExporterView\n" +
            "\n" +
                "[PublishSettings]\n" +
                "OutputFilePath2=\n" +
                "ReleaseManaged2=1\n" +
                "OutputBasePath2=Project Outputs for Free Documents\n" +
                "OutputPathMedia2=\n" +
                "OutputPathMediaValue2=\n" +
                "OutputPathOutputer2=[Output Type]\n" +
                "OutputPathOutputerPrefix2=\n" +
                "OutputPathOutputerValue2=\n" +
                "OutputFileName2=\n" +
                "OutputFileNameMulti2=\n" +
                "UseOutputNameForMulti2=1\n" +
                "OutputFileNameSpecial2=\n" +
                "OpenOutput2=1\n" +
                "PromptOverwrite2=1\n" +
                "PublishMethod2=0\n" +
                "ZoomLevel2=50\n" +
                "FitSCHPrintSizeToDoc2=1\n" +
                "FitPCBPrintSizeToDoc2=1\n" +
                "GenerateNetsInfo2=1\n" +
                "MarkPins2=1\n" +
                "MarkNetLabels2=1\n" +
                "MarkPortsId2=1\n" +
                "GenerateTOC2=1\n" +
                "ShowComponentParameters2=1\n" +
                "GlobalBookmarks2=0\n" +
                "PDFACompliance2=Disabled\n" +
                "PDFVersion2=Default\n" +
                "OutputFilePath3=" + export_folder + "\n" +
                "ReleaseManaged3=0\n" +
                "OutputBasePath3=" + export_folder + "\n" +
                "OutputPathMedia3=\n" +
                "OutputPathMediaValue3=\n" +
                "OutputPathOutputer3=\n" +
                "OutputPathOutputerPrefix3=\n" +
                "OutputPathOutputerValue3=\n" +
                "OutputFileName3=\n" +
                "OutputFileNameMulti3=\n" +
                "UseOutputNameForMulti3=1\n" +
                "OutputFileNameSpecial3=\n" +
                "OpenOutput3=0\n" +

                "OutputFilePath4=\n" +
                "ReleaseManaged4=1\n" +
                "OutputBasePath4=Project Outputs for Free Documents\n" +
                "OutputPathMedia4=\n" +
                "OutputPathMediaValue4=\n" +
                "OutputPathOutputer4=[Output Type]\n" +
                "OutputPathOutputerPrefix4=\n" +
                "OutputPathOutputerValue4=\n" +
                "OutputFileName4=\n" +
                "OutputFileNameMulti4=\n" +
                "UseOutputNameForMulti4=1\n" +
                "OutputFileNameSpecial4=\n" +
                "OpenOutput4=1\n" +
                "PromptOverwrite4=1\n" +
                "PublishMethod4=5\n" +
                "ZoomLevel4=50\n" +
                "FitSCHPrintSizeToDoc4=1\n" +
                "FitPCBPrintSizeToDoc4=1\n" +
                "GenerateNetsInfo4=1\n" +
                "MarkPins4=1\n" +
                "MarkNetLabels4=1\n" +
                "MarkPortsId4=1\n" +
                "MediaFormat4=Windows Media file (*.wmv,*.wma,*.asf)\n" +
                "FixedDimensions4=1\n" +
                "Width4=352\n" +
                "Height4=288\n" +
                "MultiFile4=0\n" +
                "FramesPerSecond4=25\n" +
                "FramesPerSecondDenom4=1\n" +
                "AviPixelFormat4=7\n" +
                "AviCompression4=MP42 MS-MPEG4 V2\n" +
                "AviQuality4=100\n" +
                "FFmpegVideoCodecId4=13\n" +
                "FFmpegPixelFormat4=0\n" +
                "FFmpegQuality4=80\n" +
                "WmvVideoCodecName4=Windows Media Video V7\n" +
                "WmvQuality4=80\n" +

                "\n" +
                    "[GeneratedFilesSettings]\n" +
                    "RelativeOutputPath2=\n" +
                    "OpenOutputs2=1\n" +
                    "RelativeOutputPath3=" + export_folder + "\n" +
                    "OpenOutputs3=0\n" +
                    "AddToProject3=0\n" +
                    "TimestampFolder3=0\n" +
                    "UseOutputName3=0\n" +
                    "OpenODBOutput3=0\n" +
                    "OpenGerberOutput3=0\n" +
                    "OpenNCDrillOutput3=0\n" +
                    "OpenIPCOutput3=0\n" +
                    "EnableReload3=0\n" +
                    "RelativeOutputPath4=\n" +
                    "OpenOutputs4=1\n";


            string pcbFileDir = export_folder.FullName;
            string outjobPath = Path.Combine(pcbFileDir, Path.GetFileNameWithoutExtension(pcbFilePath) + ".outjob");
            string hyp = Path.Combine(pcbFileDir, Path.GetFileNameWithoutExtension(pcbFilePath) + ".HYP");
            try
            {
                if (!Directory.Exists(pcbFileDir))
                    Directory.CreateDirectory(pcbFileDir);
                if (File.Exists(outjobPath))
                    File.Delete(outjobPath);
                File.WriteAllText(outjobPath, str, Encoding.Default);                
            }
            catch (Exception e)
            {              
                Melnotro.Controls.Wpf.MessageBox.Show("The file cannot be created: \n" + outjobPath + "\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return "";
            }
            MelnotroProject.DM_AddSourceDocument(outjobPath);
            IServerDocument doc = DXP.IClientHelper.OpenDocumentShowOrHide(GlobalVars.Client, "OUTPUTJOB", outjobPath, false);
            GlobalVars.Client.ShowDocument(doc);
            DXP.Utils.RunCommand("WorkspaceManager:Print", "Action=Run|ObjectKind=OutputBatch|DisableDialog=True");
            GlobalVars.Client.CloseDocument(doc);
            MelnotroProject.DM_RemoveSourceDocument(outjobPath);
            File.Delete(outjobPath);

            if (File.Exists(hyp))
            {
                hypFix(_pcbBoard, hyp, panel_ParameterOfName, panel_ParameterOfValue);
                return hyp;
            }
            else
                return "";
        }

        private class HypLine
        {
            public string Designator;
            public string NAME = "";
            public string VAL = "";
            public string L;
        }

        private static void hypFix(IPCB_Board _pcbBoard, string filename, string panel_ParameterOfName, string panel_ParameterOfValue)
        {
            List<HypLine> HypLines = new List<HypLine>();

            if (_pcbBoard == null) return;

            IPCB_BoardIterator iterator = IPCB_BoardHelper.BoardIterator_Create(_pcbBoard);
            IPCB_AbstractIteratorHelper.AddFilter_ObjectSet((IPCB_AbstractIterator)iterator, new TObjectSet(TObjectId.eComponentObject));
            ((IPCB_AbstractIterator)iterator).AddFilter_AllLayers();
            IPCB_BoardIteratorHelper.AddFilter_Method(iterator, TIterationMethod.eProcessAll);

            IPCB_Primitive pcb_object = IPCB_AbstractIteratorHelper.FirstPCBObject((IPCB_AbstractIterator)iterator);
            while (pcb_object != null)
            {
                if (IPCB_PrimitiveHelper.GetState_ObjectID(pcb_object) == TObjectId.eComponentObject)
                {
                    IPCB_Component component = pcb_object as IPCB_Component;
                    IPCB_Text textObj = IPCB_ComponentHelper.GetState_Name(component);
                    if (textObj != null)
                    {
                        string Designator = textObj.GetState_Text().Trim();

                        if (!string.IsNullOrEmpty(Designator) && Designator.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                        {
                            IPCB_PrimitiveParameters pcb_param = component as IPCB_PrimitiveParameters;

                            var Line = new HypLine();

                            Line.Designator = Designator;

                            IPCB_Parameter param = IPCB_PrimitiveParametersHelper.FindParameterByName(pcb_param, panel_ParameterOfName);
                            if (param != null && !string.IsNullOrEmpty(param.GetValue()))
                            {
                                Line.NAME = param.GetValue();
                            }
                            else if (panel_ParameterOfName == "Comment")
                                Line.NAME = IPCB_ComponentHelper.GetState_Comment(component).GetState_Text();
                            else if (panel_ParameterOfName == "Description")
                                Line.NAME = ((IPCB_Primitive)component).GetState_DescriptorString();
                            else if (panel_ParameterOfName == "DesignItemID")
                                Line.NAME = component.GetState_SourceCompDesignItemID();

                            string validNAME = "";
                            if (Line.NAME == null) Line.NAME = "";
                            for (int i = 0; i < Line.NAME.Length; i++)
                            {
                                if (!nonusableymbols.Contains(Line.NAME[i]))
                                    validNAME += Line.NAME[i].ToString();
                            }
                            Line.NAME = validNAME;

                            if (!string.IsNullOrEmpty(panel_ParameterOfValue))
                            {
                                if (panel_ParameterOfValue == "Comment")
                                    Line.VAL = IPCB_ComponentHelper.GetState_Comment(component).GetState_Text();
                                else if (panel_ParameterOfValue == "Description")
                                    Line.VAL = ((IPCB_Primitive)component).GetState_DescriptorString();
                                else if (panel_ParameterOfValue == "DesignItemID")
                                    Line.VAL = component.GetState_SourceCompDesignItemID();
                                else
                                {
                                    IPCB_Parameter param1 = IPCB_PrimitiveParametersHelper.FindParameterByName(pcb_param, panel_ParameterOfValue);
                                    if (param1 != null && !string.IsNullOrEmpty(param1.GetValue()))
                                    {
                                        Line.VAL = param1.GetValue();
                                    }
                                }
                            }

                            if (Line.VAL == null) Line.VAL = "";

                            string TopLayerName = "Top";
                            string DownLayerName = "Bottom";

                            IPCB_LayerObjectIterator iter = IPCB_LayerStackBaseHelper.Iterator((IPCB_LayerStackBase)IPCB_BoardHelper.GetState_MasterStack(_pcbBoard));
                            bool found = ((IPCB_LayerIterator)iter).First();

                            while (found)
                            {
                                PCB.V7_Layer m_V7_Layer = new PCB.V7_Layer((PCB.IV7_Layer)IPCB_LayerIteratorHelper.Layer((IPCB_LayerIterator)iter));
                                if (m_V7_Layer.IsSignalLayer())
                                {
                                    IPCB_SignalLayer signalLayer = (IPCB_SignalLayer)IPCB_LayerObjectIteratorHelper.LayerObject(iter);
                                    if (TopLayerName == "Top")
                                        TopLayerName = ((IPCB_LayerObject)signalLayer).GetState_LayerName();
                                    DownLayerName = ((IPCB_LayerObject)signalLayer).GetState_LayerName();
                                }
                                found = ((IPCB_LayerIterator)iter).Next();
                            }
                            Line.L = TopLayerName;
                            if (IPCB_PrimitiveHelper.GetState_Layer((IPCB_Primitive)component) == TV6_Layer.eBottomLayer)
                                Line.L = DownLayerName;

                            HypLines.Add(Line);
                        }

                    }
                }

                pcb_object = IPCB_AbstractIteratorHelper.NextPCBObject((IPCB_AbstractIterator)iterator);
            }

            IPCB_BoardHelper.BoardIterator_Destroy(_pcbBoard, ref iterator);

            string[] Hyplines = File.ReadAllLines(filename);
            bool found1 = false;

            for (int i = 0; i < Hyplines.Count(); i++)
            {
                if (Hyplines[i] == "{DEVICES")
                {
                    found1 = true;
                    continue;
                }
                if (found1)
                {
                    if (Hyplines[i].Contains("}"))
                    {
                        break;
                    }

                    foreach (var hypline in HypLines)
                    {
                        if (Hyplines[i].Contains("REF=" + hypline.Designator + " "))
                        {
                            string l = "  (? REF=" + hypline.Designator;

                            if (!string.IsNullOrEmpty(hypline.NAME))
                                l += " NAME=\"" + hypline.NAME + "\"";
                            if (!string.IsNullOrEmpty(hypline.VAL))
                                l += " VAL=\"" + hypline.VAL + "\"";
                            Hyplines[i] = l + " L=\"" + hypline.L + "\")";
                        }
                    }
                }
            }


            try
            {
                File.WriteAllLines(filename, Hyplines);
            }
            catch { }
        }

        public static void BUD(System.IO.DirectoryInfo export_folder, HyperLynxConnectorViewModel viewmodel)
        {
            if (viewmodel.LayerStack.Count == 0 || viewmodel.PowerNets.Count == 0) return;

            string budText = "{BUD} WARNING: Do not edit this file! It is re-written automatically by BoardSim.\n{VERSION=2.190}\n";
            string viaLcSection =
            "{VIA_LC=AUTO\n" +
            "(G  L=2.00000e-010  C=2.50000e-013 )\n" +
            "(P  N=35  L=-0  C=-0 )\n" +
            "(P  N=36  L=-0  C=-0 )\n" +
            "(P  N=37  L=-0  C=-0 )\n" +
            "(P  N=38  L=-0  C=-0 )\n" +
            "}\n";

            string simParamsSection =
            "{GLOBAL_SIM_PARAMS\n" +
            "(P F=yes C=yes J=no U=no A=yes B=yes S=TYPICAL)\n" +
            "}\n" +
            "{TEMPERATURE=2.000000e+001}\n" +
            "\n" +
            "{SPICE_TEMPERATURE\n" +
            "(P T=27 USE=NO)\n" +
            "}\n" +
            "{DCCGROUPS\n" +
            "(G NAME=Group1)\n" +
            "(G NAME=Group2)\n" +
            "(G NAME=Group3)\n" +
            "}\n";

            string signalSourcesSection =
            "{PI_SIGNAL_SOURCES\n" +
            "}\n" +
            "{REMOVE_NFP=NO\n" +
            "}\n" +
            "\n" +
            "{CHECK_AND_FIX_SHORTAGES\n" +
            "(CHECK=NO)\n" +
            "(TYPES_TO_FIX=0)\n" +
            "}\n";
            budText = budText + STACKUP(ref viewmodel) + viaLcSection + SUPPLIES(ref viewmodel) + NET_RULES(ref viewmodel) + simParamsSection + signalSourcesSection + DIFF_PAIRS(ref viewmodel) + "{END}";



            IPCB_Board _pcbBoard = DXPHelper.FindPCB();
            if (_pcbBoard == null) return;
            string foldername = export_folder.FullName;
            string filename = Path.Combine(foldername, Path.GetFileNameWithoutExtension(_pcbBoard.GetState_FileName()) + ".bud");
            try
            {
                if (!Directory.Exists(foldername))
                    Directory.CreateDirectory(foldername);
                if (File.Exists(filename))
                    File.Delete(filename);
                File.WriteAllText(filename, budText, Encoding.Default);

            }
            catch { }
        } 

        private static string STACKUP(ref HyperLynxConnectorViewModel viewmodel)
        {
            string s = "{STACKUP\n";
            int nrows = 0;
            foreach (var row in viewmodel.LayerStack)
            {
                string CO = "";
                string R = " R?=NO";
                string layname = row.LayerName.Replace(" ", "_");
                if (nrows == 0 || nrows == viewmodel.LayerStack.Count - 1)
                {
                    R = " R?=YES";
                    if (row.Type == "Dielectric")
                        CO = " CO?=YES";
                }

                string layertype = "DIELECTRIC";
                string dielectricpropertires = " ER=" + row.Er.ToString().Replace(",", ".") + " LT=" + row.LossTangent.ToString().Replace(",", ".") + CO + " THC=0.3 ATCHMETAL=NONE RFTYPE=UNDEFIEND";
                string material = " M=FR-4";
                string L = "";

                if (row.Type == "Metal")
                {
                    layertype = row.Usage.ToUpper();
                    dielectricpropertires = " P=0 W=1.000e-004 RB=1.72400e-008 TC=0.00393 THC=393.693 DZ0=0 SP=HATCHED EF=0.741 NST=Y";
                    material = " M=COPPER";
                    L = " L=\"" + layname + "\"";
                }
                if (row.Type == "Dielectric")
                {                    
                    L = " L=\"" + layname + "\"";
                }

                string colors = " COL=0";
                if (nrows == 0)
                    colors = " COL=FF";    
                if (nrows == viewmodel.LayerStack.Count - 1)
                    colors = " COL=80FF00";                 


                string thickness = " T=";
                double value;
                double.TryParse((row.Thickness).ToString(), out value);

                string u_name = viewmodel.layerstackunits;
                if(u_name == "English")
                {
                    value = EDP.Utils.CoordToMMs(EDP.Utils.MilsToCoord(value));
                }

                thickness = " T=" + (value / 1000).ToString("E4").Replace("E", "e").Replace(',', '.');
                s = s + "(" + layertype + R + colors + thickness + dielectricpropertires + L + material + ")\n";
                nrows++;
            }
            s = s + "}\n\n";
            return s;
        }

        private static string SUPPLIES(ref HyperLynxConnectorViewModel viewmodel)
        {
            string s = "{SUPPLIES\n";
            foreach (var row in viewmodel.PowerNets)
            {
                if (row.Enable.ToString() == "False")
                    continue;
                string name = row.Name;
                string voltage = row.Voltage;
                if (name == null || voltage == null)
                    continue;
                if (name.ToString() == "" || voltage.ToString() == "")
                    continue;
                s = s + "(S NAME=" + name.ToString() + " VAL=" + voltage.ToString() + " V?=NO C?=NO)\n";
            }
            s = s + "}\n";
            return s;
        }

        private static string DIFF_PAIRS(ref HyperLynxConnectorViewModel viewmodel)
        {
            if (viewmodel.DifferentialPairs.Count > 0)
            {
                string s = "{DIFF_PAIR_CANDIDATES\n";

                foreach (string pair in viewmodel.DifferentialPairs)
                {
                    string[] v = pair.Trim().Split(new string[] { " <-> " }, StringSplitOptions.None);
                    if (v.Count() > 1)
                        s = s + "(DP NET1=" + v[0] + " NET2=" + v[1] + " )\n";
                }
                s = s + "}\n";
                return s;
            }
            else
                return "";
        }

        private static string NET_RULES(ref HyperLynxConnectorViewModel viewmodel)
        {
            string s = "{NET_RULES\n";
            s = s + "(R C = \"(All)\" MIN_DELAY=-5.00000e-09 MAX_DELAY=1.00000e-06 S_OVERSHOOT_LOW=0.3 S_OVERSHOOT_HIGH=0.3 CROSSTALK=" + (viewmodel.default_crosstalk / 1000.0).ToString().Replace(',', '.') + " STIMULUS=" + viewmodel.default_stimulus  + " STIM_FREQ=" + (viewmodel.default_frequency * 1000000).ToString("E4").Replace("E", "e").Replace(',', '.') + " STIM_DUTY=" + viewmodel.default_dutycycle.ToString();
            
                double value;
                if (double.TryParse(viewmodel.default_delay, out value))
                    s = s + " STIM_DELAY=" + (value / 1000000000).ToString("E4").Replace("E", "e").Replace(',', '.');

            s = s+ ")\n";
            foreach (var row in viewmodel.PowerRules)
            {
                string nc = row.NetClass;
                if (nc == "(All)")
                    continue;
                string stimulus = row.Stimulus;
                string stim_delay = row.InitialDelay;
                double DutyCycle = row.DutyCycle;
                double frequece = row.Frequence;
                double Crosstalk = row.Crosstalk;
                string Crosstalk_s = "";
                string stimulus_s = "";
                string delay_s = "";
                string frequence_s = "";
                string DutyCycle_s = "";
                if (stimulus != viewmodel.default_stimulus)
                    stimulus_s = " STIMULUS=" + stimulus;
                if (stim_delay != viewmodel.default_delay)
                {
                    double value1;
                    if (double.TryParse(stim_delay, out value1))
                        delay_s = " STIM_DELAY=" + (value1 / 1000000000).ToString("E4").Replace("E", "e").Replace(',', '.');
                }
                if (frequece != viewmodel.default_frequency)
                    frequence_s = " STIM_FREQ=" + (frequece * 1000000).ToString("E4").Replace("E", "e").Replace(',', '.');
                if (DutyCycle != viewmodel.default_dutycycle)
                    DutyCycle_s = " STIM_DUTY=" + DutyCycle.ToString(); 
                if (Crosstalk != viewmodel.default_crosstalk)
                    Crosstalk_s = " CROSSTALK=" + (Crosstalk / 1000.0).ToString().Replace(',', '.');
                if (Crosstalk_s != "" || stimulus_s != "" || delay_s != "" || frequence_s != "" || DutyCycle_s != "")
                {
                    s = s + "(R N = \"" + nc + "\"" + Crosstalk_s + stimulus_s + delay_s + frequence_s + DutyCycle_s + ")\n";
                }
            }
            s = s + "}\n";
            return s;
        }


        private string CheckValidFileName(string fullpath)
        {
            if (!CheckUTF8(fullpath)) return null;



            foreach (char invalidFileNameChar in Path.GetInvalidPathChars())
            {
                fullpath = fullpath.Replace(invalidFileNameChar.ToString(), "");
            }
            return null;
        }

        public static string ConvertValue(string type, string value)
        {
            // Spaces are removed and "μ" becomes "u". For C, R and L, only the leading number plus
            // at most one unit prefix is kept, then the unit is appended. C: "10 nF" gives "10nF"
            // and "4.7u" gives "4.7uF". R: "4.7K" gives "4.7Kohms". L: "10nH" gives "10nH". C and
            // L are lower-cased first; R keeps its case so "m" and "M" stay distinct. Text with no
            // leading number keeps only the unit, e.g. C "abc" gives "F". Other types get the
            // cleaned text unchanged.
            var result = value.Trim().Replace(" ","").Replace("μ","u");
            // Blank input gives "", not a bare unit.
            if (string.IsNullOrEmpty(result)) return "";
            if (type == "C") result = Regex.Match(result.ToLower(), @"(\d*\.\d*|\d*)[p?|u?|n?]?").Value + "F";
            if (type == "R") result =Regex.Match(result, @"(\d*\.\d*|\d*)[m?|K?|M?]?").Value + "ohms";
            if (type == "L") result = Regex.Match(result.ToLower(), @"(\d*\.\d*|\d*)[n?]?").Value + "H";
            return result;
        }

        public static char[] nonusableymbols = new char[] 
            { '\\', '(', ')', '/', ';', '!', '<', '>', '|', ',', '`', '"', '$', '\'', '=', '&', '.'
            };
        public static bool CheckUTF8(string str)
        {
            return Encoding.UTF8.GetByteCount(str) == str.Length;
        }
    }
        

}
