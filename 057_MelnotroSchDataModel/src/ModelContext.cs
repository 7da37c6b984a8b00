/*
 * Wires the schematic data model's services into an Autofac container, picking the synchronization
 * context and the client registration from the host process name. The parameterless Init takes the
 * shared builder from IoCProvider, fills it through Init(builder) and installs the built
 * container. Most services are lazy single-instance factories that reach into GlobalVars.Client or
 * load helpers on first resolve, while a few objects are created at once as fixed instances.
 */
using Melnotro.DotNetSupport;
using Melnotro.Edp.Interfaces;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Objects;
using Autofac;
using DXP;
using RT_IntegratedLibrary;
using RT_ProductFeatureInterfaces;
using Rt_SiSupport;
using RT_Workspace;
using Rt_AdvSim;
using Rt_Schematic;
using RT_ClientServerInterface;
using SCHInterfaces;
using System.Diagnostics;

namespace Melnotro.Sch.DataModel
{
  public static class ModelContext
  {
    public static void Init()
    {
      ContainerBuilder builder = IoCProvider.GetBuilder();
      Init(builder);
      // The installed container holds only what the builder had when Build ran, so every
      // registration must be made inside Init(builder) before this point.
      IoCProvider.SetContainer(builder.Build());
    }

    public static void Init(ContainerBuilder builder)
    {
      // The process check runs once and its result also goes to GlobalSettingsProvider, so the
      // branch taken and the settings agree on the host kind.
      bool worksInArkProcess = ModelContext.WorksInArkProcess();
      if (worksInArkProcess)
      {
        builder.RegisterInstance(new ArkSynchronizationContext()).As<ISynchronizationContext>();
      }
      else
      {
        // Only the non-ark branch registers IClient; it yields whatever GlobalVars.Client holds at
        // the first resolve, and that value is then cached.
        builder.Register((System.Func<IComponentContext, IClient>) (c => GlobalVars.Client)).As<IClient>().SingleInstance();
        builder.RegisterInstance(new AdSynchronizationContext()).As<ISynchronizationContext>();
      }
      builder.RegisterInstance(new GlobalSettingsProvider(worksInArkProcess)).As<IGlobalSettingsProvider>();
      builder.RegisterInstance(new ProjectReference()).As<IProjectReference>();
      builder.Register((System.Func<IComponentContext, IWorkspace>) (m => GlobalVars.DXPWorkSpace as IWorkspace)).As<IWorkspace>().SingleInstance();
      builder.Register((System.Func<IComponentContext, StringSizeCalculator>) (c => new StringSizeCalculator())).As<IStringSizeCalculator>().SingleInstance();
      // No As is given, so the module is resolvable as IServerModule itself; the next two
      // registrations cast this same instance, giving null when the module is absent or lacks that
      // interface.
      builder.Register((System.Func<IComponentContext, IServerModule>) (c => GlobalVars.Client.GetServerModuleByName("SCH"))).SingleInstance();
      builder.Register((System.Func<IComponentContext, IRobotManager>) (c => c.ResolveOptional<IServerModule>() as IRobotManager)).SingleInstance();
      builder.Register((System.Func<IComponentContext, ISch_ServerInterface>) (c => c.ResolveOptional<IServerModule>() as ISch_ServerInterface)).SingleInstance();
      builder.Register((System.Func<IComponentContext, IModelTypeManager>) (c => EDP.Utils.LoadModelTypeManager())).SingleInstance();
      builder.Register((System.Func<IComponentContext, IIntegratedLibraryManager>) (c => EDP.Utils.LoadIntegratedLibraryManager())).SingleInstance();
      // Unlike SCH, the SIM and SiSupport modules go through GetOrStartServerModule, so their
      // first resolve may start a server.
      builder.Register((System.Func<IComponentContext, ISimSupportServerModule>) (c => ModelContext.GetOrStartServerModule("SIM") as ISimSupportServerModule)).SingleInstance();
      builder.Register((System.Func<IComponentContext, ISimSupportPreferences>) (c => c.ResolveOptional<ISimSupportServerModule>() as ISimSupportPreferences)).SingleInstance();
      builder.Register((System.Func<IComponentContext, ISiSupportServerModule>) (c => ModelContext.GetOrStartServerModule("SiSupport") as ISiSupportServerModule)).SingleInstance();
      builder.Register((System.Func<IComponentContext, SchematicFeatures>) (c => new SchematicFeatures())).As<ISchematicFeatures>().SingleInstance();
      builder.Register((System.Func<IComponentContext, SystemFeatures>) (c => new SystemFeatures())).As<ISystemFeatures>().SingleInstance();
      builder.RegisterInstance(new DotNetTools()).As<IDotNetTools>();
      builder.Register((System.Func<IComponentContext, IUpdateParameterOptions>) (c => ComponentUtils.CreateUpdateParameterOptions())).As<IUpdateParameterOptions>().SingleInstance();
    }

    public static bool WorksInArkProcess()
    {
      string processName = Process.GetCurrentProcess().ProcessName;
      // Case-insensitive substring match anywhere in the name, so a process named "ArkHost" or
      // "myARK" both return true.
      return processName.IndexOf("ark", System.StringComparison.OrdinalIgnoreCase) != -1;
    }

    private static IServerModule GetOrStartServerModule(string serverName)
    {
      IServerModule serverModuleByName = GlobalVars.Client.GetServerModuleByName(serverName);
      // StartServer runs only when the first lookup finds nothing, and the second lookup only when
      // it reports success; otherwise null comes back, which the callers' "as" casts pass on as
      // null.
      if (serverModuleByName == null && GlobalVars.Client.StartServer(serverName))
	serverModuleByName = GlobalVars.Client.GetServerModuleByName(serverName);
      return serverModuleByName;
    }
  }
}
