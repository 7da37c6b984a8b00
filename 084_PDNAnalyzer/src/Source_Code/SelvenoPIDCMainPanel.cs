/*
 * Main plugin panel that follows the host's document notifications and shows either the simulator
 * view or a message label explaining why simulation is unavailable. A selection notification goes
 * to SetState_FromServerDocument, which validates the document through ValidateSimulation and, for
 * a PCB or for a schematic whose project has a loaded PCB, calls SetState_FromBoardDocument. That
 * method loads the board and keeps one SimulatorManager per board, and it records the PCB server
 * document per project. It then passes the board's simulator to SetState_FromCurrentSimulator,
 * which makes it current and builds a new SimulatorController to reload the view. All
 * notifications are ignored while the current simulator is running, and the current simulator is
 * not replaced during a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Melnotro.Outpost.Addins.Dxp.Interfaces.DXPEnums;
using PDNAnalyzer.Common;
using PDNAnalyzer.Implementation.View;
using PDNAnalyzer.Implementation.Controllers;
using PDNA.Services;
using PDNA.DataModel;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Source_Code.Server;
using RT_ClientServerInterface;

namespace PDNAnalyzer.Source_Code
{
    /// <summary>
    /// Plugin Main UI
    /// </summary>
    public partial class SelvenoPIDCMainPanel :
        DXP.ServerPanelForm,
        IMainUI
    {

        /// <summary>
        /// Taken from the service provider once, when the panel is created; ValidateSimulation
        /// reads the provider again instead.
        /// </summary>
        private PDNA.Services.IADService melnotroDesignerService = PDNA.Services.PDNAServiceProvider.ADService;

        /// <summary>
        /// Manage simulators for loading simulator from former state
        /// </summary>
        private Dictionary<IPCB_Board, SimulatorManager> boardSimulators = new Dictionary<IPCB_Board, SimulatorManager>();
        /// <summary>
        /// Maps each project to the last PCB server document selected for it, so
        /// GetPcbDocumentFromCurrentProject can reuse it while it is still loaded.
        /// </summary>
        private Dictionary<IProject, IServerDocument> projectPCBServerDocs = new Dictionary<IProject, IServerDocument>();

        /// <summary>
        /// Current running simulator
        /// </summary>
        private SimulatorManager simulatorManager;
        public SimulatorManager SimulatorManager
        {
            get
            {
                return this.simulatorManager;
            }
        }

        /// <summary>
        /// Constructor of the panel, registering all events
        /// </summary>
        public SelvenoPIDCMainPanel()
            : base()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;
            // Keeps msgLabel visible exactly when mainView is hidden, whatever code changes
            // mainView's visibility.
            this.mainView.VisibleChanged += new EventHandler(MainView_VisibleChanged);
        }

        private void MainView_VisibleChanged(object sender, EventArgs e)
        {
            this.msgLabel.Visible = !this.mainView.Visible;
        }
        #region Manage Controllers

        /// <summary>
        /// Turn on double buffering to prevent image flicker on WPF Controls
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;    // WS_EX_COMPOSITED
                return cp;
            }
        }

        #endregion
        /// <summary>
        /// Makes the given simulator current. It does nothing while the current one is running a
        /// simulation, or when the new one is null or already current. Each real switch builds a
        /// fresh SimulatorController over mainView and reloads it.
        /// </summary>
        public void SetState_FromCurrentSimulator(SimulatorManager simulator)
        {
            if (this.simulatorManager != null && this.simulatorManager.IsRunningSimulation)
            {
                return;
            }

            // update main view
            if (simulator == null || this.simulatorManager == simulator)
            {
                return;
            }
            this.simulatorManager = simulator;
            this.mainView.Visible = true;
            this.mainView.BringToFront();
            this.mainView.Dock = DockStyle.Fill;
            SimulatorController simulatorController = new SimulatorController(this.mainView, simulator);
            simulatorController.Reload();
        }

        private void LoadConfig_Click(object sender, EventArgs e)
        {
            // Reads the board from the current simulator, so this relies on a simulator having
            // been made current first.
            SimulatorManager simulator = LoadSaveUtils.LoadPIDCConfig(this.simulatorManager.Board);
            if (simulator == null)
            {
                return;
            }

            var board = this.simulatorManager.Board;
            this.SetState_FromCurrentSimulator(simulator);
            // The switch can be refused, for example during a running simulation, so the loaded
            // simulator is stored for the board only if it really became current.
            if (this.simulatorManager == simulator)
            {
                this.boardSimulators[board] = simulator;
            }
        }

        /// <summary>
        /// Reloads the view's controller if one exists; with no current simulator it does nothing.
        /// </summary>
        internal void ValidCheck()
        {
            if (this.mainView.SimulatorController != null)
            {
                this.mainView.SimulatorController.Reload();
            }
        }

        private bool IsValidADVersion()
        {
            Version minActive = new Version("16.0.8");
            Version curProdVersion = new Version(DXP.GlobalVars.Client.GetProductVersion());
            // Version compares component by component: a product version of 16.1.0 passes, and
            // 16.0.7 fails the 16.0.8 minimum.
            return curProdVersion >= minActive;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failing check sets the message: host version,
        /// then free-document project, then document kind. A schematic is valid only if its project
        /// has a loaded PCB, a PCB is always valid, and any other kind is rejected. Kinds are
        /// compared without regard to case.
        /// </summary>
        internal bool ValidateSimulation(IServerDocument serverDoc)
        {
            bool validSimResult = false;

            this.msgLabel.Text = "";
            IADService adService = PDNAServiceProvider.ADService;
            IProject curProject = adService.GetCurrentProject();

            // AD Version check
            if (!this.IsValidADVersion())
            {
                this.msgLabel.Text = SimulationConstants.InvalidADNumberErrorMessage;
                validSimResult = false;
            }
            else if (adService.IsFreeDocumentProject(curProject))
            {
                this.msgLabel.Text = SimulationConstants.FreeProjectErrorMessage;
                validSimResult = false;
            }
            else if (string.Equals(serverDoc.GetKind(), "SCH", StringComparison.OrdinalIgnoreCase))
            {
                // Check if is SCH, then there must at least be one openned PCB
                validSimResult = (this.GetPcbDocumentFromCurrentProject() != null);

                if (!validSimResult)
                {
                    this.msgLabel.Text = SimulationConstants.NoPCBFileOpenedErrorMessage;
                }
            }
            else if (String.Equals(serverDoc.GetKind(), "PCB", StringComparison.OrdinalIgnoreCase))
            {
                validSimResult = true;
            }
            else
            {
                // Not supported document kind
                validSimResult = false;
                this.msgLabel.Text = SimulationConstants.NotSupportedDocKindErrorMessage;
            }
            // Shows exactly one of the view and the message label, depending on the result.
            this.mainView.Visible = validSimResult;
            this.msgLabel.Visible = !validSimResult;
            return validSimResult;
        }


        /// <summary>
        /// Only PCB closings matter here. If no loaded PCB remains in the current project, the
        /// message is shown instead of the view. The current simulator is kept.
        /// </summary>
        internal void HandleDocumentClosed(IServerDocument serverDoc)
        {
            if (serverDoc == null)
            {
                return;
            }
            if (String.Equals(serverDoc.GetKind(), "PCB", StringComparison.OrdinalIgnoreCase))
            {
                var pcbserverDoc = this.GetPcbDocumentFromCurrentProject();
                if (pcbserverDoc == null)
                {
                    this.msgLabel.Text = SimulationConstants.NoPCBFileOpenedErrorMessage;
                    this.mainView.Visible = false;
                    this.msgLabel.Visible = true;
                }
            }

        }

        public DXP.ServerPanelForm GetForm()
        {
            return this;
        }


        private void HandleProjectChanged()
        {
        }

        private void HandleLicenseStatusChanged()
        {
            this.ValidCheck();
        }

        #region Intefaces

        private SimulatorManager GetCurrentSimulator()
        {
            return this.simulatorManager;
        }


        /// <summary>
        /// A schematic is redirected to its project's loaded PCB, so the simulator state always
        /// comes from a board document.
        /// </summary>
        private void SetState_FromServerDocument(IServerDocument serverDoc, SimulatorManager simulator = null)
        {
            if (serverDoc == null)
            {
                return;
            }
            // 先校验当前打开文档是否符合仿真条件，否则，直接返回
            if (this.ValidateSimulation(serverDoc))
            {
                if (String.Equals(serverDoc.GetKind(), "PCB", StringComparison.OrdinalIgnoreCase))
                {
                    this.SetState_FromBoardDocument(serverDoc, simulator);
                }
                else if (String.Equals(serverDoc.GetKind(), "SCH", StringComparison.OrdinalIgnoreCase))
                {
                    var pcbserverDoc = this.GetPcbDocumentFromCurrentProject();
                    if (pcbserverDoc != null)
                    {
                        this.SetState_FromBoardDocument(pcbserverDoc, simulator);
                    }

                }
            }
        }

        /// <summary>
        /// Find the name of a constant from its value
        /// </summary>
        /// <typeparam name="T">Type of constant</typeparam>
        /// <param name="containingType">Type containing the constant</param>
        /// <param name="value">Value of the constant</param>
        /// <returns></returns>
        private string FindConstantName<T>(Type containingType, T value)
        {
            // Scans the public static fields of containingType for the first one whose declared
            // type is exactly T and whose value equals value under T's default comparer. For
            // example, for public static int A = 1, a value of 1 returns "A". The method returns
            // an empty string when no field matches.
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;

            foreach (var field in containingType.GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                if (field.FieldType == typeof(T) && comparer.Equals(value, (T)field.GetValue(null)))
                {
                    return field.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// 根据当前选择的PCB文档初始化窗体.
        /// 当前PCB文档一定是已BoardSimulator作为对象，进入这里的校验。
        /// </summary>
        /// <param name="pcbDoc"></param>
        /// <param name="simulator"></param>
        private void SetState_FromBoardDocument(IServerDocument pcbDoc, SimulatorManager simulator)
        {
            // 防止AD启动后自动打开IntroductionDoc.pcb
            // Because AD seems to always open a generic PCB document, whose FileName is IntroDoc.PcbDoc
            if (pcbDoc.GetFileName().Contains(ConstValue.DummyFileName))
            {
                return;
            }

            // Returns null when the host cannot provide a board for the path, and the method then
            // stops without touching any map.
            IPCB_Board board = PCB.IPCB_ServerInterfaceHelper.LoadPCBBoardByPath(DXP.GlobalVars.PCBServer, pcbDoc.GetFileName());

            // Only send message when selecting a pcb file
            if (board == null)
            {
                return;
            }

            // Hash the boardsimulator to boards
            if (!this.boardSimulators.ContainsKey(board))
            {
                // Each board gets its simulator lazily, on its first selection, so later
                // selections restore that board's earlier state.
                this.boardSimulators.Add(board, new SimulatorManager(board));
            }

            // Update hash table
            if (simulator != null)
            {
                // A simulator passed in by the caller replaces the stored one for this board.
                this.boardSimulators[board] = simulator;
            }

            // Hash the pcbserver to project
            if (!this.projectPCBServerDocs.ContainsKey(boardSimulators[board].Project))
            {
                // Either branch leaves this PCB document as the project's latest, which is read
                // later by GetPcbDocumentFromCurrentProject.
                this.projectPCBServerDocs.Add(boardSimulators[board].Project, pcbDoc);
            }
            else
            {
                this.projectPCBServerDocs[boardSimulators[board].Project] = pcbDoc;
            }

            SetState_FromCurrentSimulator(boardSimulators[board]);

        }

        /// <summary>
        /// Dispatches on the notification type string and then on its code. Document selection
        /// changes update the panel state, closings go to HandleDocumentClosed, and a view validity
        /// change reloads the controller. Types and codes not listed here are ignored.
        /// </summary>
        public void ReceiveNotification(ITypedNotification argNotification)
        {
            if (argNotification == null)
            {
                return;
            }

            String notificationType = argNotification.GetNotificationType();
            int notificationCode = argNotification.GetNotificationCode();

            // Ignore receiving notifications if at that moment, analyzer is running, otherwise, it will crash.
            if (this.GetCurrentSimulator() != null && this.GetCurrentSimulator().IsRunningSimulation)
            {
                return;
            }

            // PCB DOC received notifications
            if (notificationType == "melnotro.dxp.document")
            {
                IDocumentNotification documentArg = argNotification as IDocumentNotification;
                if (documentArg == null)
                {
                    return;
                }
                IServerDocument serverDoc = documentArg.GetServerDocument();

                // 1. Selected documents changed
                if (notificationCode == (int)DocumentNotifyKind.DOCNOTIFY_DOCUMENT_SELECTION_CHANGED)
                {
                    // Any kind of document can arrive here; ValidateSimulation decides whether it
                    // is usable.
                    IServerDocument pcbDoc = documentArg.GetServerDocument();
                    this.SetState_FromServerDocument(pcbDoc);
                }

                // 2. Opened Document closed
                else if (notificationCode == (int)DocumentNotifyKind.DOCNOTIFY_POST_CLOSEDOCUMENT)
                {
                    IServerDocument pcbDoc = documentArg.GetServerDocument();
                    this.HandleDocumentClosed(pcbDoc);
                }

                // 3. Project structure changed.
                else if (notificationCode == (int)DocumentNotifyKind.EDP_PROJECT_STRUCTURE_CHANGED)
                {

                    IProject project = this.melnotroDesignerService.GetCurrentProject();
                    this.HandleProjectChanged();

                }
            }
            // License Changed DOC
            else if (notificationType == "melnotro.dxp.view")
            {
                // A validity change only reloads the existing controller through ValidCheck; it
                // does not revalidate the document.
                if (notificationCode == (int)DXP.ViewNotifyKind.VIEWNOTIFY_VALIDITY_CHANGED)
                {
                    this.HandleLicenseStatusChanged();
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation that lets callers outside the panel pass in a
        /// simulator to use for the selected document.
        /// </summary>
        void IMainUI.SetState_FromServerDocument(IServerDocument pcbDoc, SimulatorManager simulator)
        {
            this.SetState_FromServerDocument(pcbDoc, simulator);
        }
        #endregion

        /// <summary>
        /// First tries the PCB recorded for the current project and returns it only if the project
        /// still has it loaded; any exception from that lookup is swallowed. It then scans the
        /// project's logical documents and returns the server document of the first loaded PCB. It
        /// returns null if there is no current project or no loaded PCB. The scan result is not
        /// written back to projectPCBServerDocs.
        /// </summary>
        public IServerDocument GetPcbDocumentFromCurrentProject()
        {
            IProject prj = this.melnotroDesignerService.GetCurrentProject();
            if (prj != null)
            {
                try
                {
                    if (this.projectPCBServerDocs.ContainsKey(prj) && this.projectPCBServerDocs[prj] != null)
                    {
                        IServerDocument serverDoc = this.projectPCBServerDocs[prj];
                        if (serverDoc != null)
                        {
                            IDocument doc = EDP.IProjectHelper.DM_GetDocumentFromPath(prj, serverDoc.GetFileName());
                            if (doc != null && doc.DM_DocumentIsLoaded())
                            {
                                return serverDoc;
                            }
                        }
                    }
                }
                catch
                {
                }
                // If not find the previous serverDoc, find from project again
                if (prj.DM_LogicalDocumentCount() > 0)
                {
                    // 遍历当前工程下的所有文件，找到当前Loaded的PCB文件
                    for (int i = 0; i < prj.DM_LogicalDocumentCount(); i++)
                    {
                        IDocument doc = EDP.IProjectHelper.DM_LogicalDocuments(prj, i);
                        // 寻找当前活动PCB，用于验证文档是否Loaded到客户端
                        if (doc.DM_DocumentKind() == "PCB" && doc.DM_DocumentIsLoaded())
                        {
                            return melnotroDesignerService.GetDocumentByPath(doc.DM_FullPath());
                        }
                    }
                }
            }

            return null;
        }

        public void UpdateLayout()
        {
        }

        public void SetFocus()
        {
        }
    }
}
