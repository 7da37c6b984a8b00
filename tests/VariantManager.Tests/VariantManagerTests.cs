/*
 * Tests the variant manager against a project built from host objects. It covers import, save,
 * text export, opening through the plug-in host, modification tracking, the varied-only report and
 * property editing. StandInProject keeps variants in a list that its variant manager reads and
 * writes, so a save followed by a fresh Import shows what reached the project. Import always
 * initializes the repository on the project, initializes the document with the project file name,
 * loads components, and only then imports variants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using DXP;
using Host;
using Infrastructure.Messaging.Implementation;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.DataModel;
using Melnotro.VariantManager.DataModel.Objects;
using Melnotro.VariantManager.DxpIntegration;
using Melnotro.VariantManager.IppIntegration;
using Melnotro.VariantManager.Repositories;
using Melnotro.VariantManager.Services;
using Melnotro.VariantManager.UI.ViewModels;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Melnotro.VariantManager.UI.ViewModels.Variants;
using RT_ClientServerInterface;
using RT_Workspace;
using Xunit;
using IComponent = RT_Workspace.IComponent;

namespace VariantManager.Tests
{
    public class VariantManagerTests
    {
        /// <summary>
        /// A project with the components R1 and R2 on one sheet and a variant manager that keeps
        /// the variants written to it.
        /// </summary>
        private sealed class StandInProject
        {
            /// <summary>
            /// Backs DM_VariantCount, DM_Variant, DM_RemoveVariant and DM_AddVariant, so every
            /// variant the repository adds or removes lands in this list.
            /// </summary>
            public readonly List<IProjectVariant> Variants = new List<IProjectVariant>();
            public readonly IProject Project = HostObject.Create<IProject>();

            public StandInProject()
            {
                var sheet = HostObject.Create<IDocument>();
                HostObject.Answer(sheet, "DM_FileName", "Sheet.SchDoc");
                // The unique ids carry a leading backslash, the same form the ids passed to
                // AddVariant use, so variations match components by id.
                var components = new[] { Component(@"\U1", "R1", sheet), Component(@"\U2", "R2", sheet) };
                var flattened = HostObject.Create<IDocument>();
                HostObject.Answer(flattened, "DM_ComponentCount", components.Length);
                // DM_Components answers by index from the array, so readers walk indexes 0 to
                // DM_ComponentCount - 1.
                HostObject.Answer(flattened, "DM_Components", args => components[(int)args[0]]);

                var manager = HostObject.Create<IVariantManager>();
                HostObject.Answer(manager, "DM_VariantCount", args => Variants.Count);
                HostObject.Answer(manager, "DM_Variant", args => Variants[(int)args[0]]);
                HostObject.Answer(manager, "DM_RemoveVariant", args => { Variants.RemoveAt((int)args[0]); return null; });
                // A variant added through the manager starts with an empty description, which
                // DM_SetDescription then replaces.
                HostObject.Answer(manager, "DM_AddVariant", args => AddVariant(string.Empty));

                HostObject.Answer(Project, "DM_ProjectFileName", "Board.PrjPcb");
                HostObject.Answer(Project, "DM_DocumentFlattened", flattened);
                HostObject.Answer(Project, "DM_VariantManager", manager);
            }

            /// <summary>
            /// Every component has the comment 10k and one Value parameter of 10k. DM_Parameters
            /// answers the same parameter for any index.
            /// </summary>
            private static IComponent Component(string id, string designator, IDocument sheet)
            {
                var component = HostObject.Create<IComponent>();
                HostObject.Answer(component, "DM_UniqueId", id);
                HostObject.Answer(component, "DM_PhysicalDesignator", designator);
                HostObject.Answer(component, "DM_Comment", "10k");
                HostObject.Answer(component, "DM_LogicalOwnerDocument", sheet);
                var value = HostObject.Create<RT_Workspace.IParameter>();
                HostObject.Answer(value, "DM_Name", "Value");
                HostObject.Answer(value, "DM_Value", "10k");
                HostObject.Answer(component, "DM_ParameterCount", 1);
                HostObject.Answer(component, "DM_Parameters", value);
                return component;
            }

            /// <summary>
            /// The description and the variations live in closures. DM_SetDescription re-answers
            /// DM_Description, and DM_FindComponentVariationByUniqueId searches the list as it is
            /// at the time of the call. Each id in notFittedIds becomes a variation already marked
            /// as not fitted.
            /// </summary>
            public IProjectVariant AddVariant(string name, params string[] notFittedIds)
            {
                var variant = HostObject.Create<IProjectVariant>();
                var variations = new List<Tuple<Func<string>, IComponentVariation>>();
                HostObject.Answer(variant, "DM_Description", name);
                HostObject.Answer(variant, "DM_SetDescription", args => { HostObject.Answer(variant, "DM_Description", args[0]); return null; });
                HostObject.Answer(variant, "DM_AddComponentVariation", args => AddVariation(variations, null));
                HostObject.Answer(variant, "DM_FindComponentVariationByUniqueId",
                    args => variations.FirstOrDefault(variation => variation.Item1() == (string)args[0])?.Item2);
                foreach (var id in notFittedIds)
                {
                    HostObject.Answer(AddVariation(variations, id), "DM_VariationKind", TVariationKind.eVariationKind_NotFitted);
                }

                Variants.Add(variant);
                return variant;
            }

            /// <summary>
            /// The id parameter is captured: DM_SetUniqueId assigns it and the stored Func reads it
            /// back, so a variation added with a null id becomes findable once its id is set.
            /// DM_SetVariationKindWithNoCompilation re-answers DM_VariationKind with the new kind.
            /// </summary>
            private static IComponentVariation AddVariation(List<Tuple<Func<string>, IComponentVariation>> variations, string id)
            {
                var variation = HostObject.Create<IComponentVariation>();
                HostObject.Answer(variation, "DM_SetUniqueId", args => id = (string)args[0]);
                HostObject.Answer(variation, "DM_SetVariationKindWithNoCompilation", args => { HostObject.Answer(variation, "DM_VariationKind", args[0]); return null; });
                variations.Add(Tuple.Create<Func<string>, IComponentVariation>(() => id, variation));
                return variation;
            }
        }

        private static (VariantManagerRepository repository, VariantManagerDocument document) Import(IProject project)
        {
            var repository = new VariantManagerRepository(new VariantsExporter(), new VariantsImporter());
            repository.Initialize(project);
            var document = new VariantManagerDocument();
            document.Initialize(project.DM_ProjectFileName());
            // Wait makes the asynchronous component load finish before ImportFromProject reads the
            // variants.
            repository.GetComponents(document).Wait();
            repository.ImportFromProject(document);
            return (repository, document);
        }

        /// <summary>
        /// Returns null when the component has no part for the variant. After import, R1 in Lite
        /// has no variation and gives null, while R2 gives NotFitted.
        /// </summary>
        private static VariationKind? KindIn(VariantManagerDocument document, string designator, IVariant variant)
        {
            var component = document.Components.Single(item => item.Designator == designator);
            return component.VariantToPartMapping.TryGetValue(variant, out var part) ? part.Kind : (VariationKind?)null;
        }

        [Fact]
        public void VariantsOfTheProjectAreImportedWithTheirNotFittedComponents()
        {
            var project = new StandInProject();
            // Only \U2, which is R2, is marked not fitted in Lite.
            project.AddVariant("Lite", @"\U2");

            var (_, document) = Import(project.Project);

            var lite = Assert.Single(document.Variants);
            Assert.Equal("Lite", lite.Name);
            // OrderBy makes the check independent of the order in which components were read.
            Assert.Equal(new[] { "R1", "R2" }, document.Components.Select(component => component.Designator).OrderBy(name => name));
            Assert.Null(KindIn(document, "R1", lite));
            Assert.Equal(VariationKind.NotFitted, KindIn(document, "R2", lite));
        }

        [Fact]
        public void EditedVariantIsWrittenBackThroughTheSaveCommand()
        {
            var project = new StandInProject();
            project.AddVariant("Lite", @"\U2");
            var (repository, document) = Import(project.Project);
            var proxy = new CommandProxyManager();
            // The view model is not kept; the test relies on the constructor wiring its commands
            // to proxy, through which the save command below reaches the repository.
            new MainViewModel(Enumerable.Empty<IContentViewModel>(), proxy, repository, document, new Messenger());
            var lite = document.Variants.Single();
            // Takes the one NotFitted option the repository offers and applies it to R1 in Lite.
            var notFitted = repository.GetPartsOptions().Single(part => part.Kind == VariationKind.NotFitted);
            repository.SetVariantForComponent(document.Components.Single(component => component.Designator == "R1"), lite, notFitted);

            proxy.ExecuteCommand(Melnotro.VariantManager.Contracts.Helpers.Consts.CommandProxyManagerCommands.SaveCommand, null);

            // A fresh Import reads the project again, so both R1, set here, and R2, already not
            // fitted, must have been written to it.
            var (_, reloaded) = Import(project.Project);
            var written = Assert.Single(reloaded.Variants);
            Assert.Equal("Lite", written.Name);
            Assert.Equal(VariationKind.NotFitted, KindIn(reloaded, "R1", written));
            Assert.Equal(VariationKind.NotFitted, KindIn(reloaded, "R2", written));
        }

        [Fact]
        public void VariantTableIsExportedToTheTxtFileChosenInTheSaveDialog()
        {
            var project = new StandInProject();
            project.AddVariant("Lite", @"\U2");
            var (repository, document) = Import(project.Project);
            var proxy = new CommandProxyManager();
            new MainViewModel(Enumerable.Empty<IContentViewModel>(), proxy, repository, document, new Messenger());
            // A unique folder, so the exported file cannot collide with one from another run.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // Types the file's full path into (Mono's) save dialog, which opens in the folder it last used, and presses Save.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            // Every 200 ms the handler walks all open forms. It reads each form's non-public owner
            // field to find a file dialog, fills that dialog's non-public fileNameComboBox with
            // the target path, and clicks the form's accept button; forms without these fields are
            // simply accepted.
            timer.Tick += (sender, args) =>
            {
                const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
                {
                    var dialog = form.GetType().GetField("owner", field)?.GetValue(form) as System.Windows.Forms.FileDialog;
                    if (typeof(System.Windows.Forms.FileDialog).GetField("fileNameComboBox", field)?.GetValue(dialog) is System.Windows.Forms.ComboBox name)
                    {
                        name.Text = Path.Combine(folder, "Variants.txt");
                    }
                    (form.AcceptButton as System.Windows.Forms.Button)?.PerformClick();
                }
            };
            timer.Start();
            try
            {
                proxy.ExecuteCommand(Melnotro.VariantManager.Contracts.Helpers.Consts.CommandProxyManagerCommands.SaveToFileCommand, "Board.vm");
            }
            finally
            {
                // Stopping in finally keeps the timer from clicking forms in later tests, even if
                // the command throws.
                timer.Stop();
            }

            // A header row of column titles and variant names and an empty line come first, then
            // one row per component: comment, designator and one cell per variant. R1 shows Lite
            // there, while R2, not fitted in Lite, shows an empty cell.
            Assert.Equal("Component name\tDesignator\tLite\n\n10k\tR1\tLite\n10k\tR2\t\n", File.ReadAllText(Path.Combine(folder, "Variants.txt")));
        }

        [Fact]
        public void OpenVariantManagerDocumentOpensNothingWithoutAProjectOrForTheFreeDocumentsProject()
        {
            var host = new PluginHost();
            // Loads the plug-in assembly from the test output folder through the host, so the
            // commands below are dispatched the way the host runs them.
            var module = (ServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "068_MelnotroVariantManager.dll"));
            var workspace = HostObject.Create<IWorkspace>();
            var freeDocuments = HostObject.Create<IProject>();
            HostObject.Answer(workspace, "DM_FreeDocumentsProject", freeDocuments);
            // Both lookups return the free documents project, so the command with Project=Free
            // Documents finds that project and must refuse it.
            HostObject.Answer(workspace, "DM_GetProjectFromPath", freeDocuments);
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);

            host.Run("VariantManager:OpenVariantManagerDocument");
            Assert.Equal(0, module.GetDocumentCount());

            host.Run("VariantManager:OpenVariantManagerDocument(Project=Free Documents)");
            Assert.Equal(0, module.GetDocumentCount());
            // The refusal is shown in the message box with the free-project error text.
            Assert.Equal(Melnotro.VariantManager.UI.Properties.Resources.System_FreeProjectErrorMessage, Melnotro.Controls.Wpf.MessageBox.LastMessage);
        }

        [Fact]
        public void EditsThroughTheContainersRepositoryMarkTheDocumentModifiedAndReadsDoNot()
        {
            var project = new StandInProject();
            project.AddVariant("Lite");
            var (repository, document) = Import(project.Project);
            var messenger = new Messenger();
            var modified = new List<bool>();
            messenger.Register<Melnotro.VariantManager.UI.Messages.DocumentModifiedMessage>(this, message => modified.Add(message.Modified));
            // The decorator wraps the repository and posts DocumentModifiedMessage on the
            // messenger; modified records the flag of each message.
            var decorated = new VariantManagerRepositoryModificationDecorator(repository, messenger);

            decorated.GetVariantByName(document, "Lite");
            Assert.Empty(modified);

            // RenameVariant returns true and posts exactly one message, with Modified true.
            Assert.True(decorated.RenameVariant(document.Variants.Single(), "Full"));
            Assert.Equal(new[] { true }, modified);
        }

        [Fact]
        public void VariantsAddedAndDeletedInTheVariantsViewReachTheProjectOnSave()
        {
            var project = new StandInProject();
            project.AddVariant("Lite");
            project.AddVariant("Variant");
            var (repository, document) = Import(project.Project);
            var messenger = new Messenger();
            var modified = new List<bool>();
            messenger.Register<Melnotro.VariantManager.UI.Messages.DocumentModifiedMessage>(this, message => modified.Add(message.Modified));
            var decorated = new VariantManagerRepositoryModificationDecorator(repository, messenger);
            // The view and MainViewModel share the decorated repository and the messenger. View
            // commands both change the document and mark it modified, and the save command writes
            // the result.
            var view = new VariantsViewModel(document, decorated, null, new IPPIntegrationService(messenger), messenger);
            var proxy = new CommandProxyManager();
            new MainViewModel(new IContentViewModel[] { view }, proxy, decorated, document, messenger);
            // Wait makes LoadData finish before the commands below use view.Variants.
            view.LoadData().Wait();

            view.AddVariantCommand.Execute(null);
            view.DeleteVariantCommand.Execute(view.Variants.First(variant => variant.Name == "Lite"));
            // After one add and one delete the list is Variant and the new Variant1. The first
            // component row lists the same variants in the same order, and each change posted one
            // Modified true.
            Assert.Equal(new[] { "Variant", "Variant1" }, view.Variants.Select(variant => variant.Name));
            Assert.Equal(new[] { "Variant", "Variant1" }, view.Items.OfType<VariantComponentViewModel>().First().Items.Select(variant => variant.Name));
            Assert.Equal(new[] { true, true }, modified);

            proxy.ExecuteCommand(Melnotro.VariantManager.Contracts.Helpers.Consts.CommandProxyManagerCommands.SaveCommand, null);
            // A new import shows that Lite was removed from, and Variant1 added to, the project's
            // own variant list.
            Assert.Equal(new[] { "Variant", "Variant1" }, Import(project.Project).document.Variants.Select(variant => variant.Name));
        }

        [Fact]
        public void VariedOnlyReportLeavesOutAParameterThatIsTheSameInEveryVariant()
        {
            var project = new StandInProject();
            project.AddVariant("Lite");
            project.AddVariant("Full");
            var (repository, document) = Import(project.Project);
            var rows = new List<string>();
            var report = HostObject.Create<IGeneralReport>();
            // Each row written to the report is collected, so its content can be checked without a
            // file.
            HostObject.Answer(report, "WriteRow", args => { rows.Add((string)args[0]); return null; });
            var reportFactory = HostObject.Create<IReportFactory>();
            HostObject.Answer(reportFactory, "BuildGeneralReport", report);
            HostObject.Answer(project.Project, "DM_GetReportFactory", reportFactory);
            // The report asks the project for its factory and output path; these answer with the
            // collecting report and the temp folder.
            HostObject.Answer(project.Project, "DM_InitializeOutputPath", Path.GetTempPath());
            // R1 takes the same alternate part in both variants, so only its kind varies from the design.
            var alternate = new VariantPart("RES-0603", VariationKind.Alternate);
            var r1 = document.Components.Single(component => component.Designator == "R1");
            foreach (var variant in document.Variants)
            {
                repository.SetVariantForComponent(r1, variant, alternate);
            }

            // With the varied-only flag true, only R1 gets a row. The first field of a row, split
            // at |, is the designator.
            repository.ShowReport(document, document.Variants, true);

            Assert.Equal("R1", Assert.Single(rows).Split('|')[0]);
        }

        /// <summary>
        /// The properties panel's provider for the variant manager, as 118's configurator registers
        /// it in the plug-in container that 119's loader builds.
        /// </summary>
        private static IPropertyProvider VariantManagerPropertyProvider()
        {
            // The host container answers Resolve with a data object helper and ResolveAll with no
            // data objects, which is what Configure is given to register the provider's services.
            var hostContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(hostContainer, "Resolve", HostObject.Create<IDataObjectHelper>());
            HostObject.Answer(hostContainer, "ResolveAll", new IDataObject[0]);
            var builder = new ContainerBuilder();
            new InteractiveProperties.Providers.VM.DataModel.PluginDependencyContainerConfigurator().Configure(hostContainer, builder);
            // container is still null when the lambda is written. ResolveAll on the plug-in
            // container reads it only when called, after Build has run, so the provider lists data
            // objects from the container that holds it.
            IContainer container = null;
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", a => container.Resolve<IEnumerable<IDataObject>>().ToArray());
            // The plug-in container is registered as the IDependencyContainer that the provider's
            // services receive.
            builder.RegisterInstance(pluginContainer).As<IDependencyContainer>();
            container = builder.Build();
            return container.Resolve<IPropertyProvider>();
        }

        /// <summary>
        /// A component row selected in the document reaches the panel with no variant part, and a
        /// variant cell with its part: the provider reads the document's selection and makes its
        /// data object, whose parameter edit reaches the variant.
        /// </summary>
        [Fact]
        public void ParameterEditedInThePropertiesPanelMakesTheFittedCellAnAlternateFittedCopy()
        {
            var project = new StandInProject();
            project.AddVariant("Lite");
            var (repository, document) = Import(project.Project);
            var messenger = new Messenger();
            var integration = new IPPIntegrationService(messenger);
            var view = new VariantsViewModel(document, repository, null, integration, messenger);
            view.LoadData().Wait();
            var r1 = view.Items.OfType<VariantComponentViewModel>().Single(row => row.Designator == "R1");
            var lite = view.Variants.Single();
            var serverDocument = new VariantManagerServerDocument(HostObject.Create<IServerModule>(), "VariantManager", "Board.PrjPcb");
            // Set as the document's Initialize sets it; its editor view needs WPF.
            typeof(VariantManagerServerDocument).GetProperty("IntegrationService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(serverDocument, integration);
            var provider = VariantManagerPropertyProvider();
            // The provider must list the document's kind among its native kinds before it reads
            // that document's selection.
            Assert.Contains(serverDocument.GetKind(), provider.GetNativeDocumentKinds());

            // A component row selected without a variant cell reaches the panel with no variant part.
            view.Notify(r1);
            // ReadSelectionFromDocumentExplicit returns exactly one selected item, and the
            // provider turns its Obj into a VariantsDataObject.
            var component = Assert.IsType<VariantsDataObject>(provider.CreateDataObjectFromExternalObject(Assert.Single(provider.ReadSelectionFromDocumentExplicit(serverDocument)).Obj));
            // OriginalValue is the component's own 10k, while Value stays null because no variant
            // part is selected.
            Assert.Equal("10k", Assert.Single(component.ComponentParameters).OriginalValue);
            Assert.Null(component.ComponentParameters.Single().Value);

            // Notifying with Lite and a view model over the shared VariantPart.Fitted selects the
            // cell whose part is Fitted.
            view.Notify(r1, lite, new VariantPartViewModel(VariantPart.Fitted, messenger));
            var selected = Assert.Single(provider.ReadSelectionFromDocumentExplicit(serverDocument));
            var dataObject = Assert.IsType<VariantsDataObject>(provider.CreateDataObjectFromExternalObject(selected.Obj));
            var value = Assert.Single(dataObject.ComponentParameters);
            Assert.Equal("Value", value.Name);
            value.Value = "22k";

            // The edit put a new part into the mapping instead of changing the shared Fitted. The
            // component's own 10k is kept, and the view's cell now holds that same new part.
            var part = r1.GetSourceObject().VariantToPartMapping[lite.GetSourceObject()];
            Assert.NotSame(VariantPart.Fitted, part);
            Assert.Equal("22k", part.GetParameterByName("Value").Value);
            Assert.Equal("10k", r1.GetSourceObject().Component.GetParameterByName("Value").Value);
            Assert.Same(part, ((VariantPartViewModel)view.VariantsValues.ReturnIfExistAddIfNot(lite, r1).Value).GetSourceObject());
        }
    }
}
