// Stand-in for the host's interop interface RT_SchDataModel.IHarnessChangesWatcher: the tracker of schematic changes that rebuilds harness documents (here beside Melnotro.Sch.Interfaces, as it takes its harness document).
namespace RT_SchDataModel
{
    public interface IHarnessChangesWatcher
    {
        void DocumentLoading(string projectFilePath, string documentFilePath, Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessDocument dataDocument);
    }
}
