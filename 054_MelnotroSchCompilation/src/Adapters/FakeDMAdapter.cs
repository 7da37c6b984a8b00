using Melnotro.Sch.Base.Utils;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A design object named in a violation message that the compiled model holds no adapter for
    /// (a wire, a single pin, a sheet entry...): it carries only what the message and cross probing
    /// need, its document path, kind, descriptor, name and schematic handle.
    /// </summary>
    public class FakeDMAdapter : IDMObject
    {
        private readonly string documentPath;
        private readonly TWorkspaceObjectId objectId;
        private readonly string descriptor;
        private readonly string name;
        private readonly string handle;

        /// <param name="documentPath">The schematic the object is on.</param>
        /// <param name="objectId">The kind of the object.</param>
        /// <param name="descriptor">The long descriptor shown in messages, e.g. "Wire NetR1_1".</param>
        /// <param name="name">The name used for cross probing; the descriptor when none.</param>
        /// <param name="operationId">The part id of a part, or another identifier the cross probe needs.</param>
        /// <param name="imageIndex">The image shown for the object, when it differs from its kind's.</param>
        /// <param name="handle">The schematic handle of the object.</param>
        public FakeDMAdapter(string documentPath, TWorkspaceObjectId objectId, string descriptor, string name = null,
            string operationId = null, int? imageIndex = null, string handle = null)
        {
            this.documentPath = documentPath;
            this.objectId = objectId;
            this.descriptor = descriptor;
            this.name = name;
            OperationId = operationId;
            ImageIndex = imageIndex;
            this.handle = handle;
        }

        public string OperationId { get; }

        public int? ImageIndex { get; }

        public TWorkspaceObjectId DM_ObjectKind() => objectId;

        public string DM_ObjectKindString() => objectId.ToString();

        public string DM_LongDescriptorString() => descriptor;

        public string DM_ShortDescriptorString() => name ?? descriptor;

        public string DM_PrimaryCrossProbeString() => name ?? descriptor;

        public string DM_SchHandle() => handle;

        public string DM_PcbHandle() => null;

        public int DM_ParameterCount() => 0;

        public IParameter DM_Parameters(int index) => null;

        public IParameter DM_GetParameterByName(string parameterName) => null;

        public string DM_CalculateParameterValue(IParameter parameter) => parameter?.DM_Value();

        /// <summary>A fake object has no compiled document; only its path is known.</summary>
        public IDocument DM_OwnerDocument() => null;

        public string DM_OwnerDocumentName() => PathHelper.GetFileName(documentPath);

        public string DM_OwnerDocumentFullPath() => documentPath;
    }
}
