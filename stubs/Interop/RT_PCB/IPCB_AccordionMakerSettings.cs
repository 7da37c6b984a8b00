// Stand-in for the host's interop interface RT_PCB.IPCB_AccordionMakerSettings.
namespace RT_PCB
{
    public interface IPCB_AccordionMakerSettings
    {
        void DiffPairClassifier_Run(IPCB_DifferentialPair diffPair, IPCB_Board board);
        int DiffPairClassifier_CategoriesCount();
        RT_SafeInterfaceList.ISafeInterfaceList DiffPairClassifier_CategoryObjects(int index);
    }
}
