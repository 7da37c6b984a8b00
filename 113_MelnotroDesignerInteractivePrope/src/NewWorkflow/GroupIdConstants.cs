/*
 * Defines the property-panel groups as shared GroupData instances, each pairing a Guid with a
 * display label and, for some groups, GroupKind.Expandable. The fields are static readonly, so
 * each GroupData is built once when the class is first used, and every caller gets that same
 * instance. Labels come either from literal strings or from members of the Resources class in the
 * imported Properties namespace. Several groups share a label but have different Guids, so code
 * that must tell groups apart should compare the field or its Guid rather than the label text.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// Carries no instance state. Callers only read its static fields, so nothing needs an instance
    /// of it.
    /// </summary>
    internal class GroupIdConstants
    {
        /// <summary>
        /// Each Guid literal is parsed by the System.Guid string constructor while the type
        /// initializes. A malformed literal in any field would therefore throw a
        /// TypeInitializationException on first access to any member of the class. This group's
        /// label is a literal string rather than a Resources member.
        /// </summary>
        public static readonly GroupData NetInformation = new GroupData(
            new System.Guid("340d0da6-9f1c-4803-b8d7-717c3b3cc921"),
            "Net Information");

        public static readonly GroupData Properties = new GroupData(
            new System.Guid("f0d7d177-dde3-4f00-accf-c7f83d53eaf4"),
            "Properties");

        public static readonly GroupData PadStack = new GroupData(
            new System.Guid("ddd7145f-1219-4ad6-9752-7aa912cc737f"),
            "Pad Stack");

        public static readonly GroupData PadFeatures = new GroupData(
            new System.Guid("558f1bc9-442c-4c78-a7d8-db3f95e027c7"),
            "Pad Features");

        public static readonly GroupData PasteMaskExpansion = new GroupData(
            new System.Guid("895d5648-0d92-482b-8f22-260b7f4c4805"),
            "Paste Mask Expansion");

        public static readonly GroupData SolderMaskExpansion = new GroupData(
            new System.Guid("b5a6c0a4-59eb-4b6e-94af-7c6333cf183f"),
            "Solder Mask Expansion");

        public static readonly GroupData Testpoint = new GroupData(
            new System.Guid("1c17b73b-8e08-4a6b-b661-becdaa378faf"),
            "Testpoint");

        public static readonly GroupData Definition = new GroupData(
            new System.Guid("1a493a7d-f351-454f-ac25-8cb9489558fe"),
            "Definition");

        public static readonly GroupData ViaStack = new GroupData(
            new System.Guid("5a292ed4-dba5-486e-9196-b7838090ea39"),
            "Via Stack");

        public static readonly GroupData ShieldingParameters = new GroupData(
            new System.Guid("4fe4ae35-1cd3-49a5-811e-4fce82e03475"),
            "Shielding Parameters");

        public static readonly GroupData StitchingParameters = new GroupData(
            new System.Guid("98f03144-4f1d-4854-8ef5-5786354b8ee7"),
            "Stitching Parameters");

        public static readonly GroupData ViaTemplate = new GroupData(
            new System.Guid("db2d2695-3e39-455a-8475-14bacd0adb2a"),
            "Via Template");

        public static readonly GroupData ViaTypesAndFeatures = new GroupData(
            new System.Guid("09de32d5-87de-4c43-b939-86a69199c56d"),
            "Via Types & Features");

        public static readonly GroupData Location = new GroupData(
            new System.Guid("a0eac51a-175f-42b2-bc49-9ce0fbbfa10b"),
            "Location");

        public static readonly GroupData KeepoutRestriction = new GroupData(
            new System.Guid("aa05c4a9-d3a0-4b84-902f-c1044337dff6"),
            "Keepout Restrictions");

        public static readonly GroupData Profile = new GroupData(
            new System.Guid("7087a802-ebbc-46a7-91c0-5ce49f9ef90e"),
            "Profile");

        /// <summary>
        /// ComponentParameters, BoardParameters and EmbeddedBoardArrayParameters all use
        /// Resources.Parameters as their label and differ only by Guid. Of the three, only
        /// BoardParameters uses the two-argument constructor; the other two pass
        /// GroupKind.Expandable.
        /// </summary>
        public static readonly GroupData ComponentParameters = new GroupData(
            new System.Guid("5cc35fe2-a68f-4c65-a541-c4c0f510cd9f"),
            Resources.Parameters,
            GroupKind.Expandable);

        /// <summary>
        /// This is the only group with a literal-string label that also passes a GroupKind.
        /// </summary>
        public static readonly GroupData OutlineVertices = new GroupData(
            new System.Guid("7319633c-59f2-4996-8988-15f056420839"),
            "Outline Vertices",
            GroupKind.Expandable);

        /// <summary>
        /// The value passed from a Resources member is read once, when this static field
        /// initializes in declaration order. A later change to what Resources returns does not
        /// reach this GroupData instance.
        /// </summary>
        public static readonly GroupData Footprint = new GroupData(
            new System.Guid("29b4b457-9853-4f9e-9f1b-4bc14c45cbf1"),
            Resources.Footprint);

        public static readonly GroupData ComponentSwappingOptions = new GroupData(
            new System.Guid("814d7ba4-7ce7-4773-a4d6-1cf057f23296"),
            Resources.SwappingOptions);

        public static readonly GroupData SchematicReferenceInformation = new GroupData(
            new System.Guid("bc841ce7-0779-4bf4-8dbf-59c71e68eaef"),
            Resources.SchematicReferenceInformation);

        /// <summary>
        /// NetProperties and Net (declared further down) both pass Resources.Net. Their separate
        /// Guids keep them as two distinct groups even though they show the same label.
        /// </summary>
        public static readonly GroupData NetProperties = new GroupData(
                                                                new System.Guid("6827fa33-0867-4ad5-ac53-2b335c45ec34"),
                                                                Resources.Net);

        public static readonly GroupData DiffPairInformation = new GroupData(
            new System.Guid("2e5ae6a8-d50a-4466-8416-ac9ce0bd290f"),
            Resources.DifferentialPairInformation);

        /// <summary>
        /// The two Accordion groups take their labels from Resources.Target and Resources.Pattern.
        /// AccordionPreview therefore shows the Pattern text, not a label matching its field name.
        /// </summary>
        public static readonly GroupData AccordionTarget = new GroupData(
            new System.Guid("621f9dc7-5d24-4971-b422-27adefb64bff"),
            Resources.Target);

        public static readonly GroupData AccordionPreview = new GroupData(
            new System.Guid("d31d38af-02ce-49bd-886f-85006377fd1b"),
            Resources.Pattern);

        public static readonly GroupData MainInformation = new GroupData(
            new System.Guid("9f485451-4487-4c62-be20-ee5d7e10e7a4"),
            Resources.MainInformation);

        public static readonly GroupData HoleInformation = new GroupData(
            new System.Guid("32a7f5d3-24a7-49f1-b1f4-b8fd85edba86"),
            Resources.HoleInformation);

        public static readonly GroupData SizeAndShape = new GroupData(
            new System.Guid("d26ad4bc-193e-4479-b9e3-ccf369e8576c"),
            Resources.SizeAndShape);

        public static readonly GroupData General = new GroupData(
            new System.Guid("9fe95730-3d9a-4842-8b58-48281510f43c"),
            Resources.General);

        /// <summary>
        /// PolygonPourActions and the later Actions group share Resources.Actions as their label
        /// but have different Guids.
        /// </summary>
        public static readonly GroupData PolygonPourActions = new GroupData(
            new System.Guid("d01887dc-9c7c-47e7-ad8b-9550bfd8f60d"),
            Resources.Actions);

        public static readonly GroupData SelectionFilter = new GroupData(
            new System.Guid("05572da1-3ed6-4324-8124-4d9b32c6af33"),
            Resources.SelectionFilter);

        public static readonly GroupData SnapOptions = new GroupData(
            new System.Guid("d884c7ec-e799-46ee-a159-375d286f9c17"),
            Resources.SnapOptions);

        public static readonly GroupData BoardInformation = new GroupData(
            new System.Guid("70ba3f7c-63a5-453e-879f-7dfe703f92a3"),
            Resources.BoardInformation);

        /// <summary>
        /// GridManager and GuideManager are both declared Expandable, each with its own Resources
        /// label.
        /// </summary>
        public static readonly GroupData GridManager = new GroupData(
            new System.Guid("bacff552-05ba-4bd2-8f48-2d3214c9964e"),
            Resources.GridManager,
            GroupKind.Expandable);

        public static readonly GroupData GuideManager = new GroupData(
            new System.Guid("9330efff-9eba-478d-b03d-24ed56df7e98"),
            Resources.GuideManager,
            GroupKind.Expandable);

        public static readonly GroupData Other = new GroupData(
            new System.Guid("8ec0e55a-63ab-489e-b145-a6864e90e7b3"),
            Resources.Other);

        public static readonly GroupData BoardParameters = new GroupData(
            new System.Guid("a1372a4d-0625-4564-b790-3daceca5b0ac"),
            Resources.Parameters);

        /// <summary>
        /// HealthCheck and HealthIssues are both Expandable and take their labels from
        /// Resources.Checks and Resources.Issues.
        /// </summary>
        public static readonly GroupData HealthCheck = new GroupData(
            new System.Guid("7c4ec7c7-3eda-440d-a99e-bcdb630fe794"),
            Resources.Checks,
            GroupKind.Expandable);

        public static readonly GroupData HealthIssues = new GroupData(
            new System.Guid("b201b4ff-ca14-4ab2-854a-80888cc62d69"),
            Resources.Issues,
            GroupKind.Expandable);

        public static readonly GroupData Units = new    GroupData(
            new System.Guid("6039e3f7-5315-45d2-94b2-60d44e57356d"),
            Resources.Units);

        public static readonly GroupData Columns = new GroupData(
            new System.Guid("cc80826f-9dde-4fe5-b085-595f027535c7"),
            Resources.Columns,
            GroupKind.Expandable);

        public static readonly GroupData Actions = new GroupData(
            new System.Guid("14a17228-cefe-47bf-91b9-1ffbf0b6bd85"),
            Resources.Actions);

        public static readonly GroupData Precision = new GroupData(
            new System.Guid("f3a84bb0-0d3d-48db-857f-c0a818ec01e2"),
            Resources.Precision);

        /// <summary>
        /// The three bend groups draw their labels from Bend_-prefixed Resources members.
        /// </summary>
        public static readonly GroupData BendZone = new GroupData(
            new System.Guid("e8f3d284-d3b4-4274-93f4-33ff694f3422"),
            Resources.Bend_BendZone);

        public static readonly GroupData BendAngle = new GroupData(
            new System.Guid("7d6b824a-7946-49dd-a640-a99863d06b35"),
            Resources.Bend_BendAngle);

        public static readonly GroupData BendLine = new GroupData(
            new System.Guid("c26691c5-ef38-470d-83bd-9f74f4b1cfb6"),
            Resources.Bend_BendLine);

        public static readonly GroupData Style = new GroupData(
            new System.Guid("05d1d26f-847a-4842-8668-caf5c3b7a0c1"),
            Resources.Style);

        public static readonly GroupData Value = new GroupData(
            new System.Guid("d878b097-975b-4720-982a-717db53efee6"),
            Resources.Value);

        public static readonly GroupData TuningGoal = new GroupData(
            new System.Guid("2fd394a2-8ef5-4649-8397-2cc0c671cd9e"),
            Resources.TuningGoal);

        public static readonly GroupData DesignViewLayers = new GroupData(
            new System.Guid("4d1340d5-a6d3-4702-b9b2-36a5470859e4"),
            Resources.Layers,
            GroupKind.Expandable);

        public static readonly GroupData AdditionalOptions = new GroupData(
            new System.Guid("3f8b5951-34b4-4c48-be25-9196024acca1"),
            Resources.AdditionalOptions);

        /// <summary>
        /// EmbeddedBoardArrayParameters repeats the Resources.Parameters label; its own Guid keeps
        /// it apart from ComponentParameters and BoardParameters.
        /// </summary>
        public static readonly GroupData EmbeddedBoardArrayParameters = new GroupData(
            new System.Guid("51bcb10a-553e-433a-ad1f-d1de76bb1de9"),
            Resources.Parameters,
            GroupKind.Expandable);

        public static readonly GroupData Display = new GroupData(
            new System.Guid("d43be6df-8d38-4236-af0a-c000a3561d48"),
            Resources.Display);

        /// <summary>
        /// SnapPoints uses the Body3d_SnapPoints resource and is a separate group from SnapOptions,
        /// which has its own Guid and label.
        /// </summary>
        public static readonly GroupData SnapPoints = new GroupData(
            new System.Guid("ed1e17ae-b62a-4e40-979f-360cc89f4741"),
            Resources.Body3d_SnapPoints);
        public static readonly GroupData AlignmentGrid = new GroupData(
            new System.Guid("d0fd1e30-2bb4-47a7-b9ab-55a5425b1a79"),
            Resources.AlignmentGrid);

        public static readonly GroupData Net = new GroupData(
            new System.Guid("47d148f6-45ea-45a9-b819-ea2318965540"),
            Resources.Net);

        public static readonly GroupData Rules = new GroupData(
                                                        new System.Guid("834fbbd2-0ac1-4e77-9ef1-3b0aedc1a24c"),
                                                        Resources.Rules);

        public static readonly GroupData InteractiveRoutingOptions = new GroupData(
            new System.Guid("121db713-e855-4ab7-b14c-5ab9defeb89f"),
            Resources.InteractiveRoutingOptions);

        /// <summary>
        /// ViaDefinition is distinct from the Definition group above: it has its own Guid and a
        /// ViaFencing_ resource label instead of a literal string.
        /// </summary>
        public static readonly GroupData ViaDefinition = new GroupData(
            new System.Guid("cd4822af-df35-4305-b6ca-6e394522cccf"),
            Resources.ViaFencing_ViaDefinition);

        /// <summary>
        /// Like ViaDefinition, this group reads its label from a ViaFencing_-prefixed Resources
        /// member.
        /// </summary>
        public static readonly GroupData ViaFencingSameNetClearance = new GroupData(
            new System.Guid("edfafa38-b042-4b0b-a9b7-6ddfe60c1f86"),
            Resources.ViaFencing_SameNetClearance);
    }
}
