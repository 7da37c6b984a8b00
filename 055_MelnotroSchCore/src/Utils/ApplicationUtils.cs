/*
 * Reads a project's settings through the DM_ interfaces and copies them into managed option,
 * variant and annotation objects. GetProjectOptions is the main path: it builds the parameter
 * dictionaries, sheet folders and diff-pair suffixes itself, then calls the private collectors for
 * class generation, per-document options, error levels and the ERC matrix. Most handles are
 * wrapped in ComWrapperExt inside a using declaration, so each is disposed when its loop pass or
 * method ends. Two static fields cache the SCH server module and the build number for the life of
 * the process. The VCS helpers query version control only on the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Interfaces.Core;
using NLog;
using RT_ClientServerInterface;
using RT_VcsInterfaces;
using RT_Workspace;
using Annotations = Melnotro.Sch.Core.Model.Annotations;
using DesignatorAnnotationData = Melnotro.Sch.Data.Project.Annotation.DesignatorAnnotationData;
using SheetNumberAnnotationData = Melnotro.Sch.Data.Project.Annotation.SheetNumberAnnotationData;

namespace Melnotro.Sch.Core.Utils
{
  public static class ApplicationUtils
  {
    #region Private Properties

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    #endregion 
        
    #region Private Variables

    /// <summary>
    /// Holds the SCH server module once GetSchServer has found one. A null result or an exception
    /// is never stored, so a later call tries the lookup again.
    /// </summary>
    private static IServerModule serverModule;
    
    /// <summary>
    /// Holds the build number from the first GetApplicationBuildNumber call. Once this is non-null,
    /// even an empty string, no further lookup is made.
    /// </summary>
    private static string applicationBuildNumber;

    #endregion

    #region Public Methods

    public static void Init()
    {
      // HACK: Kept for legacy reasons for syncing scripts using this function.
    }
    
    /// <summary>
    /// Live values are read from the project, but LibraryUpdateOptions and ManageSheetFolders are
    /// copied from oldProjectOptions, so that argument must not be null. Settings reachable only
    /// through IProjectProperties fall back to false, 0 or a null ERC matrix when the project does
    /// not implement that interface.
    /// </summary>
    public static ProjectOptions GetProjectOptions(IProject project, ProjectOptions oldProjectOptions)
    {
      // Keys compare case-insensitively, so "Rev" and "REV" share one entry and the later value
      // wins. A null name or value is stored as an empty string.
      var projectParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      // The count is read once, before the first pass. Null parameter handles are skipped.
      for (int i = 0, paramCount = project.DM_ParameterCount(); i < paramCount; i++)
      {
        using var parameterWrapper = new ComWrapperExt<IParameter>(project.DM_Parameters(i), project);
        if (parameterWrapper.Value == null)
        {
          continue;
        }

        projectParameters[parameterWrapper.Value.DM_Name() ?? string.Empty] = parameterWrapper.Value.DM_Value() ?? string.Empty;
      }

      IReadOnlyDictionary<string, string> managedParameters = CollectManagedParameters(project);

      var folders = new List<SheetFolderInfo>();

      for (int i = 0, folderCount = project.DM_DeviceSheetFolderCount(); i < folderCount; i++)
      {
        using var folderWrapper = new ComWrapperExt<IDeviceSheetFolder>(project.DM_DeviceSheetFolders(i), project);
        if (folderWrapper.Value == null)
        {
          continue;
        }

        folders.Add(new SheetFolderInfo(folderWrapper.Value.DM_FolderPath(), folderWrapper.Value.DM_IncludeSubFolders()));
      }

      var differentialPairSuffixes = new List<DifferentialPairSuffix>();

      // Each pair is read through two ref strings. They start as null and keep whatever the call
      // leaves in them.
      for (int i = 0; i < project.DM_DiffPairSuffixCount(); i++)
      {
        string suffixPositive = null, suffixNegative = null;
        project.DM_DiffPairSuffixes(i, ref suffixPositive, ref suffixNegative);
        differentialPairSuffixes.Add(new DifferentialPairSuffix(suffixPositive, suffixNegative));
      }

      // The five cross-reference values are passed by position between named arguments, so they
      // must stay in the constructor's own parameter order.
      return new ProjectOptions(
        allowPortsToNameNets: project.DM_GetAllowPortNetNames(),
        allowSheetEntriesToNameNets: project.DM_GetAllowSheetEntryNetNames(),
        allowSinglePinNets: (project as IProjectProperties)?.DM_GetNetlistSinglePinNets() ?? false,
        appendSheetNumbersToLocalNets: project.DM_GetAppendSheetNumberToLocalNets(),
        higherLevelNamesTakePriority: (project as IProjectProperties)?.DM_GetNameNetsHierarchically() ?? false,
        powerPortNamesTakePriority: (project as IProjectProperties)?.DM_GetPowerPortNamesTakePriority() ?? false,
        autoSheetNumbering: (project as IProjectProperties)?.DM_GetAutoSheetNumbering() ?? false,
        newIndexingOfSheetSymbols: (project as IProjectProperties)?.DM_GetNewIndexingOfSheetSymbols() ?? false,
        hierarchyMode: project.DM_HierarchyMode(),
        channelRoomNamingStyle: project.DM_ChannelRoomNamingStyle(),
        channelRoomLevelSeparator: project.DM_ChannelRoomLevelSeperator(),
        channelDesignatorFormat: project.DM_ChannelDesignatorFormat(),
        reportSuppressedErrorsInMessages: project.DM_ReportSuppressedErrorsInMessages(),
        classGenOptions: CollectProjectClassGenOptions(project),
        documentsOptions: CollectDocumentsOptions(project),
        libraryUpdateOptions: oldProjectOptions.LibraryUpdateOptions,
        errorReporting: GetErrorLevels(project),
        ercConnectionMatrix: (project as IProjectProperties) != null ?
          GetErcConnectionMatrix((project as IProjectProperties)) :
          null,
        pinSwapByNetLabel: project.DM_GetPinSwapBy_Netlabel(),
        pinSwapByPin: project.DM_GetPinSwapBy_Pin(),
        deviceSheetsFolders: folders,
        manageSheetFolders: oldProjectOptions.ManageSheetFolders,
        parameters: projectParameters,
        managedParameters: managedParameters,
        project.DM_CrossRefSheetStyle(),
        project.DM_CrossRefLocationStyle(),
        project.DM_CrossRefPorts(),
        project.DM_CrossRefCrossSheets(),
        project.DM_CrossRefSheetEntries(),
        diffPairSuffixes: differentialPairSuffixes,
        autoCrossReferences: project is IProjectProperties projectProperties ? projectProperties.DM_GetAutoCrossReferences() : 0);
    }
    
    #endregion

    #region Private Methods

    /// <summary>
    /// Sets a level for every ordered pair of connection codes, including a code paired with
    /// itself. (A,B) and (B,A) are set separately, so n codes make n×n calls.
    /// </summary>
    private static ERCConnectionMatrix GetErcConnectionMatrix(IProjectProperties projectProperties)
    {
      var ercConnectionMatrix = new ERCConnectionMatrix();

      foreach (TConnectionCode first in WorkspaceConsts.ConnectionCodeSet)
      {
        foreach (TConnectionCode second in WorkspaceConsts.ConnectionCodeSet)
        {
          ercConnectionMatrix.SetErrorLevel(first, second,
            projectProperties.DM_ErrorLevelsForConnections(first, second));
        }
      }

      return ercConnectionMatrix;
    }

    /// <summary>
    /// Copies the project's level for each value that Enum.GetValues returns for TErrorKind.
    /// </summary>
    private static ErrorReportingOptions GetErrorLevels(IProject project)
    {
      var errorReportingOptions = new ErrorReportingOptions();

      foreach (var tErrorKind in Enum.GetValues(typeof(TErrorKind)).Cast<TErrorKind>())
      {
        errorReportingOptions.SetErrorLevel(tErrorKind, project.DM_ErrorLevels(tErrorKind));
      }

      return errorReportingOptions;
    }

    /// <summary>
    /// Any exception from the lookup is swallowed and reported as null. Because the field is only
    /// assigned from the lookup's result, a null or failed lookup is retried on the next call.
    /// </summary>
    public static IServerModule GetSchServer()
    {
      try
      {
        return serverModule ?? (serverModule = DXP.GlobalVars.Client.GetServerModuleByName("SCH"));
      }
      catch (Exception)
      {
        return null;
      }
    }
    
    /// <summary>
    /// The index passed on is the handle's position in the project's list, counted before null
    /// handles are dropped. If a handle is skipped, the stored indices have a gap.
    /// </summary>
    public static List<ProjectVariant> GetProjectVariants(IProject project)
    {
      var variants = new List<ProjectVariant>();

      for (int i = 0; i < project.DM_ProjectVariantCount(); i++)
      {
        using var variantWrapper = new ComWrapperExt<IProjectVariant>(project.DM_ProjectVariants(i), project);

        if (variantWrapper.Value == null)
        {
          continue;
        }

        variants.Add(CollectVariationsAndParameters(variantWrapper.Value, i));
      }

      return variants;
    }

    /// <summary>
    /// Uses the same rules as the project parameters in GetProjectOptions: case-insensitive keys,
    /// last duplicate wins, and nulls become empty strings.
    /// </summary>
    public static IReadOnlyDictionary<string, string> CollectManagedParameters(IProject project)
    {
      var managedParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      for (int i = 0, paramCount = project.DM_ManagedParameterCount(); i < paramCount; i++)
      {
        using var managedParameterWrapper = new ComWrapperExt<IParameter>(project.DM_ManagedParameters(i), project);
        if (managedParameterWrapper.Value == null)
        {
          continue;
        }

        managedParameters[managedParameterWrapper.Value.DM_Name() ?? string.Empty] = managedParameterWrapper.Value.DM_Value() ?? string.Empty;
      }

      return managedParameters;
    }
    
    /// <summary>
    /// Builds a ProjectVariant that holds the component variations first and then the variant-level
    /// parameters. Each variation is tagged with the variant's Id.
    /// </summary>
    private static ProjectVariant CollectVariationsAndParameters(IProjectVariant variant, int variantIdx)
    {
      var projectVariant = new ProjectVariant(variant.DM_UniqueId(), variant.DM_Description(), variantIdx);

      for (int i = 0; i < variant.DM_VariationCount(); i++)
      {
        IComponentVariation compVariationHandle = variant.DM_Variations(i);

        if (compVariationHandle == null)
        {
          continue;
        }

        var physicalDesignator = compVariationHandle.DM_PhysicalDesignator();
        var hierarchyPath = compVariationHandle.DM_UniqueId();

        // No alternate identification if no UniqueId found.
        if (string.IsNullOrWhiteSpace(hierarchyPath))
        {
          Logger.Error("Variation {0} ignored as it can't be created without a valid UniqueId.", physicalDesignator);
          continue;
        }

        var variationKind = compVariationHandle.DM_VariationKind();
        // Only alternate variations carry an alternate part and a library link. Every other kind
        // gets an empty part and a null link.
        string alternatePart = variationKind == TVariationKind.eVariation_Alternate ? compVariationHandle.DM_AlternatePart() : string.Empty;
        var componentLinkInfo = variationKind == TVariationKind.eVariation_Alternate ? GetVariationAlternateLibraryLink(compVariationHandle): null;

        // If an alternate link exists but is not valid, the kind becomes none. The part and link
        // are still stored with the variation.
        if (componentLinkInfo != null && !componentLinkInfo.IsValid())
        {
          variationKind = TVariationKind.eVariation_None;
        }

        var variation = new Variation(physicalDesignator, hierarchyPath, variationKind, alternatePart, componentLinkInfo, projectVariant.Id);

        CollectVariationParameters(compVariationHandle, variation);

        projectVariant.AddVariation(variation);
      }


      // Unlike the project parameters, these names and values are passed on without turning null
      // into an empty string.
      for (int j = 0; j < variant.DM_ParameterCount(); j++)
      {
        using var parameterWrapper = new ComWrapperExt<IParameter>(variant.DM_Parameters(j), variant);
        if (parameterWrapper.Value == null)
        {
          continue;
        }

        projectVariant.AddParameter(parameterWrapper.Value.DM_Name(), parameterWrapper.Value.DM_Value());
      }

      return projectVariant;
    }

    /// <summary>
    /// Returns null when the variation has no alternate link handle. CollectVariationsAndParameters
    /// then keeps its kind unchanged.
    /// </summary>
    private static AlternateLibraryLink GetVariationAlternateLibraryLink(IComponentVariation componentVariation)
    {
      using var variationWrapper = new ComWrapperExt<IComponentLibraryLink>(componentVariation.DM_AlternateLibraryLink(), componentVariation);
      if (variationWrapper.Value == null)
      {
        return null;
      }
      return new AlternateLibraryLink(
        lIB_IDENTIFIER_KIND: variationWrapper.Value.DM_LibIdentifierKind(),
        libraryIdentifier: variationWrapper.Value.DM_LibraryIdentifier(),
        symbolReference: variationWrapper.Value.DM_SymbolReference(),
        designItemId: variationWrapper.Value.DM_DesignItemID(),
        useLibraryName: variationWrapper.Value.DM_UseLibraryName(),
        sourceLibraryName: variationWrapper.Value.DM_SourceLibraryName(),
        useDBTableName: variationWrapper.Value.DM_UseDBTableName(),
        databaseTableName: variationWrapper.Value.DM_DatabaseTableName(),
        vaultGuid: variationWrapper.Value.DM_VaultGUID(),
        itemGuid: variationWrapper.Value.DM_ItemGUID(),
        revisionGuid: variationWrapper.Value.DM_RevisionGUID(),
        footprintModel: variationWrapper.Value.DM_Footprint(),
        sameFootprintForAlt: variationWrapper.Value.DM_IsSameFootprint());
    }

    /// <summary>
    /// Copies each parameter name and its varied value into the variation. Null handles are
    /// skipped.
    /// </summary>
    private static void CollectVariationParameters(IComponentVariation componentVariation, Variation variation)
    {
      for (int i = 0; i < componentVariation.DM_VariationCount(); i++)
      {
        IParameterVariation parameterVariationHandle = componentVariation.DM_Variations(i);
        if (parameterVariationHandle == null)
        {
          continue;
        }

        variation.AddParameter(
          parameterVariationHandle.DM_ParameterName(),
          parameterVariationHandle.DM_VariedValue());
      }
    }
    
    /// <summary>
    /// Keys the options by document full path, ignoring case, and gives an empty set when the
    /// project lacks IProjectProperties. Project documents are added first and device sheets
    /// second, so a device sheet with the same path replaces the earlier entry and ends with
    /// IsDeviceSheet true.
    /// </summary>
    private static DocumentsOptions CollectDocumentsOptions(IProject project)
    {
      var documentsOptions = new Dictionary<string, DocumentOptions>(StringComparer.OrdinalIgnoreCase);

      if (project is not IProjectProperties projectProperties)
      {
        return new DocumentsOptions(documentsOptions);
      }

      // This local function captures project, so each document's class-generation settings are
      // looked up from the same project by the document's path.
      DocumentOptions CreateDocumentOptions(IDocument document, string documentFullPath, bool isDeviceSheet)
      {
        var docOptions = new DocumentOptions
        {
          DocumentFullPath = documentFullPath,
          DocumentUniqueId = document.DM_DocumentID(),
          IsDeviceSheet = isDeviceSheet
        };
        CollectDocumentClassGenOptions(project, docOptions);
        return docOptions;
      }

      for (int i = 0, docCount = projectProperties.DM_ProjectDocumentCount(); i < docCount; i++)
      {
        using var documentWrapper = new ComWrapperExt<IDocument>(projectProperties.DM_ProjectDocuments(i), projectProperties);
        // As in the other loops, a null document handle is skipped.
        if (documentWrapper.Value == null)
        {
          continue;
        }

        // A null path becomes the empty key, so several path-less documents collapse into one
        // entry.
        string normalizedDocFullPath = documentWrapper.Value.DM_FullPath() ?? string.Empty;

        documentsOptions[normalizedDocFullPath] = CreateDocumentOptions(documentWrapper.Value, normalizedDocFullPath, false);
      }

      for (int i = 0, docCount = projectProperties.DM_DeviceSheetCount(); i < docCount; i++)
      {
        using var documentWrapper = new ComWrapperExt<IDocument>(projectProperties.DM_DeviceSheets(i), projectProperties);
        if (documentWrapper.Value == null)
        {
          continue;
        }
        string normalizedDocFullPath = documentWrapper.Value.DM_FullPath() ?? string.Empty;

        documentsOptions[normalizedDocFullPath] = CreateDocumentOptions(documentWrapper.Value, normalizedDocFullPath, true);
      }

      return new DocumentsOptions(documentsOptions);
    }

    /// <summary>
    /// When the project returns no options for the path, the class-generation fields keep whatever
    /// values the DocumentOptions initializer gave them.
    /// </summary>
    private static void CollectDocumentClassGenOptions(IProject project, DocumentOptions documentOptions)
    {
      var classGenOptions = project.DM_DocumentClassGenerationOptions(documentOptions.DocumentFullPath);
      if (classGenOptions == null)
      {
        return;
      }

      using var documentOptionsWrapper = new ComWrapperExt<IDocumentClassGenerationOptions>(classGenOptions, project);

      documentOptions.CompClassAutoEnabled = classGenOptions.GetCompClassAutoEnabled();
      documentOptions.CompClassAutoRoomEnabled = classGenOptions.GetCompClassAutoRoomEnabled();
      documentOptions.NetClassAutoScope = classGenOptions.GetNetClassAutoScope();
      documentOptions.GenerateClassCluster = classGenOptions.GetGenerateClassCluster();
    }

    /// <summary>
    /// Returns a default-constructed ProjectClassGenOptions when the project has no
    /// class-generation options.
    /// </summary>
    private static ProjectClassGenOptions CollectProjectClassGenOptions(IProject project)
    {
      using var classGenWrapper = new ComWrapperExt<IProjectClassGenerationOptions>(
        project.DM_GetProjectClassGenerationOptions(),
        project);
      IProjectClassGenerationOptions classGenOptions = classGenWrapper.Value;

      return classGenOptions != null
        ? new ProjectClassGenOptions(
          compClassManualEnabled: classGenOptions.GetCompClassManualEnabled(),
          compClassManualRoomEnabled: classGenOptions.GetCompClassManualRoomEnabled(),
          netClassAutoBusEnabled: classGenOptions.GetNetClassAutoBusEnabled(),
          netClassAutoCompEnabled: classGenOptions.GetNetClassAutoCompEnabled(),
          netClassAutoNamedHarnessEnabled: classGenOptions.GetNetClassAutoNamedHarnessEnabled(),
          netClassManualEnabled: classGenOptions.GetNetClassManualEnabled(),
          netClassSeparateForBusSections: classGenOptions.GetNetClassSeparateForBusSections())
        : new ProjectClassGenOptions();
    }
    
    /// <summary>
    /// The live annotation manager is used when there is one. Otherwise the annotation file beside
    /// the project is read; for example, "MyProject.prj" becomes "MyProject.Annotation".
    /// </summary>
    public static Annotations GetAnnotationOptions(IProject project, string projectFullPath)
    {
      IAnnotationManager annotationManager = project.DM_GetAnnotationManager();
      if (annotationManager != null)
      {
        using var annotationsWrapper = new ComWrapperExt<IAnnotationManager>(annotationManager, project);
        return new Annotations(GetAnnotationData(annotationManager));
      }
      
      return ProjectUtils.ProjectUtils.ReadAnnotationFileData(Path.ChangeExtension(projectFullPath, ".Annotation"));
    }
    
    /// <summary>
    /// Copies designator records first, then sheet-number records, in index order. Every null
    /// string is stored as empty.
    /// </summary>
    private static AnnotationDataContainer GetAnnotationData(IAnnotationManager annotationManager)
    {
      var container = new AnnotationDataContainer();

      int designatorRecordCount = annotationManager.GetDesignatorRecordCount();
      for (int i = 0; i < designatorRecordCount; ++i)
      {
        IDesignatorRecord designatorRecord = annotationManager.GetDesignatorRecords(i);
        
        using var designatorRecordWrapper = new ComWrapperExt<IDesignatorRecord>(designatorRecord, annotationManager);
        var designatorAnnotations =
          new DesignatorAnnotationData
          {
            LogicalDesignator = designatorRecord.GetLogicalDesignator() ?? string.Empty,
            PhysicalDesignator = designatorRecord.GetPhysicalDesignator() ?? string.Empty,
            HierarchyPathWithPartUniqueIds = designatorRecord.GetUniqueID() ?? string.Empty,
            PhysicalDesignatorLocked = designatorRecord.GetPhysicalDesignatorLocked()
          };
        container.DesignatorAnnotations.Add(designatorAnnotations);
      }

      int sheetNumberRecordCount = annotationManager.GetSheetNumberRecordCount();
      for (int i = 0; i < sheetNumberRecordCount; ++i)
      {
        ISheetNumberRecord sheetNumberRecord = annotationManager.GetSheetNumberRecords(i);
        
        using var sheetNumberRecordWrapper = new ComWrapperExt<ISheetNumberRecord>(sheetNumberRecord, annotationManager);
        var sheetAnnotations =
          new SheetNumberAnnotationData
          {
            HierarchyPathWithPartUniqueIds = sheetNumberRecord.GetUniqueIDPath() ?? string.Empty,
            SchematicFileName = sheetNumberRecord.GetDocumentName() ?? string.Empty,
            SheetNumber = sheetNumberRecord.GetSheetNumber() ?? string.Empty
          };
        container.SheetNumberAnnotations.Add(sheetAnnotations);
      }

      return container;
    }

    /// <summary>
    /// Gets the build number from the FullBuild preference. If it is not found in the preferences, the build number
    /// string returned by the resolver is used instead. The result is cached and returned each time after the first.
    /// </summary>
    public static string GetApplicationBuildNumber(ProjectSpecialStringResolver resolver)
    {
      if (applicationBuildNumber == null)
      {
        var preferences = new PrefFolderFileReader();
        applicationBuildNumber = preferences.GetPreference(PrefFolderFileSection.ePreferenceLocation,
          "FullBuild");
        // The resolver is asked only when the preference is null or empty. If both fail, the
        // cached value stays null or empty: null means the next call tries again, while empty is
        // kept for good.
        if (string.IsNullOrEmpty(applicationBuildNumber)
            && resolver.TryGet("Application_BuildNumber", out string backupBuild))
        {
          applicationBuildNumber = backupBuild;
        }
      }

      return applicationBuildNumber;
    }

    /// <summary>
    /// Gets the VCS revision string of the document indicated by filename.
    /// </summary>
    /// <param name="fileName"></param>
    public static string GetVcsRevisionString(string fileName)
    {
      var syncContext = IoCProvider.Resolve<ISynchronizationContext>();
      // Off the main thread, VCS is not queried and an empty string is returned.
      if (syncContext.IsMainThread())
      {
        return VCS.GlobalVars.VcsManager?.GetVcsRevisionStringForDocument(fileName) ?? string.Empty;
      }

      return string.Empty;
    }

    /// <summary>
    /// Gets the VCS revision string of the document indicated by filename, falling back to the parametername indicate
    /// parameter obtained from the document.
    /// </summary>
    /// <param name="parameterName"></param>
    /// <param name="resolver"></param>
    /// <param name="fileName"></param>
    public static string GetVcsRevisionStringExt(string parameterName, ProjectSpecialStringResolver resolver, string fileName)
    {
      var syncContext = IoCProvider.Resolve<ISynchronizationContext>();
      if (syncContext.IsMainThread())
      {
        IVcsManager vcsManager = VCS.GlobalVars.VcsManager;
        // The order is VCS first, then the named parameter, then a fixed text. Off the main thread
        // the result is empty, as in GetVcsRevisionString.
        if (vcsManager != null
            && vcsManager.TryToGetVcsRevisionStringForDocument(fileName, out string result))
        {
          return result;
        }

        if (!string.IsNullOrEmpty(parameterName) && resolver.TryGet(parameterName, out result))
        {
          return result;
        }

        return "Not in version control";
      }

      return string.Empty;
    }

    /// <summary>
    /// Resolves the provided parameter using the special string resolver.
    /// </summary>
    /// <param name="parameterName"></param>
    /// <param name="resolver"></param>
    public static string GetEDMSpecialStringValue(string parameterName, ProjectSpecialStringResolver resolver)
    {
      if (!string.IsNullOrEmpty(parameterName)
          && resolver.TryGet(parameterName, out string result))
      {
        return result;
      }

      // An unresolved name is echoed back, so "X" yields "X not interpreted". An empty or null
      // name yields " not interpreted".
      return parameterName + " not interpreted";
    }

    #endregion
  }
}
