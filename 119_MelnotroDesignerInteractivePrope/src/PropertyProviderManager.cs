/*
 * Maps document kinds to property providers and loads provider plugins on demand. A kind that is
 * already registered is answered from a case-insensitive dictionary. Otherwise, if the kind
 * appears in the catalog table, the plugin assemblies matching its file pattern are loaded from a
 * folder chosen per kind and installed, and the lookup is retried. Registration records each
 * provider by Id and under each native document kind it reports, and hands the provider to the
 * converter factory once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Server;

internal class PropertyProviderManager : IPropertyProviderManager
{
    private readonly IConverterFactory converterFactory;
    private readonly IDependencyContainer dependencyContainer;

    private IEnumerable<IPropertyProvider> providers;

    /// <summary>
    /// Caches the Values collection of providerIds. That collection is a live view of the
    /// dictionary, so providers registered later still appear.
    /// </summary>
    public IEnumerable<IPropertyProvider> Providers => providers ?? (providers = providerIds.Values);

    private readonly Dictionary<string, IPropertyProvider> providerIds = new Dictionary<string, IPropertyProvider>(StringComparer.OrdinalIgnoreCase);

    private readonly Dictionary<string, IPropertyProvider> providerDocumentKinds = new Dictionary<string, IPropertyProvider>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Maps a document kind to the file pattern of the plugin assemblies that serve it. Several
    /// kinds share one pattern, so loading for one of them can also register the provider for the
    /// others.
    /// </summary>
    private readonly Dictionary<string, string> providerCatalogs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "LibraryMigrator", "InteractiveProperties.LibraryMigrator.*.dll" },
        { "BOM", "InteractiveProperties.Providers.ActiveBOM.*.dll" },
        { "VirtualBOM", "InteractiveProperties.Providers.ActiveBOM.*.dll" },
        { "CmPcbDoc", "InteractiveProperties.Providers.CM.*.dll" },
        { "LsmDoc", "InteractiveProperties.Providers.LSM.*.dll" },
        { "LsmDocX", "InteractiveProperties.Providers.LSM.*.dll" },
        { "LsmPcbDoc", "InteractiveProperties.Providers.LSM.*.dll" },
        { "MultiBoardAssembly", "InteractiveProperties.Providers.MBA.*.dll" },
        { "PCB", "InteractiveProperties.Providers.PCB.*.dll" },
        { "Pcb3DR", "InteractiveProperties.Providers.PCB.*.dll" },
        { "PCBLIB", "InteractiveProperties.Providers.PCB.*.dll" },
        { "SCH", "InteractiveProperties.Providers.SCH.*.dll" },
        { "SCHLIB", "InteractiveProperties.Providers.SCH.*.dll" },
        { "SdDoc", "InteractiveProperties.Providers.SD.*.dll" },
        { "CmpSync", "InteractiveProperties.Providers.ComponentSync.*.dll" },
        { "PrtSync", "InteractiveProperties.Providers.ComponentSync.*.dll" },
        { "VariantManager", "InteractiveProperties.Providers.VM.*.dll" },
        { "HarnessWiringDiagram", "InteractiveProperties.Providers.Harness.*.dll" },
        { "HarnessLayoutDrawing", "InteractiveProperties.Providers.Harness.*.dll" },
        { "CstrPCB", "InteractiveProperties.Providers.CSTR.*.dll" },
        { "CstrSCH", "InteractiveProperties.Providers.CSTR.*.dll" },

	    { "HarnessLibrary", "InteractiveProperties.Providers.Harness.*.dll" },
        { "ESD", "InteractiveProperties.Providers.ESD.*.dll" },
    };

    public PropertyProviderManager(IConverterFactory converterFactory, IDependencyContainer dependencyContainer)
    {
        this.converterFactory = converterFactory;
        this.dependencyContainer = dependencyContainer;
    }

    public void Initialize(IEnumerable<IPropertyProvider> providers)
    {
        foreach (var provider in providers)
        {
            RegisterProvider(provider);
        }
    }

    /// <summary>
    /// Loads the plugin for a kind ahead of use; the returned provider is discarded.
    /// </summary>
    public void PrepareProviderForDocumentKind(string kind)
    {
        GetProviderByDocumentKind(kind);
    }

    /// <summary>
    /// Returns null for a null kind, or when no provider is registered or loadable for it. A kind
    /// already in providerDocumentKinds never triggers a load.
    /// </summary>
    public IPropertyProvider GetProviderByDocumentKind(string kind)
    {
        if (kind == null)
        {
            return null;
        }

        if (providerDocumentKinds.TryGetValue(kind, out var provider))
        {
            return provider;
        }

        // Sch/Schlib plugin can handle harness doc kinds.
        if (kind.Equals("HarnessWiringDiagram", StringComparison.OrdinalIgnoreCase) || kind.Equals("HarnessLayoutDrawing", StringComparison.OrdinalIgnoreCase)
            || kind.Equals("HarnessLibrary", StringComparison.OrdinalIgnoreCase)
            || kind.Equals("ESD", StringComparison.OrdinalIgnoreCase))
        {
            // The SCH and SCHLIB plugins are loaded before this kind's own catalog entry, which is
            // still processed below.
            PrepareProviderForDocumentKind("SCH");
            PrepareProviderForDocumentKind("SCHLIB");
        }

        if (providerCatalogs.TryGetValue(kind, out var catalog))
        {
            var location = GetProviderLocation(kind);
            var pluginLoader = new PluginLoader(dependencyContainer);
            var providerContainer = pluginLoader.LoadPlugin(location, catalog);
            var pluginInstaller = dependencyContainer.Resolve<PluginInstaller>();
            pluginInstaller.Install(providerContainer);

            // The provider is found only if installing the plugin registered one for this kind;
            // otherwise null is returned.
            providerDocumentKinds.TryGetValue(kind, out provider);
        }

        return provider;
    }

    /// <summary>
    /// Layer-stack kinds load from a subfolder next to this assembly, chosen by the
    /// substack-planning option; the second folder is used only when the option exists and reads
    /// true. Every other kind loads from this assembly's own folder. ToUpperInvariant makes the
    /// kind match case-insensitive.
    /// </summary>
    private string GetProviderLocation(string kind)
    {
        switch (kind.ToUpperInvariant())
        {
            case "LSMDOC":
            case "LSMPCBDOC":
            case "LSMDOCX":
            {
                var client = DXP.GlobalVars.Client;
                var serverOptions = client?.GetInternalOptions();
                var serverLocation = Path.GetDirectoryName(GetType().Assembly.Location);
                if (serverOptions != null && serverOptions.OptionExists("PCB.RigidFlex.SubstackPlanning") &&
                    serverOptions.ReadBoolean("PCB.RigidFlex.SubstackPlanning"))
                {
                    return serverLocation + @"\LayerStackManager2";
                }

                return serverLocation + @"\LayerStackManager";
            }
        }


        return Path.GetDirectoryName(GetType().Assembly.Location);
    }

    public IPropertyProvider GetProviderByDocument(IServerDocument document)
    {
        return GetProviderByDocumentKind(document?.GetKind());
    }

    /// <summary>
    /// Unlike the kind lookup, an unknown Id throws KeyNotFoundException instead of returning null.
    /// The Id match ignores case.
    /// </summary>
    public IPropertyProvider GetProviderById(string id)
    {
        return providerIds[id];
    }

    /// <summary>
    /// The first provider registered with a given Id wins, and later ones with that Id are ignored
    /// entirely. For each document kind, the first provider that registers it keeps it.
    /// </summary>
    public void RegisterProvider(IPropertyProvider provider)
    {
        if (!providerIds.ContainsKey(provider.Id))
        {
            providerIds.Add(provider.Id, provider);

            var documentKinds = provider.GetNativeDocumentKinds();
            foreach (var documentKind in documentKinds)
            {
                if (!providerDocumentKinds.ContainsKey(documentKind))
                {
                    providerDocumentKinds.Add(documentKind, provider);
                }
            }

            converterFactory.AddProviderConverters(provider);
        }
    }

    public void UnregisterProvider(IPropertyProvider provider)
    {
        throw new NotSupportedException();
    }
}
