/*
 * Builds a one-sheet project from real components, registers a mapping from old to new part unique
 * ids for that sheet, runs the repair plugin once, and checks the designator annotations,
 * variations and host calls left in the plugin's result. Repair assembles the plugin's inputs in
 * the order each one needs the one before: sheet, schematic data, project, structure, container
 * with its mappings, hierarchies, and then the result object the plugin writes into. Tests read
 * annotations back as strings of hierarchy path and physical designator, so one equality checks
 * both the moved id and the kept designator.
 */
using System.Collections.Generic;
using System.Linq;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Compiler.Plugins;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace Sch.Tests
{
    /// <summary>
    /// Part 054: after a sheet's unique ids were regenerated, the post-compile unique-id repair
    /// moves the project's annotations and variations to the parts' new ids.
    /// </summary>
    public class UniqueIdsRepairTests
    {
        /// <summary>
        /// The same path is given to the schematic builder and to the mapping registration, which
        /// ties the registered mappings to this sheet.
        /// </summary>
        private const string SchematicPath = "/tmp/Repair.SchDoc";


        /// <summary>
        /// Makes a component through the object factory and sets its data object's unique id and
        /// its designator text. Repair places it on the sheet, so the id given here is the part id
        /// that appears in hierarchy paths such as "\NEWPART1".
        /// </summary>
        private static SchComponent Component(string uniqueId, string designator)
        {
            var component = (SchComponent)ObjectsFactory.Instance.CreateObjectById(TObjectId.eComponent);
            ((IDataObjectOwner)component).GetDataObject().SetUniqueId(uniqueId);
            component.GetState_Designator().SetState_Text(designator);
            return component;
        }

        /// <summary>
        /// Runs the repair plugin on a one-sheet project of the given parts (unique id, designator)
        /// whose ids were mapped as given.
        /// </summary>
        private static PluginsResult Repair(IEnumerable<(string UniqueId, string Designator)> parts, UniqueIdMappingInfo[] mappings,
            Annotations annotations, ProjectVariant[] variants, IProject originalProject = null)
        {
            // The container is set before any sheet or component below is created.
            IoCProvider.SetContainer(SchDesign.Container);
            var sheet = SchSheet.Create(null);
            foreach (var (uniqueId, designator) in parts)
            {
                sheet.AddSchObject(Component(uniqueId, designator));
            }

            var dataSheet = (ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject();
            // The sheet gets a fixed unique id of its own, so every run builds the same sheet.
            dataSheet.SetUniqueId("REPAIRSH");
            var schematic = SchematicBuilder.Build(SchematicPath, dataSheet, new IdGenerator(), SchematicDataState.Complete).GetSchematicData();
            var project = new ProjectData(new IdGenerator(), HostObject.Create<IProjectContainer>(), "/tmp/Repair.PrjPcb");
            project.AddSchematicIfNotExists(schematic);
            var options = ProjectOptions.CreateDefaultProjectOptions();
            var structure = new ProjectStructureBuilder(project.Schematics, options).Build();
            // The container, the hierarchies and the result all get the same annotations object,
            // so the plugin's changes are read back from one place.
            var container = new ProjectContainer(false) { Annotations = annotations, ProjectOptions = options };
            // This may be null, as in the second test. The first test passes a host object that
            // records DM_FixVariationAfterUniqueIdChange calls.
            container.SetOriginalProject(originalProject);
            // There is one registration, holding the project version, the sheet path and that
            // sheet's mappings, so every mapping a test gives applies to this sheet.
            container.RegisterUniqueIdMappings(new[] { (project.Version, SchematicPath, (IReadOnlyList<UniqueIdMappingInfo>)mappings) });
            var hierarchies = HierarchyBuilder.Build(project, structure, options, annotations);
            // The result starts from the input hierarchies, variants and annotations. Execute
            // writes its changes into it, and it is returned afterwards.
            var result = new PluginsResult(hierarchies, variants, annotations);

            new UniqueIdsRepairerPlugin().Execute(
                new PluginsInput(project, structure, hierarchies, options, variants, annotations, ProjectStructuresDifferences.None, container, null),
                result);
            return result;
        }

        /// <summary>
        /// Each annotation becomes its hierarchy path and physical designator joined by a space,
        /// for example "\NEWPART1 R7", in list order.
        /// </summary>
        private static IEnumerable<string> DesignatorAnnotations(PluginsResult result) =>
            result.Annotations.GetSourceContainer().DesignatorAnnotations.Select(a => a.HierarchyPathWithPartUniqueIds + " " + a.PhysicalDesignator);

        [Fact]
        public void AnnotationsAndVariationsFollowAPartToItsNewUniqueId()
        {
            // R1 was annotated R7 and left unfitted in variant V under its old unique id.
            var annotationData = new AnnotationDataContainer();
            // Kept aside so the test can check by reference that an annotation whose part was not
            // remapped stays the same object.
            var keptAnnotation = new DesignatorAnnotationData("\\KEEPPART", "R2", "R8", false);
            // Created with true, and the test asserts PhysicalDesignatorLocked on the moved
            // annotation, so the move must carry this flag over.
            annotationData.DesignatorAnnotations.Add(new DesignatorAnnotationData("\\OLDPART1", "R1", "R7", true));
            annotationData.DesignatorAnnotations.Add(keptAnnotation);
            var variant = new ProjectVariant("VARIANT1", "V", 0);
            // The variation refers to the part by designator R7 and the old path "\OLDPART1". It
            // must end on "\NEWPART1" with its kind unchanged.
            variant.AddVariation(new Variation("R7", "\\OLDPART1", TVariationKind.eVariationKind_NotFitted, "", null, variant.Id));
            var originalProject = HostObject.Create<IProject>();
            var toldFixes = new List<object[]>();
            // Each call's arguments are recorded and null is answered.
            HostObject.Answer(originalProject, "DM_FixVariationAfterUniqueIdChange", args => { toldFixes.Add(args); return null; });

            // Part R1 now carries NEWPART1, and the single mapping says OLDPART1 became NEWPART1.
            // KEEPPART has no mapping.
            var result = Repair(new[] { ("NEWPART1", "R1"), ("KEEPPART", "R2") }, new[] { new UniqueIdMappingInfo("OLDPART1", "NEWPART1", TObjectId.eComponent) },
                new Annotations(annotationData), new[] { variant }, originalProject);

            // List order is kept: the moved annotation stays first and keeps its old physical
            // designator R7.
            Assert.Equal(new[] { "\\NEWPART1 R7", "\\KEEPPART R8" }, DesignatorAnnotations(result));
            Assert.True(result.Annotations.GetSourceContainer().DesignatorAnnotations[0].PhysicalDesignatorLocked);
            Assert.Same(keptAnnotation, result.Annotations.GetSourceContainer().DesignatorAnnotations[1]);
            var variation = Assert.Single(Assert.Single(result.ProjectVariants).GetVariations());
            Assert.Equal("\\NEWPART1", variation.UniqueId);
            Assert.Equal(TVariationKind.eVariationKind_NotFitted, variation.Kind);
            // The host is told exactly once, with the old path, the new path, the designator, the
            // variant's two strings and a final true.
            Assert.Equal(new object[] { "\\OLDPART1", "\\NEWPART1", "R7", "VARIANT1", "V", true }, Assert.Single(toldFixes));
        }

        [Fact]
        public void AnIdStillHeldKeepsItsAnnotationBesideTheCopyAndMappingsChainAcrossVersions()
        {
            // The mappings FIRSTID1 to SECOND01 and SECOND01 to THIRDID1 must together carry R6 to
            // THIRDID1. HELDPART is still on the sheet, so its mapping to COPYPART must add an
            // annotation rather than move the existing one.
            var annotationData = new AnnotationDataContainer();
            annotationData.DesignatorAnnotations.Add(new DesignatorAnnotationData("\\HELDPART", "R1", "R5", false));
            annotationData.DesignatorAnnotations.Add(new DesignatorAnnotationData("\\FIRSTID1", "R2", "R6", false));

            var result = Repair(new[] { ("HELDPART", "R1"), ("COPYPART", "R1"), ("THIRDID1", "R2") },
                new[]
                {
                    new UniqueIdMappingInfo("HELDPART", "COPYPART", TObjectId.eComponent),
                    new UniqueIdMappingInfo("FIRSTID1", "SECOND01", TObjectId.eComponent),
                    new UniqueIdMappingInfo("SECOND01", "THIRDID1", TObjectId.eComponent),
                },
                new Annotations(annotationData), new ProjectVariant[0]);

            // The copy is placed right after its source and takes the same R5. The chained
            // annotation ends on the last id of the chain.
            Assert.Equal(new[] { "\\HELDPART R5", "\\COPYPART R5", "\\THIRDID1 R6" }, DesignatorAnnotations(result));
        }
    }
}
