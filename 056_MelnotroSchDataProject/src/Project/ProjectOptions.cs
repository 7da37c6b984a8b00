/*
 * Immutable snapshot of a project's compile settings: net naming, hierarchy, channels, class
 * generation, documents, library updates, error reporting, cross references, pin swapping, sheet
 * folders, parameters and differential pair suffixes. Instances come from the full constructor or
 * from the two factories. Changes go only through the Update methods, which copy every other
 * setting into a new instance through the private copy constructor. Collections and option objects
 * are shared by reference between such copies, not duplicated. The auto cross reference setting is
 * a private int that is read only through two predicates.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Data.Project.Interfaces;
using NLog;
using RT_Workspace;
using System;

namespace Melnotro.Sch.Data.Project.Project
{
    public class ProjectOptions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool AllowPortsToNameNets { get; }
        public bool AllowSheetEntriesToNameNets { get; }
        public bool AllowSinglePinNets { get; }
        public bool AppendSheetNumbersToLocalNets { get; }
        public bool HigherLevelNamesTakePriority { get; }
        public bool PowerPortNamesTakePriority { get; }
        public bool AutoSheetNumbering { get; }
        public bool NewIndexingOfSheetSymbols { get; }
        public TFlattenMode HierarchyMode { get; }
        public TChannelRoomNamingStyle ChannelRoomNamingStyle { get; }
        public string ChannelRoomLevelSeparator { get; }
        public string ChannelDesignatorFormat { get; }
        public bool ReportSuppressedErrorsInMessages { get; }
        public ProjectClassGenOptions ClassGenOptions { get; }
        public IDocumentsOptions DocumentsOptions { get; }
        public ILibraryUpdateOptions LibraryUpdateOptions { get; }
        public IErrorReportingOptions ErrorReporting { get; }
        public IERCConnectionMatrix ERCConnectionMatrix { get; }
        public bool PinSwapByNetLabel { get; }
        public bool PinSwapByPin { get; }
        /// <summary>
        /// These initialisers matter only for the parameterless constructor; the other constructors
        /// overwrite them with whatever reference they receive, including null.
        /// </summary>
        public IReadOnlyList<SheetFolderInfo> DeviceSheetsFolders { get; } = new List<SheetFolderInfo>();
        public IReadOnlyList<SheetFolderInfo> ManageSheetFolders { get; } = new List<SheetFolderInfo>();
        /// <summary>
        /// Lookups ignore case only in this initial dictionary; the full constructor stores the
        /// caller's dictionary with whatever comparer it already has.
        /// </summary>
        public IReadOnlyDictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public IReadOnlyDictionary<string, string> ManagedParameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public TCrossRefSheetStyle CrossRefSheetStyle { get; }
        public TCrossRefLocationStyle CrossRefLocationStyle { get; }
        public TCrossRefPorts CrossRefPorts { get; }
        public bool CrossRefCrossSheets { get; }
        public bool CrossRefSheetEntries { get; }
        public IReadOnlyList<DifferentialPairSuffix> DiffPairSuffixes { get; } = new List<DifferentialPairSuffix>();
        /// <summary>
        /// Tri-state integer: 1 means enabled and -1 means undefined, as the predicates below read
        /// it; any other value, including 0, counts as neither.
        /// </summary>
        private readonly int autoCrossReferences;

        /// <summary>
        /// use only in getters (because of specific combinations of Parameters etc.)
        /// </summary>
        public ProjectOptions()
        {
            // Only the five option objects are created; flags stay false, enums take their zero
            // value, strings stay null and autoCrossReferences stays 0, so both cross reference
            // predicates return false.
            ClassGenOptions = new ProjectClassGenOptions();
            DocumentsOptions = new DocumentsOptions();
            LibraryUpdateOptions = new LibraryUpdateOptions();
            ErrorReporting = new ErrorReportingOptions();
            ERCConnectionMatrix = new ERCConnectionMatrix();
        }

        /// <summary>
        /// Stores every argument as given, without copying or null checks; pass 1 or -1 for
        /// autoCrossReferences to make one of the predicates true.
        /// </summary>
        public ProjectOptions(bool allowPortsToNameNets, bool allowSheetEntriesToNameNets, bool allowSinglePinNets,
            bool appendSheetNumbersToLocalNets, bool higherLevelNamesTakePriority, bool powerPortNamesTakePriority,
            bool autoSheetNumbering, bool newIndexingOfSheetSymbols, TFlattenMode hierarchyMode,
            TChannelRoomNamingStyle channelRoomNamingStyle, string channelRoomLevelSeparator,
            string channelDesignatorFormat, bool reportSuppressedErrorsInMessages,
            ProjectClassGenOptions classGenOptions, IDocumentsOptions documentsOptions,
            ILibraryUpdateOptions libraryUpdateOptions, IErrorReportingOptions errorReporting,
            IERCConnectionMatrix ercConnectionMatrix, bool pinSwapByNetLabel, bool pinSwapByPin,
            IReadOnlyList<SheetFolderInfo> deviceSheetsFolders, IReadOnlyList<SheetFolderInfo> manageSheetFolders,
            IReadOnlyDictionary<string, string> parameters, IReadOnlyDictionary<string, string> managedParameters,
            TCrossRefSheetStyle crossRefSheetStyle, TCrossRefLocationStyle crossRefLocationStyle,
            TCrossRefPorts crossRefPorts, bool crossRefCrossSheets, bool crossRefSheetEntries,
            IReadOnlyList<DifferentialPairSuffix> diffPairSuffixes, int autoCrossReferences)
        {
            AllowPortsToNameNets = allowPortsToNameNets;
            AllowSheetEntriesToNameNets = allowSheetEntriesToNameNets;
            AllowSinglePinNets = allowSinglePinNets;
            AppendSheetNumbersToLocalNets = appendSheetNumbersToLocalNets;
            HigherLevelNamesTakePriority = higherLevelNamesTakePriority;
            PowerPortNamesTakePriority = powerPortNamesTakePriority;
            AutoSheetNumbering = autoSheetNumbering;
            NewIndexingOfSheetSymbols = newIndexingOfSheetSymbols;
            HierarchyMode = hierarchyMode;
            ChannelRoomNamingStyle = channelRoomNamingStyle;
            ChannelRoomLevelSeparator = channelRoomLevelSeparator;
            ChannelDesignatorFormat = channelDesignatorFormat;
            ReportSuppressedErrorsInMessages = reportSuppressedErrorsInMessages;
            ClassGenOptions = classGenOptions;
            DocumentsOptions = documentsOptions;
            LibraryUpdateOptions = libraryUpdateOptions;
            ErrorReporting = errorReporting;
            ERCConnectionMatrix = ercConnectionMatrix;
            PinSwapByNetLabel = pinSwapByNetLabel;
            PinSwapByPin = pinSwapByPin;
            DeviceSheetsFolders = deviceSheetsFolders;
            ManageSheetFolders = manageSheetFolders;
            Parameters = parameters;
            ManagedParameters = managedParameters;
            CrossRefSheetStyle = crossRefSheetStyle;
            CrossRefLocationStyle = crossRefLocationStyle;
            CrossRefPorts = crossRefPorts;
            CrossRefCrossSheets = crossRefCrossSheets;
            CrossRefSheetEntries = crossRefSheetEntries;
            DiffPairSuffixes = diffPairSuffixes;
            this.autoCrossReferences = autoCrossReferences;
        }
        
        /// <summary>
        /// Used by the Update methods: the five replaceable values come from the arguments and
        /// every other property comes from other, so any property added to the class must also be
        /// copied here.
        /// </summary>
        private ProjectOptions(ProjectOptions other, ProjectClassGenOptions classGenOptions, IDocumentsOptions documentsOptions, int autoCrossReferences,
            IReadOnlyDictionary<string, string> managedParameters)
        {
            AllowPortsToNameNets = other.AllowPortsToNameNets;
            AllowSheetEntriesToNameNets = other.AllowSheetEntriesToNameNets;
            AllowSinglePinNets = other.AllowSinglePinNets;
            AppendSheetNumbersToLocalNets = other.AppendSheetNumbersToLocalNets;
            HigherLevelNamesTakePriority = other.HigherLevelNamesTakePriority;
            PowerPortNamesTakePriority = other.PowerPortNamesTakePriority;
            AutoSheetNumbering = other.AutoSheetNumbering;
            NewIndexingOfSheetSymbols = other.NewIndexingOfSheetSymbols;
            HierarchyMode = other.HierarchyMode;
            ChannelRoomNamingStyle = other.ChannelRoomNamingStyle;
            ChannelRoomLevelSeparator = other.ChannelRoomLevelSeparator;
            ChannelDesignatorFormat = other.ChannelDesignatorFormat;
            ReportSuppressedErrorsInMessages = other.ReportSuppressedErrorsInMessages;
            ClassGenOptions = classGenOptions;
            DocumentsOptions = documentsOptions;
            LibraryUpdateOptions = other.LibraryUpdateOptions;
            ErrorReporting = other.ErrorReporting;
            ERCConnectionMatrix = other.ERCConnectionMatrix;
            PinSwapByNetLabel = other.PinSwapByNetLabel;
            PinSwapByPin = other.PinSwapByPin;
            DeviceSheetsFolders = other.DeviceSheetsFolders;
            ManageSheetFolders = other.ManageSheetFolders;
            Parameters = other.Parameters;
            ManagedParameters = managedParameters;
            CrossRefSheetStyle = other.CrossRefSheetStyle;
            CrossRefLocationStyle = other.CrossRefLocationStyle;
            CrossRefPorts = other.CrossRefPorts;
            CrossRefCrossSheets = other.CrossRefCrossSheets;
            CrossRefSheetEntries = other.CrossRefSheetEntries;
            DiffPairSuffixes = other.DiffPairSuffixes;
            this.autoCrossReferences = autoCrossReferences;
        }

        /// <summary>
        /// if file has reading error
        /// </summary>
        public static ProjectOptions CreateDefaultProjectOptions()
        {
            // All flags are off, flattening is eFM_Default, port cross references are off and
            // autoCrossReferences is 1, so AreAutoCrossReferencesEnabled returns true; the empty
            // designator format makes GetChannelDesignatorFormatOrDefault return "$Component".
            return new ProjectOptions(false, false, false, false, false, false, false, false, TFlattenMode.eFM_Default,
                TChannelRoomNamingStyle.RoomNamingStyle_Pins, string.Empty, string.Empty, 
                false, new ProjectClassGenOptions(),
                new DocumentsOptions(), new LibraryUpdateOptions(),
                new ErrorReportingOptions(), new ERCConnectionMatrix(),
                false, false, new List<SheetFolderInfo>(), new List<SheetFolderInfo>(),
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase), 
                TCrossRefSheetStyle.CrossRefSheetStyle_Standard,
                TCrossRefLocationStyle.CrossRefLocationStyle_Alphabetical, TCrossRefPorts.CrossRef_Ports_Off,
                false, false, new List<DifferentialPairSuffix>(), autoCrossReferences: 1);
        }

        /// <summary>
        /// only for a newly created project, otherwise, set AllowSheetEntriesToNameNets field with value from file
        /// </summary>
        public static ProjectOptions CreateFreeProjectOptions()
        {
            // Differs from CreateDefaultProjectOptions in exactly three settings:
            // AllowSheetEntriesToNameNets is true, flattening is eFM_Off and port cross references
            // are on.
            return new ProjectOptions(false, true, false, false, false, false, false, false, TFlattenMode.eFM_Off,
                TChannelRoomNamingStyle.RoomNamingStyle_Pins, string.Empty, string.Empty, 
                false, new ProjectClassGenOptions(),
                new DocumentsOptions(), new LibraryUpdateOptions(),
                new ErrorReportingOptions(), new ERCConnectionMatrix(),
                false, false, new List<SheetFolderInfo>(), new List<SheetFolderInfo>(),
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase), 
                TCrossRefSheetStyle.CrossRefSheetStyle_Standard,
                TCrossRefLocationStyle.CrossRefLocationStyle_Alphabetical, TCrossRefPorts.CrossRef_Ports_On,
                false, false, new List<DifferentialPairSuffix>(), autoCrossReferences: 1);
        }

        /// <summary>
        /// Returns a new instance and leaves this one unchanged, so callers must keep the returned
        /// value; the same holds for the other Update methods.
        /// </summary>
        public ProjectOptions UpdateClassGenOptions(ProjectClassGenOptions classGenOptions)
        {
            return new ProjectOptions(this, classGenOptions, DocumentsOptions, autoCrossReferences, ManagedParameters);
        }

        public ProjectOptions UpdateDocumentsOptions(IDocumentsOptions documentsOptions)
        {
            return new ProjectOptions(this, ClassGenOptions, documentsOptions, autoCrossReferences, ManagedParameters);
        }

        public ProjectOptions UpdateAutoCrossReferences(int autoCrossReferences)
        {
            return new ProjectOptions(this, ClassGenOptions, DocumentsOptions, autoCrossReferences, ManagedParameters);
        }

        public ProjectOptions UpdateManagedParameters(IReadOnlyDictionary<string, string> managedParameters)
        {
            return new ProjectOptions(this, ClassGenOptions, DocumentsOptions, autoCrossReferences, managedParameters);
        }

        public int GetNoChannelIndex()
        {
            // With the newer sheet symbol indexing the no-channel marker is -1; otherwise it is 0.
            return NewIndexingOfSheetSymbols ? -1 : 0;
        }

        public string GetChannelDesignatorFormatOrDefault()
        {
            // A null or empty format falls back to "$Component", as happens for instances created
            // by either factory.
            return string.IsNullOrEmpty(ChannelDesignatorFormat) ? "$Component" : ChannelDesignatorFormat;
        }

        public bool AreAutoCrossReferencesEnabled()
        {
            // Only exactly 1 counts as enabled; the 0 left by the parameterless constructor does
            // not.
            return autoCrossReferences == 1;
        }

        public bool AreAutoCrossReferencesUndefined()
        {
            // Only -1 counts as undefined; 0 and 1 both return false here.
            return autoCrossReferences == -1;
        }
    }
}
