// Stand-in for the host's interop interface SCHInterfaces.IHarnessBundleSubLineContent: one line of wires through a bundle.
namespace SCHInterfaces
{
    public interface IHarnessBundleSubLineContent
    {
        string GetName();
        bool ContainsBundleToGoThroughUniqueId(string bundleUniqueId);
        void AddBundleToGoThroughUniqueId(string bundleUniqueId);
        void RemoveBundleToGoThroughUniqueId(string bundleUniqueId);
        string GetFromComponentDescription();
        string GetFromPinDescription();
        string GetToComponentDescription();
        string GetToPinDescription();
        bool IsLengthTypeAllowed(Rt_Schematic.THarnessWireLengthType lengthType);
        void EnableBundlesRouteHighlight();
        void DisableBundlesRouteHighlight();
        Rt_Schematic.THarnessWireLengthType GetLengthType();
        void SetLengthType(Rt_Schematic.THarnessWireLengthType lengthType);
        long GetLength();
        long GetLengthOffset();
        bool GetIsJumper();
        int GetSubWiresDataCount();
        ISchHarnessWireData GetSubWireData(int index);
    }
}
