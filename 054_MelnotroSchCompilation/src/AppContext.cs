/*
 * Builds the one Autofac container the compiler process resolves its services from.
 * ModelContext.Init registers the data model's services first, then the compiler adds its
 * configuration, the compilator passed in, the dynamic compiler, providers and the validator, and
 * the built container goes to IoCProvider. Objects given to RegisterInstance are created here,
 * during Init; factory registrations marked SingleInstance run on their first resolve and are then
 * kept. Init has to run before anything resolves through IoCProvider.
 */
using Autofac;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Compiler.Configuration;
using Melnotro.Sch.Core.FileVersionInfo;
using Melnotro.Sch.Core.InterfaceProviders;
using Melnotro.Sch.Core.Performance;
using Melnotro.Sch.Core.ProjectUtils.DataFile;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Core.Verification;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.Interfaces.Verification;

namespace Melnotro.Sch.Compilation
{
    /// <summary>
    /// The compiler's start-up: one container with the data model's services and the compiler's
    /// own, which replaces the shared one.
    /// </summary>
    public static class AppContext
    {
        public static void Init(SchCompilator schCompilator)
        {
            var builder = new ContainerBuilder();
            // The model's services go in first; a service registered again below resolves to the
            // later registration, since Autofac's last registration wins by default.
            ModelContext.Init(builder);

            // The cast gives the conditional the type IUdmConfiguration, so whichever
            // configuration is chosen is registered as that interface.
            builder.RegisterInstance(ModelContext.WorksInArkProcess() ? (IUdmConfiguration)new UdmArkConfiguration() : new UdmConfigurationOn());
            // One object serves all three services, so resolving any of them returns the
            // compilator handed to Init.
            builder.RegisterInstance(schCompilator).As<ISchCompilator>().As<ISchCompilatorExt>().As<IUDMModelChangeNotifier>();
            builder.RegisterInstance(new CompilerGlobalController()).As<ICompilationController>();
            // The watcher receives the controller resolved from this same container, and
            // SingleInstance makes both interfaces return one shared watcher.
            builder.Register(c => new DynamicCompilerChangesWatcher(c.Resolve<ICompilationController>()))
                .As<ISchDynamicCompilatorExt>().As<ISchDynamicCompilator>().SingleInstance();
            builder.RegisterInstance(new UnhandledExceptionConsumer()).As<IUnhandledExceptionConsumer>();
            builder.RegisterInstance(new ModelTypesProvider()).As<IModelTypesProvider>();
            builder.RegisterInstance(new ParameterEvaluator()).As<IParameterEvaluator>();
            // The factory runs on the first resolve only, and its result is reused afterwards.
            builder.Register(c => ExternalDataAccessProvider.GetExternalDataAccess()).As<IExternalDataAccess>().SingleInstance();

            // Data model services of the schematic core.
            builder.RegisterInstance(new SchematicReader()).As<ISchematicReader>();
            builder.RegisterInstance(ImplementedFileVersion.Instance).As<IImplementedFileVersionInfo>();
            builder.RegisterInstance(AnalyticsSch.Instance).As<RT_AnalyticsSch.IAnalyticsSch>();
            builder.Register(c => EdpUtils.GetDeviceSheetManager()).As<RT_IntegratedLibrary.IDeviceSheetManager>().SingleInstance();

            // ERC after each compilation: the validator runs the check engine that the provider loads.
            builder.RegisterInstance(new ProjectValidatorProvider()).As<IProjectValidatorProvider>();
            // The validator is built on its first resolve, together with its own violation
            // consumer.
            builder.Register(c => new ProjectValidator(new ViolationManagerConsumer())).As<IProjectValidator>().SingleInstance();

            IoCProvider.SetContainer(builder.Build());
        }
    }
}
