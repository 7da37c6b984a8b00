/*
 * Runs the file dialogs for loading and saving simulation setups: picking config files, importing
 * a config into an existing SimulatorManager, loading one from a config, loading several from
 * .pdna or .pidc_config files, and saving to .pdna. Each dialog method catches exceptions and
 * shows the message in a message box, returning false, null or what it has gathered instead of
 * throwing. The project's DefaultConfigFolder option seeds the dialogs' start folder and is moved
 * to the folder of the file last chosen. SaveModifiedTemplateNotify asks the user and then relies
 * on SaveSimulatorManagerToFile.
 */
using CSharpPlugin;
using EDP;
using PCB;
using PDNA.Services;
using PDNAnalyzer.Data;
using PDNAnalyzer.Serialization;
using PDNAnalyzer.Source_Code;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
namespace PDNAnalyzer.Common
{
    internal class LoadSaveUtils
    {
        /// <summary>
        /// Returns the selected paths, or an empty list when the dialog is cancelled; no file is
        /// opened here.
        /// </summary>
        internal static IEnumerable<string> LoadConfigs()
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Multiselect = true;
                ofd.Filter = "*.pidc_config|*.pidc_config";
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return ofd.FileNames;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// True only when a file is picked and the serializer reports a successful import into the
        /// given simulator; a failed import shows the file name, a thrown error shows its message,
        /// and both end in false.
        /// </summary>
        internal static bool ImportPIDCConfig(SimulatorManager simulator)
        {
            try
            {
                using (var ofd = new OpenFileDialog())
                {
                    ofd.Filter = "*.pidc_config|*.pidc_config";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        IConfigSerializationService serializeService = new ConfigSerializationService();
                        if (serializeService.ImportConfigFile(simulator, ofd.FileName))
                        {
                            return true;
                        }
                        else
                        {
                            MessageBox.Show("Can't import the config file : " + ofd.FileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }

        internal static SimulatorManager LoadPIDCConfig(IPCB_Board board)
        {
            try
            {
                using (var ofd = new OpenFileDialog())
                {
                    ProjectOptions projectOption = null;
                    string currentConfigFolder = "";
                    // The start folder comes from the options of the project that owns the board's
                    // file; with no project or no options it stays empty, Directory.Exists fails
                    // and the dialog opens at its own default.
                    var project = PDNA.Services.PDNAServiceProvider.ADService.GetProjectByDocumentName(board.GetState_FileName());
                    if (project != null)
                    {
                        projectOption = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(project.DM_ProjectFullPath());
                        if (projectOption != null)
                        {
                            currentConfigFolder = projectOption.DefaultConfigFolder;
                        }
                    }
                    if (Directory.Exists(currentConfigFolder))
                    {
                        ofd.InitialDirectory = currentConfigFolder;
                    }
                    ofd.Filter = "*.pidc_config|*.pidc_config";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        IConfigSerializationService serializeService = new ConfigSerializationService();
                        var simulator = serializeService.LoadFromFile(ofd.FileName, board);
                        if(simulator != null)
                        {
                            if(projectOption != null)
                            {
                                // The remembered folder moves only after a successful load, and
                                // only when project options were found.
                                projectOption.DefaultConfigFolder = Path.GetDirectoryName(ofd.FileName);
                            }
                            return simulator;
                        }
                        else
                        {
                            MessageBox.Show("Can't load the config file : " + ofd.FileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return null;
        }
        internal static IEnumerable<SimulatorManager> LoadSimulatorManagerFromFile()
        {
            var simulatorManagers = new List<SimulatorManager>();
            try
            {
                using (var ofd = new OpenFileDialog())
                {
                    // Expects a current project with options; if either lookup fails, the
                    // exception is caught and reported and the list is returned as built so far.
                    IProject project = PDNAServiceProvider.ADService.GetCurrentProject();
                    var projectOption = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(project.DM_ProjectFullPath());
                    string currentConfigFolder = projectOption.DefaultConfigFolder;
                    if (Directory.Exists(currentConfigFolder))
                    {
                        ofd.InitialDirectory = currentConfigFolder;
                    }
                    else
                    {
                        ofd.InitialDirectory = Path.GetDirectoryName(project.DM_ProjectFullPath());
                    }
                    ofd.Multiselect = true;
                    ofd.Filter = "*.pdna|*.pdna|" + "*.pidc_config |*.pidc_config";

                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        foreach (string f in ofd.FileNames)
                        {
                            string ext = Path.GetExtension(f);
                            // Stored per file, so after a multi-select the option holds the folder
                            // of the last file.
                            projectOption.DefaultConfigFolder = Path.GetDirectoryName(f);
                            SimulatorManager simulator = null;
                            // The extension test is exact and case-sensitive, so a file whose
                            // extension matches neither string gets no loader and is skipped.
                            if(ext == ".pdna")
                            {
                                IPDNASerializtionService serializeService = new PDNASerializtionService();
                                simulator = serializeService.LoadSimulatorFromFile(f);
                            }
                            else if(ext == ".pidc_config")
                            {
                                IConfigSerializationService serializeService = new ConfigSerializationService();
                                var board = PDNAServiceProvider.ADService.GetCurrentBoard();
                                simulator = serializeService.LoadFromFile(f, board);
                            }
                            if(simulator != null)
                            {
                                // Each simulator is named after its file and pointed at a .pdna
                                // beside it, so a config loaded from a.pidc_config later saves to
                                // a.pdna in the same folder.
                                simulator.Name = Path.GetFileNameWithoutExtension(f);
                                simulator.CurrentTemplateFile = Path.Combine(Path.GetDirectoryName(f), simulator.Name + ".pdna");
                                simulatorManagers.Add(simulator);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return simulatorManagers;
        }

        /// <summary>
        /// Writes without a dialog when not doing Save As and a matching .pdna already exists;
        /// otherwise asks for a path. Returns true only after a write.
        /// </summary>
        internal static bool SaveSimulatorManagerToFile(SimulatorManager simulator, bool saveAs = false)
        {
            try
            {
                IPDNASerializtionService serializeService = new PDNASerializtionService();
                // The candidate is Name.pdna, placed in the template's folder when the template
                // file exists; otherwise it is a relative name checked against the working
                // directory.
                var fileName = simulator.Name + ".pdna";
                if (File.Exists(simulator.CurrentTemplateFile))
                {
                    fileName = Path.Combine(Path.GetDirectoryName(simulator.CurrentTemplateFile), fileName);
                }
                if (!saveAs && File.Exists(fileName))
                {
                    // The write targets CurrentTemplateFile rather than fileName.
                    serializeService.SaveSimulatorToFile(simulator, simulator.CurrentTemplateFile, false);
                    return true;
                }
                using (var sfd = new SaveFileDialog())
                {
                    // The dialog starts in the remembered folder, else in the simulator's default
                    // config folder, else at the dialog's own default.
                    var projectOption = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(simulator.Project.DM_ProjectFullPath());
                    string currentConfigFolder = projectOption.DefaultConfigFolder;
                    if (Directory.Exists(currentConfigFolder))
                    {
                        sfd.InitialDirectory = currentConfigFolder;
                    }
                    else if (Directory.Exists(simulator.GetDefaultConfigFolder()))
                    {
                        sfd.InitialDirectory = simulator.GetDefaultConfigFolder();
                    }
                    sfd.Filter = "*.pdna|*.pdna";
                    sfd.FileName = simulator.Name;
                    if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Folder option, template path and Name all follow the chosen file, so the
                        // next plain save writes there without a dialog.
                        projectOption.DefaultConfigFolder = Path.GetDirectoryName(sfd.FileName);
                        serializeService.SaveSimulatorToFile(simulator, sfd.FileName, false);
                        simulator.CurrentTemplateFile = sfd.FileName;
                        simulator.Name = Path.GetFileNameWithoutExtension(sfd.FileName);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns Yes without prompting when no template file exists or nothing changed. Otherwise
        /// returns the user's choice; TemplateModified is cleared only when Yes was chosen and the
        /// save succeeded, so a save dialog cancelled after Yes still returns Yes.
        /// </summary>
        internal static DialogResult SaveModifiedTemplateNotify(SimulatorManager simulator)
        {
            DialogResult rst = DialogResult.Yes;
            if (File.Exists(simulator.CurrentTemplateFile) && simulator.TemplateModified)
            {
                rst = MessageBox.Show(string.Format("Do you want to save changes to\r\n {0}?", Path.GetFileName(simulator.CurrentTemplateFile)), "", MessageBoxButtons.YesNoCancel);
                if (rst == DialogResult.Yes && SaveSimulatorManagerToFile(simulator))
                {
                    simulator.TemplateModified = false;
                }
            }
            return rst;
        }
    }
}
