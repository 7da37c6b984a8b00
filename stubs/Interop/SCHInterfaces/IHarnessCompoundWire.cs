// Stand-in for the host's interop interface SCHInterfaces.IHarnessCompoundWire: the partial wires that make up one harness wire.
namespace SCHInterfaces
{
    public interface IHarnessCompoundWire
    {
        void CreateParameter(string name, string value);
        void RemoveParameter(Rt_Schematic.ISch_Parameter parameter);
        int GetParametersCount();
        Rt_Schematic.ISch_Parameter GetParameter(int index, Rt_Schematic.ISch_HarnessWire partialWire);
        void SynchronizeComment(Rt_Schematic.ISch_Parameter comment);
        void SynchronizeColorPrimary(uint color);
        void SynchronizeColorSecondary(uint color);
        void SynchronizeColorTertiary(uint color);
        void SynchronizeColorBorder(uint color);
        RT_ComponentSearch.TReplaceComponentResult ChooseFromLibrary(Rt_Schematic.ISch_LibraryComponent libraryComponent);
        void ApplyFromLibrary(RT_ComponentSearch.TReplaceComponentResult result);
        Rt_Schematic.ISch_Parameter GetParameter(int index);
        int GetPartialWireCount();
        IHarnessPartialWire GetPartialWire(int index);
        string GetDesignator();
        /// <summary>Gives every partial wire the parameters, comment and colours of the base wire.</summary>
        void SynchronizeWires(IHarnessPartialWire baseWire);
        /// <summary>True while the partial wires differ from the base wire.</summary>
        bool GetNeedsSynchronization();
    }
}
