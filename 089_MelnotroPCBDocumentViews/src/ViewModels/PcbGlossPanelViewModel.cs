/*
 * View model for a PCB gloss panel that keeps gloss settings (effort, hugging style, polygon and
 * room avoidance, pad entry stability, miter and arc ratios, width, diff pair gap) and passes each
 * change through SetAndRun to a PcbGlossRepository built from the board of the given document. The
 * constructor resolves the board, creates the repository and then lets it initialize the view
 * model while isInitializing makes the overridden Set store values without calling the base Set.
 * Server notifications make the repository re-read properties when this document is activated or
 * preferences change, and raise a UnitSystem change when the default unit changes. Two cached
 * commands apply all settings to the selection or switch units.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Wpf;
using Melnotro.Pcb.Common;
using Melnotro.PCB.DocumentViews.Models.Gloss;
using Melnotro.PCB.DocumentViews.Properties;
using Melnotro.PCB.DocumentViews.Repositories;
using RT_ClientServerInterface;
using RT_PCB;
using PCBInterfaces;
using PCBViewNotificationsInterface;
using ServerDocumentReference = DXP.ServerDocumentReference;

namespace Melnotro.PCB.DocumentViews.ViewModels
{
    public class PcbGlossPanelViewModel : NotifyPropertyChangedBase, IServerViewNotificationHandler, IFilterableNotificationHandlers, System.IDisposable, IPcbGlossPanelViewModel
    {
        #region Fields
        /// <summary>
        /// Matched against IDocumentNotification codes; only this code is handled for document
        /// notifications.
        /// </summary>
        private const int DocumentActivatedNotificationCode = 3;

        /// <summary>
        /// Matched against ISystemNotification codes; any other system code is ignored.
        /// </summary>
        private const int PreferencesChangedNotificationCode = 101;

        /// <summary>
        /// The only code returned by GetRegisteredViewNotificationCodes, and the only no-parameter
        /// view code acted on.
        /// </summary>
        private const int UserChangeDefaultUnitNotificationCode = 52;

        /// <summary>
        /// Its Document is compared with the notifying document so activation of other documents is
        /// ignored; cleared by Dispose.
        /// </summary>
        private ServerDocumentReference pcbDocumentReference;

        /// <summary>
        /// Board taken from the document and handed to the repository; cleared by Dispose.
        /// </summary>
        private IPCB_Board2 pcbBoard;

        private GlossEffortType effort;

        private bool avoidPolygons;

        private bool avoidRooms;

        private int padEntryStability;

        private HuggingStyle huggingStyle;

        private ICommand applyToSelectedCommand;

        private ICommand changeUnitsCommand;

        private double miterRatio;

        private double minArcRatio;

        private int width;

        private int diffPairGap;

        /// <summary>
        /// True only while InitializeData runs; read by the Set override.
        /// </summary>
        private bool isInitializing;

        /// <summary>
        /// Display text per effort value, exposed as EffortTypes.
        /// </summary>
        private readonly Dictionary<GlossEffortType, string> effortTypeToDescriptionMap = new Dictionary<GlossEffortType, string>
        {
            { GlossEffortType.Weak, Resources.PCBGlossPanel_EffortWeak },
            { GlossEffortType.Strong, Resources.PCBGlossPanel_EffortStrong }
        };

        /// <summary>
        /// Display text per hugging style, exposed as HuggingStyles.
        /// </summary>
        private readonly Dictionary<HuggingStyle, string> huggingStyleToDescriptionMap = new Dictionary<HuggingStyle, string>
        {
            { HuggingStyle.Degrees, Resources.PCBGlossPanel_HuggingStyleDegrees },
            { HuggingStyle.Rounded, Resources.PCBGlossPanel_HuggingStyleRounded }
        };

        public Dictionary<int, string> AvailableWidthValues { get; } = new Dictionary<int, string>();

        public Dictionary<int, string> AvailableDiffPairGapValues { get; } = new Dictionary<int, string>();
        #endregion

        #region Constructor
        /// <summary>
        /// Requires a non-null, alive reference whose document yields a board; otherwise
        /// ArgumentException is thrown before any state is built.
        /// </summary>
        public PcbGlossPanelViewModel(ServerDocumentReference pcbDocumentReference)
        {
            if (pcbDocumentReference == null || !pcbDocumentReference.IsAlive)
            {
                throw new System.ArgumentException("pcbDocumentReference object can not be null.");
            }

            this.pcbDocumentReference = pcbDocumentReference;

            // Null both when the document is not an IPCBDocumentInterface and when GetIBoard
            // returns null; both cases throw below.
            pcbBoard = (pcbDocumentReference.Document as IPCBDocumentInterface)?.GetIBoard();
            if (pcbBoard == null)
            {
                throw new System.ArgumentException("Unable to get pcbBoard object.");
            }

            // Created before InitializeData because initialization goes through the repository.
            Repository = new PcbGlossRepository(pcbBoard);

            InitializeData();
        }

        private void InitializeData()
        {
            isInitializing = true;
            // The finally clears the flag even if Initialize throws; otherwise every later setter
            // would keep bypassing the base Set.
            try
            {
                Repository.Initialize(this);
            }
            finally
            {
                isInitializing = false;
            }
        }
        #endregion

        #region Properties
        public PcbGlossRepository Repository { get; }

        public Dictionary<GlossEffortType, string> EffortTypes => effortTypeToDescriptionMap;

        public GlossEffortType Effort
        {
            get
            {
                return effort;
            }
            set
            {
                this.SetAndRun(ref effort, value, Repository.ApplyGlossEffort);
            }
        }

        public Dictionary<HuggingStyle, string> HuggingStyles => huggingStyleToDescriptionMap;

        public HuggingStyle HuggingStyle
        {
            get
            {
                return huggingStyle;
            }
            set
            {
                this.SetAndRun(ref huggingStyle, value, Repository.ApplyHuggingStyle);
                // IsRoundedStyle is derived from HuggingStyle, so it is notified here on every
                // set, whether or not the style changed.
                OnPropertyChanged("IsRoundedStyle");
            }
        }

        public bool AvoidPolygons
        {
            get
            {
                return avoidPolygons;
            }
            set
            {
                this.SetAndRun(ref avoidPolygons, value, Repository.ApplyAvoidPolygons);
            }
        }

        public bool AvoidRooms
        {
            get
            {
                return avoidRooms;
            }
            set
            {
                this.SetAndRun(ref avoidRooms, value, Repository.ApplyAvoidRooms);
            }
        }

        public int PadEntryStability
        {
            get
            {
                return padEntryStability;
            }
            set
            {
                this.SetAndRun(ref padEntryStability, value, Repository.ApplyPadEntryStability);
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public ICommand ApplyToSelectedCommand => applyToSelectedCommand ?? (applyToSelectedCommand = new SimpleCommand(ApplyToSelected));

        private void ApplyToSelected()
        {
            // Hands over the whole view model rather than single values.
            Repository.ApplyGlossSettings(this);
        }

        public ICommand ChangeUnitsCommand => changeUnitsCommand ?? (changeUnitsCommand = new SimpleCommand(ChangeUnits));

        private void ChangeUnits()
        {
            // Units are switched first so that RefreshUnits makes bindings read the new
            // UnitSystem.
            Repository.ChangeUnits();
            RefreshUnits();
        }

        /// <summary>
        /// No backing field: every read asks the repository, so changes become visible only through
        /// RefreshUnits.
        /// </summary>
        public TUnit UnitSystem
        {
            get
            {
                return Repository.GetUnits();
            }
        }

        /// <summary>
        /// The repository itself serves as the converter for bound values.
        /// </summary>
        public IValueConverter ValueConverter => Repository;

        public double MiterRatio
        {
            get
            {
                return miterRatio;
            }
            set
            {
                // Miter changes go to the repository's PreferredMiterSize.
                this.SetAndRun(ref miterRatio, value, Repository.PreferredMiterSize);
            }
        }

        public double MinArcRatio
        {
            get
            {
                return minArcRatio;
            }
            set
            {
                this.SetAndRun(ref minArcRatio, value, Repository.ApplyMinimumArcSize);
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                this.SetAndRun(ref width, value, Repository.ApplyWidthToUse);
            }
        }

        public int DiffPairGap
        {
            get
            {
                return diffPairGap;
            }
            set
            {
                this.SetAndRun(ref diffPairGap, value, Repository.ApplyDiffPairGapToUse);
            }
        }

        public bool IsRoundedStyle => HuggingStyle == HuggingStyle.Rounded;
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            pcbBoard = null;
            pcbDocumentReference = null;
        }

        #endregion

        #region IServerViewNotificationHandler Members

        /// <summary>
        /// Dispatches by notification type; codes not listed in the inner switches fall through
        /// with no effect.
        /// </summary>
        public void ReceiveNotification(INotification notification)
        {
            switch (notification)
            {
                case IDocumentNotification docNotification:
                    var code = docNotification.GetCode();
                    var serverDoc = docNotification.GetServerDocument();
                    switch (code)
                    {
                        case DocumentActivatedNotificationCode:
                            // Only activation of this panel's own document triggers a reload.
                            if (serverDoc == pcbDocumentReference?.Document)
                            {
                                // Unlike InitializeData this runs with isInitializing false, so
                                // any value set here goes through the base Set.
                                Repository.InitializeProperties(this);
                            }
                            break;
                    }
                    break;
                case ISystemNotification systemNotification:
                    switch (systemNotification.GetCode())
                    {
                        case PreferencesChangedNotificationCode:
                            // Any preference change reloads, whichever document is active.
                            Repository.InitializeProperties(this);
                            break;
                    }
                    break;
                case IViewNotification_NoParameter noParameterNotification:
                    ProcessNotification_NoParameter(noParameterNotification);
                    break;
            }
        }
        #endregion

        #region IFilterableNotificationHandlers Members
        /// <summary>
        /// Handles parameterless view notifications; only the default unit change is acted on.
        /// </summary>
        private void ProcessNotification_NoParameter(IViewNotification_NoParameter notification)
        {
            switch (notification.GetCode())
            {
                case UserChangeDefaultUnitNotificationCode:
                    RefreshUnits();
                    break;
            }
        }

        /// <summary>
        /// Get the notification types we are interested in
        /// </summary>
        /// <returns>Return notification types</returns>
        public int[] GetRegisteredViewNotificationCodes()
        {
            // Only the unit code is listed; document and system notifications are matched by type
            // in ReceiveNotification.
            return new int[] {UserChangeDefaultUnitNotificationCode};
        }
        #endregion

        /// <summary>
        /// While initializing, bypasses the base Set and just stores a differing value; otherwise
        /// defers to the base implementation.
        /// </summary>
        protected override bool Set<T>(ref T field, T value, string propertyName = null)
        {
            // During initialization set the value without running the commands and do not raise the event.
            if (isInitializing)
            {
                // Uses the default comparer, so for example a MiterRatio of 0.5 set again to 0.5
                // counts as unchanged and leaves the field alone.
                var valueChanged = !EqualityComparer<T>.Default.Equals(field, value);
                if (valueChanged)
                {
                    field = value;
                }

                return valueChanged;
            }
            return base.Set(ref field, value, propertyName);
        }

        /// <summary>
        /// Called after ChangeUnits and on the default unit notification so bindings re-read
        /// UnitSystem.
        /// </summary>
        public void RefreshUnits()
        {
            OnPropertyChanged(nameof(UnitSystem));
        }
    }
}
