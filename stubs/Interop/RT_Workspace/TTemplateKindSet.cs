// Stand-in for the host's interop set RT_Workspace.TTemplateKindSet.
namespace RT_Workspace
{
    public struct TTemplateKindSet
    {
        public byte[] RawData;

        public TTemplateKindSet(TTemplateKind[] values)
        {
            RawData = Basic.SetConverter<TTemplateKind>.SetToByteArray(values);
        }

        public TTemplateKind[] GetValues() => RawData == null ? new TTemplateKind[0] : Basic.SetConverter<TTemplateKind>.ByteArrayToSet(RawData);
    }
}
